// PLACEHOLDER (lead's scaffold): helper-4 replaces this file.
using System.Windows.Forms;

namespace Seagull.Text.Symbols
{
    public delegate void CharacterInsertedEventHandler(object from, RecentCharacter character);

    public class RecentCharacter
    {
        public int Character { get; set; }
    }

    public class SymbolForm : Form
    {
        public enum AllowedControlCharactersEnum { None }
        public event CharacterInsertedEventHandler CharacterInsertedEventHandler;
        public string InitialFontName { get; set; }
        public AllowedControlCharactersEnum AllowedControlCharacters { get; set; }
    }
}
