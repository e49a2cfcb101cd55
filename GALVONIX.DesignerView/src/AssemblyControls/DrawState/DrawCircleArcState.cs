/*
 * Drawing state for circular arcs: it reuses the ellipse-arc drawing but forces the dragged
 * rectangle to a square before the base class builds the item, and supplies its own cursor, info
 * text, icon and state type.
 */
using System;
using System.Linq;
using System.Drawing;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using GALVONIX.GraphicEngine;
using GALVONIX.Resources;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
  internal class DrawCircleArcState : DrawEllipseArcState
  {
    #region constructor
    internal DrawCircleArcState(PictureAssemblyPanel Panel)
      : base(Panel, Res.SmallCursor(Res.Cursors.CrossCircleArc))
    {
    }
    #endregion

    /// <summary>
    /// Squares the drag rectangle at its top-left corner, keeping the shorter side: a 40×25 drag
    /// becomes 25×25 at the same location before the base class builds the arc.
    /// </summary>
    protected override void UpdateItem(Rectangle Current)
    {
      Rectangle rect = Current;
      int n = Math.Min(Current.Width, Current.Height);
      rect.Size = new Size(n, n);
      base.UpdateItem(rect);
    }

    public override string Info
    {
      get 
      {
        return "Draw_Circle_ArcStr"; 
      }
    }

    public override Image Icon
    {
      get 
      {
        return PluginForm.OutputAttributeDialog.DrawingIcons.Instance.CircleArc;
      }
    }

    public override PictureAssemblyState.AssemblyStates StateType
    {
      get
      {
        return PictureAssemblyState.AssemblyStates.DrawCircleArc;
      }
    }
  }
}
