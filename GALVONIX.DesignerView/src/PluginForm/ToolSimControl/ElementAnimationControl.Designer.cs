namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    partial class ElementAnimationControl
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
            this._AnimationGroupGrid = new GALVONIX.PictureDesign.UILogicLayer.Controls.AnimationGroupGrid();
            this.SuspendLayout();
            this._AnimationGroupGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AnimationGroupGrid.Location = new System.Drawing.Point(0, 0);
            this._AnimationGroupGrid.Name = "_AnimationGroupGrid";
            this._AnimationGroupGrid.Size = new System.Drawing.Size(157, 465);
            this._AnimationGroupGrid.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._AnimationGroupGrid);
            this.Name = "ElementAnimationControl";
            this.Size = new System.Drawing.Size(157, 465);
            this.ParentChanged += new System.EventHandler(this.ElementAnimationControl_ParentChanged);
            this.ResumeLayout(false);
        }

        protected GALVONIX.PictureDesign.UILogicLayer.Controls.AnimationGroupGrid _AnimationGroupGrid;
    }
}
