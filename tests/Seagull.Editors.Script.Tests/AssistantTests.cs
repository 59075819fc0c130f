/*
 * Checks the script assistant panel. Each test gets a new controller, and Open joins it to the
 * test document, a VBScript assistant folder and, when asked, a library folder. The tests then
 * either insert an item through Pick or read library nodes through Calls. Both helpers read the
 * panel's single TreeView, so they depend on the order in which Open adds folders and items.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Seagull.Host.Stubs;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
    public class AssistantTests
    {
        /// <summary>
        /// UCase comes first and the If snippet second, which is why Pick(0) and Pick(1) choose
        /// them. The ${condition} placeholder is expected to expand to the plain word "condition".
        /// </summary>
        private const string Xml = "<ScriptAssistantFolder Name=\"VBScript\"><ScriptAssistantFolder Name=\"Strings\" StartExpanded=\"true\">"
            + "<ScriptAssistantItem Name=\"UCase\"><InsertText>UCase()</InsertText></ScriptAssistantItem>"
            + "<ScriptAssistantItem Name=\"If\" IsSnippet=\"true\"><InsertText>If ${condition} Then\nEnd If</InsertText><SnippetName>If</SnippetName></ScriptAssistantItem>"
            + "</ScriptAssistantFolder></ScriptAssistantFolder>";

        /// <summary>
        /// xUnit makes a new class instance for each test, so every test starts from a new form and
        /// controller.
        /// </summary>
        private readonly ScriptEditorController _controller = new ScriptEditorForm().Controller;

        /// <summary>
        /// Joins the editor as the example host does, with a libraries folder when one is given.
        /// </summary>
        private void Open(string libraries)
        {
            _controller.DocumentRootFolder = ModelTests.LoadDocument();
            _controller.AddScriptAssistantFolder(ScriptAssistantFolderType.FolderType.VBScript, new ScriptAssistantFolder(Xml));
            if (libraries != null)
            {
                // The library store file sits inside the libraries folder, so the recursive delete
                // at the end of the library test removes it along with the scripts.
                _controller.ScriptLibraryFile = new ScriptLibraryStore(Path.Combine(libraries, "vault"));
                _controller.ScriptLibrariesFolderPath = libraries;
            }
            // The script is activated last, so the editor opens with the assistant folders and
            // library settings already set.
            _controller.ActiveDocument = _controller.DocumentRootFolder.FindItem("OnOpen");
        }

        [Fact]
        public void PickedItemReplacesTheSelection()
        {
            Open(null);
            // OnOpen begins "Dim greeting", so selecting 0 to 3 covers "Dim". Inserting UCase()
            // over it gives "UCase() greeting".
            _controller.SetSelection(0, 3);
            Assert.StartsWith("UCase() greeting\n", Pick(0));
        }

        [Fact]
        public void PickedSnippetExpands()
        {
            Open(null);
            _controller.SetSelection(0, 0);
            Assert.StartsWith("If condition Then\nEnd If", Pick(1));
        }

        [Fact]
        public void TreeFollowsTheLanguageOfTheActiveScriptWhenBothFoldersAreTheSameSize()
        {
            Open(null);
            // The JavaScript folder has the same shape and only swaps UCase() for toUpperCase().
            // Index 0 therefore shows which folder the tree took once OnPrint is active.
            _controller.AddScriptAssistantFolder(ScriptAssistantFolderType.FolderType.JavaScript, new ScriptAssistantFolder(Xml.Replace("UCase()", "toUpperCase()")));

            _controller.ActiveDocument = _controller.DocumentRootFolder.FindItem("OnPrint");
            _controller.SetSelection(0, 0);

            Assert.StartsWith("toUpperCase()", Pick(0));
        }

        [Fact]
        public void LibraryNodeListsItsFunctionsAndFollowsTheSavedLibrary()
        {
            string dir = Path.Combine(Path.GetTempPath(), "assist-" + Guid.NewGuid().ToString("N")), lib = Path.Combine(dir, "Tools.js");
            Directory.CreateDirectory(dir);
            // The add function spreads its parameters over two lines, and a second function is
            // assigned to a var. Expecting only "add(a, b)" means parameters are joined with ", "
            // and the var form is not listed.
            File.WriteAllText(lib, "function add(a,\n  b) { return a + b; }\nvar f = function (c) {};");
            Open(dir);
            Assert.Equal(new[] { "add(a, b)" }, Calls(lib));

            _controller.ActiveDocument = _controller.DocumentRootFolder.FindItem(lib);
            _controller.SetSelection(0, 0);
            // sub is inserted above add and saved, so the node then lists sub before add, in
            // source order.
            _controller.InsertText("function sub(x) {}\n");
            Assert.Equal(ScriptEditorController.ResultType.Ok, _controller.SaveScriptLibrary());
            Assert.Equal(new[] { "sub(x)", "add(a, b)" }, Calls(lib));

            // OnOpen is not a library, so updating a node under that name must create none.
            _controller.ScriptAssistant.UpdateScriptLibraryNode("OnOpen", "function no() {}");
            Assert.Null(Calls("OnOpen"));
            _controller.ScriptNavigator.RemoveLibrary(lib);
            Assert.Null(Calls(lib));
            Directory.Delete(dir, true);
        }

        private TreeView Tree
        {
            get { return _controller.ScriptAssistant.Controls.OfType<TreeView>().Single(); }
        }

        private string Pick(int index)
        {
            _controller.ScriptAssistant.Pick(Tree.Nodes[0].Nodes[index]);
            return _controller.DocumentForm.Controls.OfType<ScriptEditorUserControl>().Single().EditorText;
        }

        private string[] Calls(string library)
        {
            // Library nodes are found by their key, the library's path, searching all levels.
            // SingleOrDefault gives null when there is none and throws if there are two.
            TreeNode node = Tree.Nodes.Find(library, true).SingleOrDefault();
            // Each child node's Tag holds a ScriptAssistantItem, and its InsertText is the call
            // shown for that function.
            return node == null ? null : node.Nodes.Cast<TreeNode>().Select(n => ((ScriptAssistantItem)n.Tag).InsertText).ToArray();
        }
    }
}
