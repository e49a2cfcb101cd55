/*
 * Draws a fixed 176 by 268 pixel colour picker with three regions: a ten by six grid of system
 * colours, a ten by five grid of project colours, and one row of up to ten recently picked
 * colours, followed by a "more colours" strip that opens a dialog. Mouse movement maps the pixel
 * position to a region and cell, repaints a hover frame and writes the hovered colour's name into
 * the top line, and a click picks that colour. Picking writes the colour into the shared
 * DesignState drawing defaults for the control's ColorMode, stores it as that mode's last
 * selection in static fields shared by every instance, and raises ColorSelectionChanged. The grids
 * are rebuilt from the project's colour portal each time the control becomes visible, and the
 * static recent list is cleared when that portal closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.Ressources;
using System.ComponentModel;

using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.ProjectData.BusinessObjects.Resources;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.Common.BusinessObjects.ProjectInfo;
using GALVONIX.DesignerControler;

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
    #region OfficeColorPaletteControl Class
/// <summary>
/// Class for office style color selection for pen, background and foreground
/// </summary>
[DesignTimeVisibleAttribute(false)]
public class OfficeColorPaletteControl : UserControl
{
    #region Properties

    /// <summary>
    /// Assigning moves the selection frame, adds the colour to the recent row and raises
    /// ColorSelectionChanged, but it does not write DesignState; only ColorButton_Click does that.
    /// Assigning null clears both frames.
    /// </summary>
    public ExtendedColor SelectedColor
    {
        get { return _selectedColor; }
        // set color with all methods needed to reflect a change
        set
        {
            _selectedColor = value;
            PreselectColor(_selectedColor);
            OnSelectedColorChanged();
        }
    }

    /// <summary>
    /// Colour to show on an owning button. Falls back to black while nothing is selected, so
    /// callers never need a null check.
    /// </summary>
    public Color ForDisplayButton
    {
        get
        {
            if (null != _selectedColor)
                return _selectedColor.Color;

            return Color.Black;
        }
    }
    
    /// <summary>
    /// color palette to work with
    /// </summary>
    public IProjectData PrjData { get { return _PrjData; } }

    #endregion

    #region Fields

    // drawing
    #region Drawing

    private Size ColorBoxSize = new Size(13, 13);

    /// <summary>
    /// Palette of the chrome: white body, grey outer frame, light separator bands behind the region
    /// captions, dark caption text, and a light frame around colour cells.
    /// </summary>
    private Color ControlBackColor = Color.White;
    private Color ControlFrameColor = Color.FromArgb(167, 171, 176);
    private Color SeperatorBackColor = Color.FromArgb(240, 242, 242);
    private Color SeperatorFontColor = Color.FromArgb(59, 59, 59);
    private Color ColorFrameColor = Color.FromArgb(226, 228, 231);

    /// <summary>
    /// Caption font for the region titles and the "more colours" strip. The small italic font is
    /// used for the hovered colour's name and ARGB text on the top line.
    /// </summary>
    private Font _regionFont = new Font("Tahoma", 9, FontStyle.Bold);
    private Font _InfoFont = new Font("Arial", 7, FontStyle.Italic);

    /// <summary>
    /// Cells are 13 pixels square with a 4 pixel gap, so one column step is 17 pixels and column c
    /// starts at x = 4 + 17c (column 3 starts at 55).
    /// </summary>
    private const int ColorBoxUnit = 13;
    private const int ColorBoxMarginX = 4;

    /// <summary>
    /// Ten columns for every region, which also caps the recent list at ten entries. The system
    /// grid has 6 rows and the project grid 5.
    /// </summary>
    private const int ColorMatrixX = 10;
    private const int SystemMatrixY = 6;
    private const int ProjectMatrixY = 5;

    /// <summary>
    /// Top pixel edges: system row 0 at 30, system rows 1 to 5 as one contiguous strip from 47,
    /// project rows from 133 with a 17 pixel row step, recent row at 235. The "more colours" strip
    /// lies below 235 + 13.
    /// </summary>
    private const int TopBoxMargin1 = 30;
    private const int TopBoxMargin2 = 47;
    private const int TopBoxMargin3 = 133;
    private const int TopBoxMargin4 = 235;

    // mouse stuff
    private Point _selectedBox = new Point(-1, -1);
    /// <summary>
    /// Hovered cell as (column, row) indices into the region named by the flags below, with -1
    /// meaning none. _selectedBox, in contrast, holds the pixel top-left corner of the selected
    /// cell, as computed by GetSelectedPoint.
    /// </summary>
    private Point _actualBox = new Point(-1, -1);

    /// <summary>
    /// At most one of these flags is true. They tell GetSelectedColor and GetSelectedPoint which
    /// region _actualBox indexes. GetSelectedBox and PreselectColor set them.
    /// </summary>
    private bool _isSystemSelected = false;
    private bool _isProjectSelected = false;
    private bool _isRecentSelected = false;
    private bool _isMoreSelected = false;

    /// <summary>
    /// Both grids are indexed [column, row]. Cells stay null when the palette has fewer colours
    /// than the grid has cells.
    /// </summary>
    private ExtendedColor[,] _systemColorMatrix;
    private ExtendedColor[,] _projectColorMatrix;

    /// <summary>
    /// Text last drawn on the top line. DrawColorInfo overwrites it on every paint while a cell is
    /// hovered.
    /// </summary>
    private string _ColorInfo = string.Empty;

    #endregion


    // color data members
    #region Colors and stuff

    private static List<ExtendedColor> _recentColors = new List<ExtendedColor>(ColorMatrixX);

    // the selected color
    private ExtendedColor _selectedColor;

    // color mode
    private ColorMode _ColorMode = ColorMode.Pen;
    /// <summary>
    /// When false, ColorButton_Click neither stores the pick as the mode's last selection nor
    /// raises ColorSelectionChanged for Pen, ForeGround and BackGround. OnVisibleChanged holds it
    /// false while it loads the selected element's colour.
    /// </summary>
    private bool _DoKeepLastSel = true;

    // last color selections
    private static Color _LastPenSelection = Color.Black;
    /// <summary>
    /// Static, so every palette instance of the same mode shares the last pick. UpdateColorValue
    /// writes these back to DesignState. All five pairs start as black with the same identifier.
    /// </summary>
    private static Guid _LastPenSelectionID = new Guid("00000001-0000-0000-0011-000000000002");
    private static Color _LastForeGroundSelection = Color.Black;
    private static Guid _LastForeGroundSelectionID = new Guid("00000001-0000-0000-0011-000000000002");
    private static Color _LastBackGroundSelection = Color.Black;
    private static Guid _LastBackGroundSelectionID = new Guid("00000001-0000-0000-0011-000000000002");
    private static Color _LastDefaultSelection = Color.Black;
    private static Guid _LastDefaultSelectionID = new Guid("00000001-0000-0000-0011-000000000002");
    private static Color _LastStyleSelection = Color.Black;
    private static Guid _LastStyleSelectionID = new Guid("00000001-0000-0000-0011-000000000002");

    #endregion


    // project data
    #region Project data

    private IProjectData _PrjData;

    /// <summary>
    /// Resolved from the current project data on each access, so after UpdateProjectData every use
    /// reaches the new project's portals.
    /// </summary>
    private ColorPortal _ColorPalettePortal
    {
        get { return _PrjData.PortalReg.GetPortal<ColorPortal>(); }
    }

    private ProjectInfoPortal _PrjInfoPortal
    {
        get { return _PrjData.PortalReg.GetPortal<ProjectInfoPortal>(); }
    }

    /// <summary>
    /// Each access queries the portal again for the root group and all of its child colours.
    /// CreateColorMatrix therefore sees the current palette each time it runs.
    /// </summary>
    private List<ExtendedColor> _SystemPalette { get { return _ColorPalettePortal.GetColorsWithChilds(_ColorPalettePortal.GetGroup(DefaultIDs.SystemRootGroup)); } }
    private List<ExtendedColor> _ProjectPalette { get { return _ColorPalettePortal.GetColorsWithChilds(_ColorPalettePortal.GetGroup(DefaultIDs.UserRootGroup)); } }

    #endregion

    /// <summary>
    /// Never assigned in this class, so Dispose has nothing to release here unless something else
    /// sets it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #endregion


    #region Events and delegates

    /// <summary>
    /// ColorSelectionChanged reports a pick or a change for the control's mode. OnColorEditMode is
    /// raised just before the "more colours" dialog opens.
    /// </summary>
    public delegate void NewColorSelection(ColorMode colorMode);
    public delegate void ColorEditMode(ColorMode colorMode);
    public event NewColorSelection ColorSelectionChanged;
    public event ColorEditMode OnColorEditMode;

    #endregion


    #region Constructor

    /// <summary>
    /// prjData must not be null: CreateColorMatrix and the portal subscription dereference it
    /// immediately.
    /// </summary>
    public OfficeColorPaletteControl(IProjectData prjData, ColorMode mode)
        : base()
    {
        // Double buffering with all painting in WM_PAINT avoids flicker, because OnMouseMove
        // invalidates the whole control on every move.
        this.SetStyle(ControlStyles.DoubleBuffer, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        // InitializeComponent hooks the Paint handler and sets the control to 176 by 268 pixels,
        // which is the size the layout constants assume.
        InitializeComponent();

        _DoKeepLastSel = true;
        _ColorMode = mode;
        _PrjData = prjData;
        CreateColorMatrix();
        // Clears the static recent list when the project's colour palette is closed, so recent
        // entries never outlive their project.
        _ColorPalettePortal.BeforePortalClosed += new EventHandler(_ColorPalettePortal_BeforePortalClosed);
    }// end ustructor
    #endregion

    /// <summary>
    /// Only swaps the reference. The matrices are rebuilt the next time the control becomes
    /// visible. The BeforePortalClosed subscription moves to the portal of the new project data.
    /// </summary>
    internal void UpdateProjectData(IProjectData prjData)
    {
        // Must run before _PrjData is replaced, because _ColorPalettePortal resolves the portal
        // through _PrjData. Removing with a new delegate instance works because delegates compare
        // equal by target and method.
        _ColorPalettePortal.BeforePortalClosed -= new EventHandler(_ColorPalettePortal_BeforePortalClosed);
        _PrjData = prjData;
        _ColorPalettePortal.BeforePortalClosed += new EventHandler(_ColorPalettePortal_BeforePortalClosed);
    }

    // event handling
    #region Events

    private void _ColorPalettePortal_BeforePortalClosed(object sender, EventArgs e)
    {
        // Static list, so this empties the recent row for every palette instance, not only this
        // one.
        _recentColors.Clear();
    }

    /// <summary>
    /// Rebuilds the grids on each show, so colours added or removed in the project, and project
    /// data swapped by UpdateProjectData, take effect. When the mode is Pen, ForeGround or
    /// BackGround and an element is selected, it preselects that element's colour instead of the
    /// last pick.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        if (!this.Visible)
            return;

        // Clears the "more colours" highlight left from the click that opened the dialog.
        _isMoreSelected = false;
        CreateColorMatrix();
        PreselectColor(_selectedColor);

        // Default and Style modes have no per-element colour in ColorSelectionState, so they keep
        // the current selection.
        if(_ColorMode == ColorMode.Default || _ColorMode == ColorMode.Style)
            return;

        if (DesignState.Instance.ColorSelectionState.NoElementSelected)
            return;

        ExtendedColor AssociatedColor = null;
        _DoKeepLastSel = false; 
        switch (_ColorMode)
        {
            case ColorMode.ForeGround:
                AssociatedColor = _ColorPalettePortal.GetColor(DesignState.Instance.ColorSelectionState.SelectedForeColorId);
                break;
            case ColorMode.BackGround:
                AssociatedColor = _ColorPalettePortal.GetColor(DesignState.Instance.ColorSelectionState.SelectedBackColorId);
                break;
            case ColorMode.Pen:
                AssociatedColor = _ColorPalettePortal.GetColor(DesignState.Instance.ColorSelectionState.SelectedPenColorId);
                break;
        }

        // An unknown ID leaves the previous _selectedColor in place. Either way, only the frames
        // move: DesignState is not written and no event is raised.
        if (null != AssociatedColor)
        {
            _selectedColor = AssociatedColor;
        }
        PreselectColor(_selectedColor);
        _DoKeepLastSel = true; 
     
    }// end OnVisible Changed


    /// <summary>
    /// Hit-testing runs on every move and the whole control is repainted, which updates the hover
    /// frame, the info line and the "more colours" highlight.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        _actualBox = GetSelectedBox(e.Location);
        this.Invalidate();
    }// end MouseMove


    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        // The "more colours" strip takes priority over any cell, because GetSelectedBox can still
        // compute a column while the pointer is in that strip.
        if (_isMoreSelected)
        {
            MoreColors_Click();
            return;
        }
        
        // Gaps between cells and the caption bands give -1, so clicks there do nothing. Empty grid
        // cells and recent slots beyond the list's length return null and are ignored too.
        if (_actualBox.X > -1 && _actualBox.Y > -1)
        {
            ExtendedColor clickedColor = GetSelectedColor();
            if (null == clickedColor)
                return;
            // Sets the field directly rather than through SelectedColor, so PreselectColor is
            // skipped; the hover position already marks the cell. Both ColorButton_Click and
            // OnSelectedColorChanged raise ColorSelectionChanged.
            _selectedColor = clickedColor;
            ColorButton_Click();
            OnSelectedColorChanged();
        }
    }// end OnMouseClick

    #endregion

    // action methods
    #region Actions

    #region More Colors

    private void MoreColors_Click()
    {
        // Subscribers learn that the full colour editor is opening before the modal dialog blocks.
        if (null != OnColorEditMode)
            OnColorEditMode(_ColorMode);

        // The dialog is looked up by key in the project's dialog registry and cast with as, so a
        // registration of a different type would give null here.
        IColorSelectDialog Dial = _PrjData.DialogReg.GetDialogByDbKey("ColorSelectDialog") as IColorSelectDialog;
        Dial.SelectedColor = this.SelectedColor;

        if (Dial.ShowDialog() == DialogResult.OK)
        {
            // Goes through the property so the selection frame and recent row update, then
            // ColorButton_Click writes the result into DesignState for this mode.
            this.SelectedColor = Dial.SelectedColor;
            this.ColorButton_Click();
        }
    }

    #endregion




    #region Color Selection Event Handling

    /// <summary>
    /// Pushes the selected colour into DesignState for Pen, ForeGround and BackGround: the drawing
    /// default's colour ID, the forced Color value, and the selection state ID, all three from the
    /// same ExtendedColor. Style and Default only record the last pick, and they do so regardless
    /// of _DoKeepLastSel.
    /// </summary>
    private void ColorButton_Click()
    {
        if (null == this._selectedColor)
            return;

        switch (_ColorMode)
        {
            case ColorMode.Pen:
                if (_DoKeepLastSel)
                {
                    _LastPenSelection = this._selectedColor.Color;
                    _LastPenSelectionID = this._selectedColor.ID;
                }

                DesignState.Instance.Default.Drawing.PenColorID = this._selectedColor.ID;
                DesignState.Instance.Default.Drawing.ForcePenColor = this._selectedColor.Color;
                DesignState.Instance.ColorSelectionState.SelectedPenColorId = this._selectedColor.ID;

                break;

            case ColorMode.ForeGround:
                if(_DoKeepLastSel)
                {
                    _LastForeGroundSelection = this._selectedColor.Color;
                    _LastForeGroundSelectionID = this._selectedColor.ID;
                }
                DesignState.Instance.Default.Drawing.ForeColorID = this._selectedColor.ID;
                DesignState.Instance.Default.Drawing.ForceForeColor = this._selectedColor.Color;
                DesignState.Instance.ColorSelectionState.SelectedForeColorId = this._selectedColor.ID;

                break;
            
            case ColorMode.BackGround:
                if (_DoKeepLastSel)
                {
                    _LastBackGroundSelection = this._selectedColor.Color;
                    _LastBackGroundSelectionID = this._selectedColor.ID;
                }

                DesignState.Instance.Default.Drawing.BackColorID = this._selectedColor.ID;
                DesignState.Instance.Default.Drawing.ForceBackColor = this._selectedColor.Color;
                DesignState.Instance.ColorSelectionState.SelectedBackColorId = this._selectedColor.ID;
                break;
            
                
            case ColorMode.Style:
                _LastStyleSelection = this._selectedColor.Color;
                _LastStyleSelectionID = this._selectedColor.ID;
                break;
            
            case ColorMode.Default:
                _LastDefaultSelection = this._selectedColor.Color;
                _LastDefaultSelectionID = this._selectedColor.ID;
                break;
        }


        // here we shoot an event that can be caught by other controls like action bars or object properties
        if (null != ColorSelectionChanged && _DoKeepLastSel)
            ColorSelectionChanged(_ColorMode);
    }

    /// <summary>
    /// Update the color from caption bar
    /// </summary>
    public void UpdateColorValue()
    {
        // Reapplies this mode's remembered last pick to DesignState, using the same three targets
        // as ColorButton_Click. Style and Default modes change nothing.
        switch (_ColorMode)
        {
            case ColorMode.Pen:
                DesignState.Instance.Default.Drawing.PenColorID = _LastPenSelectionID;
                DesignState.Instance.Default.Drawing.ForcePenColor = _LastPenSelection;
                DesignState.Instance.ColorSelectionState.SelectedPenColorId = _LastPenSelectionID;

                break;

            case ColorMode.ForeGround:
                DesignState.Instance.Default.Drawing.ForeColorID = _LastForeGroundSelectionID;
                DesignState.Instance.Default.Drawing.ForceForeColor = _LastForeGroundSelection;
                DesignState.Instance.ColorSelectionState.SelectedForeColorId = _LastForeGroundSelectionID;

                break;

            case ColorMode.BackGround:
                DesignState.Instance.Default.Drawing.BackColorID = _LastBackGroundSelectionID;
                DesignState.Instance.Default.Drawing.ForceBackColor = _LastBackGroundSelection;
                DesignState.Instance.ColorSelectionState.SelectedBackColorId = _LastBackGroundSelectionID;
                break;

               
        }
    }

    /// <summary>
    /// Most recently used first, capped at ten. An unseen colour is inserted at index 0, and once
    /// ten entries exist the one at index 9 is dropped first. A colour already present keeps its
    /// position and causes no repaint.
    /// </summary>
    private void OnSelectedColorChanged()
    {
        // add to recent colors list
        if (!_recentColors.Contains(_selectedColor))
        {
            // With ten entries (count greater than 9), the oldest at index 9 is removed so the
            // insert keeps the count at ten.
            if (_recentColors.Count > ColorMatrixX - 1)
                _recentColors.RemoveAt(9);

            _recentColors.Insert(0, _selectedColor);

            this.Refresh();
        }
        // Raised even when the recent list did not change.
        if (null != ColorSelectionChanged)
            ColorSelectionChanged(_ColorMode);
    }

    #endregion

    #endregion


    #region Public Methods

    // create a color matrix with 10 columns and 11 lines
    // the first 6 lines is reserved for the color system
    // the last 5 lines will be filled with posible user defined colors
    private void CreateColorMatrix()
    {
        // System colours fill column by column: six go down column 0 before column 1 starts, so
        // the seventh colour lands at [1,0]. Filling stops after 60 colours.
        int x = 0;
        int y = 0;
        // fill color matrix with system colors + empty colors
        _systemColorMatrix = new ExtendedColor[ColorMatrixX, SystemMatrixY];
        foreach (ExtendedColor color in _SystemPalette)
        {
            _systemColorMatrix[x, y] = color;
            
            // test colors
            y++;
            if (y == SystemMatrixY)
            {
                y = 0;
                x++;
            }
            if (x == ColorMatrixX)
                break;
        }

        // fill the rest of the color matrix with user colors + empty colors
        x = 0;
        y = 0;
        _projectColorMatrix = new ExtendedColor[ColorMatrixX, ProjectMatrixY];
        // With more than 50 project colours, which is the grid's capacity of 10 by 5, only colours
        // that something references are shown. Project colours fill row by row, so the eleventh
        // shown colour lands at [0,1].
        bool bState = _ProjectPalette.Count > 50 ? true : false;
        foreach (ExtendedColor color in _ProjectPalette)
        {
            if (bState && 0 == _ColorPalettePortal.ReferencePortal.GetAllReferencesOf(color).Count)
                continue;

            _projectColorMatrix[x, y] = color;

            // test colors
            x++;
            if (x == ColorMatrixX)
            {
                x = 0;
                y++;
            }
            if (y == ProjectMatrixY)
                break;
        }
    }

    // find the selected point in the matrix given to the mouse position
    private Point GetSelectedBox(Point mouseLocation)
    {
        // reset selection states
        int x = -1;
        int y = -1;
        _isSystemSelected = false;
        _isProjectSelected = false;
        _isRecentSelected = false;
        _isMoreSelected = false;

        // get the row
        if (mouseLocation.Y >= TopBoxMargin1 && mouseLocation.Y <= TopBoxMargin2-4)
        {
            y = 0;
            _isSystemSelected = true;
        }
        else if (mouseLocation.Y >= TopBoxMargin2 && mouseLocation.Y <= TopBoxMargin2 + (SystemMatrixY - 1) * ColorBoxUnit - 1)
        {
            // System rows 1 to 5 are contiguous 13 pixel rows starting at 47, and index 0 is the
            // separate row above, hence the + 1.
            y = (mouseLocation.Y - (TopBoxMargin2)) / ColorBoxUnit + 1;
            _isSystemSelected = true;
        }
        else if (mouseLocation.Y >= TopBoxMargin3 && mouseLocation.Y <= TopBoxMargin3 + ProjectMatrixY * (ColorBoxUnit + ColorBoxMarginX) - 1)
        {
            // Project rows are 17 pixels apart: 13 for the cell plus 4 of spacing.
            y = (mouseLocation.Y - TopBoxMargin3) / (ColorBoxUnit + 4);
            _isProjectSelected = true;
        }
        else if (mouseLocation.Y >= TopBoxMargin4 && mouseLocation.Y <= TopBoxMargin4 + ColorBoxUnit)
        {
            y = 0;
            _isRecentSelected = true;
        }
        else if (mouseLocation.Y > TopBoxMargin4 + ColorBoxUnit)
        {
            // The "more colours" strip has no row index. y stays -1, so hover and cell clicks are
            // disabled there.
            _isMoreSelected = true;
        }


        // get the coll
        int check = (mouseLocation.X - ColorBoxMarginX) % (ColorBoxUnit + ColorBoxMarginX);
        if (check >= 0 && check <= ColorBoxUnit)
        {
            x = (mouseLocation.X - ColorBoxMarginX) / (ColorBoxUnit + ColorBoxMarginX);
            if (x >= ColorMatrixX)
                x = -1;
        }

        // translate the result
        return new Point(x, y);
    }

    // returns the selected ExtendedColor
    private ExtendedColor GetSelectedColor()
    {
        // Trusts _actualBox to be within the flagged grid. Only the recent row is bounds-checked,
        // since its length varies from 0 to 10.
        ExtendedColor color = null;

        if (_isSystemSelected)
            color = _systemColorMatrix[_actualBox.X, _actualBox.Y];
        else if (_isProjectSelected)
            color = _projectColorMatrix[_actualBox.X, _actualBox.Y];
        else if (_isRecentSelected && _recentColors.Count > _actualBox.X)
            color = _recentColors[_actualBox.X];

        return color;
    }

    // select a color in this control 
    private void PreselectColor(ExtendedColor colorEx)
    {
        // Finds colorEx by ID in the system grid, then the project grid, then the recent list, and
        // the first match wins. It sets _actualBox and the region flag, then converts them to the
        // pixel position in _selectedBox. If no region contains the ID, the flags are cleared but
        // both positions keep their previous values.
        if (null == colorEx)
        {
            _selectedBox = new Point(-1, -1);
            _actualBox = new Point(-1, -1);
            return;
        }

        _isSystemSelected = false;
        _isProjectSelected = false;
        _isRecentSelected = false;

        // test system palette
        for (int x = 0; x < ColorMatrixX; x++)
        {
            for (int y = 0; y < SystemMatrixY; y++)
            {
                if (null != _systemColorMatrix[x, y] && _systemColorMatrix[x, y].ID == colorEx.ID)
                {
                    _isSystemSelected = true;
                    _actualBox = new Point(x, y);
                    _selectedBox = GetSelectedPoint();
                    return;
                }
            }
        }



        // test project palette
        for (int x = 0; x < ColorMatrixX; x++)
        {
            for (int y = 0; y < ProjectMatrixY; y++)
            {
                if (null != _projectColorMatrix[x, y] && _projectColorMatrix[x, y].ID == colorEx.ID)
                {
                    _isProjectSelected = true;
                    _actualBox = new Point(x, y);
                    _selectedBox = GetSelectedPoint();
                    return;
                }
            }
        }

        // test recent palette
        int Total = _recentColors.Count;
        for (int x = 0; x < Total; x++)
        {
            if (null != _recentColors[x] && _recentColors[x].ID == colorEx.ID)
            {
                _isRecentSelected = true;
                // Row -1 keeps the hover frame and info text off this cell, while GetSelectedPoint
                // still places the selection frame on the recent row through the flag.
                _actualBox = new Point(x, -1);
                _selectedBox = GetSelectedPoint();
                return;
            }
        }

    }// end PreselectColor

    #endregion

    #region Painting

    /// <summary>
    /// Paints the white body and the four separator bands: three behind the region captions at 14,
    /// 117 and 219, and one behind the "more colours" text at 253.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);
        DrawBackground(e.Graphics);
    }// end Paint

    private void DrawBackground(Graphics graphics)
    {
        graphics.FillRectangle(new SolidBrush(ControlBackColor), this.ClientRectangle);
        graphics.FillRectangle(new SolidBrush(SeperatorBackColor), new Rectangle(2, 14, this.Width - 4, ColorBoxUnit));
        graphics.FillRectangle(new SolidBrush(SeperatorBackColor), new Rectangle(2, 117, this.Width - 4, ColorBoxUnit));
        graphics.FillRectangle(new SolidBrush(SeperatorBackColor), new Rectangle(2, 219, this.Width - 4, ColorBoxUnit));
        graphics.FillRectangle(new SolidBrush(SeperatorBackColor), new Rectangle(2, 253, this.Width - 4, ColorBoxUnit));

    }// end Draw Background

    /// <summary>
    /// Order matters: cells first, then captions and the outer border, then the hover frame, then
    /// the selection frame so it stays on top, then the "more colours" text and the info line.
    /// </summary>
    private void OfficeColorPaletteControl_Paint(object sender, PaintEventArgs e)
    {
        DrawColorBoxes(e.Graphics);
        DrawTexts(e.Graphics, _regionFont);
        DrawBorder(e.Graphics);
        DrawActualBox(e.Graphics);
        DrawSelectedBox(e.Graphics);
        DrawMoreColors(e.Graphics);
        DrawColorInfo(e.Graphics, _InfoFont);
    }// end Paint

    /// <summary>
    /// Width is 10 * 17 + 5 = 175 and height 267. DrawRectangle covers one pixel more than its
    /// size, which fills the 176 by 268 control exactly.
    /// </summary>
    private void DrawBorder(Graphics graphics)
    {
        // outline
        graphics.DrawRectangle(new Pen(ControlFrameColor), 0, 0, (ColorMatrixX * (ColorBoxUnit + ColorBoxMarginX))+5, 267);
    }

    private void DrawTexts(Graphics graphics, Font font)
    {
        graphics.DrawString(Texte.ProjectData_SystemColorGroup_Name, font, new SolidBrush(SeperatorFontColor), 1, 13);
        graphics.DrawString(Texte.ProjectData_UserColorGroup_Name, font, new SolidBrush(SeperatorFontColor), 1, 116);
        graphics.DrawString(Texte.ProjectData_RecentColors_Name, font, new SolidBrush(SeperatorFontColor), 1, 219);
    }

    // draws all color boxes on the palette
    private void DrawColorBoxes(Graphics graphics)
    {
        // Row 0 is drawn at 30 with individual frames. Rows 1 to 5 are drawn frameless at 47 + (i
        // - 1) * 13, and one column frame then outlines them as a single strip, which matches the
        // hit-test bands of GetSelectedBox.
        int topBoxMargin = TopBoxMargin1;
        // draw system palette lines
        DrawSystemColorBelt(graphics, 0, topBoxMargin, true);
        topBoxMargin += 4;
        for (int i = 1; i < SystemMatrixY; i++)
            DrawSystemColorBelt(graphics, i, (i-1)*ColorBoxUnit + (topBoxMargin+ColorBoxUnit), false);
        DrawColorBeltFrame(graphics, (topBoxMargin+ColorBoxUnit));

        // draw user palette lines
        for (int i = 0; i < ProjectMatrixY; i++)
            DrawProjectColorBelt(graphics, i, i * (ColorBoxUnit + ColorBoxMarginX) + TopBoxMargin3, true);

        // draw recent color palette line
        DrawRecentColorBelt(graphics, TopBoxMargin4, true);
    }

    /// <summary>
    /// One 12 by 65 outline per column around system rows 1 to 5.
    /// </summary>
    private void DrawColorBeltFrame(Graphics graphics, int yOffSet)
    {
        for (int i = 0; i < ColorMatrixX; i++)
        {
            graphics.DrawRectangle(new Pen(ColorFrameColor), i * (ColorBoxUnit + ColorBoxMarginX) + ColorBoxMarginX,
                                                             yOffSet, 
                                                             ColorBoxUnit - 1, 
                                                             (SystemMatrixY - 1) * ColorBoxUnit);
        }
    }

    // draws one line of the system palette
    private void DrawSystemColorBelt(Graphics graphics, int no, int yOffSet, bool border)
    {
        // Reads .Color from every cell in the row without a null check, unlike the project and
        // recent rows.
        for (int i = 0; i < ColorMatrixX; i++)
            DrawColorBox(graphics, _systemColorMatrix[i, no].Color, new Point(i * (ColorBoxUnit + ColorBoxMarginX) + ColorBoxMarginX,
                                                                              yOffSet), border);
    }

    // draws one line of the project palette
    private void DrawProjectColorBelt(Graphics graphics, int no, int yOffSet, bool border)
    {
        for (int i = 0; i < ColorMatrixX; i++)
        {
            if (null != _projectColorMatrix[i, no])
                DrawColorBox(graphics, _projectColorMatrix[i, no].Color, new Point(i * (ColorBoxUnit + ColorBoxMarginX) + ColorBoxMarginX,
                                                                                    yOffSet), border);
        }
    }

    // draws all recent color boxes
    private void DrawRecentColorBelt(Graphics graphics, int yOffSet, bool border)
    {
        int totalRecent = _recentColors.Count;
        for (int i = 0; i < totalRecent; i++)
        {
            if (null != _recentColors[i])
                DrawColorBox(graphics, _recentColors[i].Color, new Point(i * (ColorBoxUnit + ColorBoxMarginX) + ColorBoxMarginX,
                                                                         yOffSet), border);
        }
    }

    // draw a single color box
    private void DrawColorBox(Graphics graphics, Color color, Point location, bool border)
    {
        // Colours with any transparency are drawn as a 75 percent hatch so they look different
        // from opaque colours.
        bool transparent = color.A < 255;
        using (Brush brush = transparent ? TransparentBrush(color) : new SolidBrush(color))
        {
            graphics.FillRectangle(brush, new Rectangle(location, ColorBoxSize));
        }
        // draw border
        if (border)
            graphics.DrawRectangle(new Pen(ColorFrameColor), new Rectangle(location, ColorBoxSize));
    }

    // draws the orange box around the hovered color
    private void DrawActualBox(Graphics graphics)
    {
        // Hover frame: an inner NavajoWhite line and an outer orange line, drawn only when the
        // hovered cell holds a colour.
        if (_actualBox.X > -1 && _actualBox.Y > -1 && null != GetSelectedColor())
        {
            Point point = GetSelectedPoint();
            graphics.DrawRectangle(new Pen(Color.NavajoWhite), point.X, point.Y, ColorBoxSize.Width - 1, ColorBoxSize.Height);
            graphics.DrawRectangle(new Pen(Color.Orange), point.X - 1, point.Y - 1, ColorBoxUnit + 1, ColorBoxUnit + 2);
        }
    }

    private void DrawSelectedBox(Graphics graphics)
    {
        // Selection frame at the pixel position stored by PreselectColor. It uses orange-red, so
        // it can be told apart from the orange hover frame.
        if (_selectedBox.X > -1 && _selectedBox.Y > -1)
        {
            graphics.DrawRectangle(new Pen(Color.NavajoWhite), _selectedBox.X, _selectedBox.Y, ColorBoxSize.Width - 1, ColorBoxSize.Height);
            graphics.DrawRectangle(new Pen(Color.OrangeRed), _selectedBox.X - 1, _selectedBox.Y - 1, ColorBoxUnit + 1, ColorBoxUnit + 2);
        }
    }

    /// <summary>
    /// The caption sits just below the recent row. The grey outline appears while the pointer is in
    /// the strip.
    /// </summary>
    private void DrawMoreColors(Graphics graphics)
    {
        graphics.DrawString(Texte.ProjectData_MoreColors_Name, _regionFont, new SolidBrush(SeperatorFontColor), 1, TopBoxMargin4 + ColorBoxUnit + 3);
        if (_isMoreSelected)
            graphics.DrawRectangle(new Pen(Color.Gray), 2, TopBoxMargin4 + ColorBoxUnit + 2, this.Width - 5, ColorBoxUnit + 2);
    }

    private void DrawColorInfo(Graphics graphics, Font font)
    {
        if (_actualBox.X > -1 && _actualBox.Y > -1)
        {
            _ColorInfo = GetTooltipText();
            graphics.DrawString(_ColorInfo, font, new SolidBrush(SeperatorFontColor), 1, 1);
        }
    }

    /// <summary>
    /// Formats the hovered colour as its name followed by its ARGB text in parentheses. Any
    /// exception while reading the cell or formatting yields an empty line instead of breaking the
    /// paint.
    /// </summary>
    private string GetTooltipText()
    {
        if (_actualBox.X > -1 && _actualBox.Y > -1)
        {
            try
            {
                ExtendedColor selectedColor = GetSelectedColor();
                if (null != selectedColor)
                {
                    return string.Format("{0} ({1})", selectedColor.Name, selectedColor.ToFormattedArgbString());
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Turns _actualBox and the region flag into the cell's top-left pixel. Example: column 3,
    /// project row 2 gives x = 3 * 17 + 4 = 55 and y = 133 + 2 * 17 = 167; system row 2 gives y =
    /// 47 + 13 = 60.
    /// </summary>
    private Point GetSelectedPoint()
    {
        Point res = new Point(0, 0);

        res.X = _actualBox.X * (ColorBoxUnit + ColorBoxMarginX) + ColorBoxMarginX;

        if (_isSystemSelected)
        {
            if (_actualBox.Y == 0)
            {
                res.Y = TopBoxMargin1;
            }
            else
            {
                res.Y = TopBoxMargin2 + (_actualBox.Y - 1) * ColorBoxUnit;
            }
        }
        else if (_isProjectSelected)
        {
            res.Y = TopBoxMargin3 + _actualBox.Y * (ColorBoxUnit + ColorBoxMarginX);
        }
        else if (_isRecentSelected)
        {
            res.Y = TopBoxMargin4;
        }
        else if (_isMoreSelected)
        {
            res.Y = TopBoxMargin4;
        }

        return res;
    }


    /// <summary>
    /// HatchBrush with only a foreground colour uses black for the background.
    /// </summary>
    private Brush TransparentBrush(Color Fore)
    {
        return new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent75, Fore);
    }
    #endregion


    protected override void Dispose(bool disposing)
    {
        if(disposing && null != components)
            components.Dispose();

        base.Dispose(disposing);
    }// dispose

    #region Designer generated code

    /// <summary>
    /// Fixes the control at 176 by 268 pixels, the size the layout constants and DrawBorder assume,
    /// and attaches OfficeColorPaletteControl_Paint, which draws everything except the background.
    /// </summary>
    private void InitializeComponent()
    {
            this.SuspendLayout();
            // 
            // OfficeColorPaletteControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "OfficeColorPaletteControl";
            this.Size = new System.Drawing.Size(176, 268);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OfficeColorPaletteControl_Paint);
            this.ResumeLayout(false);

    }
    #endregion
}// end class
    #endregion
}// end namespace
