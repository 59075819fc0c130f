using System;

namespace ScintillaNET
{
	/// <summary>
	/// Class HotspotClickEventArgs
	/// </summary>
	public class HotspotClickEventArgs : System.EventArgs
	{
		private int _position;

		/// <summary>
		/// Read-only; set once from the constructor argument.
		/// </summary>
		public int Position { get {return _position;} }

		/// <summary>
		/// Constructor
		/// </summary>
		public HotspotClickEventArgs(int position) : base()
		{
			_position = position;
		}
	}
}
