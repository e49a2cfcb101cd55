using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win.Misc;
using GALVONIX.DesignerView.Plugin.ToolDrawing;

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
	public partial class DropDownBaseControl : UserControl
    {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
        protected UltraPanel displayPanel;
        protected UltraFlowLayoutManager displayPanelLayoutManager;
        protected ToolButton displayButton1;
        protected ToolButton displayButton2;

    	/// <summary> 
    	/// Clean up any resources being used.
    	/// </summary>
    	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    	protected override void Dispose(Boolean disposing)
		{
			if (disposing && (components != null)) {components.Dispose(); }
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.displayPanel = new Infragistics.Win.Misc.UltraPanel();
            this.displayButton1 = new GALVONIX.DesignerView.Plugin.ToolDrawing.ToolButton();
            this.displayButton2 = new GALVONIX.DesignerView.Plugin.ToolDrawing.ToolButton();
            this.displayPanelLayoutManager = new Infragistics.Win.Misc.UltraFlowLayoutManager(this.components);
            this.displayPanel.ClientArea.SuspendLayout();
            this.displayPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.displayPanelLayoutManager)).BeginInit();
            this.SuspendLayout();
            // 
            // displayPanel
            // 
            this.displayPanel.AutoScroll = true;
            // 
            // displayPanel.ClientArea
            // 
            this.displayPanel.ClientArea.Controls.Add(this.displayButton1);
            this.displayPanel.ClientArea.Controls.Add(this.displayButton2);
            this.displayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.displayPanel.Location = new System.Drawing.Point(0, 0);
            this.displayPanel.Name = "displayPanel";
            this.displayPanel.Size = new System.Drawing.Size(130, 150);
            this.displayPanel.TabIndex = 0;
            // 
            // displayButton1
            // 
            this.displayButton1.BackColor = System.Drawing.SystemColors.Control;
            this.displayButton1.Checked = false;
            this.displayButton1.Location = new System.Drawing.Point(15, 5);
            this.displayButton1.Margin = new System.Windows.Forms.Padding(1);
            this.displayButton1.Name = "displayButton1";
            this.displayButton1.NewBackColor = System.Drawing.SystemColors.Control;
            this.displayButton1.Size = new System.Drawing.Size(100, 30);
            this.displayButton1.TabIndex = 0;
            // 
            // displayButton2
            // 
            this.displayButton2.BackColor = System.Drawing.SystemColors.Control;
            this.displayButton2.Checked = false;
            this.displayButton2.Location = new System.Drawing.Point(15, 40);
            this.displayButton2.Margin = new System.Windows.Forms.Padding(1);
            this.displayButton2.Name = "displayButton2";
            this.displayButton2.NewBackColor = System.Drawing.SystemColors.Control;
            this.displayButton2.Size = new System.Drawing.Size(100, 30);
            this.displayButton2.TabIndex = 1;
            // 
            // displayPanelLayoutManager
            // 
            this.displayPanelLayoutManager.ContainerControl = this.displayPanel.ClientArea;
            // 
            // DropDownBaseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.displayPanel);
            this.Name = "DropDownBaseControl";
            this.Size = new System.Drawing.Size(130, 150);
            this.displayPanel.ClientArea.ResumeLayout(false);
            this.displayPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.displayPanelLayoutManager)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        public DropDownBaseControl()
        {
            InitializeComponent();
            this.displayButton1.NewBackColor =
                this.displayButton2.NewBackColor =
                    this.displayButton2.BackColor =
                        this.displayButton1.BackColor = Color.Transparent;
        }

        protected virtual void AddButtons()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected Size CalculateControlSize()
        {
            Size preferredSize = this.displayPanelLayoutManager.CalculatePreferredSize(this.Size.Width);

            int height = Screen.FromControl(this).Bounds.Height;

            int basicHeight = preferredSize.Height;
            int scrollbarWidth = 0;

            if (height <= basicHeight)
            {
                basicHeight = ((int)(0.75 * height));
                scrollbarWidth = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            }

            int width = preferredSize.Width + scrollbarWidth; // Add the width of the scroll bar to the size.

            return new Size(width, basicHeight);
        } 

    } // class DropDownBaseControl
} // namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
