namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    partial class FourRadioButtonGroup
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.thirdRadio = new System.Windows.Forms.RadioButton();
            this.firstRadio = new System.Windows.Forms.RadioButton();
            this.secondRadio = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.fourthRadio = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            this.thirdRadio.Appearance = System.Windows.Forms.Appearance.Button;
            this.thirdRadio.AutoEllipsis = true;
            this.thirdRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.thirdRadio.Location = new System.Drawing.Point(75, 1);
            this.thirdRadio.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.thirdRadio.Name = "thirdRadio";
            this.thirdRadio.Size = new System.Drawing.Size(30, 23);
            this.thirdRadio.TabIndex = 2;
            this.thirdRadio.TabStop = true;
            this.thirdRadio.UseVisualStyleBackColor = true;
            this.thirdRadio.CheckedChanged += new System.EventHandler(this.thirdBtn_CheckedValueChanged);
            this.firstRadio.Appearance = System.Windows.Forms.Appearance.Button;
            this.firstRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.firstRadio.Location = new System.Drawing.Point(3, 1);
            this.firstRadio.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.firstRadio.Name = "firstRadio";
            this.firstRadio.Size = new System.Drawing.Size(30, 23);
            this.firstRadio.TabIndex = 0;
            this.firstRadio.TabStop = true;
            this.firstRadio.UseVisualStyleBackColor = true;
            this.firstRadio.CheckedChanged += new System.EventHandler(this.firstBtn_CheckedValueChanged);
            this.secondRadio.Appearance = System.Windows.Forms.Appearance.Button;
            this.secondRadio.AutoEllipsis = true;
            this.secondRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.secondRadio.Location = new System.Drawing.Point(39, 1);
            this.secondRadio.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.secondRadio.Name = "secondRadio";
            this.secondRadio.Size = new System.Drawing.Size(30, 23);
            this.secondRadio.TabIndex = 1;
            this.secondRadio.TabStop = true;
            this.secondRadio.UseVisualStyleBackColor = true;
            this.secondRadio.CheckedChanged += new System.EventHandler(this.secondBtn_CheckedValueChanged);
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.Controls.Add(this.fourthRadio, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.firstRadio, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.secondRadio, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.thirdRadio, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(145, 25);
            this.tableLayoutPanel1.TabIndex = 3;
            this.fourthRadio.Appearance = System.Windows.Forms.Appearance.Button;
            this.fourthRadio.AutoEllipsis = true;
            this.fourthRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fourthRadio.Location = new System.Drawing.Point(111, 1);
            this.fourthRadio.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.fourthRadio.Name = "fourthRadio";
            this.fourthRadio.Size = new System.Drawing.Size(31, 23);
            this.fourthRadio.TabIndex = 3;
            this.fourthRadio.TabStop = true;
            this.fourthRadio.UseVisualStyleBackColor = true;
            this.fourthRadio.CheckedChanged += new System.EventHandler(this.fourthRadio_CheckedChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(100, 16);
            this.Name = "FourRadioButtonGroup";
            this.Size = new System.Drawing.Size(145, 25);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RadioButton thirdRadio;
        private System.Windows.Forms.RadioButton firstRadio;
        private System.Windows.Forms.RadioButton secondRadio;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton fourthRadio;
    }
}
