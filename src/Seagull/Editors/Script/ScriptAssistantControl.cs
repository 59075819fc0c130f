// PLACEHOLDER (lead's scaffold): helper-3 replaces this file.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    public class ScriptAssistantControl : UserControl
    {
        public bool IsVisible { get; set; }
        public event EventHandler<ScriptAssistantEventArgs> InsertText;
        public IScriptLibraryFile ScriptLibraryFile { get; set; }
        public List<string> ScriptLibrariesList { get; set; }
        public ScriptAssistantFolder RootFolder { get; set; }
        public void UpdateScriptLibraryNode(string libraryName, string code) { }
        public void RemoveScriptLibraryNode(string libraryName) { }
    }
}
