namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    partial class TrackBarWithText
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.numVarSlider = new Infragistics.Win.UltraWinEditors.UltraTrackBar();
            this.percentEditBox = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            ((System.ComponentModel.ISupportInitialize)(this.numVarSlider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.percentEditBox)).BeginInit();
            this.SuspendLayout();
            // 
            // numVarSlider
            // 
            this.numVarSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numVarSlider.AutoSize = false;
            this.numVarSlider.ButtonSettings.ShowIncrementButtons = Infragistics.Win.DefaultableBoolean.True;
            this.numVarSlider.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button;
            this.numVarSlider.Location = new System.Drawing.Point(-6, 3);
            this.numVarSlider.MaxValue = 100;
            this.numVarSlider.Name = "numVarSlider";
            this.numVarSlider.Size = new System.Drawing.Size(165, 23);
            this.numVarSlider.TabIndex = 5;
            this.numVarSlider.TickmarkSettingsMinor.Visible = Infragistics.Win.DefaultableBoolean.False;
            this.numVarSlider.ValueChanged += new System.EventHandler(this.numVarSlider_ValueChanged);
            // 
            // percentEditBox
            // 
            this.percentEditBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.percentEditBox.FormatString = "0 \'%\'";
            this.percentEditBox.Location = new System.Drawing.Point(105, 31);
            this.percentEditBox.MaskInput = "nnn %";
            this.percentEditBox.MaxValue = 100;
            this.percentEditBox.MinValue = 0;
            this.percentEditBox.Name = "percentEditBox";
            this.percentEditBox.PromptChar = ' ';
            this.percentEditBox.Size = new System.Drawing.Size(45, 21);
            this.percentEditBox.TabIndex = 8;
            this.percentEditBox.ValueChanged += new System.EventHandler(this.percentEditBox_ValueChanged);
            // 
            // TrackBarWithText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.percentEditBox);
            this.Controls.Add(this.numVarSlider);
            this.MinimumSize = new System.Drawing.Size(100, 50);
            this.Name = "TrackBarWithText";
            this.Size = new System.Drawing.Size(150, 55);
            ((System.ComponentModel.ISupportInitialize)(this.numVarSlider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.percentEditBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTrackBar numVarSlider;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor percentEditBox;
    }
}
