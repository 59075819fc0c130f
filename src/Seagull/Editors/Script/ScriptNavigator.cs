using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Holds the navigator's view modes.
    /// </summary>
    public class ScriptNavigatorUserControl : UserControl
    {
        public enum ViewModes
        {
            All,
            SelectedDataSource
        }
    }

    /// <summary>
    /// Shows the document's folders and scripts as a tree, where the user picks the item to edit,
    /// and keeps the script libraries folder in step with the library files.
    /// </summary>
    public class ScriptNavigator : ScriptNavigatorUserControl
    {
        /// <summary>
        /// Tested as a bit of ItemType, so the libraries folder and the library items both match
        /// it.
        /// </summary>
        private const ScriptDocumentItem.ScriptDocumentItemType LibraryFlag = ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries;
        private readonly ScriptEditorController _controller;
        private readonly TreeView _tree = new TreeView();
        private readonly CheckBox _showAll = new CheckBox();
        private readonly LabelBox _labelBox = new LabelBox();
        /// <summary>
        /// Filled by SetLastReadTime when a file is read or a library is added; an ID with no entry
        /// means the item was never read.
        /// </summary>
        private readonly Dictionary<Guid, DateTime> _readTimes = new Dictionary<Guid, DateTime>();
        /// <summary>
        /// Once set, this text replaces the item's name in its label; the state marks are still
        /// appended after it.
        /// </summary>
        private readonly Dictionary<Guid, string> _displayTexts = new Dictionary<Guid, string>();
        private ScriptDocumentFolder _root;
        private ScriptDocumentFolder _libraries;
        private string _librariesFolderPath;
        private IScriptLibraryFile _libraryFile;
        private ViewModes _viewMode;
        private Guid _dataSourceGuid;
        private string _objectName;
        private TreeNode _selected;
        private TreeNode _editNode;
        private ToolStripItem _disableScripts;
        /// <summary>
        /// True while this code moves the selection or the check box itself, so AfterSelect and
        /// CheckedChanged don't treat the change as the user's.
        /// </summary>
        private bool _silent;

        public ScriptNavigator(ScriptEditorController controller)
        {
            _controller = controller;
            _tree.Dock = DockStyle.Fill;
            _tree.HideSelection = false;
            // Only user selections get here; they go through ChangeSelection, where the listeners
            // can veto them.
            _tree.AfterSelect += (s, e) => { if (!_silent) ChangeSelection(Item(e.Node), e.Node, true); };
            // The tree doesn't select on right-click by itself, so the context menu would
            // otherwise act on the previously selected node.
            _tree.MouseDown += (s, e) => { if (e.Button == MouseButtons.Right && _tree.GetNodeAt(e.Location) != null) _tree.SelectedNode = _tree.GetNodeAt(e.Location); };
            // Comparing with _selected skips a node whose selection was vetoed; folders never
            // raise Clicked.
            _tree.NodeMouseDoubleClick += (s, e) => { if (e.Node == _selected && Item(e.Node).IsItem) Raise(Clicked); };
            _tree.KeyDown += Tree_KeyDown;
            // As a child of the tree, the box is placed in the same coordinates as node.Bounds.
            _tree.Controls.Add(_labelBox);
            _labelBox.Visible = false;
            // Enter commits and Escape drops the edit; losing focus commits it.
            _labelBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) EndRename(e.KeyCode == Keys.Enter); };
            _labelBox.LostFocus += (s, e) => EndRename(true);
            _showAll.Text = "Show all data sources";
            _showAll.Dock = DockStyle.Top;
            _showAll.CheckedChanged += (s, e) => ShowAll_CheckedChanged();
            _tree.ContextMenuStrip = new ContextMenuStrip();
            _tree.ContextMenuStrip.Opening += Menu_Opening;
            AddCommand("Import...", i => i.IsItem && !i.ReadOnly, i => Raise(ImportClicked));
            AddCommand("Export...", i => i.IsItem, i => Raise(ExportClicked));
            AddCommand("Print...", i => i.IsItem, i => Raise(PrintClicked));
            AddCommand("Print Preview", i => i.IsItem, i => Raise(PrintPreviewClicked));
            // Kept so Menu_Opening can switch its text to Enable Scripts.
            _disableScripts = AddCommand("Disable Scripts", i => ScriptsFolder(i) != null, ToggleScripts);
            AddCommand("Add New Library", i => (i.ItemType & LibraryFlag) == LibraryFlag, i => AddNewLibrary());
            AddCommand("Add Existing Library...", i => (i.ItemType & LibraryFlag) == LibraryFlag, i => AddExistingLibrary());
            AddCommand("Save", IsLibrary, i => Raise(SaveClicked));
            // Shown only for vault libraries, while Open Containing Folder is shown only for
            // others; neither appears without a library file.
            AddCommand("Save and Check In", i => IsLibrary(i) && _libraryFile != null && _libraryFile.IsVault(i.Name), i => Raise(SaveAndCheckinClicked));
            AddCommand("Reload", IsLibrary, ReloadLibrary);
            AddCommand("Rename\tF2", IsLibrary, i => RenameLibrary());
            AddCommand("Remove", IsLibrary, i => RemoveLibrary(i.Name));
            AddCommand("Delete\tDel", IsLibrary, i => DeleteLibrary(i.Name));
            AddCommand("Open Containing Folder", i => IsLibrary(i) && _libraryFile != null && !_libraryFile.IsVault(i.Name), i => Raise(OpenContainingFolderClicked));
            AddCommand("Properties", IsLibrary, i => Raise(PropertiesClicked));
            // The fill control is added first: docking lays out the later-added check box at the
            // top, and the tree takes the rest.
            Controls.Add(_tree);
            Controls.Add(_showAll);
        }

        public event EventHandler<NavigatorEventArgs> SelectedItemChanged;
        public event EventHandler<NavigatorEventArgs> DisableScriptsClicked;
        public event EventHandler<NavigatorEventArgs> ScriptLibrariesListChanged;
        public event EventHandler SelectedItemScriptCodeChanged, Clicked, ImportClicked, ExportClicked, PrintClicked, PrintPreviewClicked,
            SaveClicked, SaveAndCheckinClicked, OpenContainingFolderClicked, PropertiesClicked, TabKeyPressed;

        public IFileBrowser FileBrowser { get; set; }

        public IScriptLibraryFile ScriptLibraryFile
        {
            get { return _libraryFile; }
            // Rebuilt so the vault marks in the labels follow the new library file.
            set { _libraryFile = value; Rebuild(); }
        }

        /// <summary>
        /// The folder whose *.js files, subfolders included, fill the script libraries folder.
        /// </summary>
        public string ScriptLibrariesFolderPath
        {
            get { return _librariesFolderPath; }
            // Reloads the files from disk and rebuilds the tree.
            set { _librariesFolderPath = value; LoadLibraries(); }
        }

        /// <summary>
        /// The paths of the libraries in the script libraries folder.
        /// </summary>
        public List<string> ScriptLibrariesList
        {
            // A new list on every call, of full paths; empty when there is no libraries folder.
            get { return _libraries == null ? new List<string>() : _libraries.Where(i => i.IsItem).Select(i => i.Name).ToList(); }
        }

        public ScriptDocumentFolder RootFolder
        {
            get { return _root; }
            set
            {
                _root = value;
                // The first subfolder with the library flag; without one the library commands do
                // nothing.
                _libraries = value == null ? null : value.AllSubFolders.FirstOrDefault(f => (f.ItemType & LibraryFlag) == LibraryFlag);
                if (_libraries != null)
                {
                    // Selecting the folder shows the links that add libraries.
                    _libraries.IsSelectable = true;
                }

                LoadLibraries();
            }
        }

        public ViewModes ViewMode
        {
            get { return _viewMode; }
            set
            {
                _viewMode = value;
                // Silent so CheckedChanged doesn't set ViewMode again and write it to the
                // registry.
                Silently(() => _showAll.Checked = value == ViewModes.All);
                Rebuild();
            }
        }

        public Guid SelectedDataSourceGuid
        {
            get { return _dataSourceGuid; }
            set { _dataSourceGuid = value; Rebuild(); }
        }

        public string SelectedObjectName
        {
            get { return _objectName; }
            set { _objectName = value; Rebuild(); }
        }

        /// <summary>
        /// Selected when the navigator is first shown.
        /// </summary>
        public ScriptDocumentItem InitialSelectedDocumentItem { get; set; }

        /// <summary>
        /// Selects the item's node, or clears the selection, and raises SelectedItemChanged.
        /// </summary>
        public void SelectItem(ScriptDocumentItem item)
        {
            // An item hidden by the view mode has no node, so the selection is cleared.
            TreeNode node = item == null ? null : FindNode(_tree.Nodes, item.ID);
            // A folder the editor can't show stays selected, so the keys still move from it.
            if (item == null && _tree.SelectedNode != null && !Item(_tree.SelectedNode).IsSelectable)
            {
                node = _tree.SelectedNode;
            }

            ChangeSelection(item, node, false);
        }

        public void SetItemModified(ScriptDocumentItem item, bool modified)
        {
            item.IsModified = modified;
            UpdateLabel(item);
        }

        public void SetItemError(ScriptDocumentItem item, bool error)
        {
            item.HasErrors = error;
            UpdateLabel(item);
        }

        public void SetItemReadOnly(ScriptDocumentItem item, bool readOnly)
        {
            item.ReadOnly = readOnly;
            UpdateLabel(item);
        }

        public void SetParentNodeLabel(ScriptDocumentFolder folder, bool enableScripts)
        {
            folder.EnableScripts = enableScripts;
            UpdateLabel(folder);
        }

        public void UpdateItemDisplayText(ScriptDocumentItem item, string value)
        {
            _displayTexts[item.ID] = value;
            UpdateLabel(item);
        }

        /// <summary>
        /// Shows whether a vault library is checked in or out.
        /// </summary>
        public void SetScriptLibraryIcon(ScriptDocumentItem item)
        {
            UpdateLabel(item);
        }

        public void SetLastReadTime(ScriptDocumentItem item)
        {
            _readTimes[item.ID] = DateTime.Now;
        }

        public DateTime? GetLastReadTime(ScriptDocumentItem item)
        {
            DateTime time;
            // Null for a null item or one never read.
            return item != null && _readTimes.TryGetValue(item.ID, out time) ? time : (DateTime?)null;
        }

        /// <summary>
        /// Creates a new library file in the libraries folder and starts editing its name.
        /// </summary>
        public void AddNewLibrary()
        {
            if (_libraries == null || string.IsNullOrEmpty(_librariesFolderPath))
            {
                return;
            }

            // Counts up past taken names, listed or on disk: with NewLibrary.js and NewLibrary1.js
            // taken, NewLibrary2.js is used.
            string path = Path.GetFullPath(Path.Combine(_librariesFolderPath, "NewLibrary.js"));
            for (int n = 1; File.Exists(path) || ScriptLibrariesList.Contains(path); n++)
            {
                path = Path.GetFullPath(Path.Combine(_librariesFolderPath, "NewLibrary" + n + ".js"));
            }

            try
            {
                // The empty file is written before the item is added, so the name is taken on disk
                // and a failure adds nothing.
                File.WriteAllText(path, "");
            }
            catch (Exception ex)
            {
                MessageBox.Show(GetExceptionMessage(ex, path, RightType.Write), Resources.Resources.ScriptLibrary);
                return;
            }

            // The node is null when the view mode hides it; BeginRename then does nothing.
            BeginRename(AddLibrary(path, ""));
        }

        /// <summary>
        /// Adds a library file that the user picks with the file browser.
        /// </summary>
        public void AddExistingLibrary()
        {
            string fileName, fileData;
            if (_libraries != null && FileBrowser != null
                && FileBrowser.Open("js", Resources.Resources.JavaScriptFilter + Resources.Resources.AllFilesFilter, _librariesFolderPath, out fileName, out fileData) == DialogResult.OK
                && !string.IsNullOrEmpty(fileName))
            {
                // Items hold full paths, so FindItem only matches a full path.
                fileName = Path.GetFullPath(fileName);
                // A library already listed is just selected, never added twice.
                ScriptDocumentItem item = _libraries.FindItem(fileName);
                if (item != null)
                {
                    SelectItem(item);
                }
                else
                {
                    AddLibrary(fileName, fileData ?? "");
                }
            }
        }

        /// <summary>
        /// Starts editing the selected library's name; the file is renamed when the edit ends.
        /// </summary>
        public void RenameLibrary()
        {
            if (_selected != null && IsLibrary(Item(_selected)))
            {
                BeginRename(_selected);
            }
        }

        /// <summary>
        /// Drops the library from the libraries folder; the file stays.
        /// </summary>
        public void RemoveLibrary(string name)
        {
            // Matched by exact, case-sensitive path.
            ScriptDocumentItem item = _libraries == null ? null : _libraries.FirstOrDefault(i => i.IsItem && i.Name == name);
            if (item == null)
            {
                return;
            }

            _libraries.Remove(item);
            TreeNode node = FindNode(_tree.Nodes, item.ID);
            if (node != null)
            {
                // Silent so the tree's own reselection after removing a node isn't taken as the
                // user's pick.
                Silently(node.Remove);
                if (node == _selected)
                {
                    SelectItem(_libraries);
                }
            }

            // Raised even when the library had no node in the current view.
            RaiseListChanged(NavigatorEventArgs.ScriptLibrariesListChangeType.Remove, name);
        }

        /// <summary>
        /// Deletes the library file, after the user confirms, and drops the library.
        /// </summary>
        public void DeleteLibrary(string name)
        {
            if (MessageBox.Show("Delete the script library file " + name + "?", Resources.Resources.ScriptLibrary, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // File.Delete doesn't throw for a file that is already gone, so such a library is
                // still dropped.
                File.Delete(name);
            }
            catch (Exception ex)
            {
                MessageBox.Show(GetExceptionMessage(ex, name, RightType.Write), Resources.Resources.ScriptLibrary);
                return;
            }

            RemoveLibrary(name);
        }

        /// <summary>
        /// Reads the library file again, dropping the changes made in the editor.
        /// </summary>
        public void ReloadLibrary(ScriptDocumentItem item)
        {
            if (item == null || !IsLibrary(item))
            {
                return;
            }

            try
            {
                // If the read throws, the item keeps its current text.
                Read(item);
            }
            catch (Exception ex)
            {
                MessageBox.Show(GetExceptionMessage(ex, item.Name, RightType.Read), Resources.Resources.ScriptLibrary);
                return;
            }

            UpdateLabel(item);
            // Only the open document needs the editor to show the new text.
            if (item == _controller.ActiveDocument)
            {
                Raise(SelectedItemScriptCodeChanged);
            }
        }

        /// <summary>
        /// Readable text for a failed access to a library.
        /// </summary>
        public string GetExceptionMessage(Exception exception, string name, RightType rightType)
        {
            // Every right other than Read is reported as a write.
            string access = rightType == RightType.Read ? "read" : "written";
            // These are subclasses of IOException, so they must be tested before it.
            if (exception is FileNotFoundException || exception is DirectoryNotFoundException)
            {
                return "The script library " + name + " does not exist.";
            }

            if (exception is UnauthorizedAccessException || exception is SecurityException)
            {
                return "You do not have permission, so the script library " + name + " can't be " + access + ".";
            }

            if (exception is IOException)
            {
                return "The script library " + name + " can't be " + access + ": " + exception.Message;
            }

            return exception.Message;
        }

        /// <summary>
        /// Pastes the clipboard text into the library name being edited, if there is one.
        /// </summary>
        public bool PasteClipboardTextToLabelIfEditing()
        {
            if (_editNode == null)
            {
                return false;
            }

            // Line breaks are stripped because a file name is one line; with no text on the
            // clipboard nothing is pasted.
            _labelBox.SelectedText = Clipboard.GetText().Replace("\r", "").Replace("\n", "");
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (InitialSelectedDocumentItem != null)
            {
                SelectItem(InitialSelectedDocumentItem);
            }
        }

        /// <summary>
        /// Tab moves on to the editor or the libraries links.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Tab is taken only when the tree has focus, a document is open and someone listens;
            // otherwise focus moves as usual.
            if (keyData == Keys.Tab && _tree.Focused && _controller.ActiveDocument != null && TabKeyPressed != null)
            {
                TabKeyPressed(this, EventArgs.Empty);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private static ScriptDocumentItem Item(TreeNode node)
        {
            // Every node's Tag is set to its item in AddNodes.
            return node == null ? null : (ScriptDocumentItem)node.Tag;
        }

        private static bool IsLibrary(ScriptDocumentItem item)
        {
            // The libraries folder carries the flag too; IsFolder keeps it out.
            return !item.IsFolder && (item.ItemType & LibraryFlag) == LibraryFlag;
        }

        /// <summary>
        /// The folder whose scripts the item's Disable Scripts command turns off or on.
        /// </summary>
        private static ScriptDocumentFolder ScriptsFolder(ScriptDocumentItem item)
        {
            ScriptDocumentFolder folder = item as ScriptDocumentFolder ?? item.Parent;
            // FirstDocumentItem must exist, since ToggleScripts sends it in the event when a
            // folder is picked.
            return folder != null && folder.AllowChangingEnableScripts && folder.FirstDocumentItem != null ? folder : null;
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseListChanged(NavigatorEventArgs.ScriptLibrariesListChangeType change, string name)
        {
            if (ScriptLibrariesListChanged != null)
            {
                ScriptLibrariesListChanged(this, new NavigatorEventArgs(ScriptLibrariesList, change, name));
            }
        }

        private void Silently(Action action)
        {
            // The old value is restored, so a nested call doesn't end the outer call's silence.
            bool silent = _silent;
            _silent = true;
            try
            {
                action();
            }
            finally
            {
                _silent = silent;
            }
        }

        /// <summary>
        /// Shows the node selected and asks the listeners; a vetoed change goes back to the old node.
        /// </summary>
        private void ChangeSelection(ScriptDocumentItem item, TreeNode node, bool user)
        {
            TreeNode old = _selected;
            // The node is shown selected before the listeners run, so a veto has to move it back.
            Silently(() => _tree.SelectedNode = node);
            NavigatorEventArgs e = new NavigatorEventArgs(item, user);
            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(this, e);
            }

            if (e.Cancel)
            {
                Silently(() => _tree.SelectedNode = old);
            }

            // Read from the tree, so it is the new node, or the old one after a veto.
            _selected = _tree.SelectedNode;
        }

        private void ShowAll_CheckedChanged()
        {
            if (!_silent)
            {
                ViewMode = _showAll.Checked ? ViewModes.All : ViewModes.SelectedDataSource;
                // Saved only for the user's own changes; ViewMode set from code isn't written.
                RegistryUtility.SaveValue("ScriptNavigatorViewMode", (int)_viewMode);
            }
        }

        private bool IsShown(ScriptDocumentItem item)
        {
            // Shown in the All view, with no data source selected, or for items without a data
            // source; otherwise the data source must match, and the object too when both name one.
            return _viewMode == ViewModes.All || _dataSourceGuid == Guid.Empty || item.DataSourceGuid == Guid.Empty
                || (item.DataSourceGuid == _dataSourceGuid && (string.IsNullOrEmpty(_objectName) || string.IsNullOrEmpty(item.ObjectName) || item.ObjectName == _objectName));
        }

        /// <summary>
        /// Fills the tree from the root folder, keeping the selected item selected.
        /// </summary>
        private void Rebuild()
        {
            // Taken before the nodes are cleared, since _selected then refers to a removed node.
            ScriptDocumentItem selected = Item(_selected);
            Silently(() =>
            {
                _tree.BeginUpdate();
                _tree.Nodes.Clear();
                if (_root != null)
                {
                    AddNodes(_tree.Nodes, _root);
                }

                // Every rebuild expands the whole tree; collapsed folders aren't kept.
                _tree.ExpandAll();
                _tree.EndUpdate();
                // Null when the selected item is hidden after the rebuild.
                _selected = selected == null ? null : FindNode(_tree.Nodes, selected.ID);
                _tree.SelectedNode = _selected;
            });
        }

        private void AddNodes(TreeNodeCollection nodes, ScriptDocumentFolder folder)
        {
            // A hidden folder hides everything under it.
            foreach (ScriptDocumentItem item in folder.Where(IsShown))
            {
                TreeNode node = nodes.Add("");
                node.Tag = item;
                UpdateLabel(node);
                if (item is ScriptDocumentFolder)
                {
                    AddNodes(node.Nodes, (ScriptDocumentFolder)item);
                }
            }
        }

        private static TreeNode FindNode(TreeNodeCollection nodes, Guid id)
        {
            foreach (TreeNode node in nodes)
            {
                // Depth-first; the first node with the ID is returned.
                TreeNode found = Item(node).ID == id ? node : FindNode(node.Nodes, id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private void UpdateLabel(ScriptDocumentItem item)
        {
            // Items without a node in the current view are skipped.
            TreeNode node = FindNode(_tree.Nodes, item.ID);
            if (node != null)
            {
                UpdateLabel(node);
            }
        }

        /// <summary>
        /// The node's label: its name, then marks for disabled, vault state, read-only, error and modified.
        /// </summary>
        private void UpdateLabel(TreeNode node)
        {
            ScriptDocumentItem item = Item(node);
            ScriptDocumentFolder folder = item as ScriptDocumentFolder;
            string text;
            if (!_displayTexts.TryGetValue(item.ID, out text))
            {
                // Libraries show only their file name, since their Name is a full path.
                text = IsLibrary(item) ? Path.GetFileName(item.Name) : item.Name;
            }

            if (folder != null && !folder.EnableScripts)
            {
                text += " (disabled)";
            }

            if (IsLibrary(item) && _libraryFile != null && _libraryFile.IsVault(item.Name))
            {
                text += _libraryFile.IsCheckedOut(item.Name) ? " (checked out)" : " (checked in)";
            }

            // Read-only and error marks only go on items; the modified mark goes on folders too.
            if (folder == null && item.ReadOnly)
            {
                text += " (read-only)";
            }

            if (folder == null && item.HasErrors)
            {
                text += " (error)";
            }

            node.Text = item.IsModified ? text + " *" : text;
        }

        /// <summary>
        /// Puts a library item in the folder for each *.js file under the libraries path, and reads
        /// the files of the libraries the document already lists.
        /// </summary>
        private void LoadLibraries()
        {
            if (_libraries != null && !string.IsNullOrEmpty(_librariesFolderPath) && Directory.Exists(_librariesFolderPath))
            {
                // Listed libraries are read again, dropping unsaved text; those whose file is
                // missing keep their current text.
                foreach (ScriptDocumentItem item in _libraries.Where(i => IsLibrary(i) && File.Exists(i.Name)))
                {
                    Read(item);
                }

                // Searches subfolders too; sorted so new libraries are added in a fixed order.
                foreach (string file in Directory.GetFiles(_librariesFolderPath, "*.js", SearchOption.AllDirectories).Select(Path.GetFullPath).OrderBy(f => f))
                {
                    if (_libraries.FindItem(file) == null)
                    {
                        Read(NewLibraryItem(file));
                    }
                }
            }

            Rebuild();
        }

        private ScriptDocumentItem NewLibraryItem(string path)
        {
            ScriptDocumentItem item = new ScriptDocumentItem(path, "", ScriptLanguage.JavaScript, false);
            // With both bits set, IsLibrary holds and the item shows as a library.
            item.ItemType = ScriptDocumentItem.ScriptDocumentItemType.Item | LibraryFlag;
            _libraries.Add(item);
            return item;
        }

        private void Read(ScriptDocumentItem item)
        {
            // Code and OriginalCode are set to the same text, so the item starts unmodified.
            item.Code = item.OriginalCode = File.ReadAllText(item.Name);
            item.IsModified = item.HasChanged = false;
            SetLastReadTime(item);
        }

        /// <summary>
        /// Adds a library with the given text, selects it and tells the listeners.
        /// </summary>
        private TreeNode AddLibrary(string path, string code)
        {
            ScriptDocumentItem item = NewLibraryItem(path);
            // The text is not read from disk: empty for a new file, or what the file browser
            // returned.
            item.Code = item.OriginalCode = code;
            SetLastReadTime(item);
            // The tree is rebuilt first so the new item has a node; it is null if the view mode
            // hides it.
            Rebuild();
            TreeNode node = FindNode(_tree.Nodes, item.ID);
            ChangeSelection(item, node, true);
            RaiseListChanged(NavigatorEventArgs.ScriptLibrariesListChangeType.Add, path);
            return node;
        }

        private void BeginRename(TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            _editNode = node;
            node.EnsureVisible();
            // Only the file name is edited; EndRename keeps the directory.
            _labelBox.Text = Path.GetFileName(Item(node).Name);
            // At least 150 wide, else 40 beyond the node: a node 80 wide gets 150, one 200 wide
            // gets 240.
            _labelBox.SetBounds(node.Bounds.X, node.Bounds.Y, Math.Max(node.Bounds.Width + 40, 150), node.Bounds.Height);
            _labelBox.Show();
            _labelBox.Focus();
            _labelBox.SelectAll();
        }

        /// <summary>
        /// Renames the file to the edited name; a name without extension gets .js.
        /// </summary>
        private void EndRename(bool commit)
        {
            TreeNode node = _editNode;
            // Cleared first, so the LostFocus that follows Hide or Focus finds no edit and doesn't
            // rename twice.
            _editNode = null;
            if (node == null)
            {
                return;
            }

            _labelBox.Hide();
            ScriptDocumentItem item = Item(node);
            // A blank or unchanged name leaves the file as it is.
            string label = _labelBox.Text.Trim(), old = item.Name;
            if (commit && label.Length > 0 && label != Path.GetFileName(old))
            {
                // "Utils" becomes "Utils.js" in the old file's folder; "Utils.txt" stays as typed.
                string path = Path.Combine(Path.GetDirectoryName(old), Path.HasExtension(label) ? label : label + ".js");
                try
                {
                    // File.Move throws when the target exists; the item then keeps its old name.
                    File.Move(old, path);
                    item.Name = path;
                    UpdateLabel(node);
                    // Sent with the old path; ScriptLibrariesList already holds the new one.
                    RaiseListChanged(NavigatorEventArgs.ScriptLibrariesListChangeType.Rename, old);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(GetExceptionMessage(ex, old, RightType.Write), Resources.Resources.ScriptLibrary);
                }
            }

            _tree.Focus();
        }

        private void ToggleScripts(ScriptDocumentItem item)
        {
            // Never null here: the command is shown only when ScriptsFolder finds a folder.
            ScriptDocumentFolder folder = ScriptsFolder(item);
            SetParentNodeLabel(folder, !folder.EnableScripts);
            if (DisableScriptsClicked != null)
            {
                DisableScriptsClicked(this, new NavigatorEventArgs(item.IsFolder ? folder.FirstDocumentItem : item, true));
            }
        }

        private ToolStripItem AddCommand(string text, Func<ScriptDocumentItem, bool> shown, Action<ScriptDocumentItem> run)
        {
            // A tab splits off the shortcut text: "Rename\tF2" gives "Rename" and "F2". The keys
            // themselves are handled in Tree_KeyDown.
            string[] parts = text.Split('\t');
            ToolStripMenuItem menuItem = new ToolStripMenuItem(parts[0]);
            menuItem.ShortcutKeyDisplayString = parts.Length > 1 ? parts[1] : null;
            menuItem.Click += (s, e) => run(Item(_selected));
            // The predicate is kept in Tag; Menu_Opening casts every item's Tag to it.
            menuItem.Tag = shown;
            _tree.ContextMenuStrip.Items.Add(menuItem);
            return menuItem;
        }

        /// <summary>
        /// Shows the commands that apply to the selected node.
        /// </summary>
        private void Menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ScriptDocumentItem item = Item(_selected);
            foreach (ToolStripItem command in _tree.ContextMenuStrip.Items)
            {
                // With nothing selected, every command is hidden.
                command.Available = item != null && ((Func<ScriptDocumentItem, bool>)command.Tag)(item);
            }

            ScriptDocumentFolder folder = item == null ? null : ScriptsFolder(item);
            _disableScripts.Text = folder != null && !folder.EnableScripts ? "Enable Scripts" : "Disable Scripts";
            // The menu doesn't open when no command applies.
            e.Cancel = !_tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Any(c => c.Available);
        }

        private void Tree_KeyDown(object sender, KeyEventArgs e)
        {
            ScriptDocumentItem item = Item(_selected);
            // F2 and Delete act only on libraries; other keys pass on to the tree.
            if (item != null && IsLibrary(item) && (e.KeyCode == Keys.F2 || e.KeyCode == Keys.Delete))
            {
                if (e.KeyCode == Keys.F2)
                {
                    RenameLibrary();
                }
                else
                {
                    DeleteLibrary(item.Name);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// The box in which a library's name is edited; it takes Enter and Escape itself.
        /// </summary>
        private class LabelBox : TextBox
        {
            protected override bool IsInputKey(Keys keyData)
            {
                // Without this, dialog key processing takes Enter and Escape before KeyDown sees
                // them.
                return keyData == Keys.Enter || keyData == Keys.Escape || base.IsInputKey(keyData);
            }
        }
    }
}
