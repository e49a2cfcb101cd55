/*
 * Keeps the panel in a context-menu state while the picture box menu is open: the menu captures
 * the mouse and the cursor becomes an arrow. When the menu closes, capture is released, the cross
 * cursor comes back and the panel returns to the state it had before.
 */
using System.Drawing;
using System.Windows.Forms;

using GALVONIX.Resources;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    class ContextMenuState : PictureAssemblyState
    {
        internal ContextMenuState(PictureAssemblyPanel Panel)
            : base(Panel)
        {
            _Current.PictureBox.ContextMenuStrip.Capture = true;
            _Current.DefaultCursor = Cursors.Arrow;
            // The constructor subscribes here itself, so the Closing handler is live as soon as
            // the state exists.
            EnableStateHandler();
        }

        protected override void EnableStateHandler()
        {
            _Current.PictureBox.ContextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
        }

        protected override void DisableStateHandler()
        {
            // Removing a new delegate for the same method detaches the handler added in
            // EnableStateHandler.
            _Current.PictureBox.ContextMenuStrip.Closing -= new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
        }

        void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            _Current.PictureBox.ContextMenuStrip.Capture = false;
            _Current.DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
            // Cursor and capture are reset before leaving, so the previous state starts with the
            // cross cursor.
            PreviousState();
        }

        public override string Info
        {
            get { return "ContextStr"; }
        }

        #region Icon
        public override System.Drawing.Image Icon
        {
            get { return PluginForm.OutputAttributeDialog.DrawingIcons.Instance.Context; }
        }
        #endregion Icon

        public override PictureAssemblyState.AssemblyStates StateType
        {
            get { return PictureAssemblyState.AssemblyStates.Context; }
        }
    }
}
