// Stand-in for the host frame's project tree: designer nodes kept in a tree view, their types and the active node.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

namespace GALVONIX.Designer.Common
{
    public enum DesignerNodeType
    {
        Unknown,
        PictureType,
        UserFolderForPictureType,
        RecorderAssigner,
        LogDisplay,
        LogServer,
        InteractiveReport,
        Wizard,
        HelpControl
    }

    public enum ePictureTreeLevel
    {
        PICTURE,
        TEMPLATE,
        NAVIGATION
    }

    public interface INode
    {
        bool Visible { get; }
        DesignerNode DesignerNode { get; }
    }

    public class DesignerNode
    {
        public DesignerNode(Page page, DesignerNodeType nodeType, string key, string text)
        {
            Page = page;
            NodeType = nodeType;
            Key = key;
            Text = text;
        }

        public Page Page { get; }
        public DesignerNodeType NodeType { get; }
        public string Key { get; }
        public string Text { get; set; }
        public Guid Guid { get; set; }
        public int PictNumber { get; set; }
        public Image Icon { get; set; }

        // Moves the dragged tree node below the target folder's tree node.
        public void RaisDropEvent(object sender, FolderDropEventArgs e)
        {
            UltraTreeNode target = e.Target == null ? null : e.Tree.GetNodeByKey(e.Target.Key);
            if (e.Node == null || target == null || e.Copy)
                return;
            e.Node.Remove();
            target.Nodes.Add(e.Node);
        }
    }

    public class FolderDropEventArgs : EventArgs
    {
        public FolderDropEventArgs(DesignerNode source, DesignerNode target, UltraTree tree, UltraTreeNode node, bool copy)
        {
            Source = source;
            Target = target;
            Tree = tree;
            Node = node;
            Copy = copy;
        }

        public DesignerNode Source { get; }
        public DesignerNode Target { get; }
        public UltraTree Tree { get; }
        public UltraTreeNode Node { get; }
        public bool Copy { get; }
    }

    public class NodeManager
    {
        public UltraTree Tree { get; } = new UltraTree();
        public DesignerNode ActiveNode { get; private set; }

        public UltraTreeNode Add(DesignerNode node, DesignerNode parent)
        {
            var treeNode = new UltraTreeNode(node.Key, node.Text) { Tag = node };
            (parent == null ? Tree.Nodes : Tree.GetNodeByKey(parent.Key).Nodes).Add(treeNode);
            return treeNode;
        }

        public List<DesignerNode> Nodes(DesignerNodeType type)
        {
            var result = new List<DesignerNode>();
            Collect(Tree.Nodes, type, result);
            return result;
        }

        private static void Collect(System.Windows.Forms.TreeNodeCollection nodes, DesignerNodeType type, List<DesignerNode> result)
        {
            foreach (System.Windows.Forms.TreeNode n in nodes)
            {
                if (n.Tag is DesignerNode dn && dn.NodeType == type)
                    result.Add(dn);
                Collect(n.Nodes, type, result);
            }
        }

        public void OnActivateNode(DesignerNode node)
        {
            ActiveNode = node;
            Tree.SelectedNodes.AddRange(new[] { Tree.GetNodeByKey(node.Key) }, true);
        }

        public void OnUnactivateNode(DesignerNode node)
        {
            if (ActiveNode == node)
                ActiveNode = null;
        }

        // The frame closes the windows that show a closed node, once the call has returned: a window that closed
        // itself is gone by then, and a renamed picture's node is back under the same key.
        public void OnCloseNode(DesignerNode node)
        {
            OnUnactivateNode(node);
            foreach (Form form in Application.OpenForms.OfType<INode>().Where(n => n.DesignerNode?.Key == node.Key).OfType<Form>().Where(f => f.IsMdiChild).ToArray())
                form.MdiParent.BeginInvoke((Action)(() => CloseWindow(form, node.Key)));
        }

        private void CloseWindow(Form form, string key)
        {
            if (form.IsDisposed || Tree.GetNodeByKey(key) != null)
                return;
            form.Close();
        }
    }
}
