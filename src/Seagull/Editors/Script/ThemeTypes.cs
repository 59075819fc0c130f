using System.Drawing;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// The entries that every colour theme holds.
    /// </summary>
    public enum ThemeIndexNames
    {
        BaseControl, BaseDefault, Document_Default, Comment, Number, Keyword, String, Preprocessor,
        Operator, Identifier, Date, StringEOL, Keyword2, Keyword3, Keyword4, Constant, ASM, Label,
        Error, HexNumber, BinNumber, Default, LineNumber, BraceLight, BraceBad, ControlChar, CallTip
    }

    /// <summary>
    /// The colour themes; each has a Disabled variant for read-only text.
    /// </summary>
    public enum Themes
    {
        Light,
        LightDisabled,
        Dark,
        DarkThemeDisabled,
        Monochrome,
        MonochromeDisabled
    }

    /// <summary>
    /// A foreground and background colour pair.
    /// </summary>
    public class Colors
    {
        public Colors(Color foreColor, Color backColor)
        {
            ForeColor = foreColor;
            BackColor = backColor;
        }

        public Color ForeColor { get; private set; }

        public Color BackColor { get; private set; }
    }
}
