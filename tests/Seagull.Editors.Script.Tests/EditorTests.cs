/*
 * Drives the script editor through its controller. Open loads the test document into a new form
 * and shows one named item, Editor digs out the Scintilla control, and Text copies the editor back
 * into the item before reading its Code. Tests that need focus, keys or dialogs show the container
 * and dispose it at the end. Press feeds window messages first to PreProcessMessage and then to
 * the window target, the way menu shortcuts see them. Answer starts a timer that acts on a dialog
 * once a modal call shows it, so it must be set up before that call. Shared settings are reset in
 * finally, because a new editor reads them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Seagull.Text.Symbols;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
    public class EditorTests
    {
        private static ScriptEditorController Open(string name)
        {
            ScriptEditorController controller = new ScriptEditorForm().Controller;
            controller.DocumentRootFolder = ModelTests.LoadDocument();
            controller.ActiveDocument = controller.DocumentRootFolder.FindItem(name);
            return controller;
        }

        private static ScintillaNET.Scintilla Editor(ScriptEditorController controller)
        {
            return controller.DocumentForm.Controls.OfType<ScriptEditorUserControl>().Single().Controls.OfType<ScintillaNET.Scintilla>().Single();
        }

        private static string Text(ScriptEditorController controller)
        {
            // The editor's text is written into the item first, so the assertions see edits made
            // since the item was last updated.
            controller.UpdateEditorToDocument();
            return controller.ActiveDocument.Code;
        }

        [Fact]
        public void EditMarksTheItemAndItsSharedCopyModifiedUntilUndoneToTheOriginal()
        {
            ScriptEditorController controller = Open("OnNewRecord");
            ScriptDocumentItem item = controller.ActiveDocument;
            // The document holds a second item of the same name under the same data source; the
            // copy is that other item.
            ScriptDocumentItem copy = controller.DocumentRootFolder.ToDocumentItems(item.DataSourceGuid).Single(i => i.Name == item.Name && i != item);
            int changes = 0;
            // Only events for the edited item are counted, not those for its copy.
            controller.DocumentChanged += (s, e) => changes += e.Item == item ? 1 : 0;

            controller.InsertText("x");
            controller.InsertText("y");

            Assert.Equal(2, changes);
            Assert.True(item.IsModified && copy.IsModified && item.HasChanged);
            // After one undo "x" remains, so the item stays modified. The second undo restores the
            // original text and clears the flag on both items.
            controller.Undo();
            Assert.True(item.IsModified);
            controller.Undo();
            Assert.False(item.IsModified || copy.IsModified);
            Assert.Equal(item.OriginalCode, Text(controller));
        }

        [Fact]
        public void ScriptsOfADisabledFolderStayDisabledWhenShownAndAreEnabledByAnEdit()
        {
            ScriptEditorController controller = Open("OnOpen");
            ScriptDocumentItem item = ((ScriptDocumentFolder)controller.DocumentRootFolder.FindItem("Barcode 1 - Customers"))[0];
            controller.ActiveDocument = item;
            // Disabling while this item is active turns off its folder's scripts. Switching away
            // and back must not turn them on again, but an edit does.
            controller.IsEnabled = false;

            controller.ActiveDocument = controller.DocumentRootFolder.FindItem("OnOpen");
            controller.ActiveDocument = item;
            Assert.False(item.Parent.EnableScripts);

            controller.InsertText("x");
            Assert.True(item.Parent.EnableScripts);
        }

        [Fact]
        public void CommentAddsSlashesToTheSelectedLinesAndUncommentRemovesThem()
        {
            ScriptEditorController controller = Open("OnOpen");
            string original = Text(controller);
            // The selection runs from inside "Dim greeting" to three characters into "greeting =".
            // It touches the first two lines, so both get "//" and the "Value" line does not.
            controller.SetSelection(3, original.IndexOf("greeting =") + 3);

            controller.CommentLines();

            Assert.StartsWith("//Dim greeting\n//greeting = \"Hello\"\nValue", Text(controller));
            controller.UncommentLines();
            Assert.Equal(original, Text(controller));
        }

        [Fact]
        public void IndentFollowsUseTabsAndTabSizeAndOutdentTakesItBack()
        {
            ScriptEditorController controller = Open("OnOpen");
            string original = Text(controller);
            controller.UseTabs = false;
            controller.TabSize = 2;
            try
            {
                // With spaces and a tab size of 2, every selected line gains two spaces, and
                // outdent takes them off again.
                controller.SetSelection(0, original.Length);
                controller.IncreaseIndent();
                Assert.StartsWith("  Dim greeting\n  greeting", Text(controller));
                controller.DecreaseIndent();
                Assert.Equal(original, Text(controller));

                controller.UseTabs = true;
                // With an empty selection at column 3, just after "Dim", indent puts a tab at the
                // caret instead of indenting the line.
                controller.SetSelection(3, 3);
                controller.IncreaseIndent();
                Assert.StartsWith("Dim\t greeting", Text(controller));
            }
            finally
            {
                // Later tests expect tabs of size 4, so the settings are put back even when an
                // assertion fails.
                controller.UseTabs = true;
                controller.TabSize = 4;
            }
        }

        /// <summary>Delivers a key as the message loop would: the command keys first, then the control.</summary>
        private static void Press(Control control, Keys key, char ch)
        {
            // Reading Handle creates the window if needed. The first message carries the key code
            // and the second the character.
            foreach (Message message in new[] { Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero), Message.Create(control.Handle, 0x102, (IntPtr)ch, IntPtr.Zero) })
            {
                Message m = message;
                // A true result means a command key took the message, for example F3 from the
                // menu, so the control must not get it as well.
                if (!control.PreProcessMessage(ref m))
                {
                    control.WindowTarget.OnMessage(ref m);
                }
            }
        }

        /// <summary>Acts on the first open window that matches, as a user would, once a modal loop shows it.</summary>
        internal static void Answer(Func<Form, bool> match, Action<Form> act)
        {
            // A Windows Forms timer only ticks while a message loop runs. The modal dialog's own
            // loop supplies one, and the 200 ms interval polls until the form appears.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(match);
                if (form != null)
                {
                    // The timer stops before acting, so the action runs once even if it opens or
                    // closes forms.
                    timer.Stop();
                    act(form);
                }
            };
            timer.Start();
        }

        private static void Click(Form form, string text)
        {
            ScriptEditorTests.FindButton(form, text).PerformClick();
        }

        [Fact]
        public void SearchFindsRepeatsReplacesAndGoesToALineFromTheMenuAndItsKeys()
        {
            ScriptEditorController controller = Open("OnOpen");
            Control editor = Editor(controller);
            controller.Container.Show();
            editor.Focus();
            controller.SetSelection(4, 12);

            controller.Find();
            Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Find");
            Click(dialog, "Find Next");
            Assert.Equal(2, controller.Line);
            Press(editor, Keys.F3, '\0');
            Assert.Equal(3, controller.Line);
            controller.FindPrevious();
            Assert.Equal(2, controller.Line);

            controller.Replace();
            // The second text box holds the replacement, so Replace All turns every "greeting"
            // into "hi".
            dialog.Controls.OfType<TextBox>().ElementAt(1).Text = "hi";
            Click(dialog, "Replace All");
            Assert.StartsWith("Dim hi\nhi = \"Hello\"\nValue = hi &", Text(controller));

            Answer(f => f is ScintillaNET.GoToDialog, f =>
            {
                f.Controls.OfType<TextBox>().Single().Text = "3";
                Click(f, "OK");
            });
            controller.GoToLine();
            Assert.Equal(3, controller.Line);
            controller.Container.Dispose();
        }

        [Fact]
        public void CaretAndViewComeBackWhenTheScriptIsShownAgain()
        {
            ScriptEditorController controller = Open("OnPrint");
            ScriptDocumentItem onOpen = controller.DocumentRootFolder.FindItem("OnOpen");
            onOpen.Code = string.Concat(Enumerable.Repeat("' note\n", 80)) + onOpen.Code;
            controller.Container.Show();
            controller.ActiveDocument = onOpen;
            controller.Line = 83;
            controller.Column = 23;
            ScintillaNET.Scintilla editor = Editor(controller);
            editor.FirstVisibleLine = 40;

            controller.ActiveDocument = controller.DocumentRootFolder.FindItem("OnPrint");
            Assert.Equal(1, controller.Line);
            controller.ActiveDocument = onOpen;

            Assert.Equal(83, controller.Line);
            Assert.Equal(23, controller.Column);
            Assert.Equal(40, editor.FirstVisibleLine);
            controller.Container.Dispose();
        }

        [Fact]
        public void ImportAsksBeforeItReplacesChangesAndExportHandsOnTheEditedText()
        {
            ScriptEditorController controller = Open("OnOpen");
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "a = 1");
            // The fake browser hands out this file on import and records exported text in Saved.
            NavigatorTests.OneFileBrowser browser = new NavigatorTests.OneFileBrowser { FileName = file };
            controller.FileBrowser = browser;

            // Nothing has been edited yet, so this import replaces the text without asking.
            controller.Import();
            Assert.Equal("a = 1", controller.ActiveDocument.Code);
            controller.SetSelection(0, 0);
            controller.InsertText("b = 2\n");
            // The inserted line has not been copied into the item, yet Export must hand on the
            // edited text.
            controller.Export();
            Assert.Equal("b = 2\na = 1", browser.Saved);

            // This time the import meets unsaved edits and asks first; answering Cancel must leave
            // the edited text in place.
            Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.Cancel);
            controller.Import();
            Assert.Equal("b = 2\na = 1", Text(controller));
            File.Delete(file);
        }

        [Fact]
        public void PickedSymbolLandsAtTheCaret()
        {
            ScriptEditorController controller = Open("OnOpen");
            controller.Container.Show();
            controller.SetSelection(3, 3);
            Answer(f => f is SymbolForm, f =>
            {
                // The second cell of the first row holds '!'.
                Control grid = f.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<PictureBox>()).Single();
                // OnMouseClick is protected, so it is reached through reflection to act as a click
                // on the symbol grid.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 45, 15, 0) });
                f.Close();
            });

            controller.InsertSymbol(controller.Container);

            // The caret was at 3, just after "Dim", so the picked '!' lands there.
            Assert.StartsWith("Dim! greeting", Text(controller));
            controller.Container.Dispose();
        }

        [Fact]
        public void EnterAddsNoLineInASingleLineItem()
        {
            ScriptEditorController controller = Open("Value");
            controller.SetSelection(0, 0);
            Control editor = Editor(controller);
            controller.Container.Show();
            editor.Focus();

            Press(editor, Keys.A, 'a');
            Press(editor, Keys.Enter, '\r');
            Press(editor, Keys.B, 'b');

            // The Enter between the two letters is dropped, leaving "ab" directly before the
            // item's original text.
            Assert.StartsWith("ab\"SN-\"", Text(controller));
            controller.Container.Dispose();
        }

        [Fact]
        public void ReadOnlyItemRefusesEdits()
        {
            ScriptEditorController controller = Open("OnClose");
            string original = Text(controller);

            controller.InsertText("x");
            controller.SelectAll();
            controller.CommentLines();
            controller.IncreaseIndent();

            Assert.Equal(original, Text(controller));
            // Beyond the text, the refused edits leave no modified flag and no undo history, and
            // cutting stays off even with everything selected.
            Assert.False(controller.ActiveDocument.IsModified || controller.CanUndo || controller.CanCut);
        }

        [Fact]
        public void SavedOptionsComeBackInANewEditor()
        {
            ScriptEditorController controller = Open("OnOpen");
            controller.ViewOptions.Theme = Themes.Dark;
            controller.ShowGuides = false;
            controller.ShowLineNumbers = false;
            try
            {
                // A new controller built after the changes must read the same options back.
                ViewOptions options = Open("OnPrint").ViewOptions;
                Assert.False(options.ShowLineNumbers || options.ShowGuides);
                Assert.Equal(Themes.Dark, options.Theme);
            }
            finally
            {
                // The defaults are restored, because every later editor would read the changed
                // options.
                controller.ViewOptions.Theme = Themes.Light;
                controller.ShowGuides = true;
                controller.ShowLineNumbers = true;
            }
        }
    }
}
