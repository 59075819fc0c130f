/*
 * Holds the script editor's display settings. The constructor loads each one from the registry by
 * name, passing a default, and SaveAllValues writes each back under the same name, so the two
 * lists of names must stay in step.
 */
using System;
using System.Drawing;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// The editor's display options, read from the registry when made and written by SaveAllValues.
    /// </summary>
    public class ViewOptions
    {
        public ViewOptions()
        {
            ShowLineNumbers = RegistryUtility.ReadValue("ShowLineNumbers", true);
            ShowGuides = RegistryUtility.ReadValue("ShowGuides", true);
            UseTabs = RegistryUtility.ReadValue("UseTabs", true);
            TabSize = RegistryUtility.ReadValue("TabSize", 4);
            // The font is rebuilt from a stored family name and a whole-number size in points.
            Font = new Font(RegistryUtility.ReadValue("FontName", "Courier New"), RegistryUtility.ReadValue("FontSize", 10));
            Themes theme;
            // A stored name that is not a Themes member, such as an empty string, leaves the theme
            // at Light.
            Theme = Enum.TryParse(RegistryUtility.ReadValue("Theme", ""), out theme) ? theme : Themes.Light;
        }

        public bool ShowLineNumbers { get; set; }

        /// <summary>Whether indentation guides are drawn.</summary>
        public bool ShowGuides { get; set; }

        public bool UseTabs { get; set; }

        public int TabSize { get; set; }

        public Font Font { get; set; }

        /// <summary>The colour theme; read-only text shows in its Disabled variant.</summary>
        public Themes Theme { get; set; }

        public void SaveAllValues()
        {
            RegistryUtility.SaveValue("ShowLineNumbers", ShowLineNumbers);
            RegistryUtility.SaveValue("ShowGuides", ShowGuides);
            RegistryUtility.SaveValue("UseTabs", UseTabs);
            RegistryUtility.SaveValue("TabSize", TabSize);
            RegistryUtility.SaveValue("FontName", Font.Name);
            // The size is stored as a whole number, and Math.Round rounds halves to even, so 10.5
            // points saves as 10 and 11.5 as 12.
            RegistryUtility.SaveValue("FontSize", (int)Math.Round(Font.SizeInPoints));
            RegistryUtility.SaveValue("Theme", Theme.ToString());
        }
    }
}
