using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Resources;
using GALVONIX.DesignerControler;


namespace GALVONIX.DesignerView.CommonDialogs
{
    public partial class StackViewDialog : Form
    {
        #region Consts

        const int ImgSize = 16;     // The size of the image used
        const int UndoIdx = 0;      // Index of the undo image in the list
        const int RedoIdx = 1;      // Index of the redo image in the list

        #endregion                  // Consts

        #region Fields
        readonly ImageList _Icons;
        const string StackName = "Stack";
        #endregion


        #region Constructor
        public StackViewDialog()
        {
            InitializeComponent();

            _Icons = new ImageList();
            _Icons.ImageSize = new Size(ImgSize, ImgSize);
            _Icons.TransparentColor = Color.White;

            _Icons.Images.Add(GALVONIX.Resources.Res.SmallImgTransparent(Res.Images.Undo));     // Icon should be at index 0
            _Icons.Images.Add(GALVONIX.Resources.Res.SmallImgTransparent(Res.Images.Redo));      // Icon should be at index 1
        }
        #endregion // Constructor

        #region Event Handling

        protected override void OnLoad(EventArgs e)
        {
            // Fill the trees before base.OnLoad so Load event handlers already see both trees
            // populated.
            fillStackView();
            base.OnLoad(e);
        }

        #endregion // Event Handling


        private void fillStackView()
        {
            // Get the Undo and Redo stack infos
            List<UndoRedo.CommandInfoEntry> UndoInfos = new List<UndoRedo.CommandInfoEntry>();
            List<UndoRedo.CommandInfoEntry> RedoInfos = new List<UndoRedo.CommandInfoEntry>();

            UndoRedo.Instance.GetStackView(UndoInfos, RedoInfos);

            FillTreeView(UndoInfos, treeViewUndoStack, UndoIdx);
            FillTreeView(RedoInfos, treeViewRedoStack, RedoIdx);
        }

        /// <summary>
        /// Entries with StackIdx 0 go directly under the root. Each change of StackIdx adds a
        /// "Stack" node at the current level and continues inside it, so stacks nest deeper:
        /// indices 0,0,1,2 give two root entries, then a Stack node holding one entry and a nested
        /// Stack node holding the last.
        /// </summary>
        private void FillTreeView(List<UndoRedo.CommandInfoEntry> InfoList, TreeView ViewStack, int StackIcon)
        {
            int StackIdx = 0;
            TreeNodeCollection CurrentNodes = ViewStack.Nodes;
            foreach (UndoRedo.CommandInfoEntry Entry in InfoList)
            {
                if (StackIdx != Entry.StackIdx)
                {
                    TreeNode Stack = new TreeNode(StackName, StackIcon, StackIcon);
                    StackIdx = Entry.StackIdx;
                    CurrentNodes.Add(Stack);
                    CurrentNodes = Stack.Nodes;
                }

                TreeNode Info = new TreeNode();
                Info.Text = Entry.ComandType;
                Info.ToolTipText = Entry.InfoText;

                // Both trees share this list, so entry images follow the two fixed icons in fill
                // order.
                _Icons.Images.Add(Entry.InfoImage);             // Add the image
                Info.ImageIndex = _Icons.Images.Count - 1;      // Image just added
                CurrentNodes.Add(Info);
            }

            ViewStack.ImageList = _Icons;                       // Set the Image list with the icons

            // Expand view if there is something to see.
            if (ViewStack.Nodes.Count > 0)
            {
                // Only the first root node is expanded.
                ViewStack.Nodes[0].Expand();
            }
        }

        

    }
}
