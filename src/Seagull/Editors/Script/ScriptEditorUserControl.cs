using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ScintillaNET;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// The editor pane: the script text in a Scintilla editor, with a Test Script button and a
    /// Protected check box below it.
    /// </summary>
    public class ScriptEditorUserControl : UserControl
    {
        private readonly ScriptEditorController _controller;
        private readonly Scintilla _editor = new Scintilla { Dock = DockStyle.Fill };
        private readonly CheckBox _protected = new CheckBox { Text = "Protected", Location = new Point(110, 8), AutoSize = true, Visible = false };
        private readonly List<int[]> _fields = new List<int[]>();
        private List<ScriptAssistantItem> _snippets = new List<ScriptAssistantItem>();
        private ViewOptions _viewOptions;
        private int _field = -1, _fieldTextLength;
        private bool _protectedVisible, _loading;

        public ScriptEditorUserControl(ScriptEditorController controller)
        {
            _controller = controller;
            Button test = new Button { Text = "Test Script", Location = new Point(4, 4), AutoSize = true };
            Panel bar = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            bar.Controls.AddRange(new Control[] { test, _protected });
            Controls.AddRange(new Control[] { _editor, bar });
            test.Click += (s, e) => Raise(TestScriptClicked, new ScriptEditorEventArgs(_controller.ActiveDocument, _controller.IsProtected));
            _protected.Click += (s, e) => Raise(ProtectedChanged, new ScriptEditorEventArgs(_controller.ActiveDocument, _protected.Checked));
            // A vault library is checked out before any edit, from the keyboard, a menu or a dialog.
            _editor.TextChanging += (s, e) => e.Cancel = !_controller.ShowCheckOutPromptIfNeeded();
            _editor.TextChanged += (s, e) =>
            {
                // Text loaded through EditorText is no change of the document.
                if (!_loading)
                {
                    Raise(DocumentChanged, new ScriptEditorEventArgs(_controller.ActiveDocument, _controller.IsProtected));
                }
            };
            _editor.ViewScrolled += delegate { KeepPlace(); };
            _editor.SelectionChanged += delegate
            {
                KeepPlace();
                if (CaratPositionChanged != null)
                {
                    CaratPositionChanged(this, new EditorCaratPositionChangedEventArgs(CurrentLine, CurrentColumn));
                }
            };
            ReloadViewOptions();
        }

        public event EventHandler<ScriptEditorEventArgs> DocumentChanged;

        public event EventHandler<EditorCaratPositionChangedEventArgs> CaratPositionChanged;

        public event EventHandler<ScriptEditorEventArgs> TestScriptClicked;

        public event EventHandler<ScriptEditorEventArgs> ProtectedChanged;

        public ViewOptions ViewOptions
        {
            get { return _viewOptions; }
            set
            {
                _viewOptions = value;
                ApplyViewOptions();
            }
        }

        /// <summary>Right-to-left layout of the editor and of its Go To dialog.</summary>
        public bool EditorRightToLeft
        {
            get { return _editor.RightToLeft == RightToLeft.Yes; }
            set { _editor.RightToLeft = value ? RightToLeft.Yes : RightToLeft.No; }
        }

        /// <summary>Enter adds no line (single-line items).</summary>
        public bool SuppressEnterKey { get; set; }

        public string EditorText
        {
            get { return _editor.Text; }
            set
            {
                _loading = true;
                _editor.Text = value;
                _loading = false;
            }
        }

        public ScriptLanguage Language
        {
            get { return _editor.Lexer == Lexer.JavaScript ? ScriptLanguage.JavaScript : ScriptLanguage.VBScript; }
            set { _editor.Lexer = value == ScriptLanguage.JavaScript ? Lexer.JavaScript : Lexer.VBScript; }
        }

        /// <summary>Read-only text refuses edits and shows in the theme's Disabled colours.</summary>
        public bool ReadOnly
        {
            get { return _editor.ReadOnly; }
            set
            {
                _editor.ReadOnly = value;
                ApplyViewOptions();
            }
        }

        public Guid CurrentItemID { get; set; }

        public bool IsProtected
        {
            get { return _protected.Checked; }
            set { _protected.Checked = value; }
        }

        public bool ProtectedScriptVisible
        {
            get { return _protectedVisible; }
            set { _protected.Visible = _protectedVisible = value; }
        }

        public bool IncrementalFindEnabled
        {
            get { return _editor.IncrementalFindVisible; }
            set { _editor.IncrementalFindVisible = value; }
        }

        public bool CanCut
        {
            get { return CanCopy && !ReadOnly; }
        }

        public bool CanCopy
        {
            get { return _editor.SelectionEnd > _editor.SelectionStart; }
        }

        public bool CanPaste
        {
            get { return _editor.CanPaste; }
        }

        public bool CanUndo
        {
            get { return _editor.CanUndo; }
        }

        public bool CanRedo
        {
            get { return _editor.CanRedo; }
        }

        /// <summary>The caret's line, from 1 as a script engine reports it.</summary>
        public int CurrentLine
        {
            get { return _editor.Lines.Current.Number + 1; }
            set { _editor.CurrentPosition = _editor.Lines[Math.Max(1, Math.Min(value, _editor.Lines.Count)) - 1].StartPosition; }
        }

        /// <summary>The caret's column in its line, from 1.</summary>
        public int CurrentColumn
        {
            get { return _editor.CurrentPosition - _editor.Lines.Current.StartPosition + 1; }
            set
            {
                Line line = _editor.Lines.Current;
                _editor.CurrentPosition = line.StartPosition + Math.Max(0, Math.Min(value - 1, line.EndPosition - line.StartPosition));
            }
        }

        public bool ShowGuides
        {
            get { return _viewOptions.ShowGuides; }
            set { SetOption(() => _viewOptions.ShowGuides = value); }
        }

        public bool UseTabs
        {
            get { return _viewOptions.UseTabs; }
            set { SetOption(() => _viewOptions.UseTabs = value); }
        }

        public int TabSize
        {
            get { return _viewOptions.TabSize; }
            set { SetOption(() => _viewOptions.TabSize = value); }
        }

        /// <summary>True while the fields of an inserted snippet are being filled in.</summary>
        public bool IsSnippetActive
        {
            get { return _field >= 0; }
        }

        /// <summary>Reads the saved options again and applies them.</summary>
        public void ReloadViewOptions()
        {
            ViewOptions = new ViewOptions();
        }

        public void ClearUndoBuffer()
        {
            _editor.EmptyUndoBuffer();
        }

        public void UpdateSnippetsList(List<ScriptAssistantItem> items)
        {
            _snippets = items;
        }

        public void SetSelection(int anchor, int position)
        {
            _editor.SetSelection(anchor, position);
        }

        public void SetHorizontalScroll(int value)
        {
            _editor.XOffset = value;
        }

        /// <summary>Scrolls the line with this 0-based index to the top.</summary>
        public void SetVerticalScroll(int value)
        {
            _editor.FirstVisibleLine = value;
        }

        public void CloseFindReplaceWindow()
        {
            _editor.CloseFind();
        }

        public void CancelActiveSnippet()
        {
            _field = -1;
        }

        public void InsertText(string text, bool overWriteSelection)
        {
            if (!overWriteSelection)
            {
                _editor.CurrentPosition = _editor.CurrentPosition;
            }
            _editor.ReplaceSelection(text);
            _editor.Focus();
        }

        /// <summary>
        /// Expands the InsertText of the snippet whose Name or SnippetName matches. Template: each
        /// ${name} is a field that starts as "name" and Tab moves through them in order; ${cursor}
        /// is where the caret ends; later lines take the indent of the caret's line.
        /// </summary>
        public void InsertSnippet(string snippetName)
        {
            ScriptAssistantItem item = _snippets.Find(i => i.Name == snippetName || i.SnippetName == snippetName);
            if (item == null || ReadOnly)
            {
                return;
            }
            string line = _editor.Lines.Current.Text;
            string template = item.InsertText.Replace("\r\n", "\n").Replace("\n", "\n" + line.Substring(0, line.Length - line.TrimStart().Length));
            int start = _editor.SelectionStart, last = 0, cursor = -1;
            StringBuilder text = new StringBuilder();
            _fields.Clear();
            foreach (Match match in Regex.Matches(template, @"\$\{(\w+)\}"))
            {
                text.Append(template, last, match.Index - last);
                string name = match.Groups[1].Value;
                if (name == "cursor")
                {
                    cursor = start + text.Length;
                }
                else
                {
                    _fields.Add(new[] { start + text.Length, name.Length });
                    text.Append(name);
                }
                last = match.Index + match.Length;
            }
            text.Append(template, last, template.Length - last);
            _fields.Add(new[] { cursor >= 0 ? cursor : start + text.Length, 0 });
            _editor.ReplaceSelection(text.ToString());
            _field = -1;
            NextField();
            // The fields are filled in from the keyboard, wherever the snippet was picked.
            _editor.Focus();
        }

        public void Print()
        {
            _editor.Print();
        }

        public void PrintPreview()
        {
            _editor.PrintPreview();
        }

        public void Undo()
        {
            _editor.Undo();
        }

        public void Redo()
        {
            _editor.Redo();
        }

        public void Cut()
        {
            _editor.Cut();
        }

        public void Copy()
        {
            _editor.Copy();
        }

        public void Paste()
        {
            _editor.Paste();
        }

        public void SelectAll()
        {
            _editor.SelectAll();
        }

        /// <summary>Indents the selected lines, or adds a tab (TabSize spaces without UseTabs) at the caret.</summary>
        public void TextIndentIncrease()
        {
            _editor.Indent();
        }

        public void TextIndentDecrease()
        {
            _editor.Outdent();
        }

        /// <summary>Adds "//" at the start of each selected line.</summary>
        public void TextLineComment()
        {
            _editor.EditLines(line => "//" + line);
        }

        /// <summary>Removes "//" from the start of each selected line that has it there.</summary>
        public void TextLineUncomment()
        {
            _editor.EditLines(line => line.StartsWith("//") ? line.Substring(2) : line);
        }

        public void ShowFindDialog()
        {
            _editor.ShowFind();
        }

        public void FindNext()
        {
            _editor.FindNext();
        }

        public void FindPrevious()
        {
            _editor.FindPrevious();
        }

        public void ShowFindIncremental()
        {
            _editor.IncrementalFindVisible = true;
        }

        public void ShowReplaceDialog()
        {
            _editor.ShowReplace();
        }

        public void ShowGotoDialog()
        {
            _editor.GoTo.ShowGoToDialog(EditorRightToLeft);
        }

        /// <summary>Tab and Esc drive an active snippet; Enter adds no line while SuppressEnterKey.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData == Keys.Tab || keyData == Keys.Escape) && IsSnippetActive)
            {
                if (keyData == Keys.Tab)
                {
                    NextField();
                }
                else
                {
                    CancelActiveSnippet();
                }
                return true;
            }
            return (keyData == Keys.Enter && SuppressEnterKey && _editor.Focused) || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>Selects the next snippet field, moving the later ones by what the last one grew; the end point ends the snippet.</summary>
        private void NextField()
        {
            int delta = _editor.TextLength - _fieldTextLength, start = _field >= 0 ? _fields[_field][0] : int.MaxValue;
            foreach (int[] field in _fields)
            {
                field[0] += field[0] > start ? delta : 0;
            }
            int[] next = _fields[++_field];
            _editor.SetSelection(next[0], next[0] + next[1]);
            _fieldTextLength = _editor.TextLength;
            _field = _field < _fields.Count - 1 ? _field : -1;
        }

        /// <summary>Keeps the caret and the view in the item whose text is shown, so that they come back with it.</summary>
        private void KeepPlace()
        {
            ScriptDocumentItem item = _controller.ActiveDocument;
            if (!_loading && item != null && item.ID == CurrentItemID)
            {
                item.CaretAnchor = _editor.AnchorPosition;
                item.CaretPosition = _editor.CurrentPosition;
                item.HorizontalScrollPosition = _editor.XOffset;
                item.VerticalScrollPosition = _editor.FirstVisibleLine;
            }
        }

        private void SetOption(Action set)
        {
            set();
            _viewOptions.SaveAllValues();
            ApplyViewOptions();
        }

        private void ApplyViewOptions()
        {
            if (_viewOptions == null)
            {
                return;
            }
            _editor.Font = _viewOptions.Font;
            _editor.ShowLineNumbers = _viewOptions.ShowLineNumbers;
            _editor.ShowIndentGuides = _viewOptions.ShowGuides;
            _editor.UseTabs = _viewOptions.UseTabs;
            _editor.TabWidth = _viewOptions.TabSize;
            Themes theme = _viewOptions.Theme;
            if (ReadOnly)
            {
                theme = theme == Themes.Light ? Themes.LightDisabled : theme == Themes.Dark ? Themes.DarkThemeDisabled : theme == Themes.Monochrome ? Themes.MonochromeDisabled : theme;
            }
            Dictionary<ThemeIndexNames, Colors> colors = new ColorThemes().GetTheme(theme);
            // In the order of StyleId.
            ThemeIndexNames[] names = { ThemeIndexNames.Document_Default, ThemeIndexNames.Comment, ThemeIndexNames.String, ThemeIndexNames.Number, ThemeIndexNames.Keyword, ThemeIndexNames.Operator, ThemeIndexNames.LineNumber };
            for (int i = 0; i < names.Length; i++)
            {
                _editor.Styles[i].ForeColor = colors[names[i]].ForeColor;
                _editor.Styles[i].BackColor = colors[names[i]].BackColor;
            }
            BackColor = colors[ThemeIndexNames.BaseControl].BackColor;
            ForeColor = colors[ThemeIndexNames.BaseControl].ForeColor;
            _editor.Invalidate();
        }

        private void Raise(EventHandler<ScriptEditorEventArgs> handler, ScriptEditorEventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
