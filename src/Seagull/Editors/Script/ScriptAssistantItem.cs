using System;
using System.Xml;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Kinds of script assistant entries.
    /// </summary>
    public enum ScriptAssistantItemType
    {
        Folder,
        Item
    }

    /// <summary>
    /// An entry of the script assistant tree: text to insert, or a snippet to expand.
    /// </summary>
    public class ScriptAssistantItem
    {
        public ScriptAssistantItem(string name, string insertText, string description, ScriptAssistantItemType type)
        {
            Name = name;
            InsertText = insertText;
            Description = description;
            ItemType = type;
        }

        /// <summary>
        /// Reads the root ScriptAssistantFolder element of a whole document. A stray character
        /// before the first '&lt;' is skipped, as the folder does (SA-9198).
        /// </summary>
        public ScriptAssistantItem(string xmlData)
            : this(LoadRootNode(xmlData))
        {
        }

        /// <summary>
        /// Reads the attributes and elements that ScriptAssistantFolder.XML writes.
        /// </summary>
        public ScriptAssistantItem(XmlNode node)
        {
            Name = ReadAttribute(node, "Name");
            string type = ReadAttribute(node, "Type");
            ItemType = string.IsNullOrEmpty(type)
                ? ScriptAssistantItemType.Item
                : (ScriptAssistantItemType)Enum.Parse(typeof(ScriptAssistantItemType), type, true);
            StartExpanded = ReadAttribute(node, "StartExpanded") == "true";
            IsSnippet = ReadAttribute(node, "IsSnippet") == "true";
            InsertText = ReadElement(node, "InsertText");
            SnippetName = ReadElement(node, "SnippetName");
            Description = ReadElement(node, "Description");
        }

        public string Name { get; set; }

        public ScriptAssistantItemType ItemType { get; set; }

        public bool StartExpanded { get; set; }

        public string InsertText { get; set; }

        public string Description { get; set; }

        public bool IsSnippet { get; set; }

        public string SnippetName { get; set; }

        public virtual bool IsFolder
        {
            get { return false; }
        }

        public ScriptAssistantFolder Parent { get; set; }

        public static string StringFromItemType(ScriptAssistantItemType itemType)
        {
            return itemType.ToString();
        }

        private static string ReadAttribute(XmlNode node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }

        private static string ReadElement(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(name);
            return child == null ? null : child.InnerText;
        }

        private static XmlNode LoadRootNode(string xmlData)
        {
            int start = xmlData.IndexOf('<');
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(start > 0 ? xmlData.Substring(start) : xmlData);
            return doc.SelectSingleNode("ScriptAssistantFolder");
        }
    }
}
