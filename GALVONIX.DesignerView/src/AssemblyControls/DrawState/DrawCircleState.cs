/*
 * Drawing state for circles: it inherits the ellipse drawing and replaces only the item update, so
 * the dragged rectangle becomes a square, plus its own cursor, info text, icon and state type.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler;
using GALVONIX.Resources;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
  internal class DrawCircleState : DrawEllipseState
  {
    #region constructor
    internal DrawCircleState(PictureAssemblyPanel Panel)
      : base(Panel, Res.SmallCursor(Res.Cursors.CrossElipse))
    {
    }
    #endregion

    protected override void UpdateItem(Rectangle Current)
    {
      int n = Math.Min(Current.Width, Current.Height);
      // A new EllipseItem is built on every update, reusing the current pen and brush; a 30×50
      // drag at (10,10) yields a 30×30 circle at (10,10).
      _Item = new EllipseItem(_Item.Pen, _Item.Brush, Current.Location, new Size(n, n));
    }

    public override string Info
    {
      get 
      {
        return "Draw_CircleStr";
      }
    }

    public override Image Icon
    {
      get 
      {
        return DrawingIcons.Instance.Circle;
      }
    }

    public override PictureAssemblyState.AssemblyStates StateType
    {
      get
      {
        return PictureAssemblyState.AssemblyStates.DrawCircle;
      }
    }
  }
}
