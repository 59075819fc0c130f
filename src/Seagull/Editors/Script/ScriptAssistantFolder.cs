/*
 * Models a folder in a tree of script assistant entries, keeping its direct children in a list
 * that it exposes through IList. A folder is built from plain values, from an XML string or from
 * an XmlNode; both XML paths run ParseXml, which builds child folders and items in document order
 * and recurses through the folder constructor. Add and Insert make this folder the child's Parent.
 * The XML property writes the folder and its children back out, and nested folders render
 * themselves through ExportToXmlNode. GetFlattenedList gathers the leaf items depth-first, and
 * Sort orders the direct children by name; only the XmlNode constructor acts on a Sort attribute.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Seagull.Framework.Utility;

namespace Seagull.Editors.Script
{
    public class ScriptAssistantFolder : ScriptAssistantItem, IList<ScriptAssistantItem>
    {
        /// <summary>
        /// Direct children in display order; Remove(string, bool) swaps in a new list rather than
        /// editing this one.
        /// </summary>
        private List<ScriptAssistantItem> _scriptAssistantItems;

        public ScriptAssistantFolder(string name, string insertText, string description)
            : base(name, insertText, description, ScriptAssistantItemType.Folder)
        {
            _scriptAssistantItems = new List<ScriptAssistantItem>();
        }

        /// <summary>
        /// Expects text whose root element is ScriptAssistantFolder; the base constructor receives
        /// the text before the leading character is trimmed below.
        /// </summary>
        public ScriptAssistantFolder(string xmlData)
            : base(xmlData)
        {
            _scriptAssistantItems = new List<ScriptAssistantItem>();

            // SA-9198: Invalid XML being exported/imported
            if (!string.IsNullOrEmpty(xmlData) 
                && xmlData.Length > 2
                && xmlData[0] != '<' 
                && xmlData[1] == '<')
            {
                xmlData = xmlData.Substring(1, xmlData.Length - 1);
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlData);

            // Matches only a root element with exactly this name; otherwise node is null when it
            // reaches ParseXml.
            XmlNode node = doc.SelectSingleNode("ScriptAssistantFolder");
            ParseXml(node);
        }

        public ScriptAssistantFolder(XmlNode scriptAssistantNode)
            : base(scriptAssistantNode)
        {
            _scriptAssistantItems = new List<ScriptAssistantItem>();

            // Children are added in document order first, so any sorting below acts on the full
            // list.
            ParseXml(scriptAssistantNode);

            if (scriptAssistantNode != null
                && scriptAssistantNode.Attributes["Sort"] != null)
            {
                bool sortState = false;
                // TryParse accepts only "true" or "false", in any letter case; anything else, such
                // as "1", leaves sortState false and the order unchanged.
                bool.TryParse(scriptAssistantNode.Attributes["Sort"].Value, out sortState);

                if (sortState)
                {
                    Sort();
                }
            }
        }

        public string XML
        {
            get
            {
                // With default settings XmlWriter.Create also writes an XML declaration at the
                // start of the text.
                StringBuilder builder = new StringBuilder();

                using (XmlWriter writer = XmlWriter.Create(builder))
                {
                    writer.WriteStartElement("ScriptAssistantFolder");
                    writer.WriteAttributeString("Name", Name);
                    writer.WriteAttributeString("Type", StringFromItemType(ItemType));

                    // No Sort attribute is written, so reloading this text keeps the current order
                    // as it is.
                    writer.WriteAttributeString("StartExpanded", this.StartExpanded ? "true" : "false");

                    // For the folder itself, InsertText and Description appear only when
                    // non-empty; for leaf items below, all three elements are always written.
                    if (!string.IsNullOrEmpty(InsertText))
                    {
                        writer.WriteElementString("InsertText", InsertText);
                    }

                    if (!string.IsNullOrEmpty(Description))
                    {
                        writer.WriteElementString("Description", Description);
                    }

                    foreach (ScriptAssistantItem scriptAssistantItem in _scriptAssistantItems)
                    {
                        if (scriptAssistantItem.IsFolder)
                        {
                            ScriptAssistantFolder folder = scriptAssistantItem as ScriptAssistantFolder;
                            // The subfolder is serialised through its own XML property and parsed
                            // again, so nesting recurses to any depth; its attributes are copied
                            // and its InnerXml (text elements and children) is written raw so it
                            // is not escaped twice.
                            XmlNode folderNode = folder.ExportToXmlNode();

                            writer.WriteStartElement("ScriptAssistantFolder");
                            writer.WriteAttributeString("Name", folderNode.Attributes["Name"].InnerText);
                            writer.WriteAttributeString("Type", folderNode.Attributes["Type"].InnerText);
                            writer.WriteAttributeString("StartExpanded", folderNode.Attributes["StartExpanded"].InnerText);

                            writer.WriteRaw(folderNode.InnerXml);

                            writer.WriteEndElement();
                        }
                        else
                        {
                            writer.WriteStartElement("ScriptAssistantItem");
                            writer.WriteAttributeString("Name", scriptAssistantItem.Name);
                            // Only leaf items carry IsSnippet and SnippetName.
                            writer.WriteAttributeString("IsSnippet", scriptAssistantItem.IsSnippet ? "true" : "false");
                            writer.WriteAttributeString("Type", StringFromItemType(scriptAssistantItem.ItemType));

                            writer.WriteAttributeString("StartExpanded", scriptAssistantItem.StartExpanded ? "true" : "false");
                            writer.WriteElementString("InsertText", scriptAssistantItem.InsertText);
                            writer.WriteElementString("SnippetName", scriptAssistantItem.SnippetName);
                            writer.WriteElementString("Description", scriptAssistantItem.Description);

                            writer.WriteEndElement();
                        }
                    }

                    writer.WriteEndElement();
                }

                return builder.ToString();
            }
        }

        public override bool IsFolder
        {
            get { return true; }
        }

        /// <summary>
        /// Looks only at direct children, not inside subfolders, and removes every match rather
        /// than just the first; returns true if at least one was removed. The case-insensitive mode
        /// compares in the current culture.
        /// </summary>
        public bool Remove(string name, bool caseSensitive)
        {
            bool deleted = false;

            List<ScriptAssistantItem> updatedScriptAssistantItems = new List<ScriptAssistantItem>();

            foreach (ScriptAssistantItem item in _scriptAssistantItems)
            {
                if (caseSensitive
                    ? item.Name != name
                    : !string.Equals(item.Name, name, StringComparison.CurrentCultureIgnoreCase))
                {
                    updatedScriptAssistantItems.Add(item);
                }
                else
                {
                    deleted = true;
                }
            }

            _scriptAssistantItems = updatedScriptAssistantItems;

            return deleted;
        }

        /// <summary>
        /// Walks depth-first in child order; folders themselves are left out, so an empty folder
        /// adds nothing.
        /// </summary>
        public List<ScriptAssistantItem> GetFlattenedList()
        {
            List<ScriptAssistantItem> flattenedList = new List<ScriptAssistantItem>();

            foreach (ScriptAssistantItem scriptAssistantItem in _scriptAssistantItems)
            {
                if (scriptAssistantItem.IsFolder)
                {
                    ScriptAssistantFolder folder = scriptAssistantItem as ScriptAssistantFolder;
                    List<ScriptAssistantItem> items = folder.GetFlattenedList();

                    foreach (ScriptAssistantItem item in items)
                    {
                        flattenedList.Add(item);
                    }
                }
                else
                {
                    flattenedList.Add(scriptAssistantItem);
                }
            }

            return flattenedList;
        }

        public void Sort()
        {
            // List.Sort is not stable, so children with equal names may swap places; subfolders
            // keep their own order.
            _scriptAssistantItems.Sort(delegate(ScriptAssistantItem x, ScriptAssistantItem y)
            {
                return NaturalStringComparer.CurrentCultureIgnoreCase.Compare(x.Name, y.Name);
            });
        }

        /// <summary>
        /// Goes through text, so the returned node belongs to a new XmlDocument of its own.
        /// </summary>
        private XmlNode ExportToXmlNode()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(this.XML);

            XmlNode folderNode = doc.SelectSingleNode("ScriptAssistantFolder");

            return folderNode;
        }

        private void ParseXml(XmlNode node)
        {
            // The union picks only direct child elements with these two exact names, in document
            // order; any other child is ignored.
            XmlNodeList childNodes = node.SelectNodes("ScriptAssistantFolder | ScriptAssistantItem");

            foreach (XmlNode childNode in childNodes)
            {
                // An exception while building one child skips that child and goes on with its
                // siblings.
                try
                {
                    switch (childNode.Name.ToLowerInvariant())
                    {
                        case "scriptassistantfolder":

                            ScriptAssistantFolder assistantFolder = new ScriptAssistantFolder(childNode);
                            this.Add(assistantFolder);
                            break;

                        case "scriptassistantitem":

                            ScriptAssistantItem scriptAssistantItem = new ScriptAssistantItem(childNode);
                            this.Add(scriptAssistantItem);
                            break;
                    }
                }
                catch
                {
                    // Invalid XML node.
                }
            }
        }

        #region IList<ScriptAssistantItem> Members

        public int IndexOf(ScriptAssistantItem item)
        {
            return _scriptAssistantItems.IndexOf(item);
        }

        /// <summary>
        /// Sets Parent before the child goes into the list; the index follows List.Insert, from 0
        /// to Count.
        /// </summary>
        public void Insert(int index, ScriptAssistantItem item)
        {
            if (item.IsFolder)
            {
                ScriptAssistantFolder assistantFolder = item as ScriptAssistantFolder;
                assistantFolder.Parent = this;

                _scriptAssistantItems.Insert(index, assistantFolder);
            }
            else
            {
                item.Parent = this;

                _scriptAssistantItems.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            _scriptAssistantItems.RemoveAt(index);
        }

        /// <summary>
        /// The setter stores the item as given and does not set its Parent, unlike Add and Insert.
        /// </summary>
        public ScriptAssistantItem this[int index]
        {
            get
            {
                return _scriptAssistantItems[index];
            }
            set
            {
                _scriptAssistantItems[index] = value;
            }
        }

        #endregion

        #region ICollection<ScriptAssistantItem> Members

        /// <summary>
        /// ParseXml also adds children here, so loaded children get this folder as their Parent.
        /// </summary>
        public void Add(ScriptAssistantItem item)
        {
            if (item.IsFolder)
            {
                ScriptAssistantFolder assistantFolder = item as ScriptAssistantFolder;
                assistantFolder.Parent = this;

                _scriptAssistantItems.Add(assistantFolder);
            }
            else
            {
                item.Parent = this;

                _scriptAssistantItems.Add(item);
            }
        }

        /// <summary>
        /// Removed children keep their Parent reference.
        /// </summary>
        public void Clear()
        {
            _scriptAssistantItems.Clear();
        }

        public bool Contains(ScriptAssistantItem item)
        {
            return _scriptAssistantItems.Contains(item);
        }

        /// <summary>
        /// Exact, case-sensitive match on direct children, returning the first; null or empty names
        /// and no match both return null.
        /// </summary>
        public ScriptAssistantItem Find(string itemName)
        {
            if (string.IsNullOrEmpty(itemName))
            {
                return null;
            }

            foreach (ScriptAssistantItem item in _scriptAssistantItems)
            {
                if(item.Name == itemName)
                {
                    return item;
                }
            }

            return null;
        }
        
        public void CopyTo(ScriptAssistantItem[] array, int arrayIndex)
        {
            _scriptAssistantItems.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _scriptAssistantItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes only the first occurrence, found through the list's default equality for the
        /// item.
        /// </summary>
        public bool Remove(ScriptAssistantItem item)
        {
            return _scriptAssistantItems.Remove(item);
        }

        #endregion

        #region IEnumerable<ScriptAssistantItem> Members

        public IEnumerator<ScriptAssistantItem> GetEnumerator()
        {
            return _scriptAssistantItems.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _scriptAssistantItems.GetEnumerator();
        }

        #endregion
    }
}
