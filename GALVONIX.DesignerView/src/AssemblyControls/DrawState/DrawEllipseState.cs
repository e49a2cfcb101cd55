/*
 * Draws an ellipse by reusing the rectangle drag of DrawRectangleState and only changing the shape
 * built from the dragged rectangle.
 */
using System.Windows.Forms;
using System.Drawing;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using ADD = GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureInterfaces;
using GALVONIX.Resources;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    /// <summary>
    /// Creates and Edits Ellipse items
    /// </summary>
    internal class DrawEllipseState : DrawRectangleState
    {
        internal DrawEllipseState(PictureAssemblyPanel Panel)
            :
            this(Panel, Res.SmallCursor(Res.Cursors.CrossElipse))
        {
        }
        /// <summary>
        /// Lets subclasses such as the arc state pass their own cursor.
        /// </summary>
        internal DrawEllipseState(PictureAssemblyPanel Panel, Cursor cursor)
            :
            base(Panel, cursor)
        {
        }

        protected override void createVisuSymbol()
        {
            // Starts from the shared default pen, brush, origin and base size of the rectangle
            // state.
            _Item = new EllipseItem(DrawRectangleState.Pen(), Brush(), DrawRectangleState._Origin, DrawRectangleState._BaseSize);
        }

        protected override void UpdateItem(Rectangle Current)
        {
            // Rebuilt on every update with the current pen and brush, so the ellipse always fits
            // the dragged rectangle.
            _Item = new EllipseItem(_Item.Pen, _Item.Brush, Current.Location, Current.Size);
        }

        /// <summary>
        /// Info property
        /// </summary>
        public override string Info{ get { return "Draw_EllipseStr"; } }
        /// <summary>
        /// Icon property
        /// </summary>
        public override Image Icon{get { return DrawingIcons.Instance.Ellipse; } }
        /// <summary>
        /// StateType property
        /// </summary>
        public override AssemblyStates StateType{get { return AssemblyStates.DrawEllipse; } }
    }
}
