/*
 * Shows a list of items with check boxes and detail columns, and reports which ones the user left
 * selected. Set Header before adding items, because each row fills its sub-items from the current
 * columns. Items added with AddItem start checked, or indeterminate when read-only. After any
 * check change, if UpdateList is set, the whole list is rebuilt from the delegate's result, and
 * rows keep their checked state when their Tag matches. Checked returns the rows that are checked
 * or indeterminate.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinListView;
using System.Windows.Forms;

namespace GALVONIX.DesignerView.CommonDialogs
{
    public class DeleteItemDialog : Form
    {
        /// <summary>
        /// Called with this dialog, it returns the complete new set of items to show, not only the
        /// ones that changed.
        /// </summary>
        public delegate DeleteViewItem[] CreateNewItemList(DeleteItemDialog Dialog);
        public CreateNewItemList UpdateList;

        private System.ComponentModel.IContainer components;
        private UltraListView ultraListViewItems;
        private Button buttonOK;
        private Button buttonCancel;

        public DeleteItemDialog()
        {
            InitializeComponent();
            ultraListViewItems.ItemCheckStateChanged += new ItemCheckStateChangedEventHandler(ultraListViewItems_ItemCheckStateChanged);
        }

        private void ultraListViewItems_ItemCheckStateChanged(object sender, ItemCheckStateChangedEventArgs e)
        {
            if (UpdateList != null)
            {
                // The new items are fetched and the checked Tags collected before the view is
                // cleared, because clearing loses the old check states.
                DeleteViewItem[] items = UpdateList.Invoke(this);

                // Tags are matched with List.Contains, which uses Equals, so two items with equal
                // Tags get the same checked state.
                List<object> tag_list = new List<object>();
                foreach (UltraListViewItem item in ultraListViewItems.Items)
                    if (item.CheckState == CheckState.Checked)
                        tag_list.Add(((DeleteViewItem)(item.Tag)).Tag);

                ultraListViewItems.Items.Clear();

                foreach (DeleteViewItem item in items)
                {
                    CheckState State = CheckState.Unchecked;
                    // Checked comes before ReadOnly. For example, a read-only row that ends up
                    // Unchecked is not in tag_list, so the rebuild sets it back to Indeterminate.
                    if (tag_list.Contains(item.Tag))
                        State = CheckState.Checked;
                    else if (item.ReadOnly == true)
                        State = CheckState.Indeterminate;
                    AddItemToView(item, State);
                }
            }   
        }

        private DeleteViewColumn[] _Columns;
        public DeleteViewColumn[] Header
        {
            get { return _Columns; }
            set
            {
                if (value.Length == 0)
                    throw new ArgumentOutOfRangeException("Header", "Header must have at least on column");

                // This compares references, so assigning the same array instance again does
                // nothing, even if its contents were changed.
                if (_Columns != value )
                {
                    _Columns = value;

                    // Existing rows are cleared because their sub-items are keyed to the old
                    // columns.
                    ultraListViewItems.Items.Clear();

                    ultraListViewItems.SubItemColumns.Clear();
                    // Column 0 is the main column and holds each item's Text. Columns 1 and up
                    // become sub-item columns, named by their Text.
                    ultraListViewItems.MainColumn.Text = _Columns[0].Text;
                    ultraListViewItems.MainColumn.Width = _Columns[0].Width;

                    // Add Sub Columns.
                    for (int i = 1; i < _Columns.Length; i++)
                    {
                        UltraListViewSubItemColumn Column = ultraListViewItems.SubItemColumns.Add(_Columns[i].Text);
                        Column.DataType = _Columns[i].DataType;
                    }
                }
            }
        }

        public void AddItem(DeleteViewItem Item)
        {
            if (Item.Text == null)
                throw new ArgumentOutOfRangeException("Item", "Item must have at least on text");

            AddItemToView(Item, (Item.ReadOnly == true ? CheckState.Indeterminate : CheckState.Checked));
        }

        private void AddItemToView(DeleteViewItem Item, CheckState State)
        {

            UltraListViewItem ListViewItem = new UltraListViewItem();
            ListViewItem.Value = Item.Text;
            ListViewItem.Appearance.Image = Item.Icon;
            ListViewItem.Tag = Item;
            ListViewItem.CheckState = State;

            ultraListViewItems.Items.Add(ListViewItem);

            // Values[i-1] fills column i, and the count is capped by both lengths. With 3 columns
            // and 5 values, only the first two values are shown. With 1 value, only column 1 is
            // filled. Sub-items are looked up by column Text, so each column needs a distinct
            // Text.
            for (int i = 1; i < Math.Min(Item.Values.Length + 1, _Columns.Length); i++)
                ListViewItem.SubItems[_Columns[i].Text].Value = Item.Values[i - 1];
        }

        public DeleteViewItem[] Checked
        {
            get
            {
                List<DeleteViewItem> Items = new List<DeleteViewItem>();
                foreach (UltraListViewItem item in ultraListViewItems.Items)
                switch (item.CheckState)
                {
                    case CheckState.Checked:
                    // Indeterminate is how read-only rows are shown, so those rows are returned
                    // together with the checked ones.
                    case CheckState.Indeterminate:
                        Items.Add(item.Tag as DeleteViewItem);
                        break;
                }
                return Items.ToArray();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteItemDialog));
            this.ultraListViewItems = new Infragistics.Win.UltraWinListView.UltraListView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewItems)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraListViewItems
            // 
            this.ultraListViewItems.AccessibleDescription = null;
            this.ultraListViewItems.AccessibleName = null;
            resources.ApplyResources(this.ultraListViewItems, "ultraListViewItems");
            this.ultraListViewItems.BackgroundImage = null;
            this.ultraListViewItems.Font = null;
            this.ultraListViewItems.Name = "ultraListViewItems";
            this.ultraListViewItems.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.Details;
            this.ultraListViewItems.ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = null;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // DeleteItemDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.ultraListViewItems);
            this.Font = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteItemDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewItems)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
