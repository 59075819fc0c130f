using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
    public class AssistantTests
    {
        private const string Xml = "<ScriptAssistantFolder Name=\"VBScript\"><ScriptAssistantFolder Name=\"Strings\" StartExpanded=\"true\">"
            + "<ScriptAssistantItem Name=\"UCase\"><InsertText>UCase()</InsertText></ScriptAssistantItem>"
            + "<ScriptAssistantItem Name=\"If\" IsSnippet=\"true\"><InsertText>If $condition$ Then\nEnd If</InsertText><SnippetName>If</SnippetName></ScriptAssistantItem>"
            + "</ScriptAssistantFolder></ScriptAssistantFolder>";

        private readonly ScriptEditor _editor = new ScriptEditor();

        public AssistantTests()
        {
            _editor.RootDocumentFolder = new ScriptDocumentFolder(File.ReadAllText("example/Document.xml"));
            _editor.AddScriptAssistantFolder(ScriptAssistantFolderType.FolderType.VBScript, new ScriptAssistantFolder(Xml));
            _editor.SelectedDocumentName = "OnOpen";
        }

        [Fact]
        public void PickedItemReplacesTheSelection()
        {
            _editor.SetSelection(0, 3);
            Assert.StartsWith("UCase() greeting\n", Pick(0));
        }

        [Fact]
        public void PickedSnippetExpands()
        {
            _editor.SetSelection(0, 0);
            Assert.StartsWith("If condition Then\nEnd If", Pick(1));
        }

        [Fact]
        public void LibraryNodeListsItsFunctionsAndFollowsEdits()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "function add(a,\n  b) { return a + b; }");
            _editor.ScriptLibraryFile = new LibraryFiles();
            ScriptAssistantControl assistant = _editor.ScriptAssistant;
            assistant.ScriptLibrariesList = new List<string> { path, path + ".missing" };
            Assert.Equal(new[] { "add(a, b)" }, Calls(path));
            Assert.Null(Calls(path + ".missing"));

            assistant.UpdateScriptLibraryNode(path, "function sub(x) {}\nfunction neg (y) {}");
            assistant.UpdateScriptLibraryNode("OnOpen", "function no() {}");
            Assert.Equal(new[] { "sub(x)", "neg(y)" }, Calls(path));
            Assert.Null(Calls("OnOpen"));

            assistant.RemoveScriptLibraryNode(path);
            Assert.Null(Calls(path));
            File.Delete(path);
        }

        private TreeView Tree
        {
            get { return _editor.ScriptAssistant.Controls.OfType<TreeView>().Single(); }
        }

        private string Pick(int index)
        {
            _editor.ScriptAssistant.Pick(Tree.Nodes[0].Nodes[index]);
            ScriptEditorController controller = (ScriptEditorController)typeof(ScriptEditor)
                .GetField("_controller", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_editor);
            return controller.DocumentForm.Controls.OfType<ScriptEditorUserControl>().Single().EditorText;
        }

        private string[] Calls(string library)
        {
            TreeNode node = Tree.Nodes.Find(library, true).SingleOrDefault();
            return node == null ? null : node.Nodes.Cast<TreeNode>().Select(n => ((ScriptAssistantItem)n.Tag).InsertText).ToArray();
        }

        private class LibraryFiles : IScriptLibraryFile
        {
            public bool Exists(string name) { return File.Exists(name); }
            public bool Save(string name, string text) { File.WriteAllText(name, text); return true; }
            public bool IsVault(string name) { return false; }
            public bool IsCheckedOut(string name) { return false; }
            public bool CheckOut(string name) { return true; }
            public bool SaveAndCheckIn(string name, string text) { return Save(name, text); }
            public bool GetFileLastWriteTime(string name, out long unixSeconds) { unixSeconds = 0; return true; }
            public void ShowProperties(string name) { }
        }
    }
}
