// Stand-in for part of the ScintillaNET editor control: the Go To and Find/Replace dialogs.
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
    /// <summary>
    /// Asks for a line number from 1 to MaximumLineNumber, as the margin shows it.
    /// </summary>
    public class GoToDialog : Form
    {
        private readonly Label _label = new Label { Location = new Point(10, 12), AutoSize = true };
        private readonly TextBox _number = new TextBox { Location = new Point(10, 34), Width = 220 };
        private int _maximum;

        public GoToDialog()
        {
            Text = "Go To Line";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 100);
            Button ok = new Button { Text = "OK", Location = new Point(74, 66) };
            Button cancel = new Button { Text = "Cancel", Location = new Point(155, 66), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Accept();
            Controls.AddRange(new Control[] { _label, _number, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The caret's 0-based line index; the box shows it plus one.</summary>
        public int CurrentLineNumber
        {
            set { _number.Text = (value + 1).ToString(); _number.SelectAll(); }
        }

        public int MaximumLineNumber
        {
            set { _maximum = value; _label.Text = "Line number (1 - " + value + "):"; }
        }

        public Scintilla Scintilla { get; set; }

        /// <summary>The 0-based index of the line typed.</summary>
        public int GotoLineNumber { get; private set; }

        public void SetRightToLeft(bool rightToLeft)
        {
            RightToLeft = rightToLeft ? RightToLeft.Yes : RightToLeft.No;
            RightToLeftLayout = rightToLeft;
        }

        /// <summary>Closes with OK only for a number in range; otherwise says so and stays open.</summary>
        private void Accept()
        {
            int line;
            if (int.TryParse(_number.Text.Trim(), out line) && line >= 1 && line <= _maximum)
            {
                GotoLineNumber = line - 1;
                DialogResult = DialogResult.OK;
            }
            else
            {
                _label.Text = "Enter a number from 1 to " + _maximum + ":";
                _number.Focus();
                _number.SelectAll();
            }
        }
    }

    /// <summary>
    /// The modeless find and replace window of one editor.
    /// </summary>
    internal class FindReplaceDialog : Form
    {
        private readonly Scintilla _scintilla;
        private readonly TextBox _find = new TextBox { Location = new Point(95, 10), Width = 200 };
        private readonly TextBox _replace = new TextBox { Location = new Point(95, 38), Width = 200 };
        private readonly Label _replaceLabel = new Label { Text = "Replace with:", Location = new Point(8, 41), AutoSize = true };
        private readonly CheckBox _matchCase = new CheckBox { Text = "Match case", Location = new Point(8, 66), AutoSize = true };
        private readonly Label _status = new Label { Location = new Point(8, 96), AutoSize = true };
        private readonly Button _replaceButton, _replaceAllButton;

        public FindReplaceDialog(Scintilla scintilla)
        {
            _scintilla = scintilla;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(410, 120);
            Button next = AddButton("Find Next", 10, () => Report(_scintilla.Find(_find.Text, _matchCase.Checked, false)));
            AddButton("Find Previous", 38, () => Report(_scintilla.Find(_find.Text, _matchCase.Checked, true)));
            _replaceButton = AddButton("Replace", 66, Replace);
            _replaceAllButton = AddButton("Replace All", 94, () => _status.Text = _scintilla.ReplaceAll(_find.Text, _replace.Text, _matchCase.Checked) + " replaced");
            Controls.AddRange(new Control[] { new Label { Text = "Find what:", Location = new Point(8, 13), AutoSize = true }, _find, _replaceLabel, _replace, _matchCase, _status });
            AcceptButton = next;
        }

        public void Open(bool replace, string text, bool matchCase)
        {
            Text = replace ? "Replace" : "Find";
            _replaceLabel.Visible = _replace.Visible = _replaceButton.Visible = _replaceAllButton.Visible = replace;
            _find.Text = text;
            _matchCase.Checked = matchCase;
            _status.Text = "";
            if (!Visible)
            {
                Show(_scintilla.FindForm());
            }
            Activate();
            _find.Focus();
            _find.SelectAll();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Hide();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private Button AddButton(string text, int y, System.Action click)
        {
            Button button = new Button { Text = text, Location = new Point(305, y), Width = 95 };
            button.Click += (s, e) => click();
            Controls.Add(button);
            return button;
        }

        private void Report(bool found)
        {
            _status.Text = found ? "" : "\"" + _find.Text + "\" not found";
        }

        /// <summary>Replaces the selection when it is a match, then finds the next one.</summary>
        private void Replace()
        {
            if (string.Compare(_scintilla.SelectedText, _find.Text, !_matchCase.Checked) == 0 && _find.Text.Length > 0)
            {
                _scintilla.ReplaceSelection(_replace.Text);
            }
            Report(_scintilla.Find(_find.Text, _matchCase.Checked, false));
        }
    }
}
