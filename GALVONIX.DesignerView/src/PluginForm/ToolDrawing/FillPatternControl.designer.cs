using System;
using System.ComponentModel;
using System.Drawing;
using GALVONIX.GraphicEngine;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
    partial class FillPatternControl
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
            this.displayPanel.ClientArea.SuspendLayout();
            this.displayPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.displayPanelLayoutManager)).BeginInit();
            this.SuspendLayout();
            // 
            // displayPanel
            // 
            this.displayPanel.Size = new System.Drawing.Size(130, 205);
            // 
            // FillPatternControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FillPatternControl";
            this.Size = new System.Drawing.Size(130, 205);
            this.displayPanel.ClientArea.ResumeLayout(false);
            this.displayPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.displayPanelLayoutManager)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    } // class FillPatternControl
} // namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
