using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// A small fixed dialog: a message over a row of buttons, each closing it with its result.
    /// </summary>
    public class LibraryDialog : Form
    {
        private readonly Label _message = new Label();
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel();

        public LibraryDialog()
        {
            Text = Resources.Resources.ScriptLibrary;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Content.FlowDirection = FlowDirection.TopDown;
            Content.WrapContents = false;
            Content.AutoSize = true;
            Content.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Content.Padding = new Padding(10);
            _message.Margin = new Padding(3, 3, 3, 12);
            _buttons.AutoSize = true;
            _buttons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _buttons.Anchor = AnchorStyles.Right;
            Content.Controls.Add(_message);
            Controls.Add(Content);
        }

        public string MessageLabel
        {
            get { return _message.Text; }
            set
            {
                // Sized here, as Mono's wrapping labels report a one-line preferred height.
                _message.Text = value;
                _message.Size = TextRenderer.MeasureText(value, _message.Font, new Size(420, 0), TextFormatFlags.WordBreak);
            }
        }

        /// <summary>
        /// The message, then whatever a dialog adds, then the buttons.
        /// </summary>
        protected FlowLayoutPanel Content { get; } = new FlowLayoutPanel();

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            ClientSize = Content.Size;
        }

        protected void AddButton(string text, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            button.AutoSize = true;
            _buttons.Controls.Add(button);
            Content.Controls.Add(_buttons);
            if (AcceptButton == null)
            {
                AcceptButton = button;
            }

            if (result == DialogResult.Cancel || result == DialogResult.No)
            {
                CancelButton = button;
            }
        }
    }

    /// <summary>
    /// Properties of a library file that is not in a vault.
    /// </summary>
    public class PropertyDialog : LibraryDialog
    {
        public PropertyDialog(string libraryName, IScriptLibraryFile file)
        {
            FileInfo info = new FileInfo(libraryName);
            Text = info.Name + " Properties";
            MessageLabel = "Name:\t" + info.Name + "\nFolder:\t" + info.DirectoryName + "\nSize:\t" + info.Length.ToString("N0") + " bytes"
                + "\nCreated:\t" + info.CreationTime + "\nModified:\t" + info.LastWriteTime + "\nAccessed:\t" + info.LastAccessTime
                + "\nRead-only:\t" + (info.IsReadOnly ? "Yes" : "No");
            AddButton("OK", DialogResult.OK);
        }
    }

    /// <summary>
    /// Asks what to do with a library file that changed outside the editor: Yes overwrites it, No
    /// and Cancel stop, and Export (OK) saves the editor text to another file first.
    /// </summary>
    public class ScriptLibraryModifiedPromptDialog : LibraryDialog
    {
        public ScriptLibraryModifiedPromptDialog()
        {
            AddButton("Yes", DialogResult.Yes);
            AddButton("No", DialogResult.No);
            AddButton("Export", DialogResult.OK);
            AddButton("Cancel", DialogResult.Cancel);
        }
    }

    /// <summary>
    /// Offers to check in a modified, checked-out library.
    /// </summary>
    public class CheckInPromptDialog : LibraryDialog
    {
        private readonly CheckBox _dontAskAgain = new CheckBox();

        public CheckInPromptDialog()
        {
            _dontAskAgain.Text = "Don't ask again";
            _dontAskAgain.AutoSize = true;
            Content.Controls.Add(_dontAskAgain);
            AddButton("Yes", DialogResult.Yes);
            AddButton("No", DialogResult.No);
        }

        public bool DontAskAgainStatus
        {
            get { return _dontAskAgain.Checked; }
        }
    }
}
