/*
 * Carries a ScriptAssistantItem, set by the constructor, to event handlers; its public setter lets
 * handlers replace it.
 */
using System;

namespace Seagull.Editors.Script
{
	/// <summary>
	/// Class ScriptAssistantEventArgs
	/// </summary>
	public class ScriptAssistantEventArgs : System.EventArgs
	{
		public ScriptAssistantItem SelectedItem { get; set; }
		/// <summary>
		/// Constructor
		/// </summary>
		public ScriptAssistantEventArgs(ScriptAssistantItem selectedItem) : base()
		{
			this.SelectedItem = selectedItem;
		}
	}
}
