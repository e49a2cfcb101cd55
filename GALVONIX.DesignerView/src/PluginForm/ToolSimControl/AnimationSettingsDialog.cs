/*
 * Shows a modal dialog that hosts an animation settings grid for one simulation. Open restores the
 * grid's saved layout from an XML file under the frame's settings path, enters the simulation,
 * shows the dialog modally and then disposes it. Any close raises FormClosing, which writes the
 * layout back to the same file and exits the simulation. Because Open disposes the form, calling
 * Open again on the same instance would work on a disposed form.
 */
using System;
using System.Windows.Forms;

using GALVONIX.Controls.Dialogs;
using GALVONIX.DynamicEngine;
using GALVONIX.PictureDesign.UILogicLayer.Controls;
using GALVONIX.DesignerView.Properties;
using GALVONIX.Designer.Common;

namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    using Resources = GALVONIX.DesignerView.Properties.Resources;
    /// <summary>
    /// the dialog to show the AnimationSettingsGrid and configure the animations with it
    /// </summary>
    public class AnimationSettingsDialog : GALVONIXDialogBase
    {
        #region Constants

        /// <summary>
        /// xml file name which stores the uesr defines setting of AnimationSettingsGrid
        /// </summary>
        private const string c_AnimationSettingsGridXMLFile = "AnimationSettingsGrid.xml";

        #endregion

        #region Attributes

        /// <summary>
        /// required component of the dialog
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Reference to AnimationSettingsGrid
        /// </summary>
        protected AnimationSettingsGrid _AnimationSettingsGrid;
        /// <summary>
        /// Its click only closes the form, so saving and leaving the simulation happen in
        /// FormClosing for every way of closing.
        /// </summary>
        private Infragistics.Win.Misc.UltraButton ubClose;

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// standard Constructor
        /// </summary>
        public AnimationSettingsDialog()
        {
            InitializeComponent();

            // Window title and header share one resource string.
            Text = Resources.Control_AnimationSettingsDialog;
            lbl_Header.Text = Resources.Control_AnimationSettingsDialog;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Open the dialog
        /// </summary>
        /// <param name="simultion">simulation to use for the grid</param>
        public void Open(ISimulation simultion)
        {
            // Reads the same file that FormClosing writes, so column and grouping changes carry
            // over between openings.
            _AnimationSettingsGrid.GridView.LoadSettings(Component.Frame.SettingsPath, c_AnimationSettingsGridXMLFile);
            _AnimationSettingsGrid.GridView.ShowUserGroupByBox = false;

            _AnimationSettingsGrid.EnterSimulation(simultion);
            
            // Blocks until the form closes, so FormClosing has already saved and exited the
            // simulation before Dispose runs.
            ShowDialog();
            Dispose();
        }

        #endregion Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it can be null here.
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationSettingsDialog));
            this._AnimationSettingsGrid = new GALVONIX.PictureDesign.UILogicLayer.Controls.AnimationSettingsGrid();
            this.ubClose = new Infragistics.Win.Misc.UltraButton();
            this.box_Box.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_Header
            // 
            resources.ApplyResources(this.lbl_Header, "lbl_Header");
            // 
            // box_Box
            // 
            this.box_Box.Controls.Add(this._AnimationSettingsGrid);
            resources.ApplyResources(this.box_Box, "box_Box");
            this.box_Box.Controls.SetChildIndex(this._AnimationSettingsGrid, 0);
            this.box_Box.Controls.SetChildIndex(this.lbl_Footer, 0);
            // 
            // lbl_Footer
            // 
            this.lbl_Footer.MaximumSize = new System.Drawing.Size(908, 300);
            // 
            // _AnimationSettingsGrid
            // 
            resources.ApplyResources(this._AnimationSettingsGrid, "_AnimationSettingsGrid");
            this._AnimationSettingsGrid.Name = "_AnimationSettingsGrid";
            // 
            // ubClose
            // 
            resources.ApplyResources(this.ubClose, "ubClose");
            this.ubClose.Name = "ubClose";
            this.ubClose.Click += new System.EventHandler(this.ubClose_Click);
            // 
            // AnimationSettingsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ubClose);
            this.Name = "AnimationSettingsDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnimationSettingsDialog_FormClosing);
            this.Controls.SetChildIndex(this.ubClose, 0);
            this.Controls.SetChildIndex(this.box_Box, 0);
            this.Controls.SetChildIndex(this.lbl_Header, 0);
            this.box_Box.ResumeLayout(false);
            this.box_Box.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void AnimationSettingsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            _AnimationSettingsGrid.GridView.SaveSettings(Component.Frame.SettingsPath, c_AnimationSettingsGridXMLFile);
            // Pairs with EnterSimulation in Open.
            _AnimationSettingsGrid.ExitSimulation();
        }

        private void ubClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
