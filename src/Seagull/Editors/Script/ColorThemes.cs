/*
 * Builds six fixed colour tables, one per theme and enabled or disabled state, each mapping a
 * ThemeIndexNames key to a Colors pair made from a foreground and a background
 * System.Drawing.Color. The constructor fills every table once, and GetTheme then picks one of
 * them by a Themes value, falling back to the light table for any value it does not match. Each
 * table is filled with the same 27 keys, so a caller can read any of those keys from whichever
 * table it gets. No method changes a table after construction, so the tables stay as built unless
 * a caller edits the dictionary GetTheme hands out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// This class holds all my data for themes.
    /// I am using dictionaries so that I can query for
    /// the color of a particular named index
    /// </summary>
    public class ColorThemes
    {

        /// <summary>
        /// The light theme. Uses dictionary so that you can
        /// query for the color or millicolor of a specific
        /// named index entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<ThemeIndexNames, Colors> _lightTheme;

        /// <summary>
        /// The light theme disabled. Uses dictionary so that you can
        /// query for the color or millicolor of a specific
        /// named index entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<ThemeIndexNames, Colors> _lightThemeDisabled;

        /// <summary>
        /// The dark theme. Uses dictionary so that you can
        /// query for the color or millicolor of a specific
        /// named index entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<ThemeIndexNames, Colors> _darkTheme;

        /// <summary>
        /// The dark theme disabled. Uses dictionary so that you can
        /// query for the color or millicolor of a specific
        /// named index entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<ThemeIndexNames, Colors> _darkThemeDisabled;

        /// <summary>
        /// The monochrome theme. Uses dictionary so that you can
        /// query for the color or millicolor of a specific
        /// named index entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<ThemeIndexNames, Colors> _monochromeTheme;

        /// <summary>
        /// The monochrome theme disabled. Uses dictionary so that you can
        /// query for the color or millicolor of a specific
        /// named index entry.
        /// </summary>
        private System.Collections.Generic.Dictionary<ThemeIndexNames, Colors> _monochromeThemeDisabled;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ColorThemes()
        {
            // Initialize default themes
            CreateLightTheme();
            // Each Create call, including the light-theme one just above, assigns a brand-new
            // dictionary to its own field and reads no other table, so the order of the six calls
            // does not matter. All of them must still finish before GetTheme is used, because a
            // field whose Create method has not run is still null and GetTheme would return that
            // null.
            CreateLightThemeDisabled();
            CreateDarkTheme();
            CreateDarkThemeDisabled();
            // The monochrome pair comes last only by placement. Removing either of these calls
            // would leave its field null, and GetTheme would return null for Themes.Monochrome or
            // Themes.MonochromeDisabled instead of falling back to another table.
            CreateMonochromeTheme();
            CreateMonochromeThemeDisabled();
        }

        /// <summary>
        /// Creates the default light theme
        /// </summary>
        private void CreateLightTheme()
        {
            // Create new theme
            _lightTheme = new Dictionary<ThemeIndexNames, Colors>();

            // Define light theme


            /*
             *  Add the theme iteam and initialize
             *  with a fore color between 0-255 for red
             *  blue and green and a back color between
             *  0-255 for red, green and blue
            */
            _lightTheme[ThemeIndexNames.BaseControl] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            // The three base entries carry identical black-on-white values. Changing only one of
            // them lets the keys disagree, and which colour then shows depends on which key the
            // reader looks up. Color.FromArgb with three arguments sets alpha to 255, so every
            // colour built this way is fully opaque.
            _lightTheme[ThemeIndexNames.BaseDefault] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            // Document_Default matches the two base keys exactly. It is set by indexer assignment
            // rather than Add, so a repeated key here would quietly overwrite the earlier value
            // instead of throwing.
            _lightTheme[ThemeIndexNames.Document_Default] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));

            // The per-token entries start here. In this table every one of them keeps the plain
            // white background (255,255,255) except Error, so only the foreground tells tokens
            // apart.
            _lightTheme[ThemeIndexNames.Comment] = new Colors(Color.FromArgb(  0, 128,   0), Color.FromArgb(255, 255, 255));
            // Number, HexNumber and BinNumber all use the same orange foreground (255,165,0). A
            // literal in any base therefore looks the same, and editing one of the three leaves
            // the other two unchanged.
            _lightTheme[ThemeIndexNames.Number] = new Colors(Color.FromArgb(255, 165,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.Keyword] = new Colors(Color.FromArgb(  0,   0, 255), Color.FromArgb(255, 255, 255));
            // String and StringEOL share pure red (255,0,0), so a string that runs to the end of
            // the line is drawn like a closed one in this theme.
            _lightTheme[ThemeIndexNames.String] = new Colors(Color.FromArgb(255,   0,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.Preprocessor] = new Colors(Color.FromArgb(  0,   0, 255), Color.FromArgb(255, 255, 255));
            // Operator gets its own foreground (184,134,11) that no other key in the light table
            // uses.
            _lightTheme[ThemeIndexNames.Operator] = new Colors(Color.FromArgb(184, 134,  11), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.Identifier] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.Date] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.StringEOL] = new Colors(Color.FromArgb(255,   0,   0), Color.FromArgb(255, 255, 255));
            // Keyword2, Keyword3 and Keyword4 each get a separate colour here: (0,128,128),
            // (0,100,0) and (139,0,0). The dark table later collapses all three to its plain text
            // colour.
            _lightTheme[ThemeIndexNames.Keyword2] = new Colors(Color.FromArgb(  0, 128, 128), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.Keyword3] = new Colors(Color.FromArgb(  0, 100,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.Keyword4] = new Colors(Color.FromArgb(139,   0,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.Constant] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.ASM] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.Label] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            // Error is the only light entry with a non-white background. It draws white text on
            // pure red, reversing the black-on-white pattern of the other entries so errors stand
            // out.
            _lightTheme[ThemeIndexNames.Error] = new Colors(Color.FromArgb(255, 255, 255), Color.FromArgb(255,   0,   0));
            _lightTheme[ThemeIndexNames.HexNumber] = new Colors(Color.FromArgb(255, 165,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.BinNumber] = new Colors(Color.FromArgb(255, 165,   0), Color.FromArgb(255, 255, 255));

            // Default repeats the base black-on-white values, so in this theme it agrees with
            // BaseDefault. The dark table later breaks that match.
            _lightTheme[ThemeIndexNames.Default] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            // LineNumber uses a light grey background (240,240,240) against the white text area,
            // which visually separates the margin while keeping black digits.
            _lightTheme[ThemeIndexNames.LineNumber] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(240, 240, 240));
            // BraceLight uses the same red as String, so a highlighted brace and string text look
            // alike in this theme.
            _lightTheme[ThemeIndexNames.BraceLight] = new Colors(Color.FromArgb(255,   0,   0), Color.FromArgb(255, 255, 255));
            // BraceBad is black on white, identical to plain text, so in the light theme nothing
            // visually marks it apart from ordinary characters.
            _lightTheme[ThemeIndexNames.BraceBad] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            _lightTheme[ThemeIndexNames.ControlChar] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 255));
            // CallTip keeps black text but lowers the blue channel of its background to 225,
            // giving a tinted (255,255,225) background instead of pure white.
            _lightTheme[ThemeIndexNames.CallTip] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(255, 255, 225));

        }

        /// <summary>
        /// Creates the default light theme in disabled mode
        /// </summary>
        private void CreateLightThemeDisabled()
        {
            // Create new theme
            _lightThemeDisabled = new Dictionary<ThemeIndexNames, Colors>();

            // Define light theme
            _lightThemeDisabled[ThemeIndexNames.BaseControl] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            // Every foreground in this table is copied from the light table; only the background
            // changes from 255 to 225 in each channel. For example, Comment keeps its (0,128,0)
            // foreground while its background goes from (255,255,255) to (225,225,225).
            _lightThemeDisabled[ThemeIndexNames.BaseDefault] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            // The three base entries all share the same (225,225,225) grey. That grey is what
            // makes this table visibly different from the enabled light table.
            _lightThemeDisabled[ThemeIndexNames.Document_Default] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));

            _lightThemeDisabled[ThemeIndexNames.Comment] = new Colors(Color.FromArgb(  0, 128,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Number] = new Colors(Color.FromArgb(255, 165,   0), Color.FromArgb(225, 225, 225));
            // Keyword keeps its enabled colour (0,0,255), which shows that disabling changes only
            // the background here and leaves token colours as they were.
            _lightThemeDisabled[ThemeIndexNames.Keyword] = new Colors(Color.FromArgb(  0,   0, 255), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.String] = new Colors(Color.FromArgb(255,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Preprocessor] = new Colors(Color.FromArgb(  0,   0, 255), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Operator] = new Colors(Color.FromArgb(184, 134,  11), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Identifier] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Date] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.StringEOL] = new Colors(Color.FromArgb(255,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Keyword2] = new Colors(Color.FromArgb(  0, 128, 128), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Keyword3] = new Colors(Color.FromArgb(  0, 100,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Keyword4] = new Colors(Color.FromArgb(139,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Constant] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.ASM] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.Label] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            // Error is the only entry copied unchanged from the light table, white on red. It
            // therefore still stands out when the editor is disabled.
            _lightThemeDisabled[ThemeIndexNames.Error] = new Colors(Color.FromArgb(255, 255, 255), Color.FromArgb(255,   0,   0));
            _lightThemeDisabled[ThemeIndexNames.HexNumber] = new Colors(Color.FromArgb(255, 165,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.BinNumber] = new Colors(Color.FromArgb(255, 165,   0), Color.FromArgb(225, 225, 225));

            _lightThemeDisabled[ThemeIndexNames.Default] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            // LineNumber keeps the 240 grey of the enabled theme, so here the margin (240) is
            // lighter than the text area (225), the reverse of the enabled light theme where 240
            // is darker than 255.
            _lightThemeDisabled[ThemeIndexNames.LineNumber] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(240, 240, 240));
            _lightThemeDisabled[ThemeIndexNames.BraceLight] = new Colors(Color.FromArgb(255,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.BraceBad] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            _lightThemeDisabled[ThemeIndexNames.ControlChar] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
            // CallTip loses the tint of the enabled theme and takes the same 225 grey as every
            // other background here.
            _lightThemeDisabled[ThemeIndexNames.CallTip] = new Colors(Color.FromArgb(  0,   0,   0), Color.FromArgb(225, 225, 225));
        }

        /// <summary>
        /// Create the default dark theme
        /// </summary>
        private void CreateDarkTheme()
        {
            // Create new theme
            _darkTheme = new Dictionary<ThemeIndexNames, Colors>();

            /*
             *  Add the theme iteam and initialize
             *  with a fore color between 0-255 for red
             *  blue and green and a back color between
             *  0-255 for red, green and blue
            */
            _darkTheme[ThemeIndexNames.BaseControl] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            // The dark table pairs a near-white foreground (224,226,228) with a dark blue-grey
            // background (41,49,52). Most keys below reuse exactly this pair.
            _darkTheme[ThemeIndexNames.BaseDefault] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Document_Default] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));

            // Comment uses (255,138,80) here, an orange, whereas the light table uses green. Token
            // colours are therefore chosen per theme rather than derived from the light values.
            _darkTheme[ThemeIndexNames.Comment] = new Colors(Color.FromArgb(255, 138,  80), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Number] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 41,  49,  52));
            // Keyword is (147,199,99), a different hue from the light theme's blue. There is no
            // formula linking the two tables, so each value has to be edited on its own.
            _darkTheme[ThemeIndexNames.Keyword] = new Colors(Color.FromArgb(147, 199,  99), Color.FromArgb( 41,  49,  52));
            // String and StringEOL share (236,118,0), keeping the light table's rule that an
            // unterminated string looks like a closed one.
            _darkTheme[ThemeIndexNames.String] = new Colors(Color.FromArgb(236, 118,   0), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Preprocessor] = new Colors(Color.FromArgb(160, 130, 189), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Operator] = new Colors(Color.FromArgb(232, 226, 183), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Identifier] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Date] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.StringEOL] = new Colors(Color.FromArgb(236, 118,   0), Color.FromArgb( 41,  49,  52));
            // Keyword2, Keyword3 and Keyword4 all fall back to the plain text pair here. In the
            // dark theme those keyword groups are not told apart from identifiers.
            _darkTheme[ThemeIndexNames.Keyword2] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Keyword3] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Keyword4] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Constant] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.ASM] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.Label] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            // Error is plain text on the plain background in this theme, unlike the white-on-red
            // of the light table. An error token therefore gets no colour emphasis in dark mode.
            _darkTheme[ThemeIndexNames.Error] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            // HexNumber and BinNumber match Number at (255,205,34), the same grouping of numeric
            // literals as in the light table.
            _darkTheme[ThemeIndexNames.HexNumber] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.BinNumber] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 41,  49,  52));

            // Default uses the number yellow (255,205,34) rather than the (224,226,228) of
            // BaseDefault. In this table the two default-like keys therefore differ, whereas in
            // the light table they match.
            _darkTheme[ThemeIndexNames.Default] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 41,  49,  52));
            // LineNumber's background (63,75,78) is lighter than the editor background (41,49,52):
            // each channel is raised by 22, 26 and 26, which sets the margin apart.
            _darkTheme[ThemeIndexNames.LineNumber] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 63,  75,  78));
            // BraceLight uses (243,219,46), a yellow close to the number colour but not equal to
            // it.
            _darkTheme[ThemeIndexNames.BraceLight] = new Colors(Color.FromArgb(243, 219,  46), Color.FromArgb( 41,  49,  52));
            // BraceBad gets a strong red (251,0,0) in dark mode, whereas the light table draws it
            // as plain text.
            _darkTheme[ThemeIndexNames.BraceBad] = new Colors(Color.FromArgb(251,   0,   0), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.ControlChar] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));
            _darkTheme[ThemeIndexNames.CallTip] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 41,  49,  52));

        }

        /// <summary>
        /// Create the default dark theme in disabled mode
        /// </summary>
        private void CreateDarkThemeDisabled()
        {
            // Create new theme
            _darkThemeDisabled = new Dictionary<ThemeIndexNames, Colors>();

            /*
             *  Add the theme iteam and initialize
             *  with a fore color between 0-255 for red
             *  blue and green and a back color between
             *  0-255 for red, green and blue
            */
            _darkThemeDisabled[ThemeIndexNames.BaseControl] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            // Every foreground in this table is copied from the dark table, and all backgrounds
            // become a single mid grey (100,100,100). For example, BaseControl goes from
            // (41,49,52) to (100,100,100) while its text stays (224,226,228).
            _darkThemeDisabled[ThemeIndexNames.BaseDefault] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Document_Default] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));

            // Comment keeps its (255,138,80) orange. Only the background differs from the enabled
            // dark theme.
            _darkThemeDisabled[ThemeIndexNames.Comment] = new Colors(Color.FromArgb(255, 138,  80), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Number] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Keyword] = new Colors(Color.FromArgb(147, 199,  99), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.String] = new Colors(Color.FromArgb(236, 118,   0), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Preprocessor] = new Colors(Color.FromArgb(160, 130, 189), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Operator] = new Colors(Color.FromArgb(232, 226, 183), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Identifier] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Date] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.StringEOL] = new Colors(Color.FromArgb(236, 118,   0), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Keyword2] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Keyword3] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Keyword4] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Constant] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.ASM] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.Label] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            // Error stays as plain text, as in the enabled dark table, so it is still not
            // highlighted.
            _darkThemeDisabled[ThemeIndexNames.Error] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.HexNumber] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.BinNumber] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 100,  100,  100));

            // Default keeps the number yellow of the enabled dark table, so it still differs from
            // BaseDefault in disabled mode.
            _darkThemeDisabled[ThemeIndexNames.Default] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 100,  100,  100));
            // LineNumber also takes the 100 grey, so unlike the enabled dark table the margin has
            // the same background as the text area.
            _darkThemeDisabled[ThemeIndexNames.LineNumber] = new Colors(Color.FromArgb(255, 205,  34), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.BraceLight] = new Colors(Color.FromArgb(243, 219,  46), Color.FromArgb( 100,  100,  100));
            // BraceBad keeps its (251,0,0) red on the grey background.
            _darkThemeDisabled[ThemeIndexNames.BraceBad] = new Colors(Color.FromArgb(251,   0,   0), Color.FromArgb( 100,  100,  100));
            _darkThemeDisabled[ThemeIndexNames.ControlChar] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));
            // CallTip, like every entry in this table, ends on the 100 grey background.
            _darkThemeDisabled[ThemeIndexNames.CallTip] = new Colors(Color.FromArgb(224, 226, 228), Color.FromArgb( 100,  100,  100));

        }

        /// <summary>
        /// Created the default monochrome theme
        /// </summary>
        private void CreateMonochromeTheme()
        {
            // Create new theme
            _monochromeTheme = new Dictionary<ThemeIndexNames, Colors>();

            // Define monochrom theme

            /*
             *  Add the theme iteam and initialize
             *  with a fore color between 0-255 for red
             *  blue and green and a back color between
             *  0-255 for red, green and blue
            */

            _monochromeTheme[ThemeIndexNames.BaseControl] = new Colors(Color.Black, Color.White);
            // Every monochrome entry is black on white, using the named Color.Black and
            // Color.White. Their ARGB values equal (255,0,0,0) and (255,255,255,255), but
            // Color.Equals still treats them as unequal to FromArgb colours with the same
            // channels.
            _monochromeTheme[ThemeIndexNames.BaseDefault] = new Colors(Color.Black, Color.White);
            // Because all keys share one pair, any change here alters only this key. The other 26
            // entries would have to be edited one by one to keep the theme uniform.
            _monochromeTheme[ThemeIndexNames.Document_Default] = new Colors(Color.Black, Color.White);

            _monochromeTheme[ThemeIndexNames.Comment] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Number] = new Colors(Color.Black, Color.White);
            // Keyword, like every token key, has no distinct colour, so syntax categories are not
            // told apart in this theme at all.
            _monochromeTheme[ThemeIndexNames.Keyword] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.String] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Preprocessor] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Operator] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Identifier] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Date] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.StringEOL] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Keyword2] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Keyword3] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Keyword4] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Constant] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.ASM] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.Label] = new Colors(Color.Black, Color.White);
            // Error gets no emphasis in monochrome; it is drawn exactly like plain text.
            _monochromeTheme[ThemeIndexNames.Error] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.HexNumber] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.BinNumber] = new Colors(Color.Black, Color.White);

            _monochromeTheme[ThemeIndexNames.Default] = new Colors(Color.Black, Color.White);
            // LineNumber shares the white background, so the margin is not set apart by colour as
            // it is in the light and dark tables.
            _monochromeTheme[ThemeIndexNames.LineNumber] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.BraceLight] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.BraceBad] = new Colors(Color.Black, Color.White);
            _monochromeTheme[ThemeIndexNames.ControlChar] = new Colors(Color.Black, Color.White);
            // CallTip closes the table with the same black on white as every other key.
            _monochromeTheme[ThemeIndexNames.CallTip] = new Colors(Color.Black, Color.White);

        }

        /// <summary>
        /// Created the default monochrome theme disabled
        /// </summary>
        private void CreateMonochromeThemeDisabled()
        {
            // Create new theme
            _monochromeThemeDisabled = new Dictionary<ThemeIndexNames, Colors>();

            // Define monochrom theme

            /*
             *  Add the theme iteam and initialize
             *  with a fore color between 0-255 for red
             *  blue and green and a back color between
             *  0-255 for red, green and blue
            */

            _monochromeThemeDisabled[ThemeIndexNames.BaseControl] = new Colors(Color.Black, Color.Gray);
            // The disabled monochrome table keeps black text and swaps every background to the
            // named Color.Gray, which has channels (128,128,128). That is much darker than the 225
            // grey used by the disabled light table.
            _monochromeThemeDisabled[ThemeIndexNames.BaseDefault] = new Colors(Color.Black, Color.Gray);
            // Document_Default matches the base keys, giving the same black-on-gray pair that
            // every entry in this table has.
            _monochromeThemeDisabled[ThemeIndexNames.Document_Default] = new Colors(Color.Black, Color.Gray);

            _monochromeThemeDisabled[ThemeIndexNames.Comment] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Number] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Keyword] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.String] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Preprocessor] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Operator] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Identifier] = new Colors(Color.Black, Color.Gray);
            // Date, like all the other token keys, is indistinguishable from plain text here.
            _monochromeThemeDisabled[ThemeIndexNames.Date] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.StringEOL] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Keyword2] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Keyword3] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Keyword4] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Constant] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.ASM] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.Label] = new Colors(Color.Black, Color.Gray);
            // Error again shows no emphasis. Only the Gray background marks the editor as
            // disabled.
            _monochromeThemeDisabled[ThemeIndexNames.Error] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.HexNumber] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.BinNumber] = new Colors(Color.Black, Color.Gray);

            _monochromeThemeDisabled[ThemeIndexNames.Default] = new Colors(Color.Black, Color.Gray);
            // LineNumber shares the Gray background, so the margin and the text area look the
            // same.
            _monochromeThemeDisabled[ThemeIndexNames.LineNumber] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.BraceLight] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.BraceBad] = new Colors(Color.Black, Color.Gray);
            _monochromeThemeDisabled[ThemeIndexNames.ControlChar] = new Colors(Color.Black, Color.Gray);
            // CallTip is the last of the same 27 keys filled in every table, keeping this table
            // complete for callers that read any key.
            _monochromeThemeDisabled[ThemeIndexNames.CallTip] = new Colors(Color.Black, Color.Gray);

        }

        /// <summary>
        /// Pass in Themes name and get back the requested
        /// theme.
        /// </summary>
        /// <param name="theme">The theme to look up.</param>
        /// <returns>The colors of the theme, the light theme if unknown.</returns>
        public System.Collections.Generic.Dictionary<ThemeIndexNames, Colors> GetTheme( Themes theme)
        {

            // GetTheme returns the stored dictionary itself, not a copy. Any change a caller makes
            // to the returned dictionary is seen by every later caller asking for the same theme
            // from this instance.
            switch (theme)
            {
                // Each matched case returns the field built by its Create method in the
                // constructor. It returns null only if that Create call has not run.
                case Themes.Monochrome:
                    return _monochromeTheme;
                case Themes.MonochromeDisabled:
                    return _monochromeThemeDisabled;
                case Themes.Dark:
                    return _darkTheme;
                // The disabled dark table is selected by Themes.DarkThemeDisabled; the other
                // disabled cases use shorter names such as LightDisabled and MonochromeDisabled.
                case Themes.DarkThemeDisabled:
                    return _darkThemeDisabled;
                case Themes.LightDisabled:
                    return _lightThemeDisabled;
                // Themes.Light and the default branch both return _lightTheme. Removing the
                // explicit Light case would not change any result.
                case Themes.Light:
                    return _lightTheme;
                // Any Themes value without its own case, including an integer cast to Themes that
                // matches no declared member, falls through to the light table instead of
                // throwing.
                default:
                    return _lightTheme;
            }
        }
    }
}
