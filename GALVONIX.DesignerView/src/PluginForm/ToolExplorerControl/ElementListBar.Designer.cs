namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl
{
   partial class ElementListBar
   {
      private System.ComponentModel.IContainer components;

      protected override void Dispose (bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent ()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementListBar));
         Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
         Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
         this._ListView = new Infragistics.Win.UltraWinListView.UltraListView();
         this.contextMenuStripElements = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.detailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.symbolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.thumbnailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.groupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.asTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
         this.metaDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.referencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
         this.addToLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this._ToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
         this._FilterName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
         this._FilterType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
         this._FilterNameClear = new Infragistics.Win.Misc.UltraButton();
         this._FilterTypeClear = new Infragistics.Win.Misc.UltraButton();
         this._FilterTemplate = new System.Windows.Forms.CheckBox();
         ((System.ComponentModel.ISupportInitialize)(this._ListView)).BeginInit();
         this.contextMenuStripElements.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this._FilterName)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this._FilterType)).BeginInit();
         this.SuspendLayout();
         // 
         // _ListView
         // 
         resources.ApplyResources(this._ListView, "_ListView");
         appearance1.BorderColor = System.Drawing.Color.LightGray;
         this._ListView.Appearance = appearance1;
         this._ListView.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
         this._ListView.ContextMenuStrip = this.contextMenuStripElements;
         this._ListView.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
         this._ListView.ItemSettings.HideSelection = false;
         this._ListView.Name = "_ListView";
         this._ListView.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
         appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
         appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.None;
         appearance2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(206)))), ((int)(((byte)(206)))));
         this._ListView.ViewSettingsDetails.ColumnHeaderAppearance = appearance2;
         this._ListView.ToolTipDisplaying += new Infragistics.Win.UltraWinListView.ToolTipDisplayingEventHandler(this._ListView_ToolTipDisplaying);
         this._ListView.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this._ListView_MouseEnterElement);
         this._ListView.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(this._ListView_MouseLeaveElement);
         this._ListView.KeyUp += new System.Windows.Forms.KeyEventHandler(this._ListView_KeyUp);
         this._ListView.MouseWheel += new System.Windows.Forms.MouseEventHandler(this._ListView_MouseWheel);
         // 
         // contextMenuStripElements
         // 
         this.contextMenuStripElements.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.detailToolStripMenuItem,
            this.listToolStripMenuItem,
            this.symbolToolStripMenuItem,
            this.thumbnailToolStripMenuItem,
            this.toolStripSeparator1,
            this.groupToolStripMenuItem,
            this.toolStripSeparator2,
            this.newToolStripMenuItem,
            this.editToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.asTemplateToolStripMenuItem,
            this.toolStripSeparator3,
            this.metaDataToolStripMenuItem,
            this.referencesToolStripMenuItem,
            this.toolStripSeparator4,
            this.addToLibraryToolStripMenuItem});
         this.contextMenuStripElements.Name = "contextMenuStripSymbol";
         resources.ApplyResources(this.contextMenuStripElements, "contextMenuStripElements");
         // 
         // detailToolStripMenuItem
         // 
         this.detailToolStripMenuItem.CheckOnClick = true;
         this.detailToolStripMenuItem.Name = "detailToolStripMenuItem";
         resources.ApplyResources(this.detailToolStripMenuItem, "detailToolStripMenuItem");
         this.detailToolStripMenuItem.Click += new System.EventHandler(this.detailToolStripMenuItem_Click);
         // 
         // listToolStripMenuItem
         // 
         this.listToolStripMenuItem.CheckOnClick = true;
         this.listToolStripMenuItem.Name = "listToolStripMenuItem";
         resources.ApplyResources(this.listToolStripMenuItem, "listToolStripMenuItem");
         this.listToolStripMenuItem.Click += new System.EventHandler(this.listToolStripMenuItem_Click);
         // 
         // symbolToolStripMenuItem
         // 
         this.symbolToolStripMenuItem.CheckOnClick = true;
         this.symbolToolStripMenuItem.Name = "symbolToolStripMenuItem";
         resources.ApplyResources(this.symbolToolStripMenuItem, "symbolToolStripMenuItem");
         this.symbolToolStripMenuItem.Click += new System.EventHandler(this.symbolToolStripMenuItem_Click);
         // 
         // thumbnailToolStripMenuItem
         // 
         this.thumbnailToolStripMenuItem.CheckOnClick = true;
         this.thumbnailToolStripMenuItem.Name = "thumbnailToolStripMenuItem";
         resources.ApplyResources(this.thumbnailToolStripMenuItem, "thumbnailToolStripMenuItem");
         this.thumbnailToolStripMenuItem.Click += new System.EventHandler(this.thumbnailToolStripMenuItem_Click);
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
         // 
         // groupToolStripMenuItem
         // 
         this.groupToolStripMenuItem.CheckOnClick = true;
         this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
         resources.ApplyResources(this.groupToolStripMenuItem, "groupToolStripMenuItem");
         this.groupToolStripMenuItem.Click += new System.EventHandler(this.groupItem_Click);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
         // 
         // newToolStripMenuItem
         // 
         this.newToolStripMenuItem.Name = "newToolStripMenuItem";
         resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
         // 
         // editToolStripMenuItem
         // 
         this.editToolStripMenuItem.Name = "editToolStripMenuItem";
         resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
         // 
         // copyToolStripMenuItem
         // 
         this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
         resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
         // 
         // renameToolStripMenuItem
         // 
         this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
         resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
         // 
         // deleteToolStripMenuItem
         // 
         this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
         resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
         // 
         // asTemplateToolStripMenuItem
         // 
         this.asTemplateToolStripMenuItem.Checked = true;
         this.asTemplateToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Indeterminate;
         this.asTemplateToolStripMenuItem.Name = "asTemplateToolStripMenuItem";
         resources.ApplyResources(this.asTemplateToolStripMenuItem, "asTemplateToolStripMenuItem");
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
         // 
         // metaDataToolStripMenuItem
         // 
         this.metaDataToolStripMenuItem.Name = "metaDataToolStripMenuItem";
         resources.ApplyResources(this.metaDataToolStripMenuItem, "metaDataToolStripMenuItem");
         // 
         // referencesToolStripMenuItem
         // 
         this.referencesToolStripMenuItem.Name = "referencesToolStripMenuItem";
         resources.ApplyResources(this.referencesToolStripMenuItem, "referencesToolStripMenuItem");
         // 
         // toolStripSeparator4
         // 
         this.toolStripSeparator4.Name = "toolStripSeparator4";
         resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
         // 
         // addToLibraryToolStripMenuItem
         // 
         this.addToLibraryToolStripMenuItem.Name = "addToLibraryToolStripMenuItem";
         resources.ApplyResources(this.addToLibraryToolStripMenuItem, "addToLibraryToolStripMenuItem");
         // 
         // _ToolTipManager
         // 
         this._ToolTipManager.AutoPopDelay = 10000;
         this._ToolTipManager.ContainingControl = this;
         this._ToolTipManager.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2013;
         this._ToolTipManager.InitialDelay = 1000;
         // 
         // _FilterName
         // 
         resources.ApplyResources(this._FilterName, "_FilterName");
         this._FilterName.Name = "_FilterName";
         appearance3.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString1");
         appearance3.ForeColor = System.Drawing.Color.Gray;
         this._FilterName.NullTextAppearance = appearance3;
         this._FilterName.ValueChanged += new System.EventHandler(this._FilterName_ValueChanged);
         // 
         // _FilterType
         // 
         resources.ApplyResources(this._FilterType, "_FilterType");
         this._FilterType.CheckedListSettings.CheckBoxStyle = Infragistics.Win.CheckStyle.CheckBox;
         this._FilterType.CheckedListSettings.EditorValueSource = Infragistics.Win.EditorWithComboValueSource.CheckedItems;
         this._FilterType.CheckedListSettings.ListSeparator = ", ";
         this._FilterType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
         this._FilterType.MaxDropDownItems = 25;
         this._FilterType.Name = "_FilterType";
         appearance4.FontData.ItalicAsString = resources.GetString("resource.ItalicAsString");
         appearance4.ForeColor = System.Drawing.Color.Gray;
         this._FilterType.NullTextAppearance = appearance4;
         // 
         // _FilterNameClear
         // 
         resources.ApplyResources(this._FilterNameClear, "_FilterNameClear");
         this._FilterNameClear.Name = "_FilterNameClear";
         this._FilterNameClear.ShowFocusRect = false;
         this._FilterNameClear.Click += new System.EventHandler(this._FilterNameClear_Click);
         // 
         // _FilterTypeClear
         // 
         resources.ApplyResources(this._FilterTypeClear, "_FilterTypeClear");
         this._FilterTypeClear.Name = "_FilterTypeClear";
         this._FilterTypeClear.ShowFocusRect = false;
         this._FilterTypeClear.Click += new System.EventHandler(this._FilterTypeClear_Click);
         // 
         // _FilterTemplate
         // 
         resources.ApplyResources(this._FilterTemplate, "_FilterTemplate");
         this._FilterTemplate.Checked = true;
         this._FilterTemplate.CheckState = System.Windows.Forms.CheckState.Checked;
         this._FilterTemplate.Name = "_FilterTemplate";
         this._FilterTemplate.UseVisualStyleBackColor = true;
         this._FilterTemplate.CheckedChanged += new System.EventHandler(this.FilterTemplate_CheckedChanged);
         // 
         // ElementListBar
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
         this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
         this.Controls.Add(this._FilterTemplate);
         this.Controls.Add(this._FilterTypeClear);
         this.Controls.Add(this._FilterNameClear);
         this.Controls.Add(this._FilterType);
         this.Controls.Add(this._FilterName);
         this.Controls.Add(this._ListView);
         this.Name = "ElementListBar";
         resources.ApplyResources(this, "$this");
         ((System.ComponentModel.ISupportInitialize)(this._ListView)).EndInit();
         this.contextMenuStripElements.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this._FilterName)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this._FilterType)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      private Infragistics.Win.UltraWinListView.UltraListView _ListView;
      private Infragistics.Win.UltraWinToolTip.UltraToolTipManager _ToolTipManager;
      private System.Windows.Forms.ContextMenuStrip contextMenuStripElements;
      private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
      private System.Windows.Forms.ToolStripMenuItem referencesToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
      private System.Windows.Forms.ToolStripMenuItem addToLibraryToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem detailToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem thumbnailToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem symbolToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
      private System.Windows.Forms.ToolStripMenuItem groupToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
      private Infragistics.Win.UltraWinEditors.UltraTextEditor _FilterName;
      private Infragistics.Win.UltraWinEditors.UltraComboEditor _FilterType;
      private Infragistics.Win.Misc.UltraButton _FilterNameClear;
      private Infragistics.Win.Misc.UltraButton _FilterTypeClear;
      private System.Windows.Forms.ToolStripMenuItem metaDataToolStripMenuItem;
      private System.Windows.Forms.CheckBox _FilterTemplate;
      private System.Windows.Forms.ToolStripMenuItem asTemplateToolStripMenuItem;
   }
}
