// Stand-in for the control library's tree: a tree view whose nodes have keys and which keeps a set of selected nodes.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
namespace Infragistics.Win.UltraWinTree
{
    public class UltraTreeNode : TreeNode
    {
        public UltraTreeNode()
        {
        }
        public UltraTreeNode(string key, string text) : base(text)
        {
            Name = key;
        }
        public string Key { get => Name; set => Name = value; }
        public new UltraTreeNode Parent => base.Parent as UltraTreeNode;
        public new void Remove()
        {
            Selected = false;
            base.Remove();
        }
        public bool Selected
        {
            get => (TreeView as UltraTree)?.SelectedNodes.Contains(this) ?? false;
            set
            {
                UltraTree tree = TreeView as UltraTree;
                if (tree == null || value == Selected)
                    return;
                if (value)
                    tree.SelectedNodes.Add(this);
                else
                    tree.SelectedNodes.Remove(this);
            }
        }
    }
    public class SelectedNodesCollection : Collection<UltraTreeNode>
    {
        private readonly UltraTree _Tree;
        internal SelectedNodesCollection(UltraTree tree)
        {
            _Tree = tree;
        }
        // Adds the nodes to the selection; clearExisting first drops the nodes selected so far.
        public void AddRange(IEnumerable<UltraTreeNode> nodes, bool clearExisting)
        {
            if (clearExisting)
                Clear();
            foreach (UltraTreeNode node in nodes.Where(n => n != null && !Contains(n)))
                Add(node);
        }
        protected override void InsertItem(int index, UltraTreeNode item)
        {
            base.InsertItem(index, item);
            _Tree.SelectedNode = item;
        }
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _Tree.SelectedNode = Count > 0 ? this[Count - 1] : null;
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            _Tree.SelectedNode = null;
        }
    }
    public class UltraTree : TreeView
    {
        public UltraTree()
        {
            SelectedNodes = new SelectedNodesCollection(this);
        }
        public SelectedNodesCollection SelectedNodes { get; }
        public UltraTreeNode GetNodeByKey(string key) => Nodes.Find(key, true).FirstOrDefault() as UltraTreeNode;
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            if (e.Action != TreeViewAction.Unknown && e.Node is UltraTreeNode node)
                SelectedNodes.AddRange(new[] { node }, true);
            base.OnAfterSelect(e);
        }
    }
}
