/*
 * Carries the details of a click on a picture preview: whether it was a double click, which mouse
 * button, the location, the picture hit and a scale. Values are set only through the constructors
 * and exposed read-only.
 */
using System.Drawing;
using System.Windows.Forms;

using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerView.AssemblyControls
{
    using Picture = GALVONIX.DesignerModel.Picture;
  public class PreviewClickArgs
  {
    private bool _DoubleClick;
    private MouseButtons _Button;
    private Point _Location;
    private Picture _Picture;
    private PointF _Scale;

    /// <summary>
    /// Defaults describe a single left click at (0,0) with no picture and a zero scale, so Picture
    /// must be checked for null.
    /// </summary>
    public PreviewClickArgs()
    {
      _DoubleClick = false;
      _Button = MouseButtons.Left;
      _Location = new Point();
      _Picture = null;
      _Scale = new PointF();
    }

    public PreviewClickArgs(bool doubleClick, MouseButtons button, Point location, Picture picture, PointF scale)
    {
      _DoubleClick = doubleClick;
      _Button = button;
      _Location = location;
      _Picture = picture;
      _Scale = scale;
    }

    public bool DoubleClick
    {
      get
      {
        return _DoubleClick;
      }
    }

    public MouseButtons Button
    {
      get
      {
        return _Button;
      }
    }

    public Point Location
    {
      get
      {
        return _Location;
      }
    }

    public Picture Picture
    {
      get
      {
        return _Picture;
      }
    }

    public PointF Scale
    {
      get
      {
        return _Scale;
      }
    }
  }
}
