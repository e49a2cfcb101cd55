namespace GALVONIX.DesignerView.CommonDialogs
{
    partial class SymbolSelectDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn("Size");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolSelectDialog));
            this._ListView = new Infragistics.Win.UltraWinListView.UltraListView();
            this._txt_SymbolName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._Buttons.SuspendLayout();
            this._SplitterHorizontal.Panel1.SuspendLayout();
            this._SplitterHorizontal.Panel2.SuspendLayout();
            this._SplitterHorizontal.SuspendLayout();
            this._SplitterVertikal.Panel2.SuspendLayout();
            this._SplitterVertikal.SuspendLayout();
            this.box_Box.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ListView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._txt_SymbolName)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SplitterHorizontal.Panel1
            // 
            this._SplitterHorizontal.Panel1.Controls.Add(this._txt_SymbolName);
            // 
            // _SplitterHorizontal
            // 
            resources.ApplyResources(this._SplitterHorizontal, "_SplitterHorizontal");
            // 
            // _SplitterVertikal
            // 
            this._SplitterVertikal.Panel1Collapsed = true;
            this._SplitterVertikal.Panel2.Controls.Add(this._ListView);
            resources.ApplyResources(this._SplitterVertikal, "_SplitterVertikal");
            // 
            // _ListView
            // 
            resources.ApplyResources(this._ListView, "_ListView");
            this._ListView.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this._ListView.ItemSettings.HideSelection = false;
            this._ListView.ItemSettings.HotTracking = true;
            this._ListView.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this._ListView.MainColumn.Key = "Name";
            this._ListView.MainColumn.Width = 250;
            this._ListView.Name = "_ListView";
            ultraListViewSubItemColumn1.Key = "Size";
            ultraListViewSubItemColumn1.Width = 250;
            this._ListView.SubItemColumns.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1});
            // 
            // _txt_SymbolName
            // 
            resources.ApplyResources(this._txt_SymbolName, "_txt_SymbolName");
            this._txt_SymbolName.Name = "_txt_SymbolName";
            this._txt_SymbolName.ReadOnly = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.detailsToolStripMenuItem,
            this.iconsToolStripMenuItem,
            this.listToolStripMenuItem,
            this.thumbnailsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // detailsToolStripMenuItem
            // 
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            resources.ApplyResources(this.detailsToolStripMenuItem, "detailsToolStripMenuItem");
            this.detailsToolStripMenuItem.Click += new System.EventHandler(this.detailsToolStripMenuItem_Click);
            // 
            // iconsToolStripMenuItem
            // 
            this.iconsToolStripMenuItem.Name = "iconsToolStripMenuItem";
            resources.ApplyResources(this.iconsToolStripMenuItem, "iconsToolStripMenuItem");
            this.iconsToolStripMenuItem.Click += new System.EventHandler(this.iconsToolStripMenuItem_Click);
            // 
            // listToolStripMenuItem
            // 
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            resources.ApplyResources(this.listToolStripMenuItem, "listToolStripMenuItem");
            this.listToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
            // 
            // thumbnailsToolStripMenuItem
            // 
            this.thumbnailsToolStripMenuItem.Name = "thumbnailsToolStripMenuItem";
            resources.ApplyResources(this.thumbnailsToolStripMenuItem, "thumbnailsToolStripMenuItem");
            this.thumbnailsToolStripMenuItem.Click += new System.EventHandler(this.thumbnailsToolStripMenuItem_Click);
            // 
            // SymbolSelectDialog
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Name = "SymbolSelectDialog";
            this.Controls.SetChildIndex(this.box_Box, 0);
            this.Controls.SetChildIndex(this.lbl_Header, 0);
            this._Buttons.ResumeLayout(false);
            this._SplitterHorizontal.Panel1.ResumeLayout(false);
            this._SplitterHorizontal.Panel1.PerformLayout();
            this._SplitterHorizontal.Panel2.ResumeLayout(false);
            this._SplitterHorizontal.ResumeLayout(false);
            this._SplitterVertikal.Panel2.ResumeLayout(false);
            this._SplitterVertikal.ResumeLayout(false);
            this.box_Box.ResumeLayout(false);
            this.box_Box.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ListView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._txt_SymbolName)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Infragistics.Win.UltraWinListView.UltraListView _ListView;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor _txt_SymbolName;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem detailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem iconsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thumbnailsToolStripMenuItem;
    }
}
