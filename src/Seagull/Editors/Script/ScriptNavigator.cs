// PLACEHOLDER (lead's scaffold): helper-2 replaces this file with the real navigator.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    public class ScriptNavigatorUserControl : UserControl
    {
        public enum ViewModes { All, SelectedDataSource }
    }

    public class ScriptNavigator : UserControl
    {
        public ScriptNavigator(ScriptEditorController controller) { }
        public event EventHandler<NavigatorEventArgs> SelectedItemChanged;
        public event EventHandler<NavigatorEventArgs> DisableScriptsClicked;
        public event EventHandler<NavigatorEventArgs> ScriptLibrariesListChanged;
        public event EventHandler SelectedItemScriptCodeChanged, Clicked, ImportClicked, ExportClicked, PrintClicked, PrintPreviewClicked,
            SaveClicked, SaveAndCheckinClicked, OpenContainingFolderClicked, PropertiesClicked, TabKeyPressed;
        public IFileBrowser FileBrowser { get; set; }
        public IScriptLibraryFile ScriptLibraryFile { get; set; }
        public string ScriptLibrariesFolderPath { get; set; }
        public List<string> ScriptLibrariesList { get { return new List<string>(); } }
        public ScriptDocumentFolder RootFolder { get; set; }
        public void SelectItem(ScriptDocumentItem item) { }
        public string SelectedObjectName { get; set; }
        public Guid SelectedDataSourceGuid { get; set; }
        public ScriptDocumentItem InitialSelectedDocumentItem { get; set; }
        public void SetParentNodeLabel(ScriptDocumentFolder folder, bool enableScripts) { }
        public void SetItemReadOnly(ScriptDocumentItem item, bool readOnly) { }
        public void AddNewLibrary() { }
        public void AddExistingLibrary() { }
        public void RenameLibrary() { }
        public void RemoveLibrary(string name) { }
        public void DeleteLibrary(string name) { }
        public void ReloadLibrary(ScriptDocumentItem item) { }
        public void SetLastReadTime(ScriptDocumentItem item) { }
        public DateTime? GetLastReadTime(ScriptDocumentItem item) { return null; }
        public void SetScriptLibraryIcon(ScriptDocumentItem item) { }
        public string GetExceptionMessage(Exception exception, string name, RightType rightType) { return exception.Message; }
        public bool PasteClipboardTextToLabelIfEditing() { return false; }
        public void UpdateItemDisplayText(ScriptDocumentItem item, string value) { }
        public void SetItemError(ScriptDocumentItem item, bool error) { }
        public void SetItemModified(ScriptDocumentItem item, bool modified) { }
        public ScriptNavigatorUserControl.ViewModes ViewMode { get; set; }
    }
}
