using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Seagull.Text.Symbols
{
    public delegate void CharacterInsertedEventHandler(object from, RecentCharacter character);

    /// <summary>
    /// A character the user picked.
    /// </summary>
    public class RecentCharacter
    {
        public RecentCharacter(int character)
        {
            Character = character;
        }

        /// <summary>
        /// The Unicode code point.
        /// </summary>
        public int Character { get; private set; }
    }

    /// <summary>
    /// A grid of the characters of a font: Latin-1 and a few symbol blocks. Each click raises
    /// CharacterInserted; the window stays open until it is closed.
    /// </summary>
    public class SymbolForm : Form
    {
        public enum AllowedControlCharactersEnum
        {
            None
        }

        private const int Cell = 30, Columns = 16;

        /// <summary>
        /// The first and last code point of each block shown.
        /// </summary>
        private static readonly int[] Blocks = { 0x20, 0xFF, 0x2010, 0x205E, 0x20A0, 0x20BF, 0x2190, 0x21FF, 0x2200, 0x22FF, 0x25A0, 0x25FF };

        private readonly List<int> _characters = new List<int>();
        private readonly PictureBox _grid = new PictureBox { BackColor = SystemColors.Window };
        private readonly Label _info = new Label { AutoSize = true, Margin = new Padding(3, 8, 3, 3) };

        public SymbolForm()
        {
            Text = "Symbol";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(Columns * Cell + SystemInformation.VerticalScrollBarWidth + 4, 12 * Cell + 36);

            Panel scroll = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            scroll.Controls.Add(_grid);
            _grid.Paint += Grid_Paint;
            _grid.MouseMove += (s, e) => _info.Text = IndexAt(e.Location) < 0 ? "" : "U+" + _characters[IndexAt(e.Location)].ToString("X4");
            _grid.MouseClick += (s, e) =>
            {
                int index = IndexAt(e.Location);
                if (index >= 0 && CharacterInserted != null)
                {
                    CharacterInserted(this, new RecentCharacter(_characters[index]));
                }
            };

            Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            CancelButton = close;
            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            bottom.Controls.Add(close);
            bottom.Controls.Add(_info);
            Controls.Add(scroll);
            Controls.Add(bottom);
        }

        /// <summary>
        /// Raised for each character picked.
        /// </summary>
        public event CharacterInsertedEventHandler CharacterInserted;

        /// <summary>
        /// The font whose characters are shown.
        /// </summary>
        public string InitialFontName { get; set; }

        public AllowedControlCharactersEnum AllowedControlCharacters { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            for (int i = 0; i < Blocks.Length; i += 2)
            {
                for (int c = Blocks[i]; c <= Blocks[i + 1]; c++)
                {
                    if (!(char.IsControl((char)c) && AllowedControlCharacters == AllowedControlCharactersEnum.None) && char.GetUnicodeCategory((char)c) != UnicodeCategory.OtherNotAssigned)
                    {
                        _characters.Add(c);
                    }
                }
            }

            _grid.Font = new Font(InitialFontName ?? Font.Name, 12);
            _grid.Size = new Size(Columns * Cell + 1, (_characters.Count + Columns - 1) / Columns * Cell + 1);
        }

        private int IndexAt(Point point)
        {
            int index = point.Y / Cell * Columns + point.X / Cell;
            return point.X < Columns * Cell && index < _characters.Count ? index : -1;
        }

        private void Grid_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < _characters.Count; i++)
            {
                Rectangle cell = new Rectangle(i % Columns * Cell, i / Columns * Cell, Cell, Cell);
                if (cell.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.DrawRectangle(SystemPens.ControlLight, cell);
                    TextRenderer.DrawText(e.Graphics, char.ConvertFromUtf32(_characters[i]), _grid.Font, cell, SystemColors.WindowText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                }
            }
        }
    }
}
