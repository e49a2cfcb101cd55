using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinStatusBar;

using GALVONIX.PictureDesign.UILogicLayer.Controls;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
  partial class DesignerAttributeControl
  {

    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.contextMenuStripDesign = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.expandedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.collapsedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.contextMenuStripDesign.SuspendLayout();
      this.SuspendLayout();
      // 
      // contextMenuStripDesign
      // 
      this.contextMenuStripDesign.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandedToolStripMenuItem,
            this.collapsedToolStripMenuItem});
      this.contextMenuStripDesign.Name = "contextMenuStripDesign";
      this.contextMenuStripDesign.Size = new System.Drawing.Size(134, 48);
      // 
      // expandedToolStripMenuItem
      // 
      this.expandedToolStripMenuItem.CheckOnClick = true;
      this.expandedToolStripMenuItem.Name = "expandedToolStripMenuItem";
      this.expandedToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
      this.expandedToolStripMenuItem.Text = "Expanded";
      // 
      // collapsedToolStripMenuItem
      // 
      this.collapsedToolStripMenuItem.Checked = true;
      this.collapsedToolStripMenuItem.CheckOnClick = true;
      this.collapsedToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
      this.collapsedToolStripMenuItem.Name = "collapsedToolStripMenuItem";
      this.collapsedToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
      this.collapsedToolStripMenuItem.Text = "Collapsed";
      // 
      // DesignerAttributeControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "DesignerAttributeControl";
      this.Size = new System.Drawing.Size(631, 263);
      this.contextMenuStripDesign.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ContextMenuStrip contextMenuStripDesign;
    private System.Windows.Forms.ToolStripMenuItem expandedToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem collapsedToolStripMenuItem;

    internal class NodeItem
    {
      private GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase _UsedEntry;
      private ITreeGridItem _UsedNode;

      public GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase UsedEntry
      {
        get { return _UsedEntry; }
      }

      public ITreeGridItem UsedNode
      {
        get { return _UsedNode; }
      }

      public NodeItem(GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase Entry, ITreeGridItem UsedNode)
      {
        _UsedEntry = Entry;
        _UsedNode = UsedNode;
      }

      public NodeItem(ITreeGridItem UsedNode)
      {
        _UsedEntry = null;
        _UsedNode = UsedNode;
      }
    }
  }
}
