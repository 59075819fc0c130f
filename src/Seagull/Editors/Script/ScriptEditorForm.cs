// PLACEHOLDER (lead's scaffold): helper-4 replaces this file.
using System.Drawing;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    public class ScriptEditorForm : Form
    {
        public ScriptEditorForm() { Controller = new ScriptEditorController(this); }
        public ScriptEditorController Controller { get; private set; }
        public string OutputMessage { get; set; }
        public Color OutputTextColor { get; set; }
        public bool OutputTextRightToLeft { get; set; }
        public bool ShowOkCancelButtons { get; set; }
        public IFileBrowser FileBrowser { get { return Controller.FileBrowser; } set { Controller.FileBrowser = value; } }
        public IScriptLibraryFile ScriptLibraryFile { get { return Controller.ScriptLibraryFile; } set { Controller.ScriptLibraryFile = value; } }
        public string ScriptLibrariesFolderPath { get { return Controller.ScriptLibrariesFolderPath; } set { Controller.ScriptLibrariesFolderPath = value; } }
        public bool ShowLineNumbers { get; set; }
        public bool IncrementalFindEnabled { get; set; }
    }
}
