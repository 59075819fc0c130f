using System;
using System.IO;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// This class allows to open and save files using File dialog windows on Script Editor.
    /// </summary>
    public class ScriptEditorFileBrowser : IFileBrowser    
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptEditorFileBrowser" /> class.
        /// </summary>
        public ScriptEditorFileBrowser()
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Shows the open dialog window.
        /// </summary>
        /// <param name="sDefaultExt">Default extension.</param>
        /// <param name="sFilter">Filter.</param>
        /// <param name="sInitialDirectory">Initial directory.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileData">The file data.</param>
        /// <returns>
        /// If Ok is pressed, then <returns>DialogResult.Ok</returns>, otherwise, <returns>DialogResult.Cancel</returns>.
        /// </returns>
        public DialogResult Open(string sDefaultExt, string sFilter, string sInitialDirectory, out string fileName, out string fileData)
        {

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = sDefaultExt;
            ofd.Filter = sFilter;
            ofd.InitialDirectory = sInitialDirectory;

            // The dialog is created per call and never disposed.
            DialogResult dialogResult = ofd.ShowDialog();

            fileData = null;
            // FileName is set even on Cancel, usually to empty, while fileData stays null; callers
            // should check the result first.
            fileName = ofd.FileName;

            if (dialogResult == DialogResult.OK)
            {
                try
                {
                    // StreamReader detects the encoding from a byte order mark and falls back to
                    // UTF-8.
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName))
                    {
                        fileData = sr.ReadToEnd();
                        sr.Close();
                    }
                }
                catch (Exception)
                {
                    // The rethrow keeps the original stack; read errors reach the caller after the
                    // dialog has closed.
                    throw;
                }
            }

            return dialogResult;
        }

        public DialogResult Open(string sDefaultExt, string sFilter, string sInitialDirectory, bool multiSelect, out string[] fileNames)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = sDefaultExt;
            ofd.Filter = sFilter;
            ofd.InitialDirectory = sInitialDirectory;
            ofd.Multiselect = multiSelect;

            DialogResult dialogResult = ofd.ShowDialog();

            fileNames = null;

            if (dialogResult == DialogResult.OK)
            {
                // With multiSelect off, a single name is wrapped in an array so callers always get
                // the same shape; on Cancel the array is null.
                fileNames = multiSelect ? ofd.FileNames : new string[] { ofd.FileName };

            }

            return dialogResult;
        }
        
        /// <summary>
        /// Shows the save dialog window.
        /// </summary>
        /// <param name="sDefaultExt">Default extension.</param>
        /// <param name="sFilter">Filter.</param>
        /// <param name="bOverwritePrompt">if set to <c>true</c> prompt to allow overwriting.</param>
        /// <param name="fileData">The file data.</param>
        /// <returns>
        /// If Ok is pressed, then <returns>DialogResult.Ok</returns>, otherwise, <returns>DialogResult.Cancel</returns>.
        /// </returns>
        public DialogResult Save(string sDefaultExt, string sFilter, bool bOverwritePrompt, string fileData)
        {
            // No initial directory is set, so the dialog opens where Windows chooses.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = sDefaultExt;
            sfd.Filter = sFilter;
            sfd.OverwritePrompt = bOverwritePrompt;

            DialogResult dialogResult = sfd.ShowDialog();

            string fileName = sfd.FileName;

            if (dialogResult == DialogResult.OK)
            {
                try
                {
                    // false overwrites any existing file; the text is written as UTF-8 without a
                    // byte order mark.
                    using (StreamWriter sw = new StreamWriter(fileName, false))
                    {
                        sw.Write(fileData);
                        sw.Close();
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return dialogResult;
        }

        #endregion Methods
   }
}
