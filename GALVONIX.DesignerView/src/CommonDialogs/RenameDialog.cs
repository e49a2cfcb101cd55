/*
 * Rename variant of SaveAsDialog that swaps in its own header and form resources and caps the new
 * name at 32 characters.
 */
using GALVONIX.Controls.Dialogs;

namespace GALVONIX.DesignerView.CommonDialogs
{
    /// <summary>
    /// Dialog for renaming an object
    /// </summary>
    public class RenameDialog : SaveAsDialog
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RenameDialog()
        {
            this.InitializeComponent();

            // Sets the inherited TextBoxLimit, the same 32-character cap that PictureSaveAsDialog
            // uses.
            this.TextBoxLimit = 32;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameDialog));
            this.box_Box.SuspendLayout();
            this.SuspendLayout();
            //
            // lbl_Header
            //
            resources.ApplyResources(this.lbl_Header, "lbl_Header");
            //
            // RenameDialog
            //
            resources.ApplyResources(this, "$this");
            this.Name = "RenameDialog";
            this.box_Box.ResumeLayout(false);
            this.box_Box.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
   }
}
