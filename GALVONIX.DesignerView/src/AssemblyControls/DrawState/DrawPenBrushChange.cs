/*
 * Copies pen and brush settings from a selection into the drawing defaults, and applies a changed
 * default back to every item in the selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using ADD = GALVONIX.DesignerControler;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    /// <summary>
    /// Pen and Brush Attribute Changes while drawing
    /// </summary>
    internal class DrawPenBrushChange : DrawAttributeChange
    {
        protected override void SetFromSelection()
        {
            // Reads only the first graphic of the first item in the range; pen width and dash
            // style are taken, but not the pen colour.
            SolidPenAttribute Pen = _Range[0].Graphic[0].Pen;
            if (Pen != null)
            {
                DesignState.Instance.Default.Drawing.PenWidth = Pen.Width;
                DesignState.Instance.Default.Drawing.DashStyle = Pen.Style;
            }
            BrushAttribute Brush = _Range[0].Graphic[0].Brush;
            if (Brush != null)
            {
                ADD.DesignState.Instance.Default.Drawing.BrushData = new BrushInfo(Brush);
            }
            // Fill style is copied from the same item even when it has no brush.
            ADD.DesignState.Instance.Default.Drawing.FillArt = _Range[0].Graphic.GetFillStyle();
        }

        protected override void PropertyChanged(PropertyChangedEventArgs e)
        {
            // Each property name maps to one manager call that applies the matching default to the
            // whole range, and names not listed are ignored; a FillStyle notification applies the
            // FillArt value.
            if (e.PropertyName == "PenWidth")
            {
                ADD.PictureItemManager.Instance.SetPenWidth(_Range, ADD.DesignState.Instance.Default.Drawing.PenWidth);
            }
            else if (e.PropertyName == "DashStyle")
            {
                ADD.PictureItemManager.Instance.SetPenStyle(_Range, ADD.DesignState.Instance.Default.Drawing.DashStyle);
            }
            else if (e.PropertyName == "BrushData")
            {
                ADD.PictureItemManager.Instance.SetBrush(_Range, ADD.DesignState.Instance.Default.Drawing.BrushData);
            }
            else if (e.PropertyName == "FillStyle")
            {
                ADD.PictureItemManager.Instance.SetFillArt(_Range, ADD.DesignState.Instance.Default.Drawing.FillArt);
            }
            else if (e.PropertyName == "StartCap")
            {
                ADD.PictureItemManager.Instance.SetStartCap(_Range, ADD.DesignState.Instance.Default.Drawing.StartCap);
            }
            else if (e.PropertyName == "EndCap")
            {
                ADD.PictureItemManager.Instance.SetEndCap(_Range, ADD.DesignState.Instance.Default.Drawing.EndCap);
            }
        }

    }
}
