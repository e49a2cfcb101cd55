using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin.ToolDrawing;

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
    partial class EndCapControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EndCapControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "EndCapControl";
            this.Size = new System.Drawing.Size(130, 150);
            this.ResumeLayout(false);

        }
        #endregion
    } // class EndCapControl
} // namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
