namespace ScintillaNET
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Scintilla Go task
    /// </summary>
    public class GoTo : TopLevelHelper 
    {
        /// <summary>
        /// Moves the cursor to the specified line number
        /// </summary>
        /// <param name="number">Index of the line to go to.</param>
        public void Line(int number)
        {
            // The number is passed unchanged to the native call, with no range check here.
            NativeScintilla.GotoLine(number);
        }

        /// <summary>
        /// Moves the cursor to the specified character index and scroll into view if required.
        /// </summary>
        /// <param name="pos">Index of the character to go to.</param>
        public void Position(int pos)
        {
            NativeScintilla.GotoPos(pos);
        }

        /// <summary>
        /// Shows the GoTo Dialog.
        /// </summary>
        /// <param name="rightToLeft">Layout language</param>
        public void ShowGoToDialog(bool rightToLeft)
        {
            GoToDialog dialog = new GoToDialog();
            dialog.SetRightToLeft(rightToLeft);
            dialog.CurrentLineNumber = Scintilla.Lines.Current.Number;
            // The maximum is the line count. The current line number is passed as the starting
            // value.
            dialog.MaximumLineNumber = Scintilla.Lines.Count;
            dialog.Scintilla = Scintilla;

            // The line changes only on OK.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Line(dialog.GotoLineNumber);
            }
            dialog.Dispose();

            // Focus returns to the editor whether or not the dialog was confirmed.
            Scintilla.Focus();
        }

        /// <summary>
        /// Initializes a new instance of the GoTo class.
        /// </summary>
        /// <param name="scintilla">The Scintilla this GoTo is performing tasks for.</param>
        internal GoTo(Scintilla scintilla)
            : base(scintilla)
        {
        }
    }
}
