// PLACEHOLDER (lead's scaffold): helper-1 replaces this file.
using System.Drawing;

namespace Seagull.Editors.Script
{
    public class ViewOptions
    {
        public bool ShowLineNumbers { get; set; }
        public void SaveAllValues() { }
        public Font Font { get; set; }
    }
}
