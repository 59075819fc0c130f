namespace Seagull.Editors.Script
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Seagull.Editors.Script.Resources;
    using Seagull.Editors.Script.Utility;
    using Seagull.Librarian.Core;

    /// <summary>
    /// Script editor
    /// </summary>
    public class ScriptEditor
    {
        #region Data Members
        /// <summary>
        /// Script editor form
        /// </summary>
        private ScriptEditorForm _form;

        /// <summary>
        /// Script editor controller
        /// </summary>
        private ScriptEditorController _controller;

        /// <summary>
        /// Data source item was selected
        /// </summary>
        private bool _didSelectDataSource;
        #endregion
      
        #region Form Closing Event
        /// <summary>
        /// Closing Delegate
        /// </summary>
        /// <param name="args">The <see cref="ScriptEditorEventArgs"/>The original event arguments.</param>
        public delegate void DelegateClosing(object sender, ScriptEditorEventArgs args);

        /// <summary>
        /// Closing event
        /// </summary>
        public event DelegateClosing Closing;

        /// <summary>
        /// Closed Delegate
        /// </summary>
        /// <param name="args">The <see cref="FormClosedEventArgs"/>The original event arguments.</param>
        public delegate void DelegateClosed(object sender, FormClosedEventArgs args);

        /// <summary>
        /// Closed event
        /// </summary>
        public event DelegateClosed Closed;
        #endregion

        #region Test Script Event
        /// <summary>
        /// Test Script Delegate
        /// </summary>
        /// <param name="args">The <see cref="ScriptEditorEventArgs"/>The original event arguments.</param>
        public delegate void DelegateTestScriptClicked(object sender, ScriptEditorEventArgs args);

        /// <summary>
        /// Test Script event
        /// </summary>
        public event DelegateTestScriptClicked TestScriptClicked;
        #endregion

        #region User Changed Document Event
        /// <summary>
        /// Occurs when receiving event from ScriptEditorController (when user is changed a specific part of document outside document editor).
        /// </summary>
        /// <param name="args">The <see cref="ScriptEditorEventArgs"/>The original event arguments.</param>
        public delegate void DelegateUserChangedDocument(object sender, ScriptEditorEventArgs args);

        /// <summary>
        /// User changed document (outside document editor) event.
        /// </summary>
        public event DelegateUserChangedDocument UserChangedDocument;
        #endregion

        #region Script Libraries List Changed Event

        /// <summary>
        /// A delegate type for hooking up change notifications.
        /// </summary>
        /// <param name="args">The <see cref="ScriptEditorEventArgs"/>The original event arguments.</param>
        public delegate void DelegateScriptLibrariesListChanged(object sender, ScriptEditorEventArgs args);

        /// <summary>
        /// Script Libraries List Changed event
        /// </summary>
        public event DelegateScriptLibrariesListChanged ScriptLibrariesListChanged;
        #endregion

        /// <summary>
        /// ScriptEditor constructor
        /// </summary>
        public ScriptEditor()
        {
            _form = new ScriptEditorForm();
            // The controller belongs to the form. This wrapper only re-raises the controller's
            // events with itself as sender.
            _controller = _form.Controller;

            // Close handling is hooked here once. Each Show or ShowDialog reuses the same form and
            // handlers.
            _form.FormClosing += new FormClosingEventHandler(this.ScriptEditorForm_FormClosing);
            _form.FormClosed += new FormClosedEventHandler(this.ScriptEditorForm_FormClosed);

            _controller.TestScriptClicked += new EventHandler<ScriptEditorEventArgs>(this.Controller_TestScriptClicked);
            _controller.UserChangedDocument += new EventHandler<ScriptEditorEventArgs>(this.Controller_UserChangedDocument);
            _controller.ScriptLibrariesListChanged += new EventHandler<ScriptEditorEventArgs>(this.Controller_ScriptLibrariesListChanged);
        }

        #region Showing Options

        /// <summary>
        /// Displays the form
        /// </summary>
        public void Show()
        {
            // Initialize must run before the form is shown. It sets focus so that caret line and
            // column become known, and it applies the navigator view mode.
            Initialize();
            _form.Show();
        }

        /// <summary>
        /// Displays the form
        /// </summary>
        /// <param name="owner">The top-level window that owns this window.</param>
        public void Show(IWin32Window owner)
        {
            Initialize();
            _form.Show(owner);
        }

        /// <summary>
        /// Shows the form as a modal dialog box
        /// </summary>
        /// <returns>One of the System.Windows.Forms.DialogResult values.</returns>
        public DialogResult ShowDialog()
        {
            Initialize();
            return _form.ShowDialog();
        }

        /// <summary>
        /// Shows the form as a modal dialog box
        /// </summary>
        /// <param name="owner">The top-level window that owns this window.</param>
        /// <returns>One of the System.Windows.Forms.DialogResult values.</returns>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            Initialize();
            DialogResult result;
            // Only this overload runs inside the scope. It covers the whole modal loop and is
            // disposed when ShowDialog returns or throws.
            using (new ScopedSecurityContext())
            {
                result = _form.ShowDialog(owner);
            }

            return result;
        }

        #endregion

        #region Form Closing Event Handler

        /// <summary>
        /// Form Closed event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        private void ScriptEditorForm_FormClosed(object sender, FormClosedEventArgs args)
        {
            if (this.Closed != null)
            {
                this.Closed(this, args);
            }
        }

        /// <summary>
        /// Form Closing event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        private void ScriptEditorForm_FormClosing(object sender, FormClosingEventArgs args)
        {
            // Without a root folder, a selected item or its parent, the window closes without
            // raising Closing and without any script check.
            if (this.RootDocumentFolder == null || this.SelectedDocumentItem == null || this.SelectedDocumentItem.Parent == null)
            {
                return;
            }

            // This is built before the Cancel branch, so both Parent and SelectedDocumentItem must
            // be non-null. The guard above ensures that.
            ScriptEditorEventArgs eventArgs = new ScriptEditorEventArgs(this.SelectedDocumentItem, this.SelectedDocumentItem.Parent.ProtectedByDocumentPassword);

            // Cancel with OK/Cancel buttons skips the Closing handlers and every script check.
            // Cancel is reset to false, so the window closes even if an earlier handler set it.
            if (this.ShowOKCancelButtons && this.DialogResult == DialogResult.Cancel)
            {
                args.Cancel = false;
                return;
            }

            // With no Closing subscribers, nothing is checked and the window always closes.
            if (this.Closing != null)
            {
                this.Closing(this, eventArgs);
                // This is read only after the Closing handlers run, because they fill in
                // ExecuteSuccess, Item and ErrorItem. Items are compared by ID, so the caret moves
                // only when the error lies in the item being shown.
                bool errorIsInSelectedDocumentItem = !eventArgs.ExecuteSuccess && eventArgs.Item != null && eventArgs.ErrorItem != null && eventArgs.Item.ID == eventArgs.ErrorItem.ID;

                // A handler's cancel wins. The window stays open and no error message or
                // confirmation is shown.
                if (eventArgs.Cancel)
                {
                    args.Cancel = true;
                    return;
                }

                if (!eventArgs.ExecuteSuccess)
                {
                    // The window stays open only when DisplayScriptError returns false. When it
                    // returns true, closing proceeds even though the check failed.
                    args.Cancel = !this.DisplayScriptError(eventArgs.OutputMessage);
                    if (args.Cancel)
                    {
                        // error occurs and the user do not intend to close the Script Editor
                        if (errorIsInSelectedDocumentItem)
                        {
                            // move caret to error position (line, col)
                            this.SetCaretPosition(eventArgs.ErrorLine, eventArgs.ErrorColumn);
                        }
                    }
                }
                else if (this.RootDocumentFolder.HasErrors)
                {
                    // This is reached only when the check of this close succeeded but the folder
                    // still reports errors, for example in other items. Answering No keeps the
                    // window open.
                    args.Cancel = MessageBox.Show(
                        _form,
                        Resources.Resources.ScriptErrorConfirmationClosingMessage,
                        Resources.Resources.ScriptEditor,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Stop) == DialogResult.No;
                }
            }
        }

        #endregion

        #region Controller Event Handler

        /// <summary>
        /// Controller TestScript event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void Controller_TestScriptClicked(object sender, ScriptEditorEventArgs e)
        {
            if (TestScriptClicked != null)
            {
                TestScriptClicked(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Controller UserChangedDocument event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void Controller_UserChangedDocument(object sender, ScriptEditorEventArgs e)
        {
            // Changes reported while the form is hidden are dropped rather than queued.
            if (this.UserChangedDocument != null && _form.Visible)
            {
                this.UserChangedDocument(this, e);
            }
        }

        /// <summary>
        /// Controller Script Libraries List Changed event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void Controller_ScriptLibrariesListChanged(object sender, ScriptEditorEventArgs e)
        {
            if (this.ScriptLibrariesListChanged != null)
            {
                this.ScriptLibrariesListChanged(this, e);
            }
        }

        /// <summary>
        /// Moves the caret to a particular position in Script Editor.
        /// </summary>
        /// <param name="fromCharPosition">Start position</param>
        /// <param name="toCharPosition">End position</param>
        public void SetSelection(int fromCharPosition, int toCharPosition)
        {
            _controller.SetSelection(fromCharPosition, toCharPosition);
        }
        
        /// <summary>
        /// Moves the caret to a particular line and column in Script Editor.
        /// </summary>
        /// <param name="line">Line number where caret is</param>
        /// <param name="column">Col number where caret is</param>
        public void SetCaretPosition(int line, int column)
        {
            // The line is set before the column. The column is applied through the controller
            // after the line has changed.
            Line = line;
            Column = column;
        }

        /// <summary>
        /// Sets focus of the Script Editor window
        /// </summary>
        public void SetFocus()
        {
            _controller.SetFocus();
        }

        /// <summary>
        /// Inserts text in Script Editor of the current position of the caret
        /// </summary>
        /// <param name="text">String to be inserted</param>
        public void InsertText(string text)
        {
            _controller.InsertText(text);
        }

        /// <summary>
        /// Adds an item to Call Assistant folder
        /// </summary>
        /// <param name="folderType">Folder type</param>
        /// <param name="folder">Folder </param>
        public void AddScriptAssistantFolder(ScriptAssistantFolderType.FolderType folderType, ScriptAssistantFolder folder)
        {
            _controller.AddScriptAssistantFolder(folderType, folder);
        }

        /// <summary>
        /// Selects the data source item given the object type and the name of the item 
        /// </summary>
        /// <param name="itemName">Name of the item to be selected </param>
        /// <param name="objectName">Name of the object that the item belongs </param>
        /// <param name="dataSourceGuid">Guid of the data source of the item</param>
        /// <param name="itemType">Type of the item</param>
        /// <returns>True when the item was successfully found, False otherwise </returns>
        public bool SelectDataSourceItem(string itemName, string objectName, Guid dataSourceGuid, ScriptDocumentItem.ScriptDocumentItemType itemType)
        {
            // With no root folder nothing changes, not even SelectedDataSourceGuid.
            if(this.RootDocumentFolder == null)
            {
                return false;
            }

            ScriptDocumentItem item = this.RootDocumentFolder.FindItem(itemName, objectName, dataSourceGuid, itemType);

            // The retry drops the object name, and only when both a name and a data source were
            // given. For example, ("OnOpen", "Obj1", g) falls back to ("OnOpen", "", g).
            if (item == null && !String.IsNullOrEmpty(objectName) && dataSourceGuid != Guid.Empty)
            {
                item = this.RootDocumentFolder.FindItem(itemName, String.Empty, dataSourceGuid, itemType);
            }

            // This flag outlives the call. Initialize reads it when the window is shown, to pick
            // the navigator view mode.
            this._didSelectDataSource = (item != null);
            if (this._didSelectDataSource == false)
            {
                // Item must be found in order to call SelectInitialSelectedDocument() OnLoad,
                // otherwise the Script Editor would not open properly.
                item = this.RootDocumentFolder.FirstDocumentItem;
            }

            // The item is null only when the folder has no first item. The current selection is
            // then left unchanged.
            if (item != null)
            {
                this.InitialSelectedDocumentItem = item;
                this.SelectedDocumentItem = item;
            }

            // DataSourceGuid is used to show all object names related to a document in Script Document pane
            _controller.SelectedDataSourceGuid = dataSourceGuid;

            // The result reports only the search. It is false even when the first document item
            // was selected as a fallback.
            return this._didSelectDataSource;
        }

        /// <summary>
        /// Selects the event given the event name, only if selected document item 
        /// belongs to specific object (IObject)
        /// </summary>
        /// <param name="eventName">Name of the event to be selected</param>
        /// <returns>True when the event was successfully found, False otherwise </returns>
        public bool SelectEventName(string eventName)
        {
            if (this.SelectedDocumentItem == null || this.SelectedDocumentItem.Parent == null)
            {
                return false;
            }

            // The search covers only the siblings of the current item, under the same parent. An
            // event of another object is never found.
            ScriptDocumentItem item = this.SelectedDocumentItem.Parent.FindItem(eventName);
         
            if (item == null)
            {
                return false;
            }

            this.SelectedDocumentItem = item;

            return true;
        }

        /// <summary>
        /// Updates a document item display text in Script Document Pane
        /// </summary>
        /// <param name="item">Document item to be updated</param>
        /// <param name="value">New document item text to display</param>
        public void UpdateItemDisplayText(ScriptDocumentItem item, string value)
        {
            _controller.UpdateItemDisplayText(item, value);
        }

        /// <summary>
        /// Display error in Editor Pane
        /// </summary>
        /// <param name="message">Error Message</param> 
        /// <returns>
        /// true if error message was correctly displayed
        /// otherwise, false
        /// </returns>
        public bool DisplayScriptError(string message)
        {
            return _controller.DisplayScriptErrorMessage(message);
        }

        /// <summary>
        /// Sets initial text for the output message area of the Script Editor form
        /// </summary>
        /// <param name="text">Output text message</param>
        /// <param name="error">Display errors</param>
        public void SetInitialOutputText(string text, bool error)
        {
            // The message text is formatted against the active document, so select the document
            // before calling this.
            _form.OutputTextColor = error ? Color.Red : Color.Black;
            _form.OutputMessage = _controller.GetOutputMessageString(_controller.ActiveDocument, text);
        }

        /// <summary>
        /// Sets a document item error flag
        /// </summary>
        /// <param name="item">Document item</param>
        /// <param name="error">Flag</param>
        public void SetItemError(ScriptDocumentItem item, bool error)
        {
            _controller.SetItemError(item, error);
        }

        /// <summary>
        /// Gets or sets whether the active script is protected
        /// </summary>
        public bool IsActiveScriptProtected
        {
            get
            {
                return _controller.IsProtected;
            }
            set
            {
                _controller.IsProtected = value;
            }
        }

        /// <summary>
        /// Gets or sets line position at where the caret is located
        /// </summary>
        public int Line
        {
            get
            {
                return _controller.Line;
            }
            set
            {
                _controller.Line = value;
            }
        }

        /// <summary>
        /// Gets or sets column position at where the caret is located
        /// </summary>
        public int Column
        {
            get
            {
                return _controller.Column;
            }
            set
            {
                _controller.Column = value;
            }
        }

        /// <summary>
        /// Gets or sets at the script document to edit
        /// </summary>
        public ScriptDocumentFolder RootDocumentFolder
        {
            get
            {
                return _controller.DocumentRootFolder;
            }
            set
            {
                _controller.DocumentRootFolder = value;
            }
        }

        /// <summary>
        /// Gets Script navigator in Base Script 
        /// </summary>
        public ScriptNavigator ScriptNavigator
        {
            get 
            { 
                return _controller.ScriptNavigator;
            }
        }

        /// <summary>
        /// Gets Script Assistant control in Base Script
        /// </summary>
        public ScriptAssistantControl ScriptAssistant
        {
            get 
            { 
                return _controller.ScriptAssistant;
            }
        }

        /// <summary>
        /// Gets or sets as the title of this window
        /// </summary>
        public string Title
        {
            get 
            { 
                return _form.Text; 
            }

            set 
            { 
                _form.Text = value; 
            }
        }

        /// <summary>
        /// Gets or sets as the document name to select after form loading or switching
        /// </summary>
        public string SelectedDocumentName
        {
            get
            {
                // This returns an empty string, never null, when nothing is active.
                if (_controller.ActiveDocument == null)
                {
                    return String.Empty;
                }

                return _controller.ActiveDocument.Name;
            }

            set
            {
                ScriptDocumentItem item = null;
                ScriptDocumentFolder root = this.RootDocumentFolder;

                if (root != null)
                {
                    // A null or empty name selects the first item. An unknown name, or a missing
                    // root, leaves the selection unchanged without any error.
                    item = String.IsNullOrEmpty(value) ? root.FirstDocumentItem : root.FindItem(value);
                }

                if (item != null)
                {
                    this.SelectedDocumentItem = item;
                }
            }
        }

        /// <summary>
        /// Gets or sets as the name of object selected in case use entered Script Editor from data source falling   
        /// </summary>
        public string SelectedObjectName
        {
            get
            {
                return _controller.SelectedObjectName;
            }
            set
            {
                _controller.SelectedObjectName = value;
            }
        }
       
        /// <summary>
        /// Gets or sets as the item to be edited.
        /// </summary>
        public ScriptDocumentItem SelectedDocumentItem
        {
            get
            {
                return this._controller.ActiveDocument;
            }
            set
            {
                this._controller.ActiveDocument = value;
            }
        }

        /// <summary>
        /// Gets or sets as the initial item to be edited.
        /// Controls exiting the script editor returns to the initial item to be edited.
        /// </summary>
        public ScriptDocumentItem InitialSelectedDocumentItem
        {
            get
            {
                return this._controller.InitialSelectedDocumentItem;
            }
            set
            {
                this._controller.InitialSelectedDocumentItem = value;
            }
        }

        /// <summary>
        /// Gets or sets as the flag for indicating has to show protected script or not
        /// </summary>
        public bool ProtectedScriptVisible
        {
            get
            {
                return _controller.ProtectedScriptVisible;
            }
            set
            {
                _controller.ProtectedScriptVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets as the flag for indicating has to show incremental search panel immediately
        /// </summary>
        public bool IncrementalFindEnabled
        {
            get
            {
                return _controller.IncrementalFindEnabled;
            }
            set
            {
                _controller.IncrementalFindEnabled = value;
            }
        }

        /// <summary>
        /// Gets form handle, to enable setting the owner of windows. 
        /// </summary>
        public IntPtr WindowHandle
        {
            get
            {
                // Reading Handle creates the window handle if the form has none yet.
                return _form.Handle;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether all windows are displayed 
        /// with text displayed from right to left In addition, windows are drawn from right to left.
        /// </summary>
        public bool RightToLeft
        {
            get
            {
                return _controller.RightToLeft;
            }
            set
            {
                _controller.RightToLeft = value;
            }
        }

        /// <summary>
        /// Gets the dialog result of the form.
        /// </summary>
        public DialogResult DialogResult
        {
            get 
            { 
                // This reflects the form's current value and is read during FormClosing to detect
                // Cancel.
                return _form.DialogResult;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to show OK and Cancel buttons
        /// </summary>
        public bool ShowOKCancelButtons
        {
            get 
            {
                return _form.ShowOKCancelButtons;
            }
            set
            {
                _form.ShowOKCancelButtons = value;
            }
        }

        /// <summary>
        /// Gets or sets a file browser implementation to invoke for selecting files
        /// </summary>
        public IFileBrowser FileBrowser
        {
            get
            {
                return _form.FileBrowser;
            }
            set
            {
                _form.FileBrowser = value;
            }
        }

        /// <summary>
        /// Gets or sets a javascript Library file implementation
        /// </summary>
        public IScriptLibraryFile ScriptLibraryFile
        {
            get
            {
                return _form.ScriptLibraryFile;
            }
            set
            {
                _form.ScriptLibraryFile = value;
            }
        }

        /// <summary>
        /// Gets or sets a javascript library folder path where all the scripts inside it will be populated in Script library manager
        /// </summary>
        public string ScriptLibrariesFolderPath
        {
            get
            {
                return _form.ScriptLibrariesFolderPath;
            }
            set
            {
                _form.ScriptLibrariesFolderPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the emulated edition level, otherwise current license edition level is used 
        /// </summary>
        public int EmulatedEditionLevel
        {
            get
            {
                return (int)CommonPropertiesUtility.EmulatedEditionLevel;
            }
            set
            {
                // This is a static setting on CommonPropertiesUtility, so it affects every editor,
                // not just this instance. The int is cast to the enum without a range check.
                CommonPropertiesUtility.EmulatedEditionLevel = (BtSystem.Support.BtEditionLevel)value;
            }
        }

        /// <summary>
        /// Initializes the script editor.
        /// </summary>
        private void Initialize()
        {
            // setting focus to a control makes caret (line and column values) to be set in this control
            // before doing this, line and column values of the document are not known for the main Script Editor form
            SetFocus();

            // Without a stored value, the view falls back to SelectedDataSource.
            int value = RegistryUtility.ReadValue("ScriptNavigatorViewMode", (int)ScriptNavigatorUserControl.ViewModes.SelectedDataSource);           
            // A stored "All" is downgraded when a data source item was selected. Any other stored
            // value is used as is. The registry value itself is not rewritten here.
            if (this._didSelectDataSource == true && value == (int)ScriptNavigatorUserControl.ViewModes.All)
            {
                value = (int)ScriptNavigatorUserControl.ViewModes.SelectedDataSource;
            }

            // The navigator may be absent. In that case the view mode is silently not applied.
            if (this._controller.ScriptNavigator != null)
            {
                this._controller.ScriptNavigator.ViewMode = (ScriptNavigatorUserControl.ViewModes)value;
            }

            // This is applied on every Show and ShowDialog, so a value set by the caller
            // beforehand is overwritten.
            _form.ShowInTaskbar = false;
        }
    }
}
