/*
 * Draws the selection frame around the selected items with eight handles, on the corners and edge
 * midpoints, that the user can grab; SelectionRotateBand adds a ninth rotation handle above the
 * top edge. SetBandRectangle reads the band, item border and per-item rectangles from the panel
 * state. It stretches a band that lies wholly outside the visible picture, pads it by the
 * configured spacing and activates it. PaintBand then draws the frame, the per-item frames when
 * several items are selected, and the handles, whose centers are set during painting and then
 * hit-tested by TrackPoint. The refresh methods invalidate the union of the last drawn and current
 * area, inflated by the handle size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerView.AssemblyControls
{
  #region SelecionBand base trackpoints
  internal abstract class SelectionBand
  {
    #region members

    /// <summary>
    /// The frame around the whole selection in drawing coordinates, after any outside stretch and
    /// the spacing.
    /// </summary>
    protected Rectangle _BandRectangle;

    /// <summary>
    /// Used to test whether the selection touches the picture edges when placing handles, and
    /// reported through ExtensionUpdateData.
    /// </summary>
    protected Rectangle _ItemBorder;

    /// <summary>
    /// One rectangle per selected item; the last one is painted with FirstSingleBandPen.
    /// </summary>
    protected List<Rectangle> _ItemsBand;
    protected List<Rectangle> _ItemsBorder;
    
    protected bool _BandActive;
    protected PictureAssemblyPanel _Current;

    private const int TrackPointCount = 8;

    /// <summary>
    /// Handle indices run clockwise from the top-left corner.
    /// </summary>
    public const int LeftTop = 0;
    public const int MiddelTop = 1;
    public const int RightTop = 2;
    public const int MiddleRight = 3;
    public const int BottomRight = 4;
    public const int MiddleBottom = 5;
    public const int LeftBottom = 6;
    public const int MiddleLeft = 7;

    /// <summary>
    /// Fixed at eight entries; SelectionRotateBand replaces the array with a longer one.
    /// </summary>
    protected MouseTrackPoint[] _TrackPoints = new MouseTrackPoint[8];
    
    private Rectangle _LastBandDraw;

    public SelectionBand(PictureAssemblyPanel Panel)
    {
      _BandActive = false;
      _Current = Panel;
      _BandRectangle = Rectangle.Empty;
      _ItemBorder = Rectangle.Empty;

      for (int i = 0; i < TrackPointCount; i++)
        _TrackPoints[i] = new MouseTrackPoint(new Point(0, 0), MouseTrackPoint.Movement.All);
      _TrackPoints[LeftTop].TrackMovement = MouseTrackPoint.Movement.All;
      _TrackPoints[LeftTop].Enabled = true;
      _TrackPoints[MiddelTop].TrackMovement = MouseTrackPoint.Movement.UpDown;
      _TrackPoints[MiddelTop].Enabled = true;
      _TrackPoints[RightTop].TrackMovement = MouseTrackPoint.Movement.LeftRight;
      _TrackPoints[RightTop].Enabled = true;
      _TrackPoints[MiddleRight].TrackMovement = MouseTrackPoint.Movement.LeftRight;
      _TrackPoints[MiddleRight].Enabled = true;
      _TrackPoints[BottomRight].TrackMovement = MouseTrackPoint.Movement.RightBottomProp;
      _TrackPoints[BottomRight].Enabled = true;
      _TrackPoints[MiddleBottom].TrackMovement = MouseTrackPoint.Movement.UpDown;
      _TrackPoints[MiddleBottom].Enabled = true;
      _TrackPoints[LeftBottom].TrackMovement = MouseTrackPoint.Movement.UpDown;
      _TrackPoints[LeftBottom].Enabled = true;
      _TrackPoints[MiddleLeft].TrackMovement = MouseTrackPoint.Movement.LeftRight;
      _TrackPoints[MiddleLeft].Enabled = true;
    }

    /// <summary>
    /// Indexes the current array, so index 8 exists only in SelectionRotateBand.
    /// </summary>
    public MouseTrackPoint this[int Index]
    {
      get
      {
        return _TrackPoints[Index];
      }
      set
      {
        _TrackPoints[Index] = value;
      }
    }

    public int MouseTrackPointCount
    {
      get
      {
        return _TrackPoints.Length;
      }
    }

    #endregion

    #region bandoperations

    public void ShowBand()
    {
      _BandActive = true;
    }

    /// <summary>
    /// The last drawn frame is inflated by the handle size, because handles are painted outside the
    /// frame.
    /// </summary>
    public void HideBand()
    {
      _BandActive = false;
      _Current.ExtensionUpdateData(Point.Empty, Size.Empty);
      Rectangle refresh = _LastBandDraw;
      int offset = MouseTrackPoint.Size;
      refresh.Inflate(offset, offset);
      refreshBandArea(refresh);
    }

    protected virtual void refreshBandArea(Rectangle refresh)
    {
        Point[] pts = new Point[]{refresh.Location, new Point(refresh.Right, refresh.Bottom)};
        _Current.State.ScaleReverse.TransformPoints(pts);
        refresh.X = pts[0].X;
        refresh.Y = pts[0].Y;
        refresh.Width = pts[1].X - refresh.X;
        refresh.Height = pts[1].Y - refresh.Y;
        refresh.Inflate(10, 10);
        _Current.PictureBox.Invalidate(refresh);
    }

    /// <summary>
    /// Both the current and the last frame are inflated by the handle size and unioned, so the
    /// handles at the old position are erased too.
    /// </summary>
    public void FullBandRefresh()
    {
      if (_BandActive)
      {
        int offset = MouseTrackPoint.Size;
        Rectangle refresh = BandRectangle;
        refresh.Inflate(offset, offset);
        if(!_LastBandDraw.IsEmpty)
        {
          Rectangle last = _LastBandDraw;
          last.Inflate(offset, offset);
          refresh = Rectangle.Union(refresh, last);
        }
        refreshBandArea(refresh);
      }
    }

    public virtual void PaintBand(Graphics grfx)
    {
      if (_BandActive)
      {
        Pen clRubberBand = DesignState.Instance.Default.RubberBand.RubberBandPen;
        // The default pens are new on each read, so these widths are scaled on copies, as in
        // RubberBand.
        clRubberBand.Width *= _Current.State.SX;
        Pen clBackBand = new Pen(DesignState.Instance.Default.RubberBand.PenBackColor, clRubberBand.Width);

        Pen clSingleRubberBand = DesignState.Instance.Default.RubberBand.SingleBandPen;
        Pen clFirstSingleBand = DesignState.Instance.Default.RubberBand.FirstSingleBandPen;
        clFirstSingleBand.Width *= _Current.State.SX;
        clSingleRubberBand.Width *= _Current.State.SX;

        // draw master selected item
        Point[] pts = GraphicOperation.GetBorderPoints(BandRectangle);
        // When the scaled width is zero, no frames are drawn but the handles still are.
        if (clRubberBand.Width > 0)
        {
          grfx.DrawPolygon(clBackBand, pts);
          grfx.DrawPolygon(clRubberBand, pts);

          // Per-item frames appear only with more than one item: the item at the end of the list
          // is drawn with FirstSingleBandPen, the others with SingleBandPen.
          if (ItemsBand.Count > 1)
          {
            int nSelLast = ItemsBand.Count - 1;
            for (int nPt = 0; nPt < ItemsBand.Count; nPt++)
            {
              Point[] ptsItem = GraphicOperation.GetBorderPoints(ItemsBand[nPt]);
              grfx.DrawPolygon(clBackBand, ptsItem);
              grfx.DrawPolygon((nPt == nSelLast) ? clFirstSingleBand : clSingleRubberBand, ptsItem);
            }
          }
        }
        PaintTrackPoints(grfx);

        _LastBandDraw = BandRectangle;

        // Reports the item border, not the padded band.
        _Current.ExtensionUpdateData(_ItemBorder.Location, _ItemBorder.Size);
      }
    }

    /// <summary>
    /// Handle centers are set only while painting, so TrackPoint and TrackPointCursor work with the
    /// positions from the last paint.
    /// </summary>
    protected virtual void PaintTrackPoints(Graphics grfx)
    {
      // draw moveable points at corners and middle points
      Pen clTrackPoint = GetTrackPointPen();
      Pen clBakcground = GetTrackPointBackgroundPen();

      int nCenterX;
      int nCenterY;
      GetBandCenter(out nCenterX, out nCenterY);

      RectangleF rectPt = _BandRectangle;

      //  assure a minimal distance for trackpoint drawing after scaling for not too 
      // heavy scaling factors
      float offset = MouseTrackPoint.Size * _Current.State.SX;
      // The handles are pushed outward by half a handle size, but not along an axis where the item
      // border lies within 1 pixel of the left edge or the clip's right edge (and likewise for top
      // or bottom), which keeps them inside the visible area. At SX 1.5 the offset is 1.5 ×
      // MouseTrackPoint.Size, and each side moves out by half of that.
      if (((_ItemBorder.Left <= 1.0f) && (_ItemBorder.Left >= -1.0f)) ||
          ((_ItemBorder.Right <= (grfx.ClipBounds.Right + 1.0f)) && (_ItemBorder.Right >= (grfx.ClipBounds.Right - 1.0f))))
      {
        if (((_ItemBorder.Top <= 1.0f) && (_ItemBorder.Top >= -1.0f)) ||
              ((_ItemBorder.Bottom <= (grfx.ClipBounds.Bottom + 1.0f)) && (_ItemBorder.Bottom >= (grfx.ClipBounds.Bottom - 1.0f))))
        {
          rectPt.Inflate(0, 0);
        }
        else
          rectPt.Inflate(0, offset / 2);
      }
      else if (((_ItemBorder.Top <= 1.0f) && (_ItemBorder.Top >= -1.0f)) ||
              ((_ItemBorder.Bottom <= (grfx.ClipBounds.Bottom + 1.0f)) && (_ItemBorder.Bottom >= (grfx.ClipBounds.Bottom - 1.0f))))
        rectPt.Inflate(offset / 2, 0);
      else
        rectPt.Inflate(offset / 2, offset / 2);

      _TrackPoints[LeftTop].Center = rectPt.Location;
      _TrackPoints[MiddelTop].Center = new PointF(nCenterX, rectPt.Top);
      _TrackPoints[RightTop].Center = new PointF(rectPt.Right, rectPt.Top);
      _TrackPoints[MiddleRight].Center = new PointF(rectPt.Right, nCenterY);
      _TrackPoints[BottomRight].Center = new PointF(rectPt.Right, rectPt.Bottom);
      _TrackPoints[MiddleBottom].Center = new PointF(nCenterX, rectPt.Bottom);
      _TrackPoints[LeftBottom].Center = new PointF(rectPt.Left, rectPt.Bottom);
      _TrackPoints[MiddleLeft].Center = new PointF(rectPt.Left, nCenterY);
      for (int i = 0; i < TrackPointCount; i++)
      {
        // The scaled size is reset on each paint so the handles follow the current zoom.
        _TrackPoints[i].ScaledSize = offset;
        _TrackPoints[i].Paint(grfx, clTrackPoint, clBakcground);
      }
    }

    /// <summary>
    /// Integer midpoint that rounds toward zero: Left 10 and Right 25 give 17.
    /// </summary>
    protected void GetBandCenter(out int centerX, out int centerY)
    {
      centerX = (_BandRectangle.Right + _BandRectangle.Left) / 2;
      centerY = (_BandRectangle.Top + _BandRectangle.Bottom) / 2;
    }

    /// <summary>
    /// The pen starts at the default width of 1, scaled by SX.
    /// </summary>
    protected Pen GetTrackPointPen()
    {
      Pen ptrack = new Pen(DesignState.Instance.Default.RubberBand.RubberBandPen.Color);
      ptrack.Width *= _Current.State.SX;
      return ptrack;
    }

    protected Pen GetTrackPointBackgroundPen()
    {
      // Width 2 scaled by SX, so the background is wider than the handle outline.
      Pen ptrack = new Pen(DesignState.Instance.Default.RubberBand.PenBackColor, 2.0f);
      ptrack.Width *= _Current.State.SX;
      return ptrack;
    }

    /// <summary>
    /// Returns the cursor of the enabled handle under Pos, or Current (null by default) when there
    /// is none or the handle has no cursor.
    /// </summary>
    public Cursor TrackPointCursor(Point Pos, Cursor Current = null)
    {
      MouseTrackPoint track = TrackPoint(Pos);
      if (track != null)
      {
        Cursor trkcur = track.TrackCursor;
        if (trkcur != null)
          return trkcur;
      }
      return Current;
    }
    /// <summary>
    /// Handles are tested in index order and the first enabled hit wins, so the rotation handle at
    /// the end loses to any base handle it overlaps.
    /// </summary>
    public MouseTrackPoint TrackPoint(Point Pos)
    {
      for (int nT = 0; nT < _TrackPoints.Length; nT++)
      {
        if (_TrackPoints[nT].Enabled)
        {
          if (_TrackPoints[nT].TrackPointRectangle.Contains(Pos))
            return _TrackPoints[nT];
        }
      }
      return null;
    }

    public Rectangle BandRectangle
    {
      get
      {
        if (_BandActive)
        {
          return _BandRectangle;
        }
        return Rectangle.Empty;
      }
    }

    /// <summary>
    /// While inactive this returns a fresh empty list, so callers can count without a null check,
    /// but changes to it are lost.
    /// </summary>
    public List<Rectangle> ItemsBand
    {
      get
      {
        if (_BandActive)
        {
          return _ItemsBand;
        }
        else
          return new List<Rectangle>();
      }
    }

    #endregion bandoperations

    #region bandcalculationcode

    /// <summary>
    /// If the panel reports no selection, the band is hidden; otherwise it is adjusted, padded and
    /// shown.
    /// </summary>
    public virtual void SetBandRectangle()
    {
      _Current.State.SelectionRectangles(out _BandRectangle, out _ItemBorder, out _ItemsBand, out _ItemsBorder);
      if (_BandRectangle.IsEmpty)
        HideBand();
      else
      {
        Rectangle screen = DynEngine.PictureSelectRectangle(_Current.State.Picture);
        GraphicOperation.OutRect outrect = GraphicOperation.OnOrOutRect(ref screen, ref _BandRectangle);
        if (outrect != GraphicOperation.OutRect.OnScr)
          ExtentBandForView(outrect, screen, ref _BandRectangle);

        int space = DesignState.Instance.Default.RubberBand.Spacing;
        _BandRectangle.Inflate(space, space);
        // The per-item rectangles are inflated only when the spacing is zero or negative; a
        // positive spacing widens only the overall frame.
        if (space <= 0)
        {
          for (int item = 0; item < _ItemsBand.Count; item++)
            _ItemsBand[item] = Rectangle.Inflate(_ItemsBand[item], space, space);
        }
        ShowBand();
      }
    }

    /// <summary>
    /// Runs only when the band lies wholly outside the screen, stretching it toward the visible
    /// area. With Left overflow, a band at X −50 and width 20 (Right −30) gets width 50, so its
    /// right edge sits at 0. With Outer.Right 800, a band at Left 850 and width 30 becomes X 800
    /// and width 80.
    /// </summary>
    private void ExtentBandForView(GraphicOperation.OutRect info, Rectangle Outer, ref Rectangle BandRect)
    {
      if(!BandRect.IntersectsWith(Outer))
      {
        if((info & GraphicOperation.OutRect.LeftOverflow) != 0 && BandRect.Right < 0)
            BandRect.Width += -BandRect.Right;
        if ((info & GraphicOperation.OutRect.RightOverflow) != 0 && BandRect.Left > Outer.Right)
        {
          BandRect.Width += BandRect.Left - Outer.Right;
          BandRect.X = Outer.Right;
        }
        if ((info & GraphicOperation.OutRect.UpOverflow) != 0 && BandRect.Bottom < 0)
            BandRect.Height += -BandRect.Bottom;
        if ((info & GraphicOperation.OutRect.DownOverflow) != 0 && BandRect.Top > Outer.Bottom)
        {
          BandRect.Height += BandRect.Top - Outer.Bottom;
          BandRect.Y = Outer.Bottom;
        }
      }
    }

    #endregion
  }
  #endregion

  #region SelectionRotateBand
  internal class SelectionRotateBand : SelectionBand
  {
    #region rotationtrackpoints
    private const int RotateTrackCount = 1;
    private const int RotateAncor = SelectionBand.MiddelTop;

    /// <summary>
    /// Index of the rotation handle, one past the base handles (8).
    /// </summary>
    private readonly int _RotatePos;
    /// <summary>
    /// Unscaled distance of the rotation handle above the top-middle handle: twice the handle size.
    /// </summary>
    private readonly int _TrackpointOffset;    

    #endregion

    #region memebers

    /// <summary>
    /// While true, painting goes through _TransMat and SetBandRectangle leaves the band unchanged.
    /// </summary>
    private bool _DoTransForm;
    private Matrix _TransMat;

    /// <summary>
    /// The union of the areas refreshed during a transform, so each earlier transformed position is
    /// also invalidated.
    /// </summary>
    private Rectangle _LastRefresh;

    /// <summary>
    /// The base handles are copied into a one-longer array so the rotation handle follows them.
    /// </summary>
    public SelectionRotateBand(PictureAssemblyPanel Panel)
      : base(Panel)
    {
      // one extra trackpoint for rotation
      MouseTrackPoint[] TrackPointsSave = _TrackPoints;
      _TrackPoints = new MouseTrackPoint[_TrackPoints.Length + 1];
      TrackPointsSave.CopyTo(_TrackPoints, 0);

      // the rotation track point
      MouseTrackPoint rotate = new MouseTrackPoint(new Point(0, 0), MouseTrackPoint.Movement.Rotate);
      _RotatePos = TrackPointsSave.Length;
      _TrackPoints[_RotatePos] = rotate;
      _TrackPoints[_RotatePos].Enabled = true;

      _TrackpointOffset = MouseTrackPoint.Size * 2;

      _DoTransForm = false;
      _TransMat = new Matrix();
      _LastRefresh = new Rectangle();
    }
    #endregion

    #region transformation

    /// <summary>
    /// Reset first, so a rotation replaces anything already in the matrix, including an earlier
    /// Translation; Translation adds onto the current matrix.
    /// </summary>
    public void Rotation(float Angle, PointF Center)
    {
      _TransMat.Reset();
      _TransMat.RotateAt(Angle, Center);
    }

    public void Translation(SizeF Movement)
    {
      _TransMat.Translate(Movement.Width, Movement.Height);
    }

    public void BeginTransFormOnly()
    {
      _DoTransForm = true;
    }

    /// <summary>
    /// The first refresh runs while still transformed, so the rotated or moved image is erased; the
    /// band is then recomputed untransformed and refreshed at its new place.
    /// </summary>
    public void EndTransformOnly()
    {
      FullBandRefresh();
      _DoTransForm = false;

      _TransMat.Reset();
      base.SetBandRectangle();
      FullBandRefresh();
    }

    /// <summary>
    /// Returns the axis-aligned bounds of the four transformed corners.
    /// </summary>
    private Rectangle TransformedRectangle(Rectangle Full)
    {
      Point[] ptsRotate = GraphicOperation.GetBorderPoints(Full);
      _TransMat.TransformPoints(ptsRotate);

        return GraphicOperation.GetBorderRectangle(ptsRotate);
    }
    #endregion

    #region band

    protected override void refreshBandArea(Rectangle refresh)
    {
        // Extends the area upward to cover the rotation handle and its connector, scaled by SY and
        // rounded: an offset of 16 at SY 1.5 gives (int)24.5 = 24.
        int offset = (int)(_TrackpointOffset * _Current.State.SY + 0.5f);
        refresh.Y -= offset;
        refresh.Height += offset;
        if (!_DoTransForm)
        {
            base.refreshBandArea(refresh);
        }
        else
        {
            refresh = TransformedRectangle(refresh);
            refresh = _LastRefresh.IsEmpty ? refresh : Rectangle.Union(refresh, _LastRefresh);
            _LastRefresh = refresh;
            base.refreshBandArea(refresh);
        }
    }
    #endregion

    #region painting

    public PointF RotateTrackPointPos()
    {
      // Index 1 is the top-middle handle; the rotation handle sits straight above it.
      PointF topcenter = _TrackPoints[1].Center;
      topcenter.Y -= _TrackpointOffset * _Current.State.SY;
      return topcenter;
    }

    protected override void PaintTrackPoints(Graphics grfx)
    {
      base.PaintTrackPoints(grfx);

      Pen clTrackPoint = GetTrackPointPen();
      Pen clBakcground = GetTrackPointBackgroundPen();

      int nCenterX;
      int nCenterY;
      GetBandCenter(out nCenterX, out nCenterY);

      // rotate trackpoints ride on the center line above the top line
      _TrackPoints[_RotatePos].Center = RotateTrackPointPos();
      _TrackPoints[_RotatePos].ScaledSize = (MouseTrackPoint.Size * _Current.State.SX);
      _TrackPoints[_RotatePos].Paint(grfx, clTrackPoint, clBakcground);
      // Draws the connector from the top-middle handle to the rotation handle.
      grfx.DrawLine(clTrackPoint, _TrackPoints[MiddelTop].Center, _TrackPoints[_RotatePos].Center);
    }

    public override void PaintBand(Graphics grfx)
    {
      if (!_DoTransForm)
        base.PaintBand(grfx);
      else
      {
        // The transform is combined with the current graphics transform and restored afterwards,
        // so other painting on grfx is not affected.
        GraphicsState save = grfx.Save();

        Matrix trans = grfx.Transform;
        trans.Multiply(_TransMat);
        grfx.Transform = trans;
        base.PaintBand(grfx);

        // restore
        grfx.Restore(save);
      }
    }
    #endregion

    #region bandcalculationcode

    /// <summary>
    /// During a transform the band stays as it was when the transform began, until EndTransformOnly
    /// recomputes it.
    /// </summary>
    public override void SetBandRectangle()
    {
      if (!_DoTransForm)
        base.SetBandRectangle();
    }
    #endregion
  }
  #endregion
}
