/*
 * Draws the rubber band rectangle dragged out on the assembly panel. ShowBand fixes the start at
 * the panel's current normalized cursor position, and BandRectangle spans from there to wherever
 * the cursor is now. PaintBand draws it and remembers what it drew, so later refreshes can
 * invalidate both the old and the new area on the picture box.
 */
using System.Linq;
using GALVONIX.DesignerControler;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALVONIX.GraphicEngine;
using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerView.AssemblyControls
{
  internal class RubberBand
  {
    private Point _BandStart;
    private bool _BandActive;
    private PictureAssemblyPanel _Current;

    /// <summary>
    /// The last painted rectangle, so a refresh or HideBand also clears where the band was drawn
    /// before.
    /// </summary>
    private Rectangle _LastRubberDraw;

    public RubberBand(PictureAssemblyPanel Panel)
    {
      _BandActive = false;
      _Current = Panel;
    }

    public void ShowBand()
    {
      _BandActive = true;
      _BandStart = _Current.State.NormalCursorPosition;
    }

    public void HideBand()
    {
      _BandActive = false;
      _Current.ExtensionUpdateData(Point.Empty, Size.Empty);
      refreshBandArea(_LastRubberDraw);
    }

    private void refreshBandArea(Rectangle refresh)
    {
        Point[] pts = new Point[] { refresh.Location,
                                  new Point(refresh.Right, refresh.Bottom) };
        // The band is held in drawing coordinates; the two corners go through ScaleReverse to get
        // the control area to invalidate.
        _Current.State.ScaleReverse.TransformPoints(pts);
        refresh.X = pts[0].X;
        refresh.Y = pts[0].Y;
        refresh.Width = pts[1].X - refresh.X;
        refresh.Height = pts[1].Y - refresh.Y;
        // Adds 10 pixels on every side so the stroked outline is included in the repaint.
        refresh.Inflate(10, 10);
        _Current.PictureBox.Invalidate(refresh);
    }

    public void FullBandRefresh()
    {
      if (_BandActive)
      {
        // Unions the old and new band so a moving or shrinking band leaves no trace behind.
        Rectangle refresh = _LastRubberDraw.IsEmpty ? BandRectangle : Rectangle.Union(BandRectangle, _LastRubberDraw);
        refreshBandArea(refresh);
      }
    }

    public void PaintBand(Graphics grfx)
    {

      if (_BandActive)
      {
        Pen clRubberBand = DesignState.Instance.Default.RubberBand.RubberBandPen;
        // RubberBandPen builds a new Pen on each read, so the width is scaled on this copy only.
        clRubberBand.Width *= _Current.State.SX;
        
        // The back pen has the same scaled width and is drawn first, so the rubber band pen lies
        // on top of it.
        Pen clBackBand = new Pen(DesignState.Instance.Default.RubberBand.PenBackColor, clRubberBand.Width);

        Point[] pts = GALVONIX.GraphicEngine.GraphicOperation.GetBorderPoints(BandRectangle);
        grfx.DrawPolygon(clBackBand, pts);
        grfx.DrawPolygon(clRubberBand, pts);
        _LastRubberDraw = BandRectangle;
        _Current.ExtensionUpdateData(_LastRubberDraw.Location, _LastRubberDraw.Size);
      }
    }

    public Rectangle BandRectangle
    {
      get
      {
        if (_BandActive)
        {
          int dx = (_Current.State.NormalCursorPosition.X - _BandStart.X);
          int dy = (_Current.State.NormalCursorPosition.Y - _BandStart.Y);
          // A click with no drag gives an empty rectangle.
          if (dx == 0 && dy == 0)
            return Rectangle.Empty;

          int x = _BandStart.X, y = _BandStart.Y;
          // Normalizes a drag up or to the left: from start (50,40) to cursor (30,60), dx −20
          // moves x to 30 with width 20, giving (30,40,20,20).
          if (dx < 0)
          {
            x = x + dx;
            dx = -dx;
          }
          if (dy < 0)
          {
            y = y + dy;
            dy = -dy;
          }
          return new Rectangle(x, y, dx, dy);
        }
        return Rectangle.Empty;
      }
    }
  }
}
