/*
 * Tests a Scintilla control's go-to dialog, answered by a timer while the dialog is open, and the
 * equality of KeyBinding values.
 */
using System.Linq;
using System.Windows.Forms;
using ScintillaNET;
using Xunit;

namespace Seagull.Editors.Script.Tests
{
    public class ScintillaTests
    {
        [Fact]
        public void GoToDialogRefusesALineOutOfRangeThenMovesTheCaretToTheLineTyped()
        {
            Scintilla scintilla = new Scintilla { Text = "one\ntwo\nthree\nfour" };
            string[] answers = { "9", "3" };
            int step = 0;
            // The dialog call returns only after the dialog closes, so this timer, ticking inside
            // the dialog's message loop, types each answer and clicks the accept button.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                GoToDialog dialog = Application.OpenForms.OfType<GoToDialog>().FirstOrDefault();
                if (dialog != null)
                {
                    dialog.Controls.OfType<TextBox>().Single().Text = answers[step++];
                    ((Button)dialog.AcceptButton).PerformClick();
                    // The timer stops after the last answer; 9 is beyond the four lines, so the
                    // dialog stays open for the second answer.
                    timer.Enabled = step < answers.Length;
                }
            };
            timer.Start();

            scintilla.GoTo.ShowGoToDialog(false);

            Assert.Equal(2, step);
            Assert.Equal(2, scintilla.Lines.Current.Number);
            Assert.Equal("one\ntwo\n".Length, scintilla.CurrentPosition);
        }

        [Fact]
        public void KeyBindingsAreEqualAndHashAlikeOnlyForTheSameKeyAndModifiers()
        {
            KeyBinding binding = new KeyBinding(Keys.F, Keys.Control);

            Assert.Equal(new KeyBinding(Keys.F, Keys.Control), binding);
            Assert.Equal(new KeyBinding(Keys.F, Keys.Control).GetHashCode(), binding.GetHashCode());
            Assert.NotEqual(new KeyBinding(Keys.F, Keys.Alt), binding);
            Assert.False(binding.Equals(Keys.F));
        }
    }
}
