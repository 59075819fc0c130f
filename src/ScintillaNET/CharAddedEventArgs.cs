using System;

namespace ScintillaNET
{
	/// <summary>
	/// Class CharAddedEventArgs
	/// </summary>
	public class CharAddedEventArgs : System.EventArgs
	{
		private char _ch;

		/// <summary>
		/// Read-only; holds the character given to the constructor.
		/// </summary>
		public char Ch { get {return _ch;} }

		/// <summary>
		/// Constructor
		/// </summary>
		public CharAddedEventArgs(char ch) : base()
		{
			_ch = ch;
		}
	}
}
