using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Seagull.Editors.Script
{
    /// <summary>
    /// Tree of the assistant items for the active script, plus a node for each script library
    /// listing its functions, with the selected item's description below. Picking an item
    /// (double-click or Enter) raises InsertText.
    /// </summary>
    public class ScriptAssistantControl : UserControl
    {
        private static readonly Regex FunctionRegex = new Regex(@"\bfunction\s+([\w$]+)\s*\(([^)]*)\)");
        private readonly TreeView _tree = new TreeView();
        private readonly Label _description = new Label();
        private readonly TreeNode _librariesNode = new TreeNode("Script Libraries");
        private List<string> _scriptLibrariesList;
        private bool _isVisible;

        public ScriptAssistantControl()
        {
            _tree.Dock = DockStyle.Fill;
            _tree.HideSelection = false;
            _tree.AfterSelect += (s, e) => _description.Text = e.Node.Tag is ScriptAssistantItem ? ((ScriptAssistantItem)e.Node.Tag).Description : "";
            _tree.NodeMouseDoubleClick += (s, e) => Pick(e.Node);
            _description.Dock = DockStyle.Bottom;
            _description.Height = 60;
            Controls.Add(_tree);
            Controls.Add(_description);
            IsVisible = false;
        }

        public event EventHandler<ScriptAssistantEventArgs> InsertText;

        /// <summary>
        /// Shows or hides the tree and description, apart from Control.Visible.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = _tree.Visible = _description.Visible = value; }
        }

        public IScriptLibraryFile ScriptLibraryFile { get; set; }

        /// <summary>
        /// The libraries to offer: nodes of libraries no longer listed are dropped, and a listed
        /// library without a node gets one from its file.
        /// </summary>
        public List<string> ScriptLibrariesList
        {
            set
            {
                _scriptLibrariesList = value ?? new List<string>();
                for (int i = _librariesNode.Nodes.Count - 1; i >= 0; i--)
                {
                    if (!_scriptLibrariesList.Contains(_librariesNode.Nodes[i].Name))
                    {
                        _librariesNode.Nodes.RemoveAt(i);
                    }
                }
                foreach (string name in _scriptLibrariesList)
                {
                    if (!_librariesNode.Nodes.ContainsKey(name) && ScriptLibraryFile != null && ScriptLibraryFile.Exists(name))
                    {
                        UpdateScriptLibraryNode(name, File.ReadAllText(name));
                    }
                }
                ShowLibraries();
            }
        }

        public ScriptAssistantFolder RootFolder
        {
            set
            {
                _tree.Nodes.Clear();
                if (value != null)
                {
                    AddNodes(_tree.Nodes, value);
                }
                ShowLibraries();
            }
        }

        /// <summary>
        /// Rebuilds a listed library's node: one item per declared function, inserting a call of it.
        /// </summary>
        public void UpdateScriptLibraryNode(string libraryName, string code)
        {
            if (_scriptLibrariesList == null || !_scriptLibrariesList.Contains(libraryName))
            {
                return;
            }
            TreeNode node = _librariesNode.Nodes[libraryName] ?? _librariesNode.Nodes.Add(libraryName, Path.GetFileName(libraryName));
            node.Nodes.Clear();
            foreach (Match match in FunctionRegex.Matches(code ?? ""))
            {
                string call = match.Groups[1].Value + "(" + Regex.Replace(match.Groups[2].Value, @"\s+", " ").Trim() + ")";
                node.Nodes.Add(match.Groups[1].Value).Tag = new ScriptAssistantItem(match.Groups[1].Value, call, "function " + call, ScriptAssistantItemType.Item);
            }
            ShowLibraries();
        }

        public void RemoveScriptLibraryNode(string libraryName)
        {
            _librariesNode.Nodes.RemoveByKey(libraryName);
            ShowLibraries();
        }

        /// <summary>
        /// Raises InsertText for an item node, as double-click and Enter do; other nodes are ignored.
        /// </summary>
        public void Pick(TreeNode node)
        {
            ScriptAssistantItem item = node == null ? null : node.Tag as ScriptAssistantItem;
            if (item != null && !item.IsFolder && InsertText != null)
            {
                InsertText(this, new ScriptAssistantEventArgs(item));
            }
        }

        /// <summary>
        /// Enter picks the selected node before the form can take it as its accept key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter && _tree.Focused)
            {
                Pick(_tree.SelectedNode);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static void AddNodes(TreeNodeCollection nodes, ScriptAssistantFolder folder)
        {
            foreach (ScriptAssistantItem item in folder)
            {
                TreeNode node = nodes.Add(item.Name);
                node.Tag = item;
                if (item.IsFolder)
                {
                    AddNodes(node.Nodes, (ScriptAssistantFolder)item);
                    if (item.StartExpanded)
                    {
                        node.Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the libraries node at the end of the tree while it has any library.
        /// </summary>
        private void ShowLibraries()
        {
            if (_librariesNode.Nodes.Count == 0)
            {
                _librariesNode.Remove();
            }
            else if (!_tree.Nodes.Contains(_librariesNode))
            {
                _tree.Nodes.Add(_librariesNode);
            }
        }
    }
}
