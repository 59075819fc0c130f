using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// The script languages an item can hold.
    /// </summary>
    public enum ScriptLanguage
    {
        VBScript,
        JavaScript
    }

    /// <summary>
    /// The icon a navigator node shows for an item.
    /// </summary>
    public enum ScriptDocumentIconType
    {
        Default
    }

    /// <summary>
    /// Holds the key that picks the script assistant tree for an item.
    /// </summary>
    public class ScriptAssistantFolderType
    {
        /// <summary>
        /// One assistant tree for each script language.
        /// </summary>
        public enum FolderType
        {
            VBScript,
            JavaScript
        }
    }

    /// <summary>
    /// A script, or through ScriptDocumentFolder a folder of scripts, within a script document.
    /// </summary>
    public class ScriptDocumentItem
    {
        /// <summary>
        /// Item kinds; they combine, and every test is (type &amp; flag) == flag.
        /// </summary>
        [Flags]
        public enum ScriptDocumentItemType
        {
            Item = 1,
            Folder = 2,
            ScriptLibraries = 4,
            PromptScript = 8,
            SingleLine = 16,
            TransformScript = 32
        }

        /// <summary>
        /// Written by ScriptDocumentFolder.XML for each child item, so it is not protected.
        /// </summary>
        internal bool _isReadOnly;

        private string _objectName;

        public ScriptDocumentItem(string name, string description, ScriptLanguage language, bool readOnly)
        {
            ID = Guid.NewGuid();
            ItemType = ScriptDocumentItemType.Item;
            IsSelectable = true;
            Name = name;
            Description = description;
            Language = language;
            _isReadOnly = readOnly;
        }

        /// <summary>
        /// Reads a whole folder document whose root element is ScriptDocumentFolder.
        /// </summary>
        public ScriptDocumentItem(string xmlData)
            : this(LoadRootNode(xmlData))
        {
        }

        /// <summary>
        /// Reads the elements that ScriptDocumentFolder.XML writes for an item or a folder.
        /// </summary>
        public ScriptDocumentItem(XmlNode node)
            : this(ReadText(node, "Name"), ReadText(node, "Description"), ScriptLanguage.VBScript, GetBoolXmlNode(node, "ReadOnly"))
        {
            string itemType = ReadText(node, "ItemType");
            if (!string.IsNullOrEmpty(itemType))
            {
                ItemType = ItemTypeFromString(itemType);
            }

            ShareName = ReadText(node, "ShareName");
            ObjectName = ReadText(node, "ObjectName");
            IsDressed = GetBoolXmlNode(node, "IsDressed");
            IsSelectable = GetBoolXmlNode(node, "IsSelectable");
            HasErrors = GetBoolXmlNode(node, "HasErrors");

            int position;
            if (int.TryParse(ReadText(node, "DataSourcePosition"), NumberStyles.Integer, CultureInfo.InvariantCulture, out position))
            {
                DataSourcePosition = position;
            }

            string guid = ReadText(node, "DataSourceGUID");
            DataSourceGuid = string.IsNullOrEmpty(guid) ? Guid.Empty : new Guid(guid);

            if (string.Equals(ReadText(node, "Language"), "javascript", StringComparison.OrdinalIgnoreCase))
            {
                Language = ScriptLanguage.JavaScript;
            }

            string iconType = ReadText(node, "IconType");
            if (!string.IsNullOrEmpty(iconType))
            {
                IconType = (ScriptDocumentIconType)Enum.Parse(typeof(ScriptDocumentIconType), iconType, true);
            }

            Code = ReadText(node, "Code");
            OriginalCode = Code;
        }

        public Guid ID { get; private set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string ShareName { get; set; }

        /// <summary>
        /// The name of the object that owns the item; an item without one of its own belongs to
        /// its folder's object.
        /// </summary>
        public virtual string ObjectName
        {
            get { return string.IsNullOrEmpty(_objectName) && Parent != null ? Parent.ObjectName : _objectName; }
            set { _objectName = value; }
        }

        public virtual int DataSourcePosition { get; set; }

        public Guid DataSourceGuid { get; set; }

        public bool IsSelectable { get; set; }

        public bool IsDressed { get; set; }

        public virtual bool ReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        public virtual bool HasErrors { get; set; }

        public ScriptDocumentIconType IconType { get; set; }

        public ScriptLanguage Language { get; set; }

        public ScriptDocumentItemType ItemType { get; set; }

        public bool IsItem
        {
            get { return (ItemType & ScriptDocumentItemType.Item) == ScriptDocumentItemType.Item; }
        }

        public bool IsFolder
        {
            get { return (ItemType & ScriptDocumentItemType.Folder) == ScriptDocumentItemType.Folder; }
        }

        /// <summary>
        /// The saved script text.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// The text the item was loaded with; the item is modified while the editor text differs.
        /// </summary>
        public string OriginalCode { get; set; }

        /// <summary>
        /// The code as the script engine runs it: a dressed item holds only the body of the
        /// procedure named after it, so the declaration is put around it here.
        /// </summary>
        public string DressedCode
        {
            get
            {
                if (!IsDressed)
                {
                    return Code;
                }

                return Language == ScriptLanguage.JavaScript
                    ? "function " + Name + "()\n{\n" + Code + "\n}"
                    : "Sub " + Name + "()\n" + Code + "\nEnd Sub";
            }
        }

        public bool IsModified { get; set; }

        public bool HasChanged { get; set; }

        public ScriptDocumentFolder Parent { get; set; }

        /// <summary>
        /// The containing folders, nearest first, up to the root.
        /// </summary>
        public List<ScriptDocumentFolder> ParentHierarchy
        {
            get
            {
                List<ScriptDocumentFolder> list = new List<ScriptDocumentFolder>();
                for (ScriptDocumentFolder folder = Parent; folder != null; folder = folder.Parent)
                {
                    list.Add(folder);
                }

                return list;
            }
        }

        public Seagull.Editors.Script.ScriptAssistantFolderType.FolderType ScriptAssistantFolderType
        {
            get
            {
                return Language == ScriptLanguage.JavaScript
                    ? Seagull.Editors.Script.ScriptAssistantFolderType.FolderType.JavaScript
                    : Seagull.Editors.Script.ScriptAssistantFolderType.FolderType.VBScript;
            }
        }

        public int CaretAnchor { get; set; }

        public int CaretPosition { get; set; }

        public int HorizontalScrollPosition { get; set; }

        public int VerticalScrollPosition { get; set; }

        public static string StringFromItemType(ScriptDocumentItemType itemType)
        {
            return itemType.ToString();
        }

        /// <summary>
        /// Reads what StringFromItemType writes, such as "Item, SingleLine".
        /// </summary>
        public static ScriptDocumentItemType ItemTypeFromString(string itemType)
        {
            return (ScriptDocumentItemType)Enum.Parse(typeof(ScriptDocumentItemType), itemType, true);
        }

        public static string StringFromIconType(ScriptDocumentIconType iconType)
        {
            return iconType.ToString();
        }

        /// <summary>
        /// A child element holding "true" reads true; anything else, or no element, reads false.
        /// </summary>
        public static bool GetBoolXmlNode(XmlNode node, string elementName)
        {
            return string.Equals(ReadText(node, elementName), "true", StringComparison.OrdinalIgnoreCase);
        }

        private static string ReadText(XmlNode node, string elementName)
        {
            XmlNode child = node.SelectSingleNode(elementName);
            return child == null ? null : child.InnerText;
        }

        private static XmlNode LoadRootNode(string xmlData)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlData);
            return doc.SelectSingleNode("ScriptDocumentFolder");
        }
    }
}
