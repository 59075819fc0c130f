/*
 * Builds the editor window around a ScriptEditorController created in the constructor, which
 * supplies the document form, the navigator and the assistant that the window lays out with
 * splitters. Caret and selection events from the controller update the status label and the
 * assistant's visibility. Menu items call controller commands, and each menu refreshes its checked
 * and enabled states from the controller when it drops down, not when state changes. On load the
 * initial document is picked. On closing, the active document is saved, and the snippet, find
 * window and check-in prompt are handled before base.OnFormClosing raises the host's FormClosing
 * handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// The script editor window: navigator and assistant on the left, the document with the
    /// output area on the right, a menu of the controller's commands, the caret status and the
    /// optional OK and Cancel buttons.
    /// </summary>
    public class ScriptEditorForm : Form
    {
        // The controller may set these while it is built, so they exist before it.
        private readonly ToolStripMenuItem _lineNumbers = new ToolStripMenuItem("Line &Numbers");
        private readonly ToolStripMenuItem _incrementalFind = new ToolStripMenuItem("&Incremental Find Enabled");
        private readonly TextBox _output = new TextBox { Multiline = true, ReadOnly = true, BackColor = SystemColors.Window, ScrollBars = ScrollBars.Vertical };
        private readonly ToolStripStatusLabel _caret = new ToolStripStatusLabel();
        /// <summary>
        /// Hidden until the host sets ShowOKCancelButtons; the right-to-left flow puts the first
        /// button added at the right edge.
        /// </summary>
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Visible = false };
        /// <summary>
        /// Filled by DisplayCheckinPromptIfNeeded's out value; once true, later closes of this
        /// window skip the check-in prompt.
        /// </summary>
        private bool _dontAskCheckin;

        public ScriptEditorForm()
        {
            Text = "Script Editor";
            Size = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterParent;
            // Created before any layout, as the lines below take the document form, navigator and
            // assistant from it.
            Controller = new ScriptEditorController(this);

            Form document = Controller.DocumentForm;
            // A top-level form cannot be added to another control's Controls, so it is turned into
            // a child window and shown explicitly.
            document.TopLevel = false;
            document.Visible = true;
            document.SizeChanged += delegate { Controller.AdjustControlsSize(new Point(document.Width, document.Height)); };
            // Navigator fills the left panel and the assistant sits 250 pixels high at its bottom;
            // Pair adds fill, splitter, edge in that order, so left.Controls[1] is the splitter.
            Control left = Pair(Controller.ScriptNavigator, Controller.ScriptAssistant, DockStyle.Bottom, 250);
            // Assistant and its splitter start hidden until a selected document reports an
            // assistant tree.
            Controller.ScriptAssistant.Visible = left.Controls[1].Visible = false;
            // The document fills the right side above a 90-pixel output box, and the left panel is
            // docked 260 pixels wide.
            Controls.Add(Pair(Pair(document, _output, DockStyle.Bottom, 90), left, DockStyle.Left, 260));

            // Added before OK, so with the right-to-left flow Cancel ends up rightmost.
            AddButton("Cancel", DialogResult.Cancel);
            AddButton("OK", DialogResult.OK);
            // Docking runs from the last control added to the first, so the menu takes the top
            // edge first, the status strip the bottom, the buttons sit above the status strip, and
            // the split panel fills what is left.
            Controls.Add(_buttons);
            Controls.Add(new StatusStrip { Items = { _caret } });
            Controls.Add(MainMenuStrip = CreateMenu());

            Controller.EditorCaratPositionChanged += (s, e) => ShowCaret(e.Line, e.Column);
            Controller.SelectedDocumentChanged += delegate
            {
                // The assistant and its splitter show only while the assistant has a tree.
                Controller.ScriptAssistant.Visible = left.Controls[1].Visible = Controller.ScriptAssistant.IsVisible;
                // After a document switch the caret position comes from the controller, as no
                // caret event is raised for it.
                ShowCaret(Controller.Line, Controller.Column);
            };
        }

        /// <summary>
        /// The controller of this window's parts.
        /// </summary>
        public ScriptEditorController Controller { get; private set; }

        public string OutputMessage
        {
            get { return _output.Text; }
            set { _output.Text = value; }
        }

        public Color OutputTextColor
        {
            get { return _output.ForeColor; }
            set { _output.ForeColor = value; }
        }

        public bool OutputTextRightToLeft
        {
            get { return _output.RightToLeft == RightToLeft.Yes; }
            set { _output.RightToLeft = value ? RightToLeft.Yes : RightToLeft.No; }
        }

        public bool ShowOKCancelButtons
        {
            get { return _buttons.Visible; }
            set { _buttons.Visible = value; }
        }

        public IFileBrowser FileBrowser
        {
            get { return Controller.FileBrowser; }
            set { Controller.FileBrowser = value; }
        }

        public IScriptLibraryFile ScriptLibraryFile
        {
            get { return Controller.ScriptLibraryFile; }
            set { Controller.ScriptLibraryFile = value; }
        }

        public string ScriptLibrariesFolderPath
        {
            get { return Controller.ScriptLibrariesFolderPath; }
            set { Controller.ScriptLibrariesFolderPath = value; }
        }

        public bool ShowLineNumbers
        {
            get { return _lineNumbers.Checked; }
            set { _lineNumbers.Checked = value; }
        }

        public bool IncrementalFindEnabled
        {
            get { return _incrementalFind.Checked; }
            set { _incrementalFind.Checked = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A document the host selected before showing stays selected.
            if (Controller.InitialSelectedDocumentItem != null)
            {
                // The host's initial choice wins over whatever is active; only with neither does
                // the first document get selected.
                Controller.ActiveDocument = Controller.InitialSelectedDocumentItem;
            }
            else if (Controller.ActiveDocument == null)
            {
                Controller.SelectFirstDocument();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            // Mono's ShowDialog disables every other open form, the embedded document form too.
            Controller.DocumentForm.Enabled = true;
            base.OnShown(e);
        }

        /// <summary>
        /// Keeps the editor's text in its item before ScriptEditor's closing checks, which run in
        /// the FormClosing handlers that base.OnFormClosing raises. Cancel with the buttons
        /// discards, so it saves nothing.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only the visible Cancel button sets DialogResult to Cancel before closing, so only
            // that path skips saving and the checks.
            bool discard = ShowOKCancelButtons && DialogResult == DialogResult.Cancel;
            // A cancelled library save keeps the window open, with no more checks.
            e.Cancel = !discard && Controller.SaveActiveDocument() == ScriptEditorController.ResultType.Cancel;
            if (!discard && !e.Cancel)
            {
                // An unfinished snippet is cancelled so its placeholders do not remain in the text
                // being closed.
                if (Controller.IsSnippetActive)
                {
                    Controller.CancelActiveSnippet();
                }

                Controller.CloseFindReplaceWindow();
                // Needs both a library store and a loaded document; after "Don't ask again" the
                // prompt is not shown again for this window.
                if (!_dontAskCheckin && Controller.ScriptLibraryFile != null && Controller.DocumentRootFolder != null)
                {
                    Controller.DisplayCheckinPromptIfNeeded(out _dontAskCheckin);
                }
            }

            // When the close is already cancelled, base.OnFormClosing is skipped, so the host's
            // FormClosing handlers do not run.
            if (!e.Cancel)
            {
                base.OnFormClosing(e);
            }

            // A cancel from here or from a handler clears the result; otherwise a later close by
            // another route would still read Cancel at the discard test and skip saving.
            if (e.Cancel)
            {
                DialogResult = DialogResult.None;
            }
        }

        private void ShowCaret(int line, int column)
        {
            _caret.Text = string.Format("Ln {0}, Col {1}", line, column);
        }

        private void AddButton(string text, DialogResult result)
        {
            Button button = new Button { Text = text };
            button.Click += delegate
            {
                // Setting DialogResult closes a modal form by itself; a form shown modelessly
                // needs the explicit Close below.
                DialogResult = result;
                if (!Modal)
                {
                    Close();
                }
            };
            _buttons.Controls.Add(button);
        }

        /// <summary>
        /// A panel that fills with one control and docks the other at an edge, with a splitter.
        /// </summary>
        private static Control Pair(Control fill, Control edge, DockStyle dock, int size)
        {
            // Because docking runs from last to first, the edge control takes its edge first, the
            // splitter lies against it, and the fill control gets the rest.
            Panel panel = new Panel { Dock = DockStyle.Fill };
            fill.Dock = DockStyle.Fill;
            edge.Dock = dock;
            // Width and height both get the size, so one call serves Left and Bottom docking; only
            // the dimension across the dock has effect.
            edge.Size = new Size(size, size);
            panel.Controls.AddRange(new[] { fill, new Splitter { Dock = dock }, edge });
            return panel;
        }

        private MenuStrip CreateMenu()
        {
            ScriptEditorController c = Controller;
            ToolStripMenuItem file = new ToolStripMenuItem("&File"), edit = new ToolStripMenuItem("&Edit"), search = new ToolStripMenuItem("&Search"),
                library = new ToolStripMenuItem("&Library"), view = new ToolStripMenuItem("&View");
            ToolStripMenuItem import = Item(file, "&Import...", c.Import);
            Item(file, "&Export...", c.Export);
            Item(file, "&Print...", c.Print, Keys.Control | Keys.P);
            Item(file, "Print Pre&view...", c.PrintPreview);

            // Import is offered where the navigator's context menu offers it.
            file.DropDownOpening += delegate { import.Enabled = c.ActiveDocument != null && c.ActiveDocument.IsItem && !c.ActiveDocument.ReadOnly; };

            // Kept so the opening handler below can enable them.
            ToolStripMenuItem undo = Item(edit, "&Undo", c.Undo), redo = Item(edit, "&Redo", c.Redo),
                cut = Item(edit, "Cu&t", c.Cut), copy = Item(edit, "&Copy", c.Copy), paste = Item(edit, "&Paste", c.Paste);
            Item(edit, "Select &All", c.SelectAll);
            edit.DropDownItems.Add(new ToolStripSeparator());
            Item(edit, "&Increase Indent", c.IncreaseIndent);
            Item(edit, "&Decrease Indent", c.DecreaseIndent);
            Item(edit, "C&omment Lines", c.CommentLines);
            Item(edit, "U&ncomment Lines", c.UncommentLines);
            edit.DropDownItems.Add(new ToolStripSeparator());
            Item(edit, "Insert &Symbol...", () => c.InsertSymbol(this));
            // The editor handles the edit keys itself; the menu only reflects what can be done now.
            edit.DropDownOpening += delegate
            {
                // Enabled states are only computed when the menu opens, so they reflect the editor
                // at that moment.
                undo.Enabled = c.CanUndo;
                redo.Enabled = c.CanRedo;
                cut.Enabled = c.CanCut;
                copy.Enabled = c.CanCopy;
                paste.Enabled = c.CanPaste;
            };

            Item(search, "&Find...", c.Find, Keys.Control | Keys.F);
            Item(search, "Find &Next", c.FindNext, Keys.F3);
            Item(search, "Find &Previous", c.FindPrevious, Keys.Shift | Keys.F3);
            Item(search, "Incremental &Search", c.FindIncremental, Keys.Control | Keys.I);
            Item(search, "&Replace...", c.Replace, Keys.Control | Keys.H);
            Item(search, "&Go To Line...", c.GoToLine, Keys.Control | Keys.G);
            search.DropDownItems.Add(new ToolStripSeparator());
            search.DropDownItems.Add(_incrementalFind);
            // The item does not check itself on click, so Checked still holds the shown state and
            // the controller gets its opposite; the next opening reads the real value back.
            _incrementalFind.Click += delegate { c.IncrementalFindEnabled = !_incrementalFind.Checked; };
            search.DropDownOpening += delegate { _incrementalFind.Checked = c.IncrementalFindEnabled; };

            ToolStripMenuItem addNew = Item(library, "&New Library...", c.AddNewLibrary), addExisting = Item(library, "Add &Existing Library...", c.AddExistingLibrary);
            library.DropDownItems.Add(new ToolStripSeparator());
            Item(library, "&Save", () => c.SaveScriptLibrary());
            Item(library, "Save and &Check In", c.SaveAndCheckinLibrary);
            Item(library, "Re&move", c.RemoveLibrary);
            Item(library, "&Delete", c.DeleteLibrary);
            Item(library, "Re&name", c.RenameLibrary);
            Item(library, "Re&load", c.ReloadLibrary);
            Item(library, "&Open Containing Folder", c.OpenContainingFolder);
            Item(library, "P&roperties...", c.ShowProperties);
            library.DropDownOpening += delegate
            {
                ScriptDocumentItem item = c.ActiveDocument;
                // A null item leaves inLibraries false, and the && short-circuit keeps the line
                // below from reading IsFolder on null.
                bool inLibraries = item != null && (item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries;
                foreach (ToolStripItem entry in library.DropDownItems)
                {
                    // On a library folder only New and Add Existing stay enabled, and a library
                    // item enables every entry; the separator is switched too. Outside the
                    // libraries, everything is disabled.
                    entry.Enabled = inLibraries && (!item.IsFolder || entry == addNew || entry == addExisting);
                }
            };

            view.DropDownItems.Add(_lineNumbers);
            // Toggles from the shown check state, as with incremental find; the opening handler
            // below resyncs it.
            _lineNumbers.Click += delegate { c.ShowLineNumbers = !_lineNumbers.Checked; };
            ToolStripMenuItem guides = Item(view, "&Guides", () => c.ShowGuides = !c.ShowGuides), tabs = Item(view, "Use &Tabs", () => c.UseTabs = !c.UseTabs);
            // A null action adds no click handler, so this entry only opens its submenu.
            ToolStripMenuItem tabSize = Item(view, "Tab Si&ze", null);
            foreach (int size in new[] { 2, 4, 8 })
            {
                // Each lambda keeps its own size, as a foreach variable is new on each pass.
                Item(tabSize, size.ToString(), () => c.TabSize = size);
            }

            ToolStripMenuItem theme = Item(view, "T&heme", null);
            foreach (Themes name in new[] { Themes.Light, Themes.Dark, Themes.Monochrome })
            {
                Item(theme, name.ToString(), delegate
                {
                    ViewOptions options = c.ViewOptions;
                    // With no view options nothing happens; otherwise the theme is changed, saved
                    // and written back through the controller's setter.
                    if (options != null)
                    {
                        options.Theme = name;
                        options.SaveAllValues();
                        c.ViewOptions = options;
                    }
                });
            }

            view.DropDownOpening += delegate
            {
                _lineNumbers.Checked = c.ShowLineNumbers;
                guides.Checked = c.ShowGuides;
                tabs.Checked = c.UseTabs;
                // The entry whose text equals the current size is checked: a TabSize of 4 checks
                // "4", and a size not listed, such as 3, checks none.
                CheckOne(tabSize, c.TabSize.ToString());
                // Null theme text matches no entry, so every theme entry is unchecked.
                CheckOne(theme, c.ViewOptions == null ? null : c.ViewOptions.Theme.ToString());
            };

            MenuStrip menu = new MenuStrip();
            menu.Items.AddRange(new ToolStripItem[] { file, edit, search, library, view });
            return menu;
        }

        private static void CheckOne(ToolStripMenuItem menu, string text)
        {
            // Every entry is cast to a menu item, so these submenus must hold only menu items.
            foreach (ToolStripMenuItem entry in menu.DropDownItems)
            {
                entry.Checked = entry.Text == text;
            }
        }

        private static ToolStripMenuItem Item(ToolStripMenuItem menu, string text, Action action, Keys keys = Keys.None)
        {
            // Keys.None leaves the item without a shortcut; a null action leaves it without a
            // click handler.
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, action == null ? null : (EventHandler)delegate { action(); }) { ShortcutKeys = keys };
            menu.DropDownItems.Add(item);
            return item;
        }
    }
}
