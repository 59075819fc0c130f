// Stand-in for the host's library store: script libraries are plain files on disk, and the files
// under the vault folder act as a check-out store, writable only while checked out (the check-outs
// are kept for the life of this object).
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Seagull.Editors.Script;

namespace Seagull.Host.Stubs
{
    public class ScriptLibraryStore : IScriptLibraryFile
    {
        private readonly string _vaultFolderPath;
        private readonly HashSet<string> _checkedOut = new HashSet<string>();

        public ScriptLibraryStore(string vaultFolderPath)
        {
            _vaultFolderPath = Path.GetFullPath(vaultFolderPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public bool Exists(string name)
        {
            return File.Exists(name);
        }

        public bool IsVault(string name)
        {
            return Path.GetFullPath(name).StartsWith(_vaultFolderPath, StringComparison.Ordinal);
        }

        public bool IsCheckedOut(string name)
        {
            return _checkedOut.Contains(Path.GetFullPath(name));
        }

        public bool CheckOut(string name)
        {
            if (!IsVault(name) || !File.Exists(name))
            {
                return false;
            }

            _checkedOut.Add(Path.GetFullPath(name));
            return true;
        }

        /// <summary>
        /// Writes the file; a vault file only while it is checked out.
        /// </summary>
        public bool Save(string name, string text)
        {
            if (IsVault(name) && !IsCheckedOut(name))
            {
                return false;
            }

            File.WriteAllText(name, text);
            return true;
        }

        public bool SaveAndCheckIn(string name, string text)
        {
            if (!Save(name, text))
            {
                return false;
            }

            _checkedOut.Remove(Path.GetFullPath(name));
            return true;
        }

        /// <summary>
        /// Seconds since 1970-01-01 on the local clock, as the editor compares them with its local read time.
        /// </summary>
        public bool GetFileLastWriteTime(string name, out long unixSeconds)
        {
            unixSeconds = File.Exists(name) ? (long)(File.GetLastWriteTime(name) - new DateTime(1970, 1, 1)).TotalSeconds : 0;
            return File.Exists(name);
        }

        public void ShowProperties(string name)
        {
            MessageBox.Show(name + "\n\nState: " + (IsCheckedOut(name) ? "checked out" : "checked in") + "\nLast write: " + File.GetLastWriteTime(name),
                "Vault Properties", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
