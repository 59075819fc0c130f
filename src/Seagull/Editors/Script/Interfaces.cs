using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Opens and saves script files for import and export; ScriptEditorFileBrowser is the
    /// editor's own, and a host may hand in another.
    /// </summary>
    public interface IFileBrowser
    {
        DialogResult Open(string sDefaultExt, string sFilter, string sInitialDirectory, out string fileName, out string fileData);

        DialogResult Save(string sDefaultExt, string sFilter, bool bOverwritePrompt, string fileData);
    }

    /// <summary>
    /// The host's store of script library files: plain files, or files in a vault that are
    /// checked out before they are written. Every name is a library's path.
    /// </summary>
    public interface IScriptLibraryFile
    {
        bool Exists(string name);

        bool Save(string name, string text);

        bool IsVault(string name);

        bool IsCheckedOut(string name);

        bool CheckOut(string name);

        bool SaveAndCheckIn(string name, string text);

        /// <summary>
        /// The store's last write time in seconds since 1970-01-01.
        /// </summary>
        bool GetFileLastWriteTime(string name, out long unixSeconds);

        void ShowProperties(string name);
    }

    /// <summary>
    /// The access attempted on a script library.
    /// </summary>
    public enum RightType
    {
        Read,
        Write
    }
}
