// Stand-in for part of the ScintillaNET editor control: the helper base, the native wrapper
// and the lines of the text.
namespace ScintillaNET
{
    /// <summary>
    /// Base of the helpers that act on one editor.
    /// </summary>
    public class TopLevelHelper
    {
        protected internal TopLevelHelper(Scintilla scintilla)
        {
            Scintilla = scintilla;
        }

        protected internal Scintilla Scintilla { get; private set; }

        protected internal NativeScintilla NativeScintilla
        {
            get { return Scintilla.Native; }
        }
    }

    /// <summary>
    /// The low-level calls of the editor.
    /// </summary>
    public class NativeScintilla
    {
        private readonly Scintilla _scintilla;

        internal NativeScintilla(Scintilla scintilla)
        {
            _scintilla = scintilla;
        }

        /// <summary>Puts the caret at the start of the line with this 0-based index (clamped) and scrolls to it.</summary>
        public void GotoLine(int line)
        {
            GotoPos(_scintilla.LineStart(System.Math.Max(0, System.Math.Min(line, _scintilla.Lines.Count - 1))));
        }

        /// <summary>Puts the caret at a position and scrolls it into view.</summary>
        public void GotoPos(int position)
        {
            _scintilla.SetSelection(position, position);
        }
    }

    /// <summary>
    /// The lines of the text, indexed from 0.
    /// </summary>
    public class LineCollection
    {
        private readonly Scintilla _scintilla;

        internal LineCollection(Scintilla scintilla)
        {
            _scintilla = scintilla;
        }

        public int Count
        {
            get { return _scintilla.LineIndex(int.MaxValue) + 1; }
        }

        public Line this[int index]
        {
            get { return new Line(_scintilla, index); }
        }

        /// <summary>The caret's line.</summary>
        public Line Current
        {
            get { return FromPosition(_scintilla.CurrentPosition); }
        }

        public Line FromPosition(int position)
        {
            return this[_scintilla.LineIndex(position)];
        }
    }

    /// <summary>
    /// One line. Number is its 0-based index, the one GotoLine takes; the margin and the Go To
    /// dialog show Number + 1.
    /// </summary>
    public class Line
    {
        private readonly Scintilla _scintilla;

        internal Line(Scintilla scintilla, int number)
        {
            _scintilla = scintilla;
            Number = number;
        }

        public int Number { get; private set; }

        public int StartPosition
        {
            get { return _scintilla.LineStart(Number); }
        }

        /// <summary>The position of the line break, or the end of the text on the last line.</summary>
        public int EndPosition
        {
            get { return _scintilla.LineEnd(Number); }
        }

        public string Text
        {
            get { return _scintilla.RawText.Substring(StartPosition, EndPosition - StartPosition); }
        }
    }
}
