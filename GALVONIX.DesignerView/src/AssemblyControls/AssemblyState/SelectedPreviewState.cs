/*
 * Keeps a selection and its band visible without mouse interaction, reusing SelectedState's
 * selection logic but attaching only a paint handler.
 */
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    internal class SelectedPreviewState : SelectedState
    {
        internal SelectedPreviewState(PictureAssemblyPanel Panel) : base(Panel)
        {
        }

        #region Handling
        /// <summary>
        /// SelectedState's constructor calls this virtual method, so this override is what runs and
        /// no mouse handlers are attached; the selection changes only through calls such as
        /// AddSelectedItem.
        /// </summary>
        protected override void EnableStateHandler()
        {
            _Current.PictureBox.Paint += new System.Windows.Forms.PaintEventHandler(PictureBox_Paint);
        }
        protected override void DisableStateHandler()
        {
            _Current.PictureBox.Paint -= new System.Windows.Forms.PaintEventHandler(PictureBox_Paint);
        }
        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            _SelectionBand.PaintBand(e.Graphics);
        }
        #endregion
        #region Properties

        public override string Info => "PreviewSelectedStr";

        public override Image Icon => DesignerView.PluginForm.OutputAttributeDialog.DrawingIcons.Instance.Selected;

        public override PictureAssemblyState.AssemblyStates StateType => PictureAssemblyState.AssemblyStates.PreviewSelected;

        #endregion
    }
}
