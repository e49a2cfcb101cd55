namespace GALVONIX.DesignerView.CommonDialogs
{
    partial class SymbolSaveAsAndInsertDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolSaveAsAndInsertDialog));
            this.textBoxNewName = new System.Windows.Forms.TextBox();
            this.textBoxOldName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSaveOnly = new System.Windows.Forms.Button();
            this.chkUseAsTemplate = new System.Windows.Forms.CheckBox();
            this.box_Box.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_Header
            // 
            resources.ApplyResources(this.lbl_Header, "lbl_Header");
            // 
            // box_Box
            // 
            resources.ApplyResources(this.box_Box, "box_Box");
            this.box_Box.Controls.Add(this.label2);
            this.box_Box.Controls.Add(this.textBoxOldName);
            this.box_Box.Controls.Add(this.buttonCancel);
            this.box_Box.Controls.Add(this.textBoxNewName);
            this.box_Box.Controls.Add(this.label1);
            this.box_Box.Controls.Add(this.buttonOK);
            this.box_Box.Controls.Add(this.buttonSaveOnly);
            this.box_Box.Controls.SetChildIndex(this.buttonSaveOnly, 0);
            this.box_Box.Controls.SetChildIndex(this.buttonOK, 0);
            this.box_Box.Controls.SetChildIndex(this.label1, 0);
            this.box_Box.Controls.SetChildIndex(this.textBoxNewName, 0);
            this.box_Box.Controls.SetChildIndex(this.buttonCancel, 0);
            this.box_Box.Controls.SetChildIndex(this.textBoxOldName, 0);
            this.box_Box.Controls.SetChildIndex(this.label2, 0);
            this.box_Box.Controls.SetChildIndex(this.lbl_Footer, 0);
            // 
            // lbl_Footer
            // 
            resources.ApplyResources(this.lbl_Footer, "lbl_Footer");
            // 
            // textBoxNewName
            // 
            resources.ApplyResources(this.textBoxNewName, "textBoxNewName");
            this.textBoxNewName.Name = "textBoxNewName";
            this.textBoxNewName.TextChanged += new System.EventHandler(this.textBoxNewName_TextChanged);
            // 
            // textBoxOldName
            // 
            resources.ApplyResources(this.textBoxOldName, "textBoxOldName");
            this.textBoxOldName.Name = "textBoxOldName";
            this.textBoxOldName.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSaveOnly
            // 
            resources.ApplyResources(this.buttonSaveOnly, "buttonSaveOnly");
            this.buttonSaveOnly.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSaveOnly.Name = "buttonSaveOnly";
            this.buttonSaveOnly.UseVisualStyleBackColor = true;
            this.buttonSaveOnly.Click += new System.EventHandler(this.buttonSaveOnly_Click);
            // 
            // chkUseAsTemplate
            // 
            resources.ApplyResources(this.chkUseAsTemplate, "chkUseAsTemplate");
            this.chkUseAsTemplate.Name = "chkUseAsTemplate";
            this.chkUseAsTemplate.UseVisualStyleBackColor = true;
            // 
            // SymbolSaveAsAndInsertDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.chkUseAsTemplate);
            this.Name = "SymbolSaveAsAndInsertDialog";
            this.Controls.SetChildIndex(this.lbl_Header, 0);
            this.Controls.SetChildIndex(this.box_Box, 0);
            this.Controls.SetChildIndex(this.chkUseAsTemplate, 0);
            this.box_Box.ResumeLayout(false);
            this.box_Box.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxNewName;
        private System.Windows.Forms.TextBox textBoxOldName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSaveOnly;
        private System.Windows.Forms.CheckBox chkUseAsTemplate;
    }
}
