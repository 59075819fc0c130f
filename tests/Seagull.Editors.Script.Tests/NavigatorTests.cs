/*
 * UI tests for the script navigator and library handling, each building an editor over the example
 * Document.xml and driving it through public members and the navigator's child controls. Library
 * tests first copy the example libraries folder into a fresh temp directory, so file changes never
 * reach the example itself, and its vault subfolder backs the ScriptLibraryStore used for
 * check-out. Tree and Labels read the navigator's TreeView directly, and OneFileBrowser takes the
 * place of the file dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Seagull.Editors.Script;
using Seagull.Host.Stubs;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
    public class NavigatorTests
    {
        /// <summary>
        /// Anchored on the base directory, unlike ModelTests.LoadDocument, so it does not depend on
        /// the current directory.
        /// </summary>
        private static readonly string Example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example");

        private static ScriptEditor NewEditor(string libraries)
        {
            ScriptEditor editor = new ScriptEditor();
            editor.RootDocumentFolder = new ScriptDocumentFolder(File.ReadAllText(Path.Combine(Example, "Document.xml")));
            // Null skips library setup, leaving the editor with no library store or library folder
            // path.
            if (libraries != null)
            {
                editor.ScriptLibraryFile = new ScriptLibraryStore(Path.Combine(libraries, "vault"));
                editor.ScriptLibrariesFolderPath = libraries;
            }

            return editor;
        }

        [Fact]
        public void MenuEditChecksOutAVaultLibraryAndSaveWritesIt()
        {
            string dir = CopyLibraries(), dates = Path.Combine(dir, "vault", "Dates.js");
            ScriptLibraryStore store = new ScriptLibraryStore(Path.Combine(dir, "vault"));
            ScriptEditorController controller = new ScriptEditorForm().Controller;
            controller.DocumentRootFolder = ModelTests.LoadDocument();
            controller.ScriptLibraryFile = store;
            controller.ScriptLibrariesFolderPath = dir;
            // Library items are looked up by their full file path, not by a short name.
            controller.ActiveDocument = controller.DocumentRootFolder.FindItem(dates);

            // Editing a vault library is expected to check it out first, which the next assertion
            // confirms.
            controller.CommentLines();

            Assert.True(store.IsCheckedOut(dates));
            Assert.Equal(ScriptEditorController.ResultType.Ok, controller.SaveScriptLibrary());
            // Saving writes the edited text back, so the file now starts with the line
            // CommentLines prefixed.
            Assert.StartsWith("//// Date helpers", File.ReadAllText(dates));
            Directory.Delete(dir, true);
        }

        private static string CopyLibraries()
        {
            // A new Guid in N form makes each run's folder unique, so repeated or parallel runs do
            // not collide.
            string dir = Path.Combine(Path.GetTempPath(), "navtest-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(Example, "libraries"), "*", SearchOption.AllDirectories))
            {
                string copy = dir + file.Substring(Path.Combine(Example, "libraries").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }

            return dir;
        }

        private static TreeView Tree(ScriptEditor editor)
        {
            // Single throws unless exactly one TreeView is among the navigator's direct child
            // controls.
            return editor.ScriptNavigator.Controls.OfType<TreeView>().Single();
        }

        private static string[] Labels(TreeView tree)
        {
            // Only top-level nodes are read, which is where the folder names appear.
            return tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void VetoedSelectionKeepsTheOldNode()
        {
            ScriptEditor editor = NewEditor(null);
            editor.SelectedDocumentName = "OnOpen";
            // Every change request is cancelled, so any selection move in the tree must be rolled
            // back.
            editor.UserChangedDocument += (s, e) => e.Cancel = true;
            editor.Show();
            TreeView tree = Tree(editor);
            TreeNode onOpen = tree.SelectedNode;

            tree.SelectedNode = onOpen.NextNode;

            Assert.Same(onOpen, tree.SelectedNode);
            Assert.Equal("OnOpen", editor.SelectedDocumentName);
            tree.FindForm().Close();
        }

        [Fact]
        public void ViewModeShowsTheSelectedDataSourceAndTheUsersChoiceIsSaved()
        {
            // The stored view mode is read first (1 if absent) and written back in finally, since
            // ticking the checkbox below saves a new value.
            int saved = RegistryUtility.ReadValue("ScriptNavigatorViewMode", 1);
            ScriptEditor editor = NewEditor(null);
            editor.SelectDataSourceItem("OnNewRecord", "Text 1", new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301"), ScriptDocumentItem.ScriptDocumentItemType.Item);
            editor.Show();
            TreeView tree = Tree(editor);
            try
            {
                // At first the Customers folders appear but Text 2 - Serial does not.
                Assert.Equal(new[] { "Document Events", "Transforms", "Text 1 - Customers", "Barcode 1 - Customers", "Script Libraries" }, Labels(tree));
                editor.SelectedObjectName = "Text 1";
                // Naming the object narrows the view to that object's folder.
                Assert.DoesNotContain("Barcode 1 - Customers", Labels(tree));

                editor.ScriptNavigator.Controls.OfType<CheckBox>().Single().Checked = true;

                Assert.Contains("Text 2 - Serial", Labels(tree));
                // Reading with -1 as the default tells a missing value apart from any saved mode.
                Assert.Equal((int)ScriptNavigatorUserControl.ViewModes.All, RegistryUtility.ReadValue("ScriptNavigatorViewMode", -1));
            }
            finally
            {
                RegistryUtility.SaveValue("ScriptNavigatorViewMode", saved);
                tree.FindForm().Close();
            }
        }

        [Fact]
        public void NewLibraryIsRenamedAndRemovedWithTheListChanges()
        {
            string dir = CopyLibraries();
            ScriptEditor editor = NewEditor(dir);
            List<string> changes = new List<string>();
            // Each event is logged as type, library file name and the resulting list, so the
            // assertion below checks order and list contents together.
            editor.ScriptNavigator.ScriptLibrariesListChanged += (s, e) =>
                changes.Add(e.LibrariesListChangeType + " " + Path.GetFileName(e.ScriptLibraryName) + ": " + string.Join(",", e.ScriptLibrariesList.Select(Path.GetFileName)));

            editor.Show();
            editor.ScriptNavigator.AddNewLibrary();
            // Setting the inline label editor's text and then focusing the tree ends the edit,
            // which renames NewLibrary.js to Tools.js.
            Tree(editor).Controls.OfType<TextBox>().Single().Text = "Tools";
            Tree(editor).Focus();
            string tools = Path.Combine(dir, "Tools.js");
            Assert.Equal(tools, editor.SelectedDocumentName);
            editor.ScriptNavigator.RemoveLibrary(tools);

            Assert.Equal(new[]
            {
                "Add NewLibrary.js: Strings.js,Dates.js,NewLibrary.js",
                "Rename NewLibrary.js: Strings.js,Dates.js,Tools.js",
                "Remove Tools.js: Strings.js,Dates.js"
            }, changes);
            // Removing takes the library off the list but leaves Tools.js on disk, while the
            // rename moved the file away from NewLibrary.js.
            Assert.True(File.Exists(tools));
            Assert.False(File.Exists(Path.Combine(dir, "NewLibrary.js")));
            // After removal the selection falls back to the Script Libraries folder.
            Assert.Equal("Script Libraries", editor.SelectedDocumentName);
            Tree(editor).FindForm().Close();
        }

        [Fact]
        public void ExistingLibraryComesFromTheFileBrowser()
        {
            string dir = CopyLibraries(), other = Path.Combine(dir, "Other.js");
            ScriptEditor editor = NewEditor(dir);
            File.WriteAllText(other, "function other() {}");
            editor.FileBrowser = new OneFileBrowser { FileName = other };

            editor.ScriptNavigator.AddExistingLibrary();

            // The chosen file is appended last and opened, with its text as the selected item's
            // code.
            Assert.Equal(other, editor.ScriptNavigator.ScriptLibrariesList.Last());
            Assert.Equal("function other() {}", editor.SelectedDocumentItem.Code);
        }

        /// <summary>
        /// Replaces the file dialog: Open returns the preset FileName with that file's text, Save
        /// records the data in Saved, and both report OK.
        /// </summary>
        internal class OneFileBrowser : IFileBrowser
        {
            public string FileName { get; set; }

            public string Saved { get; private set; }

            public DialogResult Open(string defaultExt, string filter, string initialDirectory, out string fileName, out string fileData)
            {
                fileName = FileName;
                // Reads the whole file at once, so FileName must name an existing file.
                fileData = File.ReadAllText(FileName);
                return DialogResult.OK;
            }

            public DialogResult Save(string defaultExt, string filter, bool overwritePrompt, string fileData)
            {
                Saved = fileData;
                return DialogResult.OK;
            }
        }
    }
}
