/*
 * Variant of SelectionState that attaches no event handlers of its own and ignores item drops and
 * draw-mode requests. When gotoSelected is called, it switches to the PreviewSelected state rather
 * than the normal selected state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
    using Picture = GALVONIX.DesignerModel.Picture;
    internal class SelectionPreviewState : SelectionState
    {
        internal SelectionPreviewState(PictureAssemblyPanel Panel) : base(Panel)
        {
        }

        /// <summary>
        /// An empty list selects every picture item, one item goes through AddSelectedItem, and
        /// more go through AddSelectedRange. Each of these redraws the band and notifies the panel.
        /// </summary>
        protected override void gotoSelected(PictureItem[] List)
        {
            SelectedState state = NewState(AssemblyStates.PreviewSelected) as SelectedPreviewState;
            if (List.Length == 0)
                state.SelectAll();
            else if (List.Length == 1)
                state.AddSelectedItem(List[0]);
            else
                state.AddSelectedRange(List);
        }
        protected override void EnableStateHandler()
        {
        }
        protected override void DisableStateHandler()
        {
        }

        #region Drop/Clipboard Handling

        public override void HandleItemDrop(Point Location, PictureItem Item)
        {
        }
        public override void EnableDrawMode(Picture Drawing, PictureItem Selected)
        {
        }
        #endregion
        #region Properties

        public override string Info => "PreviewSelectionStr";

        public override Image Icon => DesignerView.PluginForm.OutputAttributeDialog.DrawingIcons.Instance.Selection;

        public override PictureAssemblyState.AssemblyStates StateType => PictureAssemblyState.AssemblyStates.PreviewSelection;

        #endregion
    }
}
