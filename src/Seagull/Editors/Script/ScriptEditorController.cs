using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Seagull.Text.Symbols;
using Seagull.Editors.Script.Resources;
using System.Diagnostics;
using System.IO;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// This class act's as a controller between all the script editor controls.
    /// It may be easier to think of this class as the state of the script editor.
    /// </summary>
    public class ScriptEditorController
    {
        #region Public Enum

        /// <summary>
        /// States for a tri value return
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// Ok
            /// </summary>
            Ok,
            /// <summary>
            /// Error
            /// </summary>
            Error,
            /// <summary>
            /// Cancel
            /// </summary>
            Cancel
        }

        #endregion

        #region Private Members
        /// <summary>
        /// The script assistant
        /// </summary>
        private ScriptAssistantControl _scriptAssistantControl;
        /// <summary>
        /// The root folder for the script assistant
        /// </summary>
        private ScriptAssistantFolder _scriptAssistantRootFolder;
        /// <summary>
        /// The list of script assistant folders for each document folder type
        /// </summary>
        private Dictionary<ScriptAssistantFolderType.FolderType, ScriptAssistantFolder> _scriptAssistantFolders;
        /// <summary>
        /// The script navigator
        /// </summary>
        private ScriptNavigator _scriptNavigator;
        /// <summary>
        /// The document root folder
        /// </summary>
        private ScriptDocumentFolder _documentRootFolder;
        /// <summary>
        /// The active document
        /// </summary>
        private ScriptDocumentItem _activeDocument;
        /// <summary>
        /// Holds a list of the active document parent hierarchy list
        /// </summary>
        private List<ScriptDocumentFolder> _activeDocumentParentHierarchyList;
        /// <summary>
        /// The container form
        /// </summary>
        private ScriptEditorForm _container;
        /// <summary>
        /// The editor document form
        /// </summary>
        private Form _documentForm;
        #endregion

        #region Public Events

        /// <summary>
        /// Event that is raised when the test script button is clicked
        /// </summary>
        public event EventHandler<ScriptEditorEventArgs> TestScriptClicked;
        /// <summary>
        /// Event that is raised after the selected document is changed
        /// </summary>
        public event EventHandler<ScriptEditorEventArgs> SelectedDocumentChanged;
        /// <summary>
        /// Event that is raised when the selected document is about to be changed
        /// by the user.
        /// </summary>
        public event EventHandler<ScriptEditorEventArgs> UserChangedDocument;
        /// <summary>
        /// Event that is raised when the editors carat position changes
        /// </summary>
        public event EventHandler<EditorCaratPositionChangedEventArgs> EditorCaratPositionChanged;
        /// <summary>
        /// Event that is raised when the document is modified.
        /// </summary>
        public event EventHandler<ScriptEditorEventArgs> DocumentChanged;
        /// <summary>
        /// event that is raised when the script libraries list is added to or changed.
        /// </summary>
        public event EventHandler<ScriptEditorEventArgs> ScriptLibrariesListChanged;
        /// <summary>
        /// Event that is raised when script library status is changes(New/Deleted/Modified)
        /// </summary>
        public event EventHandler ScriptLibraryStatusChanged;
        #endregion

        #region Private Members

        /// <summary>
        /// The selected data source guid
        /// </summary>
        private Guid _selectedDataSourceGuid = Guid.Empty;
        /// <summary>
        /// The selected object name
        /// </summary>
        private string _selectedObjectName;
        /// <summary>
        /// The initial selected document item
        /// </summary>
        private ScriptDocumentItem _initialSelectedDocumentItem;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for Script Editor that allows a reference to the container form
        /// </summary>
        /// <param name="container"></param>
        public ScriptEditorController(ScriptEditorForm container)
        {
            // The document form and its editor are built before the navigator, so the navigator
            // can reach ActiveEditor through this controller.
            _container = container;
            _documentForm = CreateDocumentForm();

            _scriptAssistantControl = new ScriptAssistantControl();
            // The assistant starts hidden and is shown only once a document with a matching folder
            // type is selected.
            _scriptAssistantControl.IsVisible = false;
            _scriptAssistantControl.InsertText += ScriptAssistantControl_InsertText;
            _scriptAssistantFolders = new Dictionary<ScriptAssistantFolderType.FolderType, ScriptAssistantFolder>();

            _scriptNavigator = new ScriptNavigator(this);
            _scriptNavigator.SelectedItemChanged += ScriptNavigator_SelectedItemChanged;
            _scriptNavigator.DisableScriptsClicked += ScriptNavigator_DisableScriptsClicked;
            _scriptNavigator.ScriptLibrariesListChanged += ScriptNavigator_ScriptLibrariesListChanged;
            _scriptNavigator.SelectedItemScriptCodeChanged += ScriptNavigator_SelectedItemScriptCodeChanged;
            _scriptNavigator.Clicked += ScriptNavigator_Clicked;
            _scriptNavigator.ImportClicked += ScriptNavigator_ImportClicked;
            _scriptNavigator.ExportClicked += ScriptNavigator_ExportClicked;
            _scriptNavigator.PrintClicked += ScriptNavigator_PrintClicked;
            _scriptNavigator.PrintPreviewClicked += ScriptNavigator_PrintPreviewClicked;
            _scriptNavigator.SaveClicked += ScriptNavigator_SaveClicked;
            _scriptNavigator.SaveAndCheckinClicked += ScriptNavigator_SaveAndCheckinClicked;
            _scriptNavigator.OpenContainingFolderClicked += ScriptNavigator_OpenContainingFolderClicked;
            _scriptNavigator.PropertiesClicked += ScriptNavigator_PropertiesClicked;
            _scriptNavigator.TabKeyPressed += ScriptNavigator_TabKeyPressed;

            // This disables the navigator and assistant until a root folder is assigned.
            SetAssistantAndNavigatorEnabled();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The file browser to use for Importing and Exporting
        /// </summary>
        public IFileBrowser FileBrowser
        {
            get { return _scriptNavigator.FileBrowser; }
            set { _scriptNavigator.FileBrowser = value; }
        }

        /// <summary>
        /// The file handler for script libraries
        /// </summary>
        public IScriptLibraryFile ScriptLibraryFile
        {
            get { return _scriptNavigator.ScriptLibraryFile; }
            set
            {
                _scriptNavigator.ScriptLibraryFile = value;
                this._scriptAssistantControl.ScriptLibraryFile = value;
            }
        }

        /// <summary>
        /// Directory where all the scriptLibraries are kept
        /// </summary>
        public string ScriptLibrariesFolderPath
        {
            get { return _scriptNavigator.ScriptLibrariesFolderPath; }
            set { _scriptNavigator.ScriptLibrariesFolderPath = value; }
        }

        /// <summary>
        /// List of scriptLibraries belonging to the base collection
        /// </summary>
        public List<string> ScriptLibrariesList 
        { 
            get { return _scriptNavigator.ScriptLibrariesList; }
        }

        /// <summary>
        /// A reference to the container form
        /// </summary>
        public ScriptEditorForm Container
        {
            get { return _container; }
        }

        /// <summary>
        /// A reference to the editor form
        /// </summary>
        public Form DocumentForm
        {
            get { return _documentForm; }
        }

        /// <summary>
        /// Reference to the script assistant control
        /// </summary>
        public ScriptAssistantControl ScriptAssistant
        {
            get { return _scriptAssistantControl; }
        }

        /// <summary>
        /// Reference to the script navigator control
        /// </summary>
        public ScriptNavigator ScriptNavigator
        {
            get { return _scriptNavigator; }
        }

        /// <summary>
        /// Get or set the view options for this document
        /// </summary>
        public ViewOptions ViewOptions
        {
            get 
            {
                return ActiveEditor != null ? ActiveEditor.ViewOptions : null;
            } 
            set
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.ViewOptions = value;
                }
            }
        }

        /// <summary>
        /// Get or set whether the editor document will show line numbers
        /// </summary>
        public bool ShowLineNumbers
        {
            get
            {
                return ActiveEditor != null && ActiveEditor.ViewOptions != null ? ActiveEditor.ViewOptions.ShowLineNumbers : false;
            }
            set
            {
                if (ActiveEditor != null && ActiveEditor.ViewOptions != null)
                {
                    ActiveEditor.ViewOptions.ShowLineNumbers = value;
                    // The option is saved and then reloaded so the editor picks up the stored
                    // value.
                    ActiveEditor.ViewOptions.SaveAllValues();
                    ActiveEditor.ReloadViewOptions();
                }

                if (_container != null)
                {
                    _container.ShowLineNumbers = value;
                }
            }
        }
        
        /// <summary>
        /// Get or set whether the alert output text box in the title bar of the script editor form also right aligned or not.
        /// </summary>
        public bool RightToLeft
        {
            get
            {
                return _container != null && _container.OutputTextRightToLeft;
            }
            set
            {
                if (_container != null)
                {
                    _container.OutputTextRightToLeft = value;
                }

                if (ActiveEditor != null)
                {
                    ActiveEditor.EditorRightToLeft = value;
                }
            }
        }

        /// <summary>
        /// The root folder for the documents
        /// </summary>
        public ScriptDocumentFolder DocumentRootFolder
        {
            get { return _documentRootFolder; }
            set 
            {
                _documentRootFolder = value;
                    
                // Assigning null stores null but leaves the navigator's root and the enabled state
                // as they were.
                if (_documentRootFolder != null)
                {
                    _scriptNavigator.RootFolder = value;
                    SetAssistantAndNavigatorEnabled();
                }
            }
        }

        /// <summary>
        /// The root folder 
        /// </summary>
        public ScriptAssistantFolder ScriptAssistantRootFolder { get { return _scriptAssistantRootFolder; } }

        /// <summary>
        /// Add a folder and type to the list
        /// </summary>
        /// <param name="type">The folder type</param>
        /// <param name="folder">The folder</param>
        public void AddScriptAssistantFolder(ScriptAssistantFolderType.FolderType type, ScriptAssistantFolder folder)
        {
            // A second folder for the same type replaces the first.
            _scriptAssistantFolders[type] = folder;
        }


        /// <summary>
        /// The current active document
        /// </summary>
        public ScriptDocumentItem ActiveDocument
        {
            get { return _activeDocument; }
            set
            {
                // oldItem is captured before any change so the event can report both the old and
                // new documents.
                ScriptDocumentItem oldItem = _activeDocument;

                //  If the new item is being set to null then we are removing the active item so do not change any scripts, set values etc..
                //  If the old item ID is the same as the new ID then it has been called non intentionally.
                if (value == null)
                {
                    _activeDocument = null;
                    _activeDocumentParentHierarchyList = null;
                    _scriptAssistantRootFolder = null;
                                       
                    if (_scriptNavigator != null)
                    {
                        _scriptNavigator.SelectItem(null);
                    }

                    if (_scriptAssistantControl != null)
                    {
                        _scriptAssistantControl.Enabled = false;
                    }

                    if (SelectedDocumentChanged != null)
                    {
                        SelectedDocumentChanged(this, new ScriptEditorEventArgs(null, oldItem, false, false));
                    }

                    return;
                }
                else if (_activeDocument != null && _activeDocument.ID == value.ID)
                {
                    return;
                }

                //  We need to check and make sure that the item trying to be set as the active
                //  document is a child of the root folder.
                if (_documentRootFolder == null || (!_documentRootFolder.ContainsItem(value) && (value.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) != ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries))
                {
                    return;
                } 

                _activeDocument = value;
                _activeDocumentParentHierarchyList = value.ParentHierarchy;

                //  By using setter function for assistant it will update it for the text editor as well.
                if (_scriptAssistantFolders.ContainsKey(value.ScriptAssistantFolderType))
                {
                    // The assistant tree is reloaded when the item's language has another folder
                    // than the tree shown.
                    if (_scriptAssistantRootFolder != _scriptAssistantFolders[value.ScriptAssistantFolderType])
                    {
                        _scriptAssistantRootFolder = _scriptAssistantFolders[value.ScriptAssistantFolderType];
                        _scriptAssistantControl.ScriptLibrariesList = this.ScriptLibrariesList;
                        _scriptAssistantControl.RootFolder = _scriptAssistantRootFolder;
                    }

                    _scriptAssistantControl.IsVisible = true;
                    _scriptAssistantControl.Enabled = !value.ReadOnly;
                }
                else
                {
                    _scriptAssistantControl.IsVisible = false;
                    _scriptAssistantControl.Enabled = false;
                }

                if (ActiveEditor != null)
                {
                    // Single-line items block the Enter key so that their code stays on one line.
                    ActiveEditor.SuppressEnterKey = ( value.ItemType & ScriptDocumentItem.ScriptDocumentItemType.SingleLine ) ==  ScriptDocumentItem.ScriptDocumentItemType.SingleLine ;

                    // Assigning identical text is skipped to avoid a needless change event.
                    if (ActiveEditor.EditorText != value.Code)
                    {
                        ActiveEditor.EditorText = value.Code;
                    }

                    ActiveEditor.Language = value.Language;
                    // The undo buffer is cleared after loading so undo cannot step back into the
                    // previous document's text.
                    ActiveEditor.ClearUndoBuffer();
                    ActiveEditor.ReadOnly = value.ReadOnly;
                    ActiveEditor.CurrentItemID = value.ID;
                    ActiveEditor.IsProtected = this.IsProtected;

                        if (_scriptAssistantRootFolder != null)
                    {
                        ActiveEditor.UpdateSnippetsList(_scriptAssistantRootFolder.GetFlattenedList());
                    }

                    // The caret and scroll are restored last, after the text they index into has
                    // been loaded. The scroll is read first, as showing the caret scrolls.
                    int horizontal = value.HorizontalScrollPosition, vertical = value.VerticalScrollPosition;
                    ActiveEditor.SetSelection(value.CaretAnchor, value.CaretPosition);
                    ActiveEditor.SetHorizontalScroll(horizontal);
                    ActiveEditor.SetVerticalScroll(vertical);

                    // SelectedDocumentChanged is raised only when an editor exists. The navigator,
                    // however, is always told about the new item.
                    if (SelectedDocumentChanged != null)
                    {
                        SelectedDocumentChanged(this, new ScriptEditorEventArgs(value, oldItem,this.IsProtected,false));
                    }
                }

                if (_scriptNavigator != null)
                {
                    _scriptNavigator.SelectItem(value);
                }
            }
        }

        /// <summary>
        /// Get or set whether the incremental find is anabled
        /// </summary>
        public bool IncrementalFindEnabled
        {
            get
            {
                return ActiveEditor != null && ActiveEditor.IncrementalFindEnabled;
            }
            set
            {
                if (_container != null)
                {
                    _container.IncrementalFindEnabled = value;
                }

                if (ActiveEditor != null)
                {
                    ActiveEditor.IncrementalFindEnabled = value;
                }
            }
        }
        
        /// <summary>
        /// Get a reference to the script editor
        /// </summary>
        private ScriptEditorUserControl ActiveEditor
        {
            // ActiveEditor and the other forwarding members return null, or a default, while no
            // document is active, even though the editor control always exists.
            get
            {
                // there should only be one editor
                if (ActiveDocument != null)
                {
                    // This returns the first editor control on the document form.
                    // CreateDocumentForm adds exactly one.
                    foreach (Control control in _documentForm.Controls)
                    {
                        ScriptEditorUserControl editor = control as ScriptEditorUserControl;
                        if (editor != null)
                        {
                            return editor;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get a reference to libraries folder options control
        /// </summary>
        private ScriptLibrariesFolderOptionsUserControl ActiveScriptLibrariesFolderOptionsControl
        {
            get
            {
                // there should only be one editor
                if (ActiveDocument != null)
                {
                    foreach (Control control in _documentForm.Controls)
                    {
                        ScriptLibrariesFolderOptionsUserControl scriptLibrariesFolderOptionsUserControl = control as ScriptLibrariesFolderOptionsUserControl;
                        if (scriptLibrariesFolderOptionsUserControl != null)
                        {
                            return scriptLibrariesFolderOptionsUserControl;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Get or set the selected object name
        /// </summary>
        public string SelectedObjectName
        {
            get { return _selectedObjectName; }
            set
            {
                _selectedObjectName = value;
                if (_scriptNavigator != null)
                {
                    _scriptNavigator.SelectedObjectName = value;
                }
            }
        }

        /// <summary>
        /// Get or set the selected datasource
        /// </summary>
        public Guid SelectedDataSourceGuid
        {
            get { return _selectedDataSourceGuid; }
            set 
            {
                _selectedDataSourceGuid = value;
                if (_scriptNavigator != null)
                {
                    _scriptNavigator.SelectedDataSourceGuid = value;
                }
            }
        }

        /// <summary>
        /// Get or set the initial selected document
        /// </summary>
        public ScriptDocumentItem InitialSelectedDocumentItem
        {
            get { return _initialSelectedDocumentItem; }
            set 
            {
                _initialSelectedDocumentItem = value;
                if (_scriptNavigator != null)
                {
                    _scriptNavigator.InitialSelectedDocumentItem = value;
                }
            }
        }

        
        /// <summary>
        /// Gets whether the document can perform a cut operation on the selected text
        /// </summary>
        public bool CanCut
        {
            get { return ActiveEditor != null && ActiveEditor.CanCut; }
        }

        /// <summary>
        /// Gets whether the document can perform a copy operation on the selected text
        /// </summary>
        public bool CanCopy
        {
            get { return ActiveEditor != null && ActiveEditor.CanCopy; }
        }

        /// <summary>
        /// Gets whether the document can perform a paste operation, using the clipboard contents.
        /// </summary>
        public bool CanPaste
        {
            get { return ActiveEditor != null && ActiveEditor.CanPaste; }
        }

        /// <summary>
        /// Gets whether the document can perform an undo operation.
        /// </summary>
        public bool CanUndo
        {
            get { return ActiveEditor != null && ActiveEditor.CanUndo; }
        }

        /// <summary>
        /// Gets whether the document can perform a redo operation.
        /// </summary>
        public bool CanRedo
        {
            get { return ActiveEditor != null && ActiveEditor.CanRedo; }
        }

        /// <summary>
        /// Get or set the current line number in the active document
        /// </summary>
        public int Line
        {
            get
            {
                if (ActiveEditor != null)
                {
                    return ActiveEditor.CurrentLine;
                }
                return 0;
            }
            set
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.CurrentLine = value;
                }
            }
        }

        /// <summary>
        /// Get or set the current column number in the active document
        /// </summary>
        public int Column
        {
            get
            {
                if (ActiveEditor != null)
                {
                    return ActiveEditor.CurrentColumn;
                }
                return 0;
            }
            set
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.CurrentColumn = value;
                }
            }
        }

        /// <summary>
        /// Get or set whether the document draws expand guides for levels of indentation in a document.
        /// </summary>
        public bool ShowGuides
        {
            get
            {
                return ActiveEditor != null && ActiveEditor.ShowGuides;
            }
            set
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.ShowGuides = value;
                }
            }
        }

        /// <summary>
        /// Get or set whether the document inserts tabs for pressed keys.
        /// </summary>
        public bool UseTabs
        {
            get
            {
                return ActiveEditor != null && ActiveEditor.UseTabs;
            }
            set
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.UseTabs = value;
                }
            }
        }
        
        /// <summary>
        /// Get or set the size of the tab
        /// </summary>
        public int TabSize
        {
            get
            {
                if (ActiveEditor != null)
                {
                    return ActiveEditor.TabSize;
                }
                return 0;
            }
            set
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.TabSize = value;
                }
            }
        }

        /// <summary>
        /// Get or set whether the protected visibility checkbox is visible
        /// </summary>
        public bool ProtectedScriptVisible
        {
            get
            {
                return ActiveEditor != null && ActiveEditor.ProtectedScriptVisible;
            }
            set
            {
                if (ActiveEditor != null)
                {
                    ActiveEditor.ProtectedScriptVisible = value;
                }
            }
        }

        /// <summary>
        /// Get or set whether the document is protected by a password(only functions when it is a checkout enabled scenario)
        /// </summary>
        public bool IsProtected
        {
            get
            {
                // Protection is stored on the parent folder, so it is false for an item with no
                // parent.
                return ActiveDocument != null && ActiveDocument.Parent != null && ActiveDocument.Parent.ProtectedByDocumentPassword;
            }
            set
            {
                if (ActiveDocument != null && ActiveDocument.Parent != null)
                {
                    ActiveDocument.Parent.ProtectedByDocumentPassword = value;
                }

                if (ActiveEditor != null)
                {
                    ActiveEditor.IsProtected = value;
                }
            }
        }

        /// <summary>
        /// Checks whether the Datasource have enable scripts property set
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return ActiveDocument != null && ActiveDocument.Parent != null && ActiveDocument.Parent.EnableScripts;
            }
            set
            {
                if (ActiveDocument != null && ActiveDocument.Parent != null)
                {
                    ActiveDocument.Parent.EnableScripts = value;
                    // The navigator label for the parent is refreshed so it shows the new enabled
                    // state.
                    this.ScriptNavigator.SetParentNodeLabel(ActiveDocument.Parent, ActiveDocument.Parent.EnableScripts);
                }
            }
        }

        /// <summary>
        /// Get or set whether the active document is read only
        /// </summary>
        public bool ActiveDocumentReadOnly
        {
            // This getter does not check for null and throws when no document is active. Replace
            // reaches it only after ActiveEditor is non-null, which implies an active document.
            get { return _activeDocument.ReadOnly; }
            set
            {
                if (ActiveDocument != null)
                {
                    this.ScriptNavigator.SetItemReadOnly(ActiveDocument, value);

                    if (ActiveEditor != null)
                    {
                       ActiveEditor.ReadOnly = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if there is an active snippet
        /// </summary>
        public bool IsSnippetActive
        {
            get { return ActiveEditor != null && ActiveEditor.IsSnippetActive; }
        }

        #endregion

        #region Public Methods

        ///<summary>
        /// Close the find and replace window if it is open
        /// </summary>
        public void CloseFindReplaceWindow()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.CloseFindReplaceWindow();
            }
        }
        
        /// <summary>
        /// Returns the output mesage string.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="outputMessage"></param>
        /// <returns></returns>
        public string GetOutputMessageString(ScriptDocumentItem item, string outputMessage)
        {
            if (string.IsNullOrEmpty(outputMessage))
            {
                return "";
            }
            else if (item != null && item.Parent != null && outputMessage.Contains("Functions and Subs"))
            {
                // The generic heading is replaced by a heading specific to the parent folder. Any
                // unrecognised folder gets the data source wording.
                if (item.Parent.Name == Resources.Resources.Transforms)
                {
                    return outputMessage.Replace("Functions and Subs", Resources.Resources.ProceduresForTransformEvents);
                }
                else if (item.Parent.Name == Resources.Resources.DocumentEvents)
                {
                    return outputMessage.Replace("Functions and Subs", Resources.Resources.ProceduresForDocumentEvents);
                }
                else if (item.Parent.Name == Resources.Resources.ControlEvents)
                {
                    return outputMessage.Replace("Functions and Subs", Resources.Resources.ProceduresForControlEvents);
                }
                else
                {
                    return outputMessage.Replace("Functions and Subs", Resources.Resources.ProceduresForDataSourceEvents);
                }
            }
            else
            {
                return outputMessage;
            }           
        }

        /// <summary>
        /// Cancels the active snippet
        /// </summary>
        public void CancelActiveSnippet()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.CancelActiveSnippet();
            }
        }

        /// <summary>
        /// Set the selection in the document
        /// </summary>
        /// <param name="fromCharPosition">The index from where the selection should begin</param>
        /// <param name="toCharPosition">The index to where the selection should end</param>
        public void SetSelection(int fromCharPosition, int toCharPosition)
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.SetSelection(fromCharPosition, toCharPosition);
            }
        }

        /// <summary>
        /// Set the focus with keyboard on the editor.
        /// </summary>
        public void SetFocus()
        {
            if (ActiveEditor != null)
            {
                _container.ActiveControl = ActiveEditor;
                ActiveEditor.Select();
            }
        }

        /// <summary>
        /// Show the symbol form
        /// </summary>
        /// <param name="owner"> The owner of the symbols dialog</param>
        public void InsertSymbol(Form owner)
        {
            if (ActiveEditor != null)
            {
                try
                {
                    // Check Out the library if necessary
                    if (!ShowCheckOutPromptIfNeeded())
                    {
                        return;
                    }

                    SymbolForm dialog = new SymbolForm();
                    dialog.CharacterInserted += SymbolForm_CharacterInserted;
                    dialog.InitialFontName = ActiveEditor.ViewOptions.Font.Name;
                    // Control characters are excluded from the symbol picker.
                    dialog.AllowedControlCharacters = SymbolForm.AllowedControlCharactersEnum.None;
                    dialog.ShowDialog(owner);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Resources.Resources.ScriptEditor, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Inserts text at the current carat position in the editor document
        /// </summary>
        /// <param name="text">The text to insert</param>
        public void InsertText(string text)
        {
            InsertText(text, false);
        }


        /// <summary>
        /// Inserts text at the current carat position in the editor document and possibly overwrites the current selection
        /// </summary>
        /// <param name="text"></param>
        /// <param name="overWriteSelection"></param>
        public void InsertText(string text, bool overWriteSelection)
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.InsertText(text, overWriteSelection);
            }
        }

        /// <summary>
        /// Imports a file(Script document only)
        /// </summary>
        public void Import()
        {
            ScriptDocumentItem item = ActiveDocument;

            if (item == null)
            {
                return;
            }

            // If the item has changed prompt the user the update will be lost.
            if (item.HasChanged)
            {
                DialogResult result = MessageBox.Show(Resources.Resources.ImportSaveChangesPrompt, Resources.Resources.OpenFile, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            if (FileBrowser != null)
            {
                string filter = GetFileBrowserFilterString(item.Language);
                string defaultExtension = Resources.Resources.BTVBS;
                try
                {
                    string fileData;
                    string selectedFile = "";
                    string initialDirectory = "";
                    DialogResult result = FileBrowser.Open(defaultExtension, filter, initialDirectory, out selectedFile, out fileData);

                    // A null fileData means the browser returned no content, and then nothing is
                    // changed.
                    if (result == DialogResult.OK && fileData != null)
                    {
                        this.UpdateEditorAndDocumentToFileData(fileData);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Resources.Resources.ErrorOpeningFile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Exports a file(Script document only)
        /// </summary>
        public void Export()
        {
            ScriptDocumentItem item = ActiveDocument;

            if (item == null)
            {
                return;
            }

            if (FileBrowser != null)
            {
                string filter = GetFileBrowserFilterString(item.Language);
                string defaultExtension = Resources.Resources.BTVBS;
                bool overwritePrompt = true;
                // Export writes the editor's current text, synced into the document, rather than
                // the last saved code.
                if (UpdateEditorToDocument())
                {
                    try
                    {
                        FileBrowser.Save(defaultExtension, filter, overwritePrompt, this.ActiveDocument.Code);
                    }
                    catch (Exception e)
                    {
                        
                        // If DB is updateable return different error message for native BMD
                        string errorMessage = e.Message;
                        System.Data.SqlClient.SqlException exc = e as System.Data.SqlClient.SqlException;
                        // SQL error number 4427 is reported with a fixed read-only table message
                        // instead of the raw exception text.
                        if(exc != null && exc.Number == 4427)
                        {
                            errorMessage = "Unable to save changes, database table is read only.";
                        }
                        MessageBox.Show(errorMessage, Resources.Resources.ErrorSavingFile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new script library
        /// </summary>
        public void AddNewLibrary()
        {
            if (_scriptNavigator != null)
            {
                _scriptNavigator.AddNewLibrary();
            }
        }

        /// <summary>
        /// Adds an existing script library
        /// </summary>
        public void AddExistingLibrary()
        {
            if (_scriptNavigator != null)
            {
                _scriptNavigator.AddExistingLibrary();
            }
        }

        /// <summary>
        /// Saves and checkin the selected script document if it is modified
        /// </summary>
        public void SaveAndCheckinLibrary()
        {
            try
            {
                if (ScriptLibraryFile != null && this.CheckIfScriptLibraryIsModifiedOutsideEditor(true))
                {
                    // After check-in the read time is reset first, so a later save does not see
                    // the file as changed outside the editor.
                    if (ScriptLibraryFile.SaveAndCheckIn(ActiveDocument.Name, ActiveEditor.EditorText.TrimEnd(' ')))
                    {
                        _scriptNavigator.SetLastReadTime(ActiveDocument);
                        _scriptNavigator.SetScriptLibraryIcon(ActiveDocument);
                        if (this.ScriptLibraryStatusChanged != null)
                        {
                            this.ScriptLibraryStatusChanged(this, new EventArgs());
                        }
                        // The document and assistant are refreshed only after the check-in
                        // succeeds.
                        this.UpdateEditorToDocument();
                        this.UpdateScriptAssistant();
                    }
                }
            }
            catch (Exception ex)
            {
                // ActiveDocument is used here without a null check, so a failure with no active
                // document would throw again inside the handler.
                string message = Resources.Resources.ScriptLibrarySaveAndCheckinError + " " + _scriptNavigator.GetExceptionMessage(ex,ActiveDocument.Name,RightType.Write);
                MessageBox.Show(message, Resources.Resources.ScriptLibrary, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Checks in the specified script library if it is modified
        /// </summary>
        /// <param name="scriptLibraryName">The script library to check in</param>
        public void CheckinLibrary(string scriptLibraryName)
        {
            if (string.IsNullOrEmpty(scriptLibraryName))
            {
                return;
            }

            try
            {
                
                // The outside-change check always looks at the active document, not at
                // scriptLibraryName.
                if (ScriptLibraryFile != null && this.CheckIfScriptLibraryIsModifiedOutsideEditor(true) )
                {
                    // The text written comes from the active editor, even when scriptLibraryName
                    // names a different library. The navigator state is refreshed only when the
                    // two match.
                    if (ScriptLibraryFile.SaveAndCheckIn(scriptLibraryName, ActiveEditor.EditorText.TrimEnd(' ')))
                    {
                        if (scriptLibraryName == ActiveDocument.Name)
                        {
                            _scriptNavigator.SetLastReadTime(ActiveDocument);
                            _scriptNavigator.SetScriptLibraryIcon(ActiveDocument);
                            if (this.ScriptLibraryStatusChanged != null)
                            {
                                this.ScriptLibraryStatusChanged(this, new EventArgs());
                            }
                        }
                    }                            
                }
            }
            catch (Exception ex)
            {
                string message = Resources.Resources.ScriptLibrarySaveAndCheckinError + " " + _scriptNavigator.GetExceptionMessage(ex, scriptLibraryName, RightType.Write);
                MessageBox.Show(message, Resources.Resources.ScriptLibrary, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Remove the current script library node(not the actual file)
        /// </summary>
        public void RemoveLibrary()
        {
            // RemoveLibrary, DeleteLibrary and RenameLibrary use ActiveDocument without a null
            // check.
            if (_scriptNavigator != null
                && ! ActiveDocument.IsFolder
                && (ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries)
            {
                _scriptNavigator.RemoveLibrary(ActiveDocument.Name);
            }
        }

        /// <summary>
        /// Delete the selected libary
        /// </summary>
        public void DeleteLibrary()
        {
            if (_scriptNavigator != null
                && ! ActiveDocument.IsFolder 
                && (ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries)
            {
                _scriptNavigator.DeleteLibrary(ActiveDocument.Name);
            }
        }

        /// <summary>
        /// Rename the selected libary
        /// </summary>
        public void RenameLibrary()
        {
            if (_scriptNavigator != null
                && !ActiveDocument.IsFolder
                && (ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries)
            {
                _scriptNavigator.RenameLibrary();
            }
        }

        /// <summary>
        /// Open Windows Explorer with folder containing selected library and select the library.   
        /// </summary>
        public void OpenContainingFolder()
        {
            try
            {
                //Do not allow "Open Containing Folder" action on CheckOut enabled environment.
                if (ActiveDocument != null
                    && !ActiveDocument.IsFolder
                    && (ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries
                    && !ScriptLibraryFile.IsVault(ActiveDocument.Name))
                {
                    // Quotes are stripped from the path so that it cannot break the quoted /select
                    // argument.
                    Process.Start("explorer.exe", "/select,\"" + ActiveDocument.Name.Replace("\"", "") + "\"");
                }
            }
            catch (Exception ex)
            {
                string message = string.Format(Resources.Resources.OpenContainingFolderError, Path.GetDirectoryName(ActiveDocument.Name)) + " " + _scriptNavigator.GetExceptionMessage(ex, ActiveDocument.Name, RightType.Read);
                MessageBox.Show(message, Resources.Resources.ScriptLibrary, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Displays Properties dialog for the selected library.
        /// </summary>
        public void ShowProperties()
        {
            try
            {
                if (ActiveDocument != null 
                    && this.ScriptLibraryFile != null 
                    && !ActiveDocument.IsFolder 
                    && (ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries)
                {
                    // Vault libraries use the store's own properties view, and file libraries use
                    // the local dialog.
                    if (ScriptLibraryFile.IsVault(ActiveDocument.Name))
                    {
                        ScriptLibraryFile.ShowProperties(ActiveDocument.Name);
                    }
                    else
                    {
                        PropertyDialog dialog = new PropertyDialog(ActiveDocument.Name,ScriptLibraryFile);
                        dialog.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                string message = string.Format(Resources.Resources.ShowPropertiesError,ActiveDocument.Name) + " " + _scriptNavigator.GetExceptionMessage(ex, ActiveDocument.Name, RightType.Read);
                MessageBox.Show(message, Resources.Resources.ScriptLibrary, MessageBoxButtons.OK);
            }
        }
        
        /// <summary>
        /// Checks whether the script library is modified outside the editor with respect to the last read time of the script library file.
        /// </summary>
        /// <param name="bSaveAndCheckin"></param>
        /// <returns></returns>
        public bool CheckIfScriptLibraryIsModifiedOutsideEditor(bool bSaveAndCheckin)
        {
            DateTime? lastReadTime = _scriptNavigator.GetLastReadTime(ActiveDocument);

            bool isVault = ScriptLibraryFile.IsVault(ActiveDocument.Name);

            //Fix BUG #10865,No prompt when you save a BMD vault library that was modified outside editor,after you select save icon once.
            // If it is source safe then we dont need this check during save operations
            if (isVault && !bSaveAndCheckin)
            {
                return true;
            }

            DateTime lastWriteTime;
            //We will find lastwritetime of vault file in local time(Client's) to compare with the last read time of the file stored by the Editor.
            //Because,in case of VSS the lastwritetime of the vault file is in server time.
            if (isVault && bSaveAndCheckin != false) 
            {
                long unixLastmod;
                ScriptLibraryFile.GetFileLastWriteTime(ActiveDocument.Name, out unixLastmod);
                // The epoch is built with an unspecified kind, so it compares as a plain value
                // against the editor's stored read time.
                DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);
                // The stamp is in whole seconds since the Unix epoch, and one second is 10,000,000
                // ticks. For example, 86,400 gives 864,000,000,000 ticks, which is one day, so the
                // result is 1970-01-02 00:00.
                TimeSpan sinceEpoch = new TimeSpan(unixLastmod * TimeSpan.TicksPerSecond);
                lastWriteTime = unixEpoch.Add(sinceEpoch);

            }
            else
            {
                FileInfo info = new FileInfo(ActiveDocument.Name);
                lastWriteTime = info.LastWriteTime;
            }

            //Fix BUG #10861,status bar doesnt update when you save and checkin libraries which were checkedOut from other user. This will also fix #10865 for VSS repositories.
            if (lastReadTime.HasValue && lastReadTime.Value < lastWriteTime)
            {
                //prompt
                ScriptLibraryModifiedPromptDialog dlg = new ScriptLibraryModifiedPromptDialog();
                dlg.MessageLabel = Resources.Resources.FileIsModified;
                DialogResult result = dlg.ShowDialog();
                // Cancel and No both abort the save. OK exports the editor text to a file first
                // and still aborts, so the file on disk is not overwritten.
                if (result == DialogResult.Cancel || result == DialogResult.No)
                {
                    return false;
                }
                else if (result == DialogResult.Yes)
                {
                    return true;
                }
                else if (result == DialogResult.OK)
                {
                    //export
                    Export();
                    return false;
                }
            }

            // Any other dialog result, or no outside change at all, lets the caller proceed.
            return true;
        }

        /// <summary>
        /// Saves the active script library
        /// </summary>
        /// <returns>Returns an ok if there is no error while saving</returns>
        public ResultType SaveScriptLibrary()
        {
            
            try
            {
                // An unmodified library counts as successfully saved.
                if (! ActiveDocument.IsModified)
                {
                    return ResultType.Ok;
                }
                if (!ScriptLibraryFile.Exists(ActiveDocument.Name))
                {
                    return ResultType.Error;
                } 
                // A vault library must be checked out before it can be written.
                if (ScriptLibraryFile.IsVault(ActiveDocument.Name) && !ScriptLibraryFile.IsCheckedOut(ActiveDocument.Name))
                {
                    return ResultType.Error;
                }
                if (ActiveDocument.ReadOnly)
                {
                    return ResultType.Error;
                }

                // Passing false skips the outside-change check for vault libraries. File-system
                // libraries are still checked.
                if (this.CheckIfScriptLibraryIsModifiedOutsideEditor(false))
                {
                    // Trailing spaces are trimmed before writing. Trailing tabs and newlines are
                    // kept.
                    if (!ScriptLibraryFile.Save(ActiveDocument.Name, ActiveEditor.EditorText.TrimEnd(' ')))
                    {
                        return ResultType.Error;
                    }
                    else
                    {
                        _scriptNavigator.SetLastReadTime(ActiveDocument);
                        UpdateEditorToDocument();
                        UpdateScriptAssistant();
                    }
                }
                else
                {
                    return ResultType.Cancel;
                }
            }
            catch (Exception ex)
            {
                string message = string.Format(Resources.Resources.ScriptLibrarySaveError,ActiveDocument.Name) + " " + _scriptNavigator.GetExceptionMessage(ex, ActiveDocument.Name, RightType.Write);
                MessageBox.Show(message, Resources.Resources.ScriptLibrary, MessageBoxButtons.OK);
                return ResultType.Error;
            }
            
            return ResultType.Ok;
        }

        /// <summary>
        /// Displays a prompt to check if the user would like to check-in the library if it is
        /// modified and checked out.
        /// </summary>
        /// <param name="dontAskAgain">Indicates whether the user has opted to turn the prompt off</param>
        /// <returns>True if the prompt was not displayed or the prompt was displayed and the user selected yes to check-in.</returns>
        public bool DisplayCheckinPromptIfNeeded(out bool dontAskAgain)
        {
            dontAskAgain = false;

            ScriptDocumentItem itemToCheckIn = null;
            // Only the first modified, checked-out vault library is offered for check-in; any
            // others wait for a later call.
            foreach (string scriptLibraryName in this.ScriptLibrariesList)
            {
                if (ScriptLibraryFile.IsVault(scriptLibraryName) && ScriptLibraryFile.IsCheckedOut(scriptLibraryName))
                {
                    ScriptDocumentItem item = this.DocumentRootFolder.FindItem(scriptLibraryName);
                    if (item != null && item.IsModified)
                    {
                        itemToCheckIn = item;
                        break;    
                    }
                }
            }

            if (itemToCheckIn == null)
            {
                return true;
            }

            CheckInPromptDialog dlg = new CheckInPromptDialog();
            dlg.MessageLabel = Resources.Resources.CheckinPrompt;
            DialogResult result = dlg.ShowDialog();
            dontAskAgain = dlg.DontAskAgainStatus;
            _scriptNavigator.SelectItem(itemToCheckIn);

            if (result == DialogResult.Yes)
            {
                CheckinLibrary(itemToCheckIn.Name);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prints the active document
        /// </summary>
        public void Print()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.Print();
            }
        }

        /// <summary>
        /// Shows the print preview for the active document
        /// </summary>
        public void PrintPreview()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.PrintPreview();
            }
        }

        /// <summary>
        /// Performs an undo operation
        /// </summary>
        public void Undo()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.Undo();
            }
        }

        /// <summary>
        /// Performs an redo operation
        /// </summary>
        public void Redo()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.Redo();
            }
        }

        /// <summary>
        /// Performs a cut operation on the selected text.
        /// </summary>
        public void Cut()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.Cut();
            }
        }

        /// <summary>
        /// Performs a copy operation on the selected text.
        /// </summary>
        public void Copy()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.Copy();
            }
        }

        /// <summary>
        /// Performs a paste operation, using the clipboard contents.
        /// </summary>
        public void Paste()
        {
            // If the navigator is renaming a node, the paste goes into that label instead of the
            // editor.
            if (_scriptNavigator.PasteClipboardTextToLabelIfEditing())
            {
                return;
            }

            if (ActiveEditor != null)
            {
                ActiveEditor.Paste();
            }
        }

        /// <summary>
        /// Selects all the text in the document.
        /// </summary>
        public void SelectAll()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.SelectAll();
            }
        }

        /// <summary>
        /// Increases the indent of selected text or adds a tab to a current position if nothing is selected.
        /// </summary>
        public void IncreaseIndent()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.TextIndentIncrease();
            }
        }

        /// <summary>
        /// Decreases the indent of selected text or removes a tab to a current position if nothing is selected.
        /// </summary>
        public void DecreaseIndent()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.TextIndentDecrease();
            }
        }

        /// <summary>
        /// Add double forward slashes at the beginning of the line.
        /// </summary>
        public void CommentLines()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.TextLineComment();
            }
        }

        /// <summary>
        /// Removes comments on the first two characters of a line
        /// </summary>
        public void UncommentLines()
        {
            if (ActiveEditor != null)
            {
               ActiveEditor.TextLineUncomment();
            }
        }

        /// <summary>
        /// Shows a dialog for finding a string.
        /// </summary>
        public void Find()
        {
            if (ActiveEditor != null)
            {
               ActiveEditor.ShowFindDialog();
            }
        }

        /// <summary>
        /// Shows a dialog for finding a string.
        /// </summary>
        public void FindNext()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.FindNext();
            }
        }

        /// <summary>
        /// Shows a dialog for finding a string.
        /// </summary>
        public void FindPrevious()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.FindPrevious();
            }
        }

        /// <summary>
        /// Shows a incremental find
        /// </summary>
        public void FindIncremental()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.ShowFindIncremental();
            }
        }

        /// <summary>
        /// Shows a dialog for replacing a string.
        /// </summary>
        public void Replace()
        {
            // Replace is not offered on read-only documents.
            if (ActiveEditor != null && !ActiveDocumentReadOnly)
            {
                ActiveEditor.ShowReplaceDialog();
            }
        }

        /// <summary>
        /// Shows a dialog for going directly to a line in a document.
        /// </summary>
        public void GoToLine()
        {
            if (ActiveEditor != null)
            {
                ActiveEditor.ShowGotoDialog();
            }
        }

        /// <summary>
        /// Select the first document
        /// </summary>
        public void SelectFirstDocument()
        {
            if (DocumentRootFolder != null)
            {
                ScriptDocumentItem item = DocumentRootFolder.FirstDocumentItem;
                if (item != null)
                {
                    ActiveDocument = item;
                }
            }
        }
       
        /// <summary>
        /// Updates the editor text and active document code with the info that is retrieved from file.
        /// </summary>
        /// <param name="fileData">File data. If this is null, editor will not be updated.</param>
        /// <returns>Return true new data is beign displayed in the editor and active document. False case is there is no active editor or active document or fileData is null.</returns>
        public bool UpdateEditorAndDocumentToFileData(string fileData)
        {
            if (ActiveDocument != null && ActiveEditor != null && fileData != null)
            {
                // After the null check above, fileData is never null here. This maps an empty
                // import to an empty script.
                string code = string.IsNullOrEmpty(fileData) ? "" : fileData;
                
                // The file's text replaces the editor's as an edit, which checks a vault library
                // out first, and the document takes the editor's text so that both agree.
                this.ActiveEditor.SelectAll();
                this.ActiveEditor.InsertText(code, true);
                this.ActiveDocument.Code = this.ActiveEditor.EditorText;
                return true;
            }            
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Updates the current document so that it contains the text from the current editor
        /// </summary>
        /// <returns>Returns true if the text was updated</returns>
        public bool UpdateEditorToDocument()
        {
            if (ActiveDocument != null && ActiveEditor != null)
            {
                ActiveDocument.Code = ActiveEditor.EditorText;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Save the current document
        /// </summary>
        public ResultType SaveActiveDocument()
        {
            if (ActiveDocument == null)
            {
                return ResultType.Error;
            }

            // The previous code is kept so it can be restored if the library write fails.
            string code = ActiveDocument.Code;

            // The caret is captured before Code is assigned and written back afterwards, so that
            // setting Code does not lose the caret.
            int position = ActiveDocument.CaretPosition;
            int anchor = ActiveDocument.CaretAnchor;

            // This assumes an editor exists whenever there is an active document.
            ActiveDocument.Code = ActiveEditor.EditorText;
            ActiveDocument.CaretPosition = position;
            ActiveDocument.CaretAnchor = anchor;

            //BUG #10295,setting active document.isprotected property to its parent,as scenario is datasource j.s has proprotected property set and transform script's should follow the 
            //editor option
            if (ActiveDocument.Parent != null)
            {
                ActiveDocument.Parent.ProtectedByDocumentPassword = ActiveEditor.IsProtected;
            }
            
            //if current item being saved and its a library item go do some library specific save handling
            if (!ActiveDocument.IsFolder && (ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries)
            {
                // A library node that is not in the libraries list is treated as saved without
                // touching the file.
                if (!ScriptLibrariesList.Contains(ActiveDocument.Name))
                {
                    return ResultType.Ok;
                }
                
                ResultType saveScriptLibraryResult = SaveScriptLibrary();
                if (saveScriptLibraryResult == ResultType.Error)
                {
                    // When the library write fails, the item keeps its last good code, but the
                    // editor still shows the unsaved text.
                    ActiveDocument.Code = code;
                }
                else if (saveScriptLibraryResult == ResultType.Cancel)
                {
                    return ResultType.Cancel;
                }

            }

            // Items with no data source have no shared copies to sync.
            if (ActiveDocument.DataSourceGuid == Guid.Empty)
            {
                return ResultType.Ok;
            }


            // Shared copies take the saved code, caret and protection so that every view of the
            // same script stays identical.
            foreach (ScriptDocumentItem shareditem in this.GetSharedItems(ActiveDocument))
            {
                shareditem.Code = ActiveDocument.Code;
                shareditem.CaretPosition = position;
                shareditem.CaretAnchor = anchor;

                //BUG #10295,
                if ( shareditem.Parent != null )
                {
                    shareditem.Parent.ProtectedByDocumentPassword = ActiveEditor.IsProtected;
                }
            }

            return ResultType.Ok;
        }

        /// <summary>
        /// Updates the item display text to the specified value
        /// </summary>
        /// <param name="item">The document item to update</param>
        /// <param name="value">The new value</param>

        public void UpdateItemDisplayText(ScriptDocumentItem item, string value)
        {
            if (_scriptNavigator != null)
            {
                _scriptNavigator.UpdateItemDisplayText(item, value);
            }
        }

        /// <summary>
        /// Sets the document item as in error. This also updates all shared items with the error.
        /// </summary>
        /// <param name="item">The item to set as an error</param>
        /// <param name="error">Whether the item is an error</param>
        public void SetItemError(ScriptDocumentItem item, bool error)
        {
            if (this.ScriptNavigator != null && item != null)
            {
                this.ScriptNavigator.SetItemError(item, error);
                item.HasErrors = error;

                if (item.DataSourceGuid != Guid.Empty)
                {
                    foreach (ScriptDocumentItem shareditem in this.GetSharedItems(item))
                    {
                        this.ScriptNavigator.SetItemError(shareditem, error);
                        shareditem.HasErrors = error;

                    }
                }
            }
        }

        /// <summary>
        /// Displays the script error message
        /// </summary>
        /// <param name="error">The string that represent the error message</param>
        public bool DisplayScriptErrorMessage(string error)
        {
            // The message text is adapted to the active document's folder before it is shown.
            error = GetOutputMessageString(ActiveDocument, error);
            string message = Resources.Resources.ScriptErrorMessage ;
            message += "\n\n";
            message += error;

            DialogResult result = MessageBox.Show(Container, message, Resources.Resources.ScriptEditor, MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
            // OK means the user chose to continue, and Cancel returns false.
            return result == DialogResult.OK;
        }

        /// <summary>
        /// To be used as a helper prior to calling SaveScriptLibrary()
        /// </summary>
        /// <returns> returns true if library is checkedout </returns>
        public bool IsScriptLibraryCheckedOut()
        {
            // Non-vault libraries always count as checked out.
            if (ScriptLibraryFile.IsVault(ActiveDocument.Name) && ! ScriptLibraryFile.IsCheckedOut(ActiveDocument.Name) )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Displays a prompt as to perform check-out if the library is available for checkout
        /// </summary>
        /// <returns>False if the user canceled, true otherwise.</returns>
        public bool ShowCheckOutPromptIfNeeded()
        {
            // With no active document there is nothing to check out, so callers proceed.
            if (ActiveDocument == null)
            {
                return true;
            }

            if ((ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries
                    && ScriptLibraryFile.IsVault(ActiveDocument.Name) && !ScriptLibraryFile.IsCheckedOut(ActiveDocument.Name))
            {
                // The read time and icon are refreshed only after a successful check-out. A failed
                // check-out returns false so callers abort the edit.
                if (ScriptLibraryFile.CheckOut(ActiveDocument.Name))
                {
                    _scriptNavigator.SetLastReadTime(ActiveDocument);
                    _scriptNavigator.SetScriptLibraryIcon(ActiveDocument);
                    if (this.ScriptLibraryStatusChanged != null)
                    {
                        this.ScriptLibraryStatusChanged(this, new EventArgs());
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Resizes the controls which are docked on the document form.
        /// </summary>
        /// <param name="formPanelSize"></param>
        public void AdjustControlsSize(System.Drawing.Point formPanelSize)
        {
            if (ActiveScriptLibrariesFolderOptionsControl != null && ActiveScriptLibrariesFolderOptionsControl.Visible)
            {
                ActiveScriptLibrariesFolderOptionsControl.AdjustControlsSize(formPanelSize.X, formPanelSize.Y);
            }
        }

        /// <summary>
        /// Reloads the selected Library
        /// </summary>
        public void ReloadLibrary()
        {
            _scriptNavigator.ReloadLibrary(ActiveDocument);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Updates the assistant control with the script library file linking for intelisense
        /// </summary>
        private void UpdateScriptAssistant()
        {
            if (_scriptAssistantControl != null)
            {
                // The list is refreshed before the node so that the assistant knows about a
                // library that was just added.
                _scriptAssistantControl.ScriptLibrariesList = this.ScriptLibrariesList;
                // The library node is rebuilt from the document's current code.
                _scriptAssistantControl.UpdateScriptLibraryNode(ActiveDocument.Name, ActiveDocument.Code);
            }
        }

        /// <summary>
        /// Create the document form and it's child controls 
        /// </summary>
        private XtraForm CreateDocumentForm()
        {
            XtraForm form = new XtraForm();
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
  
            //  Setup the script editor
            ScriptEditorUserControl editor = new ScriptEditorUserControl(this);
            editor.DocumentChanged += Editor_DocumentChanged;
            editor.CaratPositionChanged += Editor_CaratPositionChanged;
            editor.TestScriptClicked += Editor_TestScriptClicked;
            editor.ProtectedChanged += Editor_ProtectedChanged;
            editor.Dock = DockStyle.Fill;
            form.Controls.Add(editor);

            //  Setup ScriptLibrariesFolderOptions link
            ScriptLibrariesFolderOptionsUserControl scriptLibrariesFolderOptionsUserControl = new ScriptLibrariesFolderOptionsUserControl(this);

            scriptLibrariesFolderOptionsUserControl.AddNewScriptLibraryLinkClicked += AddNewScriptLibraryLinkClicked;
            scriptLibrariesFolderOptionsUserControl.AddExistingScriptLibraryLinkClicked += AddExistingScriptLibraryLinkClicked;
            scriptLibrariesFolderOptionsUserControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            form.Controls.Add(scriptLibrariesFolderOptionsUserControl);
              // The folder-options control starts hidden and only
              // ShowScriptLibrariesFolderOptionsControlIfNeeded reveals it.
              scriptLibrariesFolderOptionsUserControl.Hide();

            return form;
        }

        /// <summary>
        /// Determines whether assistant and navigator controls are suppossed to be enabled. Use this 
        /// function to enable the controls. The reason for having helper function is that there is more
        /// than one reason to enable a control(ActiveDocument == null,RootFolder == null etc); easier to 
        /// maintain if the logic is kept to one place.
        /// </summary>
        private void SetAssistantAndNavigatorEnabled()
        {
            if (_documentRootFolder != null)
            {
                _scriptNavigator.Enabled = true;
                // The assistant is enabled only when there is a root folder, an assistant tree and
                // an editable active document.
                _scriptAssistantControl.Enabled = (_scriptAssistantRootFolder != null && ActiveDocument != null && !ActiveDocument.ReadOnly);
            }
            else
            {
                _scriptNavigator.Enabled = false;
                _scriptAssistantControl.Enabled = false;
            }
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Gets the shared items
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private List<ScriptDocumentItem> GetSharedItems(ScriptDocumentItem item)
        {
            List<ScriptDocumentItem> sharedItems = new List<ScriptDocumentItem>();

            if (item == null)
            {
                return sharedItems;
            }


            // This assumes DocumentRootFolder is set whenever an item is passed in.
            foreach (ScriptDocumentItem docItem in this.DocumentRootFolder.ToDocumentItems(item.DataSourceGuid))
            {
                //make sure the shared items are actually of the same data source, db table , library file etc and theyre not the same object
                // the compare should be name based.
                if (docItem.Name == item.Name && docItem.ID != item.ID
                    &&
                    (((item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.TransformScript) == ScriptDocumentItem.ScriptDocumentItemType.TransformScript)
                    == ((docItem.ItemType & ScriptDocumentItem.ScriptDocumentItemType.TransformScript) == ScriptDocumentItem.ScriptDocumentItemType.TransformScript)))
                {
                    sharedItems.Add(docItem);
                }     
            }

            return sharedItems;
        }

        /// <summary>
        /// Gets the filter string for a message box
        /// </summary>
        /// <param name="language">The Language of the document(Used to format the filter string)</param>
        /// <returns>The formatted filter string</returns>
        private string GetFileBrowserFilterString(ScriptLanguage language)
        {
            string filter = string.Empty;
            switch (language)
            {
                case ScriptLanguage.JavaScript:
                    filter = Resources.Resources.JavaScriptFilter + Resources.Resources.AllFilesFilter;
                    break;
                case ScriptLanguage.VBScript:
                    filter = Resources.Resources.VBScriptFilter + Resources.Resources.AllFilesFilter;
                    break;
            }

            return filter;
        }
        #endregion

        #region Events

        /// <summary>
        /// This event is raised when column character has been selected in the Symbol Form
        /// </summary>
        /// <param name="from">The character form object</param>
        /// <param name="character">The character object</param>
        private void SymbolForm_CharacterInserted(object from, RecentCharacter character)
        {
            if (ActiveEditor != null)
            {
                // This converts the code point to a string. Code points above U+FFFF become a
                // surrogate pair.
                InsertText(char.ConvertFromUtf32(character.Character), true);
            }
        }

        /// <summary>
        /// Event handler raised when script assistant control is asked to insert Text
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        private void ScriptAssistantControl_InsertText(object sender, ScriptAssistantEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // Prompt the user to check out if needed
                if (!ShowCheckOutPromptIfNeeded())
                {
                    return;
                }

                if (ActiveEditor != null)
                {
                    // A snippet item expands as a template. Any other item inserts its text and
                    // replaces the selection.
                    if (e.SelectedItem.IsSnippet)
                    {
                        ActiveEditor.InsertSnippet(e.SelectedItem.SnippetName);
                    }
                    else
                    {
                        ActiveEditor.InsertText(e.SelectedItem.InsertText, true);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler to respond to the ScriptTextChanged event in SelectedItemScriptCodeChanged.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_SelectedItemScriptCodeChanged(object sender, EventArgs e)
        {
            if (ActiveEditor != null && ActiveDocument != null)
            {
                // The editor is reloaded when the navigator changes the code of the selected item
                // from outside the editor.
                ActiveEditor.EditorText = ActiveDocument.Code;
            }
        }

        /// <summary>
        /// Event handler to respond the SelectedItemChanged event in ScriptNavigator.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_SelectedItemChanged(object sender, NavigatorEventArgs e)
        {
            ScriptDocumentItem oldItem = ActiveDocument;
            ScriptDocumentItem newItem = e.SelectedItem;

            //  Get the Id's of the two items being compared
            Guid oldItemId = oldItem == null ? Guid.Empty : oldItem.ID;
            Guid newItemId = newItem == null ? Guid.Empty : newItem.ID;

            //  Check to make sure the new item is not the same as the old item
            if (oldItemId != newItemId)
            {
                // Before checking out and other stuff about libraries , we should the save current document.
                // This is to cover the case where the document was just created but has unsaved content.
                // BMD-020924
                ResultType resultType = this.SaveActiveDocument();
                if (resultType == ResultType.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                // Only user-driven selections are offered to listeners, and they can veto the
                // change and supply an output message.
                if (e.UserSelectedItem && UserChangedDocument != null)
                {
                    // Folders are reported as null so listeners see only real documents.
                    ScriptEditorEventArgs args = new ScriptEditorEventArgs((newItem == null || newItem.IsFolder ? null : newItem)
                        , (oldItem == null || oldItem.IsFolder ? null : oldItem),
                        newItem != null && newItem.Parent != null && newItem.Parent.ProtectedByDocumentPassword, false);
                    UserChangedDocument(this, args);

                    if (args.Cancel)
                    {
                        this.Container.OutputMessage = GetOutputMessageString(ActiveDocument,args.OutputMessage);
                        this.Container.OutputTextColor = args.ExecuteSuccess ? Color.Black : Color.Red;
                        e.Cancel = true;
                        return;
                    }
                    else if (newItem != null)
                    {
                        if (newItem.IsFolder)
                        {
                            this.Container.OutputMessage = "";
                        }
                        else if (newItem.IsSelectable)
                        {
                            this.Container.OutputMessage = GetOutputMessageString(newItem, args.OutputMessage);
                            this.Container.OutputTextColor = args.ExecuteSuccess ? Color.Black : Color.Red;
                        }
                    }
                }
                
                // For null or non-selectable items the editor and folder options are hidden, so
                // nothing stays editable.
                if (newItem == null || !newItem.IsSelectable)
                {
                    //If the new item is null and I didnt hide it,when doc selection happens to be null the text editor below 
                    //wont be hidden and this would let user edit.
                    if (ActiveEditor != null)
                    {
                        ActiveEditor.Hide();
                    }
                    
                    
                    //Hide this link always,it will re-appear only when a folder is selected  
                    if(ActiveScriptLibrariesFolderOptionsControl != null)
                    {
                        ActiveScriptLibrariesFolderOptionsControl.Hide();
                    }

                    ActiveDocument = null;
                }
                else
                {
                    if (ActiveEditor != null)
                    {
                       // The read-only flag is set before ActiveDocument. The setter returns early
                       // when the same ID is set again, and would then skip this.
                       ActiveEditor.ReadOnly = e.SelectedItem.ReadOnly;
                    }
                    ActiveDocument = e.SelectedItem;

                    //if it is a script library then update the selected script library in the assistant.
                    if ((newItem.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries)
                    {
                        // The assistant is updated only for library files, not for the libraries
                        // folder itself.
                        if (!ActiveDocument.IsFolder)
                        {
                            //updates the scriptAssistant with the new selected library
                            UpdateScriptAssistant();
                        }
                        ShowScriptLibrariesFolderOptionsControlIfNeeded();
                    }
                    //to check and make sure data document or data row script is loaded
                    else
                    {
                        ActiveEditor.Show();
                        //Hide this link always,it will re-appear only when a folder is selected  
                        if (ActiveScriptLibrariesFolderOptionsControl != null)
                        {
                            ActiveScriptLibrariesFolderOptionsControl.Hide();
                        }
                    }
                }
            }            
            else
            {
                //In some cases(for instance switching datasource) 
                // where the old item and new item are the same, we need to still display a link to add new ML.
                ShowScriptLibrariesFolderOptionsControlIfNeeded();
            }
        }

        /// <summary>
        /// It displays links to add library files when User select a script library folder
        /// </summary>
        private void ShowScriptLibrariesFolderOptionsControlIfNeeded()
        {
            if (ActiveDocument != null)
            {
                //This applies only to script libraries folder
                if ((ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries
                    && ActiveDocument.IsFolder)
                {
                    // These branches assume an editor exists, which CreateDocumentForm guarantees.
                    ActiveEditor.Hide();
                    this._scriptAssistantControl.Enabled = false;

                    if (ActiveScriptLibrariesFolderOptionsControl != null)
                    {
                        ActiveScriptLibrariesFolderOptionsControl.Visible = true;
                        ActiveScriptLibrariesFolderOptionsControl.InfoLabelText = Resources.Resources.ScriptLibraryDescription;
                        ActiveScriptLibrariesFolderOptionsControl.AddNewScriptLibraryLabelVisible = true;
                        ActiveScriptLibrariesFolderOptionsControl.AddExistingScriptLibraryLabelVisible = true;

                        if (ActiveScriptLibrariesFolderOptionsControl.ParentForm != null)
                        {
                            ActiveScriptLibrariesFolderOptionsControl.AdjustControlsSize(ActiveScriptLibrariesFolderOptionsControl.ParentForm.Width, ActiveScriptLibrariesFolderOptionsControl.ParentForm.Height);
                        }
                    }
                }
                //We should NOT display editor if a file does not exist
                else if ((ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries
                    && ScriptLibraryFile != null && !ScriptLibraryFile.Exists(ActiveDocument.Name))
                {
                    ActiveEditor.Hide();
                    this._scriptAssistantControl.Enabled = false;

                    if (ActiveScriptLibrariesFolderOptionsControl != null)
                    {
                        ActiveScriptLibrariesFolderOptionsControl.Visible = true;
                        ActiveScriptLibrariesFolderOptionsControl.InfoLabelText = string.Format(Resources.Resources.ScriptLibraryDoesNotExist, ActiveDocument.Name);
                        ActiveScriptLibrariesFolderOptionsControl.AddNewScriptLibraryLabelVisible = false;
                        ActiveScriptLibrariesFolderOptionsControl.AddExistingScriptLibraryLabelVisible = false;

                        if (ActiveScriptLibrariesFolderOptionsControl.ParentForm != null)
                        {
                            ActiveScriptLibrariesFolderOptionsControl.AdjustControlsSize(ActiveScriptLibrariesFolderOptionsControl.ParentForm.Width, ActiveScriptLibrariesFolderOptionsControl.ParentForm.Height);
                        }

                    }

                    //--Fix BMD-027466 Modifying a library renamed or deleted outside BMD shows incorrect error.
                    SetItemError(ActiveDocument, true);
                    if (this.ScriptLibraryStatusChanged != null)
                    {
                        this.ScriptLibraryStatusChanged(this, new EventArgs());
                    }
                }
                //Non script libary items
                else
                {                    
                    // Read-only is reapplied before the editor is shown again.
                    ActiveEditor.ReadOnly = ActiveDocument.ReadOnly;
                    ActiveEditor.Show();

                    //Hide this link always,it will re-appear only when a folder is selected
                    if (ActiveScriptLibrariesFolderOptionsControl != null)
                    {
                        ActiveScriptLibrariesFolderOptionsControl.Hide();
                    }
                }
            }

            
        }

        /// <summary>
        /// Event handler raised when the document form is clicked
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_Clicked(object sender, EventArgs e)
        {
            SetFocus();
        }

        /// <summary>
        /// Event handler raised when the script navigator has an import
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_ImportClicked(object sender, EventArgs e)
        {
            Import();
        }

        /// <summary>
        /// Event handler raised when the script navigator has an export
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_ExportClicked(object sender, EventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Event handler raised when the script navigator has a print
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_PrintClicked(object sender, EventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Event handler raised when the script navigator has print preview
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_PrintPreviewClicked(object sender, EventArgs e)
        {
            PrintPreview();
        }

        /// <summary>
        /// Event handler raised when the script navigator has a DisableScript
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_DisableScriptsClicked(object sender, NavigatorEventArgs e)
        {
            ScriptDocumentItem oldItem, newItem;

            oldItem = ActiveDocument;
            newItem = e.SelectedItem;

            // This assumes the item has a parent. The last argument marks the event as a
            // disable-scripts request rather than a selection.
            ScriptEditorEventArgs args = new ScriptEditorEventArgs(newItem, oldItem,
                                    newItem.Parent.ProtectedByDocumentPassword, true);

            if (UserChangedDocument != null)
            {
                UserChangedDocument(this, args);
            }
        }

        /// <summary>
        /// Event handled raised when the script navigator has a save
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_SaveClicked(object sender, EventArgs e)
        {
            SaveScriptLibrary();
        }

        /// <summary>
        /// Event handled raised when the script navigator has a SaveAndCheckin
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_SaveAndCheckinClicked(object sender, EventArgs e)
        {
            SaveAndCheckinLibrary();
        }

        /// <summary>
        /// Event handled raised when the script navigator has a OpenContainingFolder
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_OpenContainingFolderClicked(object sender, EventArgs e)
        {
            OpenContainingFolder();
        }

        /// <summary>
        /// Event handled raised when the script navigator has a Properties
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_PropertiesClicked(object sender, EventArgs e)
        {
            ShowProperties();
        }

        /// <summary>
        /// Event handled raised when the script navigator has a TabKeyPressed
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_TabKeyPressed(object sender, EventArgs e)
        {
            //If script editor is visible set focus on it.
            if (ActiveEditor != null && ActiveEditor.Visible)
            {
                SetFocus();
            }
            //If libraries hyperlink is visible set focus on it
            else if (ActiveScriptLibrariesFolderOptionsControl != null && ActiveScriptLibrariesFolderOptionsControl.Visible)
            {
                ActiveScriptLibrariesFolderOptionsControl.Focus();
            }

        }

        /// <summary>
        /// Event handler raised when the script navigator has script libraries list changed
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void ScriptNavigator_ScriptLibrariesListChanged(object sender, NavigatorEventArgs e)
        {
            ScriptEditorEventArgs args = new ScriptEditorEventArgs(e.ScriptLibrariesList);
            if (ScriptLibrariesListChanged != null)
            {
                ScriptLibrariesListChanged(this, args);
            }

            // The assistant follows the list change. A rename drops the old node and rebuilds from
            // the active document.
            switch (e.LibrariesListChangeType)
            {
                case NavigatorEventArgs.ScriptLibrariesListChangeType.Add:
                    UpdateScriptAssistant();
                    break;
                case NavigatorEventArgs.ScriptLibrariesListChangeType.Remove:
                    _scriptAssistantControl.RemoveScriptLibraryNode(e.ScriptLibraryName);
                    break;
                case NavigatorEventArgs.ScriptLibrariesListChangeType.Rename:
                    _scriptAssistantControl.RemoveScriptLibraryNode(e.ScriptLibraryName);
                    UpdateScriptAssistant();
                    break;
            }

        }

        /// <summary>
        /// Event handler raised when the editors has a cahnge to the DocumentChanged event
        /// </summary>
        /// <param name="source">The source object</param>
        /// <param name="e">Event Arguments</param>
        void Editor_DocumentChanged(object source, ScriptEditorEventArgs e)
        {
            if (e.Item != null && ActiveEditor != null)
            {
                //make DataSource Enable if users modifies the text
                if (this.IsEnabled != true)
                {
                    this.IsEnabled = true;
                }

                //BUG 10297, if there are no changes in the editor just the selection , we need to update only the icon for the document node.
                int oldItemLength = string.IsNullOrEmpty(ActiveDocument.OriginalCode) ? 0 : ActiveDocument.OriginalCode.Length; 
                int newItemLength = string.IsNullOrEmpty(ActiveEditor.EditorText)?0:ActiveEditor.EditorText.Length; 
                // The length is compared first as a cheap test, and the full string compare covers
                // edits of equal length. Null and empty text both count as length zero.
                bool modified = oldItemLength != newItemLength || !string.Equals(ActiveEditor.EditorText, ActiveDocument.OriginalCode);
               

                //only update if the value is different 18900
                bool shouldBeModified = ActiveDocument.IsModified != ActiveDocument.HasChanged || ((ActiveDocument.IsModified == modified) == false);
                
                
                if (shouldBeModified) // BMD-023181
                {
                    ActiveDocument.IsModified = modified;
                    ActiveDocument.HasChanged = modified;    
                    ScriptNavigator.SetItemModified(ActiveDocument, modified);
                                       
                    //set the same state to shared items
                    if (ActiveDocument.DataSourceGuid != Guid.Empty)
                    {
                        foreach (ScriptDocumentItem sharedItem in this.GetSharedItems(ActiveDocument))
                        {
                            sharedItem.IsModified = modified;
                            sharedItem.HasChanged = modified;
                            ScriptNavigator.SetItemModified(sharedItem, modified);
                        }
                    }  
                
                }


                if (DocumentChanged != null)
                {
                    // This assumes every edited item has a parent; an item without one would throw
                    // here.
                    DocumentChanged(this, new ScriptEditorEventArgs(e.Item, e.Item.Parent.ProtectedByDocumentPassword));
                }
            }      
        }

        /// <summary>
        /// Event handler raised when the editors has a cahnge to the CaratPositionChanged event
        /// </summary>
        /// <param name="source">The source object</param>
        /// <param name="e">Event Arguments</param>
        void Editor_CaratPositionChanged(object source, EditorCaratPositionChangedEventArgs e)
        {
            if (EditorCaratPositionChanged != null)
            {
                EditorCaratPositionChanged(this, e);
            }
        }

        /// <summary>
        /// Event handler raised when the editors has a cahnge to the TestScript event
        /// </summary>
        /// <param name="source">The source object</param>
        /// <param name="e">Event Arguments</param>
        void Editor_TestScriptClicked(object sender, ScriptEditorEventArgs e)
        {
           //  check for existence of library file
            if (ActiveDocument != null 
                && (ActiveDocument.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries
                && ! this.ScriptLibraryFile.Exists(ActiveDocument.Name) )
            {
                ShowScriptLibrariesFolderOptionsControlIfNeeded();
                return ;
            }
            
            // The document is saved first so the test runs the current editor text.
            SaveActiveDocument();

            if (TestScriptClicked != null)
            {
                TestScriptClicked(this, e);

                // Line and column are moved only when the failed item is the one that was tested,
                // so an error raised in another document, such as a library it calls, does not
                // move the caret in this one.
                bool errorIsInTestedItem = !e.ExecuteSuccess && e.Item != null && e.ErrorItem != null && e.Item.ID == e.ErrorItem.ID; //e.ErrorItem==null condition covers case where you have two instances open with library document to expose bugs 10318 and 10321.

                this.Container.OutputMessage = GetOutputMessageString(ActiveDocument,e.OutputMessage);
                this.Container.OutputTextColor = e.ExecuteSuccess ? Color.Black : Color.Red;

                if (errorIsInTestedItem)
                {
                    this.Line = e.ErrorLine;
                    this.Column = e.ErrorColumn;
                }
            }
        }

        /// <summary>
        /// Event handler raised when the editors has a cahnge to the ProtectedChanged event
        /// </summary>
        /// <param name="source">The source object</param>
        /// <param name="e">Event Arguments</param>
        void Editor_ProtectedChanged(object sender, ScriptEditorEventArgs e)
        {
            // This routes through the IsProtected setter so the parent folder and the editor stay
            // in step.
            this.IsProtected = e.IsProtected;
        }

        

        /// <summary>
        /// Event handler raised when ScriptLibrariesFolderOption control has add new library link clicked event
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void AddNewScriptLibraryLinkClicked(object sender, ScriptEditorEventArgs e)
        {
            AddNewLibrary();
        }

        /// <summary>
        /// Event handler raised when ScriptLibrariesFolderOption control has add existing link clicked event
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">Event Arguments</param>
        void AddExistingScriptLibraryLinkClicked(object sender, ScriptEditorEventArgs e)
        {
            AddExistingLibrary();
        }
        #endregion
    }
}
