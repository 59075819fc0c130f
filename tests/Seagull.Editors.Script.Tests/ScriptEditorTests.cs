/*
 * Tests the script editor window's closing, saving, test-run and status behaviour. Open loads the
 * example document, puts the given code into OnOpen, shows the editor with OK and Cancel buttons
 * and hands back the form found from its window handle. FindButton then locates buttons by caption
 * so each test can click them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Seagull.Host.Stubs;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
    public class ScriptEditorTests
    {
        private static ScriptEditor Open(string code, out Form form)
        {
            ScriptDocumentFolder document = ModelTests.LoadDocument();
            document.FindItem("OnOpen").Code = code;
            ScriptEditor editor = new ScriptEditor { RootDocumentFolder = document, ShowOKCancelButtons = true, SelectedDocumentName = "OnOpen" };
            editor.Show();
            form = (Form)Control.FromHandle(editor.WindowHandle);
            return editor;
        }

        internal static Button FindButton(Control root, string text)
        {
            foreach (Control control in root.Controls)
            {
                // Depth-first: a control whose text matches but is not a Button gives null, and
                // the search moves on without entering it.
                Button button = control.Text == text ? control as Button : FindButton(control, text);
                if (button != null)
                {
                    return button;
                }
            }

            return null;
        }

        [Fact]
        public void ClosingErrorKeepsWindowOpenAndMovesCaretToIt()
        {
            Form form;
            ScriptEditor editor = Open("Dim a\na = (1", out form);
            editor.Closing += (s, e) => new ScriptEngine().Check(e, null);

            // The error message box asks whether to close anyway; the answer is Cancel.
            EditorTests.Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.Cancel);
            FindButton(form, "OK").PerformClick();

            Assert.True(form.Visible);
            Assert.Equal(DialogResult.None, editor.DialogResult);
            Assert.Equal(2, editor.Line);
            // Column 5 is the opening parenthesis of a = (1, counted from 1.
            Assert.Equal(5, editor.Column);
            form.Dispose();
        }

        [Fact]
        public void OkSavesTheTextIntoItsItem()
        {
            Form form;
            ScriptEditor editor = Open("a = 1", out form);
            // Inserted at the caret, which starts at the beginning, so the new line lands before
            // the existing code.
            editor.InsertText("b = 2\n");

            FindButton(form, "OK").PerformClick();

            Assert.Equal(DialogResult.OK, editor.DialogResult);
            Assert.True(form.IsDisposed);
            Assert.Equal("b = 2\na = 1", editor.RootDocumentFolder.FindItem("OnOpen").Code);
        }

        [Fact]
        public void CancelClosesWithoutSavingOrChecks()
        {
            Form form;
            ScriptEditor editor = Open("a = 1", out form);
            // Throwing here proves Cancel closes without raising Closing.
            editor.Closing += (s, e) => { throw new InvalidOperationException("no checks on Cancel"); };
            editor.InsertText("b = 2\n");

            FindButton(form, "Cancel").PerformClick();

            Assert.Equal(DialogResult.Cancel, editor.DialogResult);
            Assert.True(form.IsDisposed);
            // The inserted line is discarded, so the item keeps its original code.
            Assert.Equal("a = 1", editor.RootDocumentFolder.FindItem("OnOpen").Code);
        }

        [Fact]
        public void TestScriptShowsTheHostsErrorInRedAtItsPlaceAndSuccessInBlack()
        {
            Form form;
            ScriptEditor editor = Open("a = 1\nb = (2", out form);
            ScriptEditorForm window = (ScriptEditorForm)form;
            bool fails = true;
            editor.TestScriptClicked += (s, e) =>
            {
                e.ExecuteSuccess = !fails;
                e.OutputMessage = fails ? "Expected ')'" : "No errors";
                e.ErrorItem = e.Item;
                e.ErrorLine = 2;
                e.ErrorColumn = 7;
            };
            Button test = FindButton(form, "Test Script");

            test.PerformClick();
            Assert.Equal("Expected ')'", window.OutputMessage);
            Assert.Equal(Color.Red, window.OutputTextColor);
            Assert.Equal(2, editor.Line);
            Assert.Equal(7, editor.Column);

            // Flipping the flag makes the same handler report success on the second click.
            fails = false;
            test.PerformClick();
            Assert.Equal("No errors", window.OutputMessage);
            Assert.Equal(Color.Black, window.OutputTextColor);
            form.Dispose();
        }

        [Fact]
        public void StatusShowsTheCaretLineAndColumn()
        {
            Form form;
            ScriptEditor editor = Open("a = 1\nb = 2", out form);

            editor.SetCaretPosition(2, 3);

            // The first status item shows the caret as Ln line, Col column.
            Assert.Equal("Ln 2, Col 3", form.Controls.OfType<StatusStrip>().Single().Items[0].Text);
            form.Dispose();
        }
    }
}
