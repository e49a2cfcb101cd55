/*
 * Keeps the current selection of picture items and the designer's drawing defaults in step in both
 * directions. SetSelectedItem and SetSelectedRange store the items in _Range and have the subclass
 * copy the first item's attributes into the shared DesignState. Once AddHandler has subscribed,
 * changes to the drawing defaults go to the subclass's PropertyChanged, which writes them back
 * onto every stored item. The static _SetCall flag is raised while the selection is being copied,
 * so property changes raised during that copy are not written straight back to the items.
 * DrawColorChange covers pen, fore and back colors, gradient and fill style.
 */
using System;
using System.ComponentModel;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;
  internal abstract class DrawAttributeChange
  {
    /// <summary>
    /// Null until a selection is set; SetFromSelection reads only element 0, while PropertyChanged
    /// passes the whole array on.
    /// </summary>
    protected PictureItem[] _Range;

    /// <summary>
    /// Static, so it is shared by every instance of every subclass: while one instance copies its
    /// selection, all of them ignore drawing-default changes.
    /// </summary>
    private static bool _SetCall;

    /// <summary>
    /// Pair each call with RemoveHandler; a second AddHandler subscribes again, and each change
    /// would then be applied twice.
    /// </summary>
    public void AddHandler()
    {
      DesignState.Instance.Default.Drawing.PropertyChanged +=
        new PropertyChangedEventHandler(Drawing_PropertyChanged);
    }

   public void RemoveHandler()
    {
      DesignState.Instance.Default.Drawing.PropertyChanged -=
        new PropertyChangedEventHandler(Drawing_PropertyChanged);
    }

    public void SetSelectedItem(PictureItem Selected)
    {
      SetSelectedRange(new PictureItem[] { Selected });
    }

    public void SetSelectedRange(PictureItem[] Range)
    {
      _Range = Range;
      SetSelection();
    }

    private void SetSelection()
    {
      // A null or empty range copies nothing, and a call made while a copy is already running is
      // skipped.
      if (_Range != null && !_SetCall && _Range.Length > 0)
      {
        _SetCall = true;
        SetFromSelection();
        _SetCall = false;
      }
    }

    private void Drawing_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Unlike SetSelection this does not test the length, so an empty range is still passed to
      // the subclass.
      if (_Range != null && !_SetCall)
        PropertyChanged(e);
    }

    protected abstract void SetFromSelection();

    protected abstract void PropertyChanged(PropertyChangedEventArgs e);
  }

  class DrawColorChange : DrawAttributeChange
  {
    public DrawColorChange()
      : base()
    {
    }

    protected override void SetFromSelection()
    {
      // Attributes come from the first graphics object of the first selected item only; the cast
      // throws if that item's Graphic is not a VisuSymbol.
      GraphicsObject Object = ((VisuSymbol)_Range[0].Graphic)[0];

      DesignState.Instance.ColorSelectionState.NoElementSelected = false;

      if (Object.Pen != null)
      {
        DesignState.Instance.ColorSelectionState.SelectedPenColorId = Object.Pen.ExtendedColorID;
      }
      if (Object.Brush != null)
      {
        DesignState.Instance.ColorSelectionState.SelectedBackColorId = Object.Brush.ExtendedBackColorID;

        DesignState.Instance.ColorSelectionState.SelectedForeColorId = Object.Brush.ExtendedColorID;
      }

      // For a text item that has only a brush, this overrides the values set above: the brush
      // color is shown as the pen color and the fore color is cleared to Guid.Empty.
      if (Object.Pen == null && Object.Brush != null && Object is TextItem)
      {
        DesignState.Instance.ColorSelectionState.SelectedPenColorId = Object.Brush.ExtendedColorID;

        DesignState.Instance.ColorSelectionState.SelectedBackColorId = Object.Brush.ExtendedBackColorID;

        DesignState.Instance.ColorSelectionState.SelectedForeColorId = Guid.Empty;
      }

      // This write happens while _SetCall is true, so if it raises PropertyChanged the handler
      // ignores it instead of applying it to the range.
      DesignState.Instance.Default.Drawing.FillArt = GetFillStyle();

      if (Object.Gradient != null)
      {
        DesignState.Instance.ColorSelectionState.SelectedGradientId = Object.Gradient.GradientInfo.ID;
      }
    }

    protected override void PropertyChanged(PropertyChangedEventArgs e)
    {
      FillStyle fill = DesignState.Instance.Default.Drawing.FillArt;

      if (e.PropertyName == "PenColor")
      {
        // A pen color change reaches the items only under these three fill styles; under any other
        // fill style it is dropped.
        if (fill == FillStyle.PenBrushGradient || fill == FillStyle.EmptyArrow || fill == FillStyle.Solid)
        {
          PictureItemManager.Instance.SetPenColor(_Range, DesignState.Instance.Default.Drawing.PenColorID);
        }
      }
      else if (e.PropertyName == DrawingDefault.ForegroundColor)
      {
        PictureItemManager.Instance.SetForegroundColor(_Range, DesignState.Instance.Default.Drawing.ForeColorID);
      }
      else if (e.PropertyName == DrawingDefault.BackgroundColor)
      {
        PictureItemManager.Instance.SetBackgroundColor(_Range, DesignState.Instance.Default.Drawing.BackColorID);
      }
      else if (e.PropertyName == "ColorGradient")
      {
        // The gradient is applied only for the two gradient fill styles, as a new GradientBaseInfo
        // built from the default gradient's ID.
        if (fill == FillStyle.PenBrushGradient || fill == FillStyle.BrushGradient)
        {
          PictureItemManager.Instance.SetColorGradient(_Range, new GradientBaseInfo(DesignState.Instance.Default.Drawing.CGradient.ID));
        }
      }
      else if (e.PropertyName == "FillStyle")
      {
        PictureItemManager.Instance.SetFillArt(_Range, DesignState.Instance.Default.Drawing.FillArt);
      }
    }

    /// <summary>
    /// A single item reports its own fill style, but with several items selected the current
    /// default is kept, so a mixed selection does not overwrite it.
    /// </summary>
    protected FillStyle GetFillStyle()
    {
      if (_Range.Length == 1)
        return ((VisuSymbol)_Range[0].Graphic)[0].GetFillStyle();
      else
        return DesignState.Instance.Default.Drawing.FillArt;
    }
  }
}
