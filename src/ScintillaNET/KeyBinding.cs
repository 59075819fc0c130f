/*
 * Holds one keyboard shortcut as a value: a Windows Forms key code plus its modifier flags. Two
 * bindings are equal only when both parts match, and the hash is taken from the text form, so
 * equal bindings hash alike.
 */
using System.Windows.Forms;

namespace ScintillaNET
{
    public struct KeyBinding
    {
        private Keys _keycode;
        private Keys _modifiers;

        public override bool Equals(object obj)
        {
            if (!(obj is KeyBinding))
            {
                return false;
            }
            KeyBinding keyBinding = (KeyBinding)obj;
            return this._keycode == keyBinding._keycode && this._modifiers == keyBinding._modifiers;
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override string ToString()
        {
            // Writes both integer values back to back in decimal, e.g. Keys.A (65) with
            // Keys.Control (131072) gives "65131072".
            return ((int)this._keycode).ToString() + ((int)this._modifiers).ToString();
        }

        public Keys KeyCode
        {
            get { return _keycode; }
            set { _keycode = value; }
        }
        public Keys Modifiers
        {
            get { return _modifiers; }
            set { _modifiers = value; }
        }

        public KeyBinding(Keys keycode, Keys modifiers)
        {
            this._keycode = keycode;
            this._modifiers = modifiers;
        }
    }
}
