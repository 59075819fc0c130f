// PLACEHOLDER (lead's scaffold): helper-1 replaces this file with the real editor pane.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    public class ScriptEditorUserControl : UserControl
    {
        public ScriptEditorUserControl(ScriptEditorController controller) { }
        public event EventHandler<ScriptEditorEventArgs> DocumentChanged;
        public event EventHandler<EditorCaratPositionChangedEventArgs> CaratPositionChanged;
        public event EventHandler<ScriptEditorEventArgs> TestScriptClicked;
        public event EventHandler<ScriptEditorEventArgs> ProtectedChanged;
        public ViewOptions ViewOptions { get; set; }
        public void ReloadViewOptions() { }
        public bool EditorRightToLeft { get; set; }
        public bool SuppressEnterKey { get; set; }
        public string EditorText { get; set; }
        public ScriptLanguage Language { get; set; }
        public void ClearUndoBuffer() { }
        public bool ReadOnly { get; set; }
        public Guid CurrentItemID { get; set; }
        public bool IsProtected { get; set; }
        public void UpdateSnippetsList(List<ScriptAssistantItem> items) { }
        public void SetSelection(int anchor, int position) { }
        public void SetHorizontalScroll(int value) { }
        public void SetVerticalScroll(int value) { }
        public bool IncrementalFindEnabled { get; set; }
        public bool CanCut { get { return false; } }
        public bool CanCopy { get { return false; } }
        public bool CanPaste { get { return false; } }
        public bool CanUndo { get { return false; } }
        public bool CanRedo { get { return false; } }
        public int CurrentLine { get; set; }
        public int CurrentColumn { get; set; }
        public bool ShowGuides { get; set; }
        public bool UseTabs { get; set; }
        public int TabSize { get; set; }
        public bool ProtectedScriptVisible { get; set; }
        public bool IsSnippetActive { get { return false; } }
        public void CloseFindReplaceWindow() { }
        public void CancelActiveSnippet() { }
        public void InsertText(string text, bool overWriteSelection) { }
        public void InsertSnippet(string snippetName) { }
        public void Print() { }
        public void PrintPreview() { }
        public void Undo() { }
        public void Redo() { }
        public void Cut() { }
        public void Copy() { }
        public void Paste() { }
        public void SelectAll() { }
        public void TextIndentIncrease() { }
        public void TextIndentDecrease() { }
        public void TextLineComment() { }
        public void TextLineUncomment() { }
        public void ShowFindDialog() { }
        public void FindNext() { }
        public void FindPrevious() { }
        public void ShowFindIncremental() { }
        public void ShowReplaceDialog() { }
        public void ShowGotoDialog() { }
    }
}
