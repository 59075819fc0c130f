using System;
using System.Linq;
using System.Windows.Forms;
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

        private static string Text(ScriptEditorController controller)
        {
            controller.UpdateEditorToDocument();
            return controller.ActiveDocument.Code;
        }

        [Fact]
        public void EditMarksTheItemAndItsSharedCopyModifiedUntilUndoneToTheOriginal()
        {
            ScriptEditorController controller = Open("OnNewRecord");
            ScriptDocumentItem item = controller.ActiveDocument;
            ScriptDocumentItem copy = controller.DocumentRootFolder.ToDocumentItems(item.DataSourceGuid).Single(i => i.Name == item.Name && i != item);
            int changes = 0;
            controller.DocumentChanged += (s, e) => changes += e.Item == item ? 1 : 0;

            controller.InsertText("x");
            controller.InsertText("y");

            Assert.Equal(2, changes);
            Assert.True(item.IsModified && copy.IsModified && item.HasChanged);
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
                controller.SetSelection(0, original.Length);
                controller.IncreaseIndent();
                Assert.StartsWith("  Dim greeting\n  greeting", Text(controller));
                controller.DecreaseIndent();
                Assert.Equal(original, Text(controller));

                controller.UseTabs = true;
                controller.SetSelection(3, 3);
                controller.IncreaseIndent();
                Assert.StartsWith("Dim\t greeting", Text(controller));
            }
            finally
            {
                controller.UseTabs = true;
                controller.TabSize = 4;
            }
        }

        /// <summary>Delivers a key as the message loop would: the command keys first, then the control.</summary>
        private static void Press(Control control, Keys key, char ch)
        {
            foreach (Message message in new[] { Message.Create(control.Handle, 0x100, (IntPtr)key, IntPtr.Zero), Message.Create(control.Handle, 0x102, (IntPtr)ch, IntPtr.Zero) })
            {
                Message m = message;
                if (!control.PreProcessMessage(ref m))
                {
                    control.WindowTarget.OnMessage(ref m);
                }
            }
        }

        [Fact]
        public void EnterAddsNoLineInASingleLineItem()
        {
            ScriptEditorController controller = Open("Value");
            controller.SetSelection(0, 0);
            Control editor = controller.DocumentForm.Controls.OfType<ScriptEditorUserControl>().Single().Controls.OfType<ScintillaNET.Scintilla>().Single();
            controller.Container.Show();
            editor.Focus();

            Press(editor, Keys.A, 'a');
            Press(editor, Keys.Enter, '\r');
            Press(editor, Keys.B, 'b');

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
                ViewOptions options = Open("OnPrint").ViewOptions;
                Assert.False(options.ShowLineNumbers || options.ShowGuides);
                Assert.Equal(Themes.Dark, options.Theme);
            }
            finally
            {
                controller.ViewOptions.Theme = Themes.Light;
                controller.ShowGuides = true;
                controller.ShowLineNumbers = true;
            }
        }
    }
}
