namespace BtSystem.Support
{
    /// <summary>
    /// The host's edition levels; the editor only stores the number it is given.
    /// </summary>
    public enum BtEditionLevel
    {
    }
}

namespace Seagull.Editors.Script.Utility
{
    /// <summary>
    /// Settings shared by every editor in the process.
    /// </summary>
    public static class CommonPropertiesUtility
    {
        /// <summary>
        /// The edition level to emulate instead of the licensed one.
        /// </summary>
        public static BtSystem.Support.BtEditionLevel EmulatedEditionLevel { get; set; }
    }
}
