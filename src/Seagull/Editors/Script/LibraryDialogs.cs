// PLACEHOLDER (lead's scaffold): helper-2 replaces this file.
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    public class PropertyDialog : Form
    {
        public PropertyDialog(string libraryName, IScriptLibraryFile file) { }
    }

    public class ScriptLibraryModifiedPromptDialog : Form
    {
        public string MessageLabel { get; set; }
    }

    public class CheckInPromptDialog : Form
    {
        public string MessageLabel { get; set; }
        public bool DontAskAgainStatus { get; set; }
    }
}
