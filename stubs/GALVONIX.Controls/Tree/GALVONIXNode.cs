// Stand-in for the studio's tree node: a tree node with an icon taken into its tree's image list.
using System.Drawing;
using System.Windows.Forms;
namespace GALVONIX.Controls.Tree
{
    public class GALVONIXNode : TreeNode
    {
        private Image _Icon;
        public GALVONIXNode(string text) : base(text)
        {
        }
        public Image Icon
        {
            get => _Icon;
            set
            {
                _Icon = value;
                ApplyIcon();
            }
        }
        public void ApplyIcon()
        {
            ImageList list = TreeView?.ImageList;
            if (list == null || _Icon == null)
                return;
            list.Images.Add(_Icon);
            ImageIndex = SelectedImageIndex = list.Images.Count - 1;
        }
    }
}
