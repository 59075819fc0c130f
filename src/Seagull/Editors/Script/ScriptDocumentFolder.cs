/*
 * Holds an ordered list of child script items and folders and treats it as a tree: the public
 * queries walk it recursively to flatten, search, count and concatenate code. Items are told apart
 * from folders mostly by testing bits of ItemType, though a few walks test the runtime type
 * instead. Add and Insert set each child's Parent, which FindItemInRootFolder later follows
 * upward. The XML property writes the folder and its direct children, handling each nested folder
 * by serializing it separately and copying its inner XML. The XML constructors must call
 * Initialize before ParseXml, because Initialize creates the child list that ParseXml fills
 * through Add.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;

namespace Seagull.Editors.Script
{
	/// <summary>
	/// Serves as a container for Script items within a Script Document
	/// </summary>
    public class ScriptDocumentFolder : ScriptDocumentItem, IList<ScriptDocumentItem>
    {
        #region Constructors

        /// <summary>
		/// The explicit Constructor of an instance of this class
		/// </summary>
        public ScriptDocumentFolder(string name, string description, string objectName)
            : base(name, description, ScriptLanguage.VBScript, false)
        {
            // Set before Initialize, which leaves ObjectName alone, so the value survives while
            // Initialize overwrites ItemType, the flags and DataSourceGuid with folder defaults.
            ObjectName = objectName;
			Initialize();
        }

        /// <summary>
		/// An Xml contructor for an instance of this class
		/// </summary>
        public ScriptDocumentFolder(string xmlData)
            : base(xmlData)
        {
			// Initialize must come first so the child list exists when ParseXml calls Add.
			// ParseXml only restores flags such as ReadOnly and EnableScripts on nested folders,
			// so this outer folder keeps the Initialize defaults for them.
			Initialize();

            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // text.
            doc.XmlResolver = null;
		    doc.LoadXml(xmlData);

		    // The string must have a ScriptDocumentFolder root element; otherwise node is null and
		    // the ParseXml call fails on it.
		    XmlNode node = doc.SelectSingleNode("ScriptDocumentFolder");

		    ParseXml(node);
        }

		/// <summary>
		/// ParseXml uses this constructor for each nested folder, so building a child folder parses
		/// its whole subtree in the same Initialize-then-ParseXml order.
		/// </summary>
		public ScriptDocumentFolder(System.Xml.XmlNode scriptDocumentNode)
			: base(scriptDocumentNode)
		{
			Initialize();

			ParseXml(scriptDocumentNode);
		}

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Returns a string of XML Data representing this class
        /// </summary>
        public string XML
        {
            get
            {
                // The whole folder is written into this builder and returned as one string, which
                // ExportToXmlNode reparses for nested folders.
                StringBuilder builder = new StringBuilder();

                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    // The element name matches what the string constructor and ExportToXmlNode
                    // select when reading the text back.
                    writer.WriteStartElement("ScriptDocumentFolder");
                    
                    writer.WriteElementString("Name", Name);
                    writer.WriteElementString("ItemType", StringFromItemType(ItemType));
                    writer.WriteElementString("Description", Description);
                    
                    writer.WriteElementString("ObjectName",ObjectName);
                    
                    writer.WriteElementString("ShareName", ShareName);
                    
                    writer.WriteElementString("DataSourcePosition", DataSourcePosition.ToString());
                    // Guid.ToString gives the hyphenated format that new Guid(string) in ParseXml
                    // accepts.
                    writer.WriteElementString("DataSourceGUID", DataSourceGuid.ToString());
                    
                    // Booleans are written as the lowercase literals "true" and "false".
                    writer.WriteElementString("IsSelectable", IsSelectable 
                        ? "true" : "false");

                    writer.WriteElementString("ReadOnly", ReadOnly 
                        ? "true" : "false");

                    writer.WriteElementString("HasErrors", HasErrors 
                        ? "true" : "false");
                    
                    writer.WriteElementString("IconType", StringFromIconType(IconType));
                    
                    writer.WriteElementString("AllowChangingEnableScripts", AllowChangingEnableScripts
                        ? "true" : "false");
                    
                    writer.WriteElementString("EnableScripts", EnableScripts
                        ? "true" : "false");
                    
                    writer.WriteElementString("DataSourcePosition", DataSourcePosition.ToString(CultureInfo.InvariantCulture));
                    
                    writer.WriteElementString("ProtectedByDocumentPassword", ProtectedByDocumentPassword 
                        ? "true" : "false");

                    // Only direct children are walked here; deeper levels come from each nested
                    // folder's own XML.
                    foreach (ScriptDocumentItem childItem in _scriptDocumentItems)
                    {
                        // The bit test means a type that combines Folder with other flags, such as
                        // ScriptLibraries, is still serialized as a folder.
                        if ((childItem.ItemType & ScriptDocumentItem.ScriptDocumentItemType.Folder)== ScriptDocumentItem.ScriptDocumentItemType.Folder)
                        {
                            // The code relies on every child carrying the Folder bit being a
                            // ScriptDocumentFolder instance.
                            ScriptDocumentFolder folder = childItem as ScriptDocumentFolder;

                        

                            // The nested folder serializes itself through this same property, so
                            // recursion reaches any depth.
                            XmlNode node = folder.ExportToXmlNode();

                            // The child's elements are copied raw inside a fresh wrapper element,
                            // giving the same shape the nested constructor expects.
                            writer.WriteStartElement("ScriptDocumentFolder");
                            writer.WriteRaw(node.InnerXml);

                            writer.WriteEndElement();
                        }
                        else
                        {
                            // Stays empty for any language other than the two handled below, and
                            // then the Language element is omitted.
                            string language = string.Empty;

                            switch (childItem.Language)
                            {
                                case ScriptLanguage.JavaScript:
                                    language = "javascript";
                                    break;

                                case ScriptLanguage.VBScript:
                                    language = "vbscript";
                                    break;
                            }

                            // Each leaf item becomes one element holding its metadata and its
                            // script text.
                            writer.WriteStartElement("ScriptDocumentItem");

                            writer.WriteElementString("Name", childItem.Name);
                            writer.WriteElementString("ItemType", StringFromItemType(childItem.ItemType));
                            writer.WriteElementString("Description", childItem.Description);
                            
                            writer.WriteElementString("ShareName", childItem.ShareName);
                            
                            writer.WriteElementString("IsDressed", childItem.IsDressed
                                ? "true" : "false");

                            writer.WriteElementString("IsSelectable", childItem.IsSelectable 
                                ? "true" : "false");
                            
                            writer.WriteElementString("DataSourcePosition", childItem.DataSourcePosition.ToString(CultureInfo.InvariantCulture));
                            writer.WriteElementString("DataSourceGUID", childItem.DataSourceGuid.ToString());

                            writer.WriteElementString("HasErrors", childItem.HasErrors 
                                ? "true" : "false");

                            // The item's _isReadOnly field is written directly rather than a
                            // ReadOnly property.
                            writer.WriteElementString("ReadOnly", childItem._isReadOnly 
                                ? "true" : "false");

                            if (!string.IsNullOrEmpty(language))
                            {
                                writer.WriteElementString("Language", language);
                            }

                            // WriteElementString escapes markup characters, so script text
                            // containing < or & stays well-formed.
                            writer.WriteElementString("Code", childItem.Code);
                            writer.WriteElementString("IconType", StringFromIconType(childItem.IconType));

                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();
                }

                return builder.ToString();
            }
        }

        /// <summary>
        /// Depth-first search that returns the first child with the Item bit, descending into other
        /// children in order; null if the tree holds no items.
        /// </summary>
        public ScriptDocumentItem FirstDocumentItem
        {
            get
            {
                return GetFirstScriptDocumentItem(this);
            }
        }

        /// <summary>
        /// A new list on every read, holding leaf items at every depth in tree order; folders
        /// themselves are excluded.
        /// </summary>
        public List<ScriptDocumentItem> AllScriptDocumentItems
        {
            get
            {
                return ToList(this);
            }
        }

        /// <summary>
        /// Every folder below this one in pre-order, not including this folder.
        /// </summary>
        public List<ScriptDocumentFolder> AllSubFolders
        {
            get
            {
                return GetAllScriptDocumentFolders(this);
            }
        }

        /// <summary>
        /// Only leaf items are checked; a folder's own IsModified is not consulted. It returns true
        /// at the first modified item.
        /// </summary>
        public bool HasModifiedItems
        {
            get
            {
                List<ScriptDocumentItem> allItems = AllScriptDocumentItems;

                if (allItems == null)
                {
                    return false;
                }

                foreach (ScriptDocumentItem item in allItems)
                {
                    if (item.IsModified == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Recomputed on each read by concatenating DressedCode across the whole subtree.
        /// </summary>
        public string CombinedDressedCode
        {
            get
            {
                return GetDressedScriptCode(this);
            }
        }

        /// <summary>
        /// Plain stored values; Initialize sets them to folder defaults and ParseXml restores them
        /// on nested folders.
        /// </summary>
        public override bool ReadOnly
        {
            get;
            set;
        }

        public bool EnableScripts
        {
            get;
            set;
        }

        public bool AllowChangingEnableScripts
        {
            get;
            set;
        }

        public bool ProtectedByDocumentPassword
        {
            get;
            set;
        }

        public override string ObjectName
        {
            get;
            set;
        }

        public override int DataSourcePosition
        {
            get;
            set;
        }

        /// <summary>
        /// No stored value: true only if some leaf item at any depth reports errors, so an empty
        /// folder reports false.
        /// </summary>
        public override bool HasErrors
        {
            get
            {
                foreach (ScriptDocumentItem item in AllScriptDocumentItems)
                {
                    if (item.HasErrors == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Only direct children are checked, and every match is dropped, not just the first.
        /// Example: children "A", "a" and "B" with name "A" and caseSensitive false leave only "B"
        /// and return true. The list is rebuilt and swapped, and removed children keep their
        /// Parent.
        /// </summary>
        public bool Remove(string name, bool caseSensitive)
        {
            bool documentItemWasRemoved = false;

            List<ScriptDocumentItem> items = new List<ScriptDocumentItem>();

            foreach (ScriptDocumentItem item in _scriptDocumentItems)
            {
                bool nameMatches = caseSensitive
                    ? item.Name == name
                    : string.Equals(item.Name, name, StringComparison.CurrentCultureIgnoreCase);

                if (!nameMatches)
                {
                    items.Add(item);
                }
                else
                {
                    documentItemWasRemoved = true;
                }
            }

            _scriptDocumentItems = items;

            return documentItemWasRemoved;
        }

        /// <summary>
        /// Searches the whole subtree by ID, not by reference; an item is compared against leaf
        /// items, a folder against subfolders. This folder itself never counts as contained.
        /// </summary>
        public bool ContainsItem(ScriptDocumentItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item.IsItem)
            {
                List<ScriptDocumentItem> items = ToList(this);

                foreach (ScriptDocumentItem itemInList in items)
                {
                    if (itemInList.ID == item.ID)
                    {
                        return true;
                    }
                }
            }

            if (item.IsFolder)
            {
                List<ScriptDocumentFolder> subFolders = GetAllScriptDocumentFolders(this);

                foreach (ScriptDocumentFolder folder in subFolders)
                {
                    if (folder.ID == item.ID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks subfolders at every depth for the ScriptLibraries bit; this folder's own type is
        /// not checked.
        /// </summary>
        public bool ContainsScriptLibrariesFolder()
        {
            foreach (ScriptDocumentFolder folder in GetAllScriptDocumentFolders(this))
            {
                if ((folder.ItemType & ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries) == ScriptDocumentItem.ScriptDocumentItemType.ScriptLibraries)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Leaf items at any depth whose DataSourceGuid equals guid; Guid.Empty disables the filter
        /// and returns every item.
        /// </summary>
        public List<ScriptDocumentItem> ToDocumentItems(Guid guid)
        {
            return ToList(this, guid);
        }

		/// <summary>
		/// Depth-first, case-sensitive match on Name; folders can match as well as items, and a
		/// null name returns null.
		/// </summary>
		public ScriptDocumentItem FindItem(string name)
        {
			return FindItemInFolder(name, this);
        }

		/// <summary>
		/// Climbs the Parent chain, set by Add and Insert, to the topmost folder so names in
		/// sibling branches are found too.
		/// </summary>
		public ScriptDocumentItem FindItemInRootFolder(string name)
		{
			ScriptDocumentFolder scriptDocumentFolderParent = this;
			while (scriptDocumentFolderParent.Parent != null)
			{
				scriptDocumentFolderParent = scriptDocumentFolderParent.Parent;
			}
			return FindItemInFolder(name, scriptDocumentFolderParent);
		}

		/// <summary>
		/// Each empty argument acts as a wildcard; see the five-argument FindItemInFolder.
		/// </summary>
		public ScriptDocumentItem FindItem(string itemName, string objectName, Guid dataSourceGuid, ScriptDocumentItem.ScriptDocumentItemType itemType)
        {
			return FindItemInFolder(itemName, objectName, dataSourceGuid, itemType,this);
        }

        public ScriptDocumentItem FindItem(ScriptDocumentItem item)
        {
			return FindItemInFolder(item, this);
        }

        public ScriptDocumentItem FindItem(Guid id)
        {
			return FindItemInFolder(id, this);
        }

		/// <summary>
		/// Counts distinct folders that directly hold at least one leaf item in this subtree.
		/// Example: this folder holding item A plus subfolder S holding B and C gives IDs {this,
		/// S}, so 2; folders with no items are not counted.
		/// </summary>
		public int GetAllItemParentCount()
		{
			List<Guid> parentFolderIDs = new List<Guid>();
			List<ScriptDocumentItem> allScriptDocumentItems = AllScriptDocumentItems;
			foreach (ScriptDocumentItem scriptDocumentItem in allScriptDocumentItems)
			{
				ScriptDocumentFolder scriptDocumentFolderParent = scriptDocumentItem.Parent;
				if (scriptDocumentFolderParent != null && !parentFolderIDs.Contains(scriptDocumentFolderParent.ID))
				{
					parentFolderIDs.Add(scriptDocumentFolderParent.ID);
				}
			}

			return parentFolderIDs.Count;
		}

        /// <summary>
        /// A null or empty name counts as present. Otherwise subfolders are checked, then leaf
        /// items, at any depth; this folder's own ObjectName is not compared.
        /// </summary>
        public bool ContainsObjectName(string objectName)
        {
            if (string.IsNullOrEmpty(objectName))
            {
                return true;
            }

            foreach (ScriptDocumentFolder folder in GetAllScriptDocumentFolders(this))
            {
                if (folder.ObjectName == objectName)
                {
                    return true;
                }
            }

            foreach (ScriptDocumentItem item in ToList(this))
            {
                if (item.ObjectName == objectName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Guid.Empty counts as present; otherwise subfolders and then leaf items at any depth are
        /// compared, but not this folder itself.
        /// </summary>
        public bool ContainsDataSourceGuid(Guid dataSourceGuid)
        {
            if (dataSourceGuid == Guid.Empty)
            {
                return true;
            }

            foreach (ScriptDocumentFolder folder in GetAllScriptDocumentFolders(this))
            {
                if (folder.DataSourceGuid == dataSourceGuid)
                {
                    return true;
                }
            }

            foreach(ScriptDocumentItem item in ToList(this))
            {
                if (item.DataSourceGuid == dataSourceGuid)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion Public Methods

		#region Sort
		/// <summary>
		/// Orders only the direct children by Name through
		/// NaturalStringComparer.CurrentCultureIgnoreCase; subfolders keep their own order.
		/// List.Sort is unstable, so equal names may change places.
		/// </summary>
		public void Sort()
		{
			_scriptDocumentItems.Sort((x, y) => Framework.Utility.NaturalStringComparer.CurrentCultureIgnoreCase.Compare(x.Name, y.Name));
		}

		#endregion Sort

		#region Private Methods
        #region GetDressedScriptCode

        /// <summary>
        /// Appends each child's DressedCode, or a nested folder's combined code, followed by "\n\n"
        /// after every child. Example: children X, folder F holding Z, then Y give
        /// "X\n\nZ\n\n\n\nY\n\n". An empty folder yields an empty string, and folders are detected
        /// by runtime type here.
        /// </summary>
        private string GetDressedScriptCode(ScriptDocumentFolder folder)
        {
            StringBuilder builder = new StringBuilder();

            foreach (ScriptDocumentItem item in folder)
            {
                builder.Append((item is ScriptDocumentFolder) ? GetDressedScriptCode(item as ScriptDocumentFolder) : item.DressedCode);

                builder.Append("\n\n");
            }

            return builder.ToString();
        }

        #endregion GetDressedScriptCode

		#region Initialize

		/// <summary>
		/// Replaces the child list, so a second call would drop every child; each constructor calls
		/// it once, before any children are added.
		/// </summary>
		private void Initialize()
		{
            ItemType = ScriptDocumentItemType.Folder;
            IsSelectable = false;
            EnableScripts = true;
            AllowChangingEnableScripts = false;
            ReadOnly = false;
            ProtectedByDocumentPassword = false;
            DataSourceGuid = Guid.Empty;

			_scriptDocumentItems = new List<ScriptDocumentItem>();
		}
		
		#endregion Initialize

		#region FindItemInFolder

		/// <summary>
		/// Matching is by ID only, so a different instance with the same ID is found.
		/// </summary>
		private ScriptDocumentItem FindItemInFolder(ScriptDocumentItem item, ScriptDocumentFolder folder)
		{
			return FindItemInFolder(item.ID, folder);
		}

		/// <summary>
		/// Pre-order search: each child is compared before its descendants, and the first match
		/// wins. This folder's own ID is never compared.
		/// </summary>
		private ScriptDocumentItem FindItemInFolder(Guid id, ScriptDocumentFolder folder)
		{
			foreach (ScriptDocumentItem item in folder)
			{
                if (id == item.ID)
				{
					return item;
				}

                if ((item.ItemType & ScriptDocumentItemType.Folder) == ScriptDocumentItemType.Folder)
				{
					ScriptDocumentFolder childFolder = item as ScriptDocumentFolder;
					if (childFolder != null)
					{
                        ScriptDocumentItem foundItem = FindItemInFolder(id, childFolder);
						if (foundItem != null)
						{
							return foundItem;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Name comparison uses ==, so it is ordinal and case-sensitive; folders are detected by
		/// runtime type, not by the Folder bit.
		/// </summary>
		private ScriptDocumentItem FindItemInFolder(string name, ScriptDocumentFolder folder)
		{
			if (name == null)
			{
				return null;
			}

			foreach (ScriptDocumentItem item in folder)
			{
				if (name == item.Name)
				{
					return item;
				}

				if (item is ScriptDocumentFolder)
				{
					ScriptDocumentFolder childFolder = item as ScriptDocumentFolder;
					if (childFolder != null)
					{
						ScriptDocumentItem foundItem = FindItemInFolder(name, childFolder);
						if (foundItem != null)
						{
							return foundItem;
						}
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Each empty or Guid.Empty filter matches everything. The type matches only when all bits
        /// of itemType are set on the item, so an itemType of zero matches any item.
        /// </summary>
        private ScriptDocumentItem FindItemInFolder(string itemName, string objectName, Guid dataSourceGuid, ScriptDocumentItem.ScriptDocumentItemType itemType, ScriptDocumentFolder folder)
        {
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            foreach (ScriptDocumentItem item in folder)
            {
                bool nameMatch = (string.IsNullOrEmpty(itemName) || item.Name == itemName);
                bool objectNameMatch = (string.IsNullOrEmpty(objectName) || item.ObjectName == objectName);
                bool dataSourceGuidMatch = (dataSourceGuid == Guid.Empty || item.DataSourceGuid == dataSourceGuid);
                // Example: itemType Folder matches an item typed Folder plus ScriptLibraries,
                // because masking keeps the Folder bit.
                bool itemTypeMatch = ((item.ItemType & itemType) == itemType);

                if (nameMatch && objectNameMatch && dataSourceGuidMatch && itemTypeMatch)
                {
                    // A PromptScript named "Functions and Subs" is skipped unless asked for by
                    // that exact name; continue also skips searching inside it.
                    if ((item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.PromptScript) == ScriptDocumentItem.ScriptDocumentItemType.PromptScript &&
                        item.Name == "Functions and Subs" && itemName != "Functions and Subs")
                    {
                        continue;
                    }
                    
                    return item;
                }

                if (item is ScriptDocumentFolder)
                {
                    ScriptDocumentFolder childFolder = item as ScriptDocumentFolder;
                    if (childFolder != null)
                    {
                        ScriptDocumentItem foundItem = FindItemInFolder(itemName, objectName, dataSourceGuid, itemType, childFolder);
                        if (foundItem != null)
                        {
                            return foundItem;
                        }
                    }
                }
            }

            return null;
        }
		#endregion FindItemInFolder

		#region GetScriptDocumentItem

		/// <summary>
		/// A null folder returns null, which also covers children that lack the Item bit but are
		/// not ScriptDocumentFolder instances.
		/// </summary>
		private ScriptDocumentItem GetFirstScriptDocumentItem(ScriptDocumentFolder folder)
		{
			if (folder == null)
			{
				return null;
			}

			foreach (ScriptDocumentItem item in folder)
			{
				if ((item.ItemType & ScriptDocumentItemType.Item) == ScriptDocumentItemType.Item)
				{
					return item;
				}
				else
				{
					ScriptDocumentFolder childFolder = item as ScriptDocumentFolder;

					ScriptDocumentItem foundItem = GetFirstScriptDocumentItem(childFolder);
					if (foundItem != null)
					{
						return foundItem;
					}
				}
			}

			return null;
		}

		private List<ScriptDocumentItem> ToList(ScriptDocumentFolder folder)
        {
            return ToList(folder, Guid.Empty);
        }

        /// <summary>
        /// Collects leaf items depth-first in tree order, recursing into every child that lacks the
        /// Item bit. The guid filter applies only to items, never to folders. A null folder gives
        /// an empty list, so the result is never null.
        /// </summary>
        private List<ScriptDocumentItem> ToList(ScriptDocumentFolder folder, Guid guid)
        {
            bool useGuid = (guid != Guid.Empty);
            List<ScriptDocumentItem> documentItems = new List<ScriptDocumentItem>();

            if (folder == null)
            {
                return documentItems;
            }

            foreach (ScriptDocumentItem item in folder)
            {
                if ((item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.Item) == ScriptDocumentItem.ScriptDocumentItemType.Item)
                {
                    if (!useGuid || guid == item.DataSourceGuid)
                    {
                        documentItems.Add(item);
                    }
                }
                else
                {
                    ScriptDocumentFolder subFolder = item as ScriptDocumentFolder;

                    List<ScriptDocumentItem> subDocumentItems = ToList(subFolder, guid);
                    foreach (ScriptDocumentItem subDocumentItem in subDocumentItems)
                    {
                        documentItems.Add(subDocumentItem);
                    }
                }
            }

            return documentItems;
        }

		
		#endregion GetScriptDocumentItem

		#region GetAllScriptDocumentFolders

		/// <summary>
		/// Returns every folder below the given one, excluding that folder itself; null gives an
		/// empty list.
		/// </summary>
		private List<ScriptDocumentFolder> GetAllScriptDocumentFolders(ScriptDocumentFolder folder)
        {
            List<ScriptDocumentFolder> list = new List<ScriptDocumentFolder>();

			if (folder == null)
			{
				return list;
			}

            foreach (ScriptDocumentItem item in folder)
            {
                if ((item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.Folder) == ScriptDocumentItem.ScriptDocumentItemType.Folder)
                {
                    // Direct subfolders are added, then every folder of the recursive result, so
                    // folders at any depth are listed.
                    ScriptDocumentFolder childFolder = item as ScriptDocumentFolder;
                    list.Add(childFolder);
                    list.AddRange(GetAllScriptDocumentFolders(childFolder));
                }
            }

            return list;
        }
		#endregion GetAllScriptDocumentFolders

		#region ExportToXmlNode

		/// <summary>
		/// Round-trips through the XML property to get this folder's root element, whose inner XML
		/// the parent copies into its own output.
		/// </summary>
		private XmlNode ExportToXmlNode()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(XML);
			return doc.SelectSingleNode("ScriptDocumentFolder");
		}
		
		#endregion ExportToXmlNode

		#region ParseXml
		private void ParseXml(XmlNode node)
		{
			// The union path selects only direct child elements of those two names, in document
			// order; elements such as Name or Code are not visited.
			XmlNodeList childNodes = node.SelectNodes("ScriptDocumentFolder | ScriptDocumentItem");

			foreach (XmlNode childNode in childNodes)
			{
				try
				{
					switch (childNode.Name.ToLowerInvariant())
					{
						case "scriptdocumentfolder":
							// The child folder's own subtree is already parsed by its constructor
							// before its flags are set here.
							ScriptDocumentFolder childFolder = new ScriptDocumentFolder(childNode);

							// The child's Initialize reset these after its base constructor read
							// them, so they are set on the child folder again from its node.
							childFolder.ReadOnly = GetBoolXmlNode(childNode, "ReadOnly");
							childFolder.EnableScripts = GetBoolXmlNode(childNode, "EnableScripts");
							childFolder.AllowChangingEnableScripts = GetBoolXmlNode(childNode, "AllowChangingEnableScripts");
							childFolder.ProtectedByDocumentPassword = GetBoolXmlNode(childNode, "ProtectedByDocumentPassword");

							// A missing ObjectName or ItemType element throws here, before Add, so
							// this child folder is never attached.
							XmlNode objectNameNode = childNode.SelectSingleNode("ObjectName");
							if (objectNameNode == null)
							{
								throw new XmlException("Must contain ObjectName node");
							}
							childFolder.ObjectName = objectNameNode.InnerText;
                            // SelectSingleNode takes the first DataSourcePosition element; text
                            // that int.TryParse rejects leaves the current value unchanged.
                            XmlNode dataSourcePositionNode = childNode.SelectSingleNode("DataSourcePosition");
                            if (dataSourcePositionNode != null && !string.IsNullOrEmpty(dataSourcePositionNode.InnerText))
                            {
                                int dataSourcePosition = 0;
                                if (int.TryParse(dataSourcePositionNode.InnerText, out dataSourcePosition))
                                {
                                    childFolder.DataSourcePosition = dataSourcePosition;
                                }
                            }

                            XmlNode dataSourceGuidNode = childNode.SelectSingleNode("DataSourceGUID");
                            if (dataSourceGuidNode != null && !string.IsNullOrEmpty(dataSourceGuidNode.InnerText))
                            {
                                // Guid text in a format new Guid rejects throws, so the folder is
                                // not added.
                                childFolder.DataSourceGuid = new Guid(dataSourceGuidNode.InnerText);
                            }

							XmlNode itemTypeNode = childNode.SelectSingleNode("ItemType");
							if (itemTypeNode == null)
							{
								throw new XmlException("Must contain ItemType node");
							}
							// An empty ItemType falls back to Folder; other text goes through
							// ItemTypeFromString.
							childFolder.ItemType = string.IsNullOrEmpty(itemTypeNode.InnerText) ? ScriptDocumentItemType.Folder : ScriptDocumentItem.ItemTypeFromString(itemTypeNode.InnerText);
							// Add sets the child's Parent to this folder.
							Add(childFolder);

							continue;

						case "scriptdocumentitem":
							// The item constructor reads its own fields from the node; Add then
							// links it to this folder.
							ScriptDocumentItem item = new ScriptDocumentItem(childNode);
							Add(item);
							continue;

					}
				}
				catch
				{
				}
			}
		}
		#endregion ParseXml
		#endregion Private Methods

		#region IList<ScriptDocumentItem> Members

		/// <summary>
		/// Searches direct children only, using the list's equality check.
		/// </summary>
		public int IndexOf(ScriptDocumentItem item)
		{
			return _scriptDocumentItems.IndexOf(item);
		}

		/// <summary>
		/// Both branches set Parent to this folder and insert at index; the folder branch relies on
		/// Folder-bit items being ScriptDocumentFolder instances.
		/// </summary>
		public void Insert(int index, ScriptDocumentItem item)
		{
			if ((item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.Folder) == ScriptDocumentItem.ScriptDocumentItemType.Folder)
			{
				ScriptDocumentFolder folder = item as ScriptDocumentFolder;
				folder.Parent = this;

				_scriptDocumentItems.Insert(index, folder);
				return;
			}

			item.Parent = this;
			_scriptDocumentItems.Insert(index, item);
		}

		/// <summary>
		/// The removed child keeps its Parent.
		/// </summary>
		public void RemoveAt(int index)
		{
			_scriptDocumentItems.RemoveAt(index);
		}

		public ScriptDocumentItem this[int index]
		{
			get
			{
				return _scriptDocumentItems[index];
			}
			// Unlike Add and Insert, assigning through the indexer does not set Parent on the new
			// value.
			set
			{
				_scriptDocumentItems[index] = value;
			}
		}

		#endregion

		#region ICollection<ScriptDocumentItem> Members

		/// <summary>
		/// Appends at the end and sets Parent; duplicates are not checked.
		/// </summary>
		public void Add(ScriptDocumentItem item)
		{
			if ((item.ItemType & ScriptDocumentItem.ScriptDocumentItemType.Folder) == ScriptDocumentItem.ScriptDocumentItemType.Folder)
			{
				ScriptDocumentFolder folder = item as ScriptDocumentFolder;
				folder.Parent = this;

				_scriptDocumentItems.Add(folder);
				return;
			}

			item.Parent = this;
			_scriptDocumentItems.Add(item);
		}

		/// <summary>
		/// Drops all direct children without resetting their Parent.
		/// </summary>
		public void Clear()
		{
			_scriptDocumentItems.Clear();
		}

		/// <summary>
		/// Direct children only; ContainsItem is the subtree search by ID.
		/// </summary>
		public bool Contains(ScriptDocumentItem item)
		{
			return _scriptDocumentItems.Contains(item);
		}

		public void CopyTo(ScriptDocumentItem[] array, int arrayIndex)
		{
			_scriptDocumentItems.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return _scriptDocumentItems.Count; }
		}

		/// <summary>
		/// Always false, whatever the ReadOnly property holds.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Removes only the first matching direct child and leaves its Parent set.
		/// </summary>
		public bool Remove(ScriptDocumentItem item)
		{
			return _scriptDocumentItems.Remove(item);
		}

		#endregion

		#region IEnumerable<ScriptDocumentItem> Members

		/// <summary>
		/// Enumerates direct children only, and every recursive walk above depends on it. Changing
		/// the list with Add, Insert or Clear during enumeration makes List&lt;T&gt; throw
		/// InvalidOperationException.
		/// </summary>
		public IEnumerator<ScriptDocumentItem> GetEnumerator()
		{
			return _scriptDocumentItems.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _scriptDocumentItems.GetEnumerator();
		}

		#endregion


        #region Variables and Controls

        /// <summary>
        /// Direct children in order, created by Initialize and replaced wholesale by Remove(string,
        /// bool).
        /// </summary>
        private List<ScriptDocumentItem> _scriptDocumentItems;

        #endregion Variables and Controls
    }
}
