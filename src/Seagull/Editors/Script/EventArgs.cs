using System;
using System.Collections.Generic;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Carries an item to the host and the host's answer back: the result members are filled by
    /// the handlers of the test, change and closing events.
    /// </summary>
    public class ScriptEditorEventArgs : EventArgs
    {
        public ScriptEditorEventArgs(ScriptDocumentItem item, bool isProtected)
            : this(item, null, isProtected, false)
        {
        }

        /// <param name="disableScripts">True for a request to disable or enable the scripts of newItem's folder.</param>
        public ScriptEditorEventArgs(ScriptDocumentItem newItem, ScriptDocumentItem oldItem, bool isProtected, bool disableScripts)
        {
            Item = newItem;
            OldItem = oldItem;
            IsProtected = isProtected;
            DisableScripts = disableScripts;
            ExecuteSuccess = true;
        }

        public ScriptEditorEventArgs(List<string> scriptLibrariesList)
            : this(null, null, false, false)
        {
            ScriptLibrariesList = scriptLibrariesList;
        }

        public ScriptDocumentItem OldItem { get; private set; }

        public bool IsProtected { get; private set; }

        public bool DisableScripts { get; private set; }

        public List<string> ScriptLibrariesList { get; private set; }

        public ScriptDocumentItem Item { get; set; }

        public ScriptDocumentItem ErrorItem { get; set; }

        public bool ExecuteSuccess { get; set; }

        public bool Cancel { get; set; }

        public string OutputMessage { get; set; }

        public int ErrorLine { get; set; }

        public int ErrorColumn { get; set; }
    }

    /// <summary>
    /// Raised by the navigator for a selection, a disable-scripts request or a change of the
    /// script libraries list.
    /// </summary>
    public class NavigatorEventArgs : EventArgs
    {
        public enum ScriptLibrariesListChangeType
        {
            Add,
            Remove,
            Rename
        }

        public NavigatorEventArgs(ScriptDocumentItem selectedItem, bool userSelectedItem)
        {
            SelectedItem = selectedItem;
            UserSelectedItem = userSelectedItem;
        }

        public NavigatorEventArgs(List<string> scriptLibrariesList, ScriptLibrariesListChangeType changeType, string scriptLibraryName)
        {
            ScriptLibrariesList = scriptLibrariesList;
            LibrariesListChangeType = changeType;
            ScriptLibraryName = scriptLibraryName;
        }

        public ScriptDocumentItem SelectedItem { get; private set; }

        public bool UserSelectedItem { get; private set; }

        /// <summary>
        /// Set by a handler to keep the old selection.
        /// </summary>
        public bool Cancel { get; set; }

        public List<string> ScriptLibrariesList { get; private set; }

        public ScriptLibrariesListChangeType LibrariesListChangeType { get; private set; }

        /// <summary>
        /// The library added or removed, or the old name of a renamed one.
        /// </summary>
        public string ScriptLibraryName { get; private set; }
    }

    /// <summary>
    /// The caret's line and column, counted from 1.
    /// </summary>
    public class EditorCaratPositionChangedEventArgs : EventArgs
    {
        public EditorCaratPositionChangedEventArgs(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; private set; }

        public int Column { get; private set; }
    }
}
