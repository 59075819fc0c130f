using System;
using System.IO;
using System.Windows.Forms;
using Seagull.Editors.Script;
using Seagull.Host.Stubs;

namespace ScriptEditorExample
{
    /// <summary>
    /// A host as short as it can be: it hands the editor a document, the assistant folders, a
    /// file browser and a library store, answers the test and closing events with the script
    /// engine stand-in, and on OK prints the document's XML.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string libraries = Path.Combine(folder, "libraries");
            ScriptEngine engine = new ScriptEngine();

            ScriptEditor editor = new ScriptEditor();
            editor.RootDocumentFolder = new ScriptDocumentFolder(File.ReadAllText(Path.Combine(folder, "Document.xml")));
            editor.AddScriptAssistantFolder(ScriptAssistantFolderType.FolderType.VBScript, new ScriptAssistantFolder(File.ReadAllText(Path.Combine(folder, "AssistantVBScript.xml"))));
            editor.AddScriptAssistantFolder(ScriptAssistantFolderType.FolderType.JavaScript, new ScriptAssistantFolder(File.ReadAllText(Path.Combine(folder, "AssistantJavaScript.xml"))));
            editor.FileBrowser = new ScriptEditorFileBrowser();
            editor.ScriptLibraryFile = new ScriptLibraryStore(Path.Combine(libraries, "vault"));
            editor.ScriptLibrariesFolderPath = libraries;
            editor.Title = "Script Editor - " + editor.RootDocumentFolder.Name;
            editor.ShowOKCancelButtons = true;
            editor.SelectedDocumentName = args.Length > 0 ? args[0] : "OnOpen";

            ScriptEditorEventArgs check = new ScriptEditorEventArgs(editor.SelectedDocumentItem, false);
            engine.Check(check, editor.RootDocumentFolder);
            editor.SetInitialOutputText(check.OutputMessage, !check.ExecuteSuccess);

            editor.TestScriptClicked += (sender, e) => engine.Check(e, null);
            editor.Closing += (sender, e) => engine.Check(e, editor.RootDocumentFolder);

            if (editor.ShowDialog() != DialogResult.OK)
            {
                return 1;
            }

            Console.WriteLine(editor.RootDocumentFolder.XML);
            return 0;
        }
    }
}
