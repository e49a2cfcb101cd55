using GALVONIX.Common.Utilities;
using GALVONIX.Common.Utilities.Globalization;
using GALVONIX.Designer.Common.Config;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.GraphicEngine;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using DefaultIDs = GALVONIX.ProjectData.BusinessObjects.Resources.DefaultIDs;

namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// This class is the default drawing options, which are default values for units contained in a instance item set
    /// 
    /// This items are used for drawing engine behavour, 
    /// specially important for the Drawing Gobject items
    /// </summary>
    [DefaultPropertyAttribute("DrawingDefault")]
    [GlobalizedObject("GALVONIX.DesignerControler.Properties.ConfigStrings")]
    public class DrawingDefault : NotifyGlobalizedObject
    {
        #region Notify Events Property Names

        /// <summary>
        /// The foreground color had changed.
        /// </summary>
        public static string ForegroundColor = "ForeColor";

        /// <summary>
        /// The background color had changed.
        /// </summary>
        public static string BackgroundColor = "BackColor";

        /// <summary>
        /// The brush had changed
        /// </summary>
        public const string BrushInfoData = "BrushData";

        /// <summary>
        /// The fill style had changed.
        /// </summary>
        public const string FillStyleArt = "FillStyle";

        /// <summary>
        /// The custom color had changed.
        /// </summary>
        public static string CustomColors = "CustColor";

        /// <summary>
        /// The color gradient info had changed.
        /// </summary>
        public const string ColorGradient = "ColorGradient";

        /// <summary>
        /// The pen width info had changed.
        /// </summary>
        public const string PencilWidth = "PenWidth";

        /// <summary>
        /// The pen color had changed.
        /// </summary>
        public const string PencilColor = "PenColor";

        /// <summary>
        /// The pen dash style had changed.
        /// </summary>
        public const string PencilStyle = "DashStyle";

        /// <summary>
        /// The pen start cap had changed.
        /// </summary>
        public const string PencilStartCap = "StartCap";

        /// <summary>
        /// The pen end cap had changed.
        /// </summary>
        public const string PencilEndCap = "EndCap";

        /// <summary>
        /// The drawing font had changed
        /// </summary>
        public const string DrawingFont = "TextFont";

        /// <summary>
        /// Geometry flag had changed.
        /// </summary>
        public static string DoDrawGeometry = "DrawGeometry";

        /// <summary>
        /// GDI transformation behavior flag had changed.
        /// </summary>
        public static string UseGDITrans = "UseGDITransformation";

        /// <summary>
        /// Pic in draw mode property name
        /// </summary>
        public const string PicInDrawMode = "PicInDrawMode";

        /// <summary>
        /// Use of the display back color.
        /// </summary>
        public static string UseDisplBackColor = "UseDisplayBackColor";

        /// <summary>
        /// Name of the display bakcolor property.
        /// </summary>
        public static string DisplBackColor = "DisplayBackColor";

        /// <summary>
        /// Corner size 
        /// </summary>
        public static string CornerSize = "UseCornerSize";
        #endregion
        #region private members
        #region Colors

        #region Foreground Color
        // Set the default color
        private System.Drawing.Color _ForeColor = System.Drawing.Color.Black;

        /// <summary>
        /// Foreground Color ID (ColorGraiendInfo)
        /// </summary>
        [NonSerialized]
        public Guid ForeColorID = new Guid("00000001-0000-0000-0011-000000000002");
        #endregion

        #region Background Color
        // Set the default background color.
        private System.Drawing.Color _BackColor = System.Drawing.Color.White;

        /// <summary>
        /// Background Color ID (ColorGraiendInfo)
        /// </summary>
        [NonSerialized]
        public Guid BackColorID = new Guid("00000001-0000-0000-0011-000000000001");
        #endregion

        #endregion

        #region Brushes

        #region Brush Hatch
        // Brush Pattern
        private System.Drawing.Drawing2D.HatchStyle _BrushHatch = System.Drawing.Drawing2D.HatchStyle.Cross;
        #endregion

        #region Solid Brush
        // Brush solid
        private bool _SolidBrush = true;
        #endregion

        #region Texture
        // Brush Texture
        private BrushAttribute.Textures _Texture = BrushAttribute.Textures.No;
        #endregion

        #region Fill Style
        //Fill Style
        private FillStyle _FillStyle = FillStyle.Fill;
        #endregion

        #region Color Gradient Info
        // Color Gradient
        private GradientInfo _CGradient = new GradientInfo(true, DefaultIDs.NoColorGradient, "NoColorGradient");
        #endregion

        #region Brush Data
        #endregion

        #endregion

        #region Pencils
        #region Pen width
        /// <summary>
        /// The pen width is an integer with no lower bound enforced anywhere in this class.
        /// </summary>
        private int _PenWidth = 1;
        #endregion
        #region Pen color
        /// <summary>
        /// The pen color and the foreground color start equal, and their IDs match below as well.
        /// </summary>
        private System.Drawing.Color _PenColor = System.Drawing.Color.Black;

        /// <summary>
        /// Foreground Color ID (ColorGraiendInfo)
        /// </summary>
        [NonSerialized]
        public Guid PenColorID = new Guid("00000001-0000-0000-0011-000000000002");
        #endregion
        #region Dash Style

        /// <summary>
        /// Left at the enum's zero value, DashStyle.Solid, the default declared on the property.
        /// </summary>
        private DashStyle _DashStyle;
        #endregion
        #region Start Cap
        /// <summary>
        /// Both caps start Round, matching the DefaultValue attributes on StartCap and EndCap.
        /// </summary>
        private LineCap _StartCap = System.Drawing.Drawing2D.LineCap.Round;
        #endregion
        #region End Cap
        private LineCap _EndCap = System.Drawing.Drawing2D.LineCap.Round;
        #endregion
        #endregion

        #region Text

        #region Text Font
        // Default Text Font
        private System.Drawing.Font _TextFont = new System.Drawing.Font("Arial", 12);

        /// <summary>
        /// Indicates what text charcateristic we should use when editing text. 
        /// IMPORTANT NOTE: this isn't part of the default but part of the 
        /// WorkSpace, as theere is only one set of default for all workspaces 
        /// we orgniaze it here for convenience
        /// </summary>
        [NonSerialized]
        public TextFontChanges FontChanges = TextFontChanges.All;
        #endregion

        #endregion

        #region Special

        #region Draw Geometry
        // Draw Primitive geometry Flag
        private bool _DrawGeometry = false;
        #endregion
        #region Use GDI Transformation
        // Flag for the TypeObject to use for Transformation the GDI logic
        private bool _UseGDITransformation = true;
        #endregion

        #region SelectionDrawing

        /// <summary>
        /// Flag for the transpencency that falls over class items that should be
        /// Wysiwyg when using drawing classes.
        /// </summary>
        private bool _TranspencyOnClassObjectsInInstance = true;

        /// <summary>
        /// Indicates how the graphic engine, outlines the objects selected for Static symbols.
        /// Whole Bounding box, Bounding Box of the first poly, or outline of each item in the symbol
        /// </summary>
        private bool _OutlineSelectionForStaticSymbols = false;

        #endregion

        /// <summary>
        /// Flag for the control rendering method - its best outlined here. 
        /// </summary>
        private bool _RenderCustomControls = false;

        /// <summary>
        /// Flag to determine if we will use the IE renderer or the Older one usw the PictureRenderer
        /// </summary>
        private bool _UseIERenderer = true;

        #endregion
        #region DisplayImage
        /// <summary>
        /// Flag for the control rendering method - its best outlined here.
        /// </summary>
        private bool _UseDisplayBackColor = false;
        /// <summary>
        /// Color for the control rendering method - its best outlined here.
        /// </summary>
        private System.Drawing.Color _DisplayBackColor = System.Drawing.Color.White;
        #endregion

        #region EditBitmap
        // which EBI to call
        private string _EditBitmapCall = String.Empty;
        #endregion

        #region AlarmObjects

        /// <summary>
        /// Flag that controlls if the instance values inside a alarm link should map into the object type
        /// IMPORTANT NOTE: this isn't part of the default but part of the 
        /// WorkSpace, as theere is only one set of default for all workspaces 
        /// we orgniaze it here for convenience
        /// </summary>
        private bool _TakeInstValuesToAOType = true;

        #endregion

        #region DisplayModeSelection

        /// <summary>
        /// Display the attribute tree for selection of attribute
        /// The Item Set also has a property for this.
        /// If the Item Set wants to display it, and this is false then we dont
        /// </summary>
        private bool _DisplayAttributeGrid = true;

        /// <summary>
        /// Display more that one item in the instances in the left list box
        /// </summary>
        private bool _DisplayMultipleItemsInGrid = true;
        /// <summary>
        /// Pic In draw mode property
        /// </summary>
        private PictureInDrawMode _pictureInDrawMode = PictureInDrawMode.Transparent;

        #endregion

        #region PictureDropMode

        /// <summary>
        /// Set the type of pic drop mode.
        /// </summary>
        private PictureDropMode _pictureDropMode = PictureDropMode.Point;
        #endregion

        #region Origin

        /// <summary>
        /// Set the origin for the drop of a pic
        /// </summary>
        private Point _Origin = new Point(0, 0);
        #endregion

        #region Design Items (Multi)
        /// <summary>
        /// Only stored; nothing in this class reacts to it.
        /// </summary>
        private bool _CheckItemOutState = false;
        #endregion

        #region Colorbar
        // Custom Colorbar Colors
        private Color[] _ColorBar = new System.Drawing.Color[]{
			Color.Black,		 Color.White, Color.LightGray,     Color.Gray,      Color.DarkGray,
			Color.Blue, 		 Color.Red,   Color.Green,         Color.Magenta,	    Color.Cyan,
			Color.Yellow,		 Color.Brown, Color.DarkBlue,      Color.DarkRed,   Color.DarkGreen,
			Color.LightBlue};

        #endregion
        #endregion
        #region Properties

        #region Colors

        #region Foreground color

        /// <summary>
        /// Foreground color.
        /// </summary>
        /// <value>The color to use when drawing text.</value>
        [GlobalizedProperty("ForeColor_Name")]
        [GlobalizedDescription("ForeColor_Desc")]
        [GlobalizedCategory("Category_Colors")]
        [DefaultValue(typeof(System.Drawing.Color), "Black")]
        [XmlIgnore]
        [NoUpdate]
        public System.Drawing.Color ForeColor
        {
            // Returns the stored color; a change goes through the setter below, which raises an
            // event only when the value differs.
            get { return (_ForeColor); }
            set
            {
                if (_ForeColor != value)
                {
                    _ForeColor = value;
                    // The event passes the name held in ForegroundColor, which is "ForeColor";
                    // listeners match on that string, and it is a writable static field, so
                    // changing it changes the name sent.
                    callPropertyChanged(ForegroundColor);
                }
            }
        }


        /// <summary>
        /// Force the Foreground Color Value (ignoring the changed event)
        /// </summary>
        public System.Drawing.Color ForceForeColor
        {
            set
            {
                // The value is stored and announced even when it equals the current one, so a
                // listener refreshes unconditionally; the event is not skipped despite the
                // summary.
                _ForeColor = value;
                // Still call the event so it updates.
                callPropertyChanged(ForegroundColor);
            }
        }

        #endregion
        #region Background Color
        /// <summary>
        /// Background Color.
        /// </summary>
        /// <value>The color of the background.</value>
        [GlobalizedProperty("BackColor_Name")]
        [GlobalizedDescription("BackColor_Desc")]
        [GlobalizedCategory("Category_Colors")]
        [DefaultValue(typeof(System.Drawing.Color), "White")]
        [XmlIgnore]
        [NoUpdate]
        public System.Drawing.Color BackColor
        {
            // Returns the stored background color.
            get { return (_BackColor); }
            set
            {
                if (_BackColor != value)
                {
                    _BackColor = value;
                    // Raises the name held in BackgroundColor, which is "BackColor".
                    callPropertyChanged(BackgroundColor);
                }
            }
        }

        /// <summary>
        /// Force the Background Color Value (ignoring the changed event)
        /// </summary>
        public System.Drawing.Color ForceBackColor
        {
            set
            {
                // Stored and announced unconditionally, as with ForceForeColor.
                _BackColor = value;
                // Still call the event so it updates.
                callPropertyChanged(BackgroundColor);
            }
        }
        #endregion

        #endregion
        #region Brushes
        #region Brush Hatch
        /// <summary>
        /// BrushHatch pattern.
        /// </summary>
        [GlobalizedProperty("BrushHatch_Name")]
        [GlobalizedDescription("BrushHatch_Desc")]
        [GlobalizedCategory("Category_Brushes")]
        [DefaultValue(typeof(System.Drawing.Drawing2D.HatchStyle), "Cross")]
        [XmlIgnore]
        [NoUpdate]
        public System.Drawing.Drawing2D.HatchStyle BrushHatch
        {
            // The hatch is kept even while the brush is solid or textured, so switching back
            // restores it.
            get { return (_BrushHatch); }
            set
            {
                if (_BrushHatch != value)
                {
                    // Choosing a hatch switches the brush to hatched mode: solid is cleared and
                    // any texture dropped, so one brush kind is active at a time.
                    _SolidBrush = false;
                    _BrushHatch = value;
                    _Texture = BrushAttribute.Textures.No;
                    // All brush parts share the single notification name "BrushData", so a
                    // listener reads BrushData to see which part changed.
                    callPropertyChanged(BrushInfoData);
                }
            }
        }
        #endregion
        #region Solid Brush
        /// <summary>
        /// Use Solid brush.
        /// </summary>
        [GlobalizedProperty("SolidBrush_Name")]
        [GlobalizedDescription("SolidBrush_Desc")]
        [GlobalizedCategory("Category_Brushes")]
        [DefaultValue(true)]
        [XmlIgnore]
        [NoUpdate]
        public bool SolidBrush
        {
            // True means a plain fill, with hatch and texture ignored.
            get { return (_SolidBrush); }
            set
            {
                if (_SolidBrush != value)
                {
                    // Turning solid on clears the texture, but turning it off leaves hatch and
                    // texture as they were, so the previous hatch becomes the active pattern
                    // again.
                    _SolidBrush = value;
                    if (_SolidBrush)
                    {
                        _Texture = BrushAttribute.Textures.No;
                    }
                    // Raised only when the solid flag actually flips; a texture cleared as a side
                    // effect is covered by this same event.
                    callPropertyChanged(BrushInfoData);
                }
            }
        }
        #endregion
        #region Brush Texture
        /// <summary>
        /// Texture pattern.
        /// </summary>
        [GlobalizedProperty("Texture_Name")]
        [GlobalizedDescription("Texture_Desc")]
        [GlobalizedCategory("Category_Brushes")]
        [DefaultValue(typeof(GALVONIX.GraphicEngine.BrushAttribute.Textures), "No")]
        [XmlIgnore]
        [NoUpdate]
        public GALVONIX.GraphicEngine.BrushAttribute.Textures Texture
        {
            // Textures.No means no texture is in use.
            get { return (_Texture); }
            set
            {
                if (_Texture != value)
                {
                    // Picking a texture turns off solid but leaves the hatch style as it was; the
                    // brush reads both values together through BrushData.
                    _SolidBrush = false;
                    _Texture = value;
                    // Raised once for the texture and the solid flag together.
                    callPropertyChanged(BrushInfoData);
                }
            }
        }
        #endregion
        #region Brush Data

        /// <summary>
        /// Get the BrushInfo for Use in a Item Set.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [NoUpdate]
        public BrushInfo BrushData
        {
            // A new BrushInfo is built on every read from the three separate fields, so changing
            // the returned object does not change these settings.
            get { return new BrushInfo(_SolidBrush, _BrushHatch, _Texture); }
            set
            {
                // Unlike the single-field setters, this one copies each part as given and does not
                // reset the others, so a BrushInfo that is both solid and textured is stored
                // unchanged.
                bool notify = false;
                // Check and see if the solid brush is the same.
                if (_SolidBrush != value.Solid)
                {
                    _SolidBrush = value.Solid;
                    // Each part compares and copies on its own; the flag collects the changes so a
                    // single event follows.
                    notify = true;
                }

                // Check and see if the brush hatch is the same.
                if (BrushHatch != value.Style)
                {
                    _BrushHatch = value.Style;
                    notify = true;
                }

                // Check and see if the texture is the same.
                if (_Texture != value.Texture)
                {
                    _Texture = value.Texture;
                    notify = true;
                }

                // Raise the event only one time not for ever item that changed.
                if (notify)
                {
                    // Uses the same name as the hatch, solid and texture setters, so any brush
                    // change reaches listeners under "BrushData".
                    callPropertyChanged(BrushInfoData);
                }
            }
        }
        /// <summary>
        /// Force the Brush Data Value (ignoring the changed event)
        /// </summary>
        public BrushInfo ForceBrushData
        {
            set
            {
                // All three parts are overwritten without comparison, so listeners are notified
                // even when nothing differs.
                _SolidBrush = value.Solid;
                _BrushHatch = value.Style;
                _Texture = value.Texture;

                // Still call the event so it updates.
                callPropertyChanged(BrushInfoData);
            }
        }
        #endregion
        #region Fill Art
        /// <summary>
        /// Fill Art points.
        /// </summary>
        [GlobalizedProperty("FillArt_Name")]
        [GlobalizedDescription("FillArt_Desc")]
        [GlobalizedCategory("Category_Brushes")]
        [DefaultValue(typeof(FillStyle), "Fill")]
        [XmlIgnore]
        [NoUpdate]
        public FillStyle FillArt
        {
            // The fill style, reported separately from the brush data.
            get { return (_FillStyle); }
            set
            {
                if (_FillStyle != value)
                {
                    _FillStyle = value;
                    // The event name is "FillStyle" while the property is FillArt, so listeners
                    // must match the constant and not the property name.
                    callPropertyChanged(FillStyleArt);
                }
            }
        }
        /// <summary>
        /// Force the Fill Art (ignoring the changed event)
        /// </summary>
        public FillStyle ForceFillArt
        {
            set
            {
                // Raised unconditionally, even if the fill style is unchanged.
                _FillStyle = value;
                // Still call the event so it updates.
                callPropertyChanged(FillStyleArt);
            }
        }
        #endregion
        #region Color Gradient
        /// <summary>
        /// Gradient to use when filling.
        /// </summary>
        [GlobalizedProperty("ColorGradient_Name")]
        [GlobalizedDescription("ColorGradient_Desc")]
        [GlobalizedCategory("Category_Brushes")]
        [DefaultValue(typeof(GALVONIX.GraphicEngine.GradientInfo), "NoColorGradient")]
        [XmlIgnore]
        [NoUpdate]
        public GradientInfo CGradient
        {
            // Returns the instance held, not a copy.
            get { return (_CGradient); }
            set
            {
                // IsEqual decides whether a change is raised; a null value is handed to IsEqual on
                // the current gradient.
                if (_CGradient.IsEqual(value) == false)
                {
                    // The instance passed in is kept, not a copy, so changing it later changes
                    // these defaults without a notification.
                    _CGradient = value;
                    callPropertyChanged(ColorGradient);
                }
            }
        }
        /// <summary>
        /// Force the Color Gradient Value (ignoring the changed event)
        /// </summary>
        public GradientInfo ForceCGradient
        {
            set
            {
                // The gradient is replaced without IsEqual, so even an equal gradient notifies.
                _CGradient = value;
                // Still call the event so it updates.
                callPropertyChanged(ColorGradient);
            }
        }
        #endregion
        #endregion
        #region Pens
        #region Pen Width
        /// <summary>
        /// Pen Width
        /// </summary>
        [GlobalizedProperty("PenWidth_Name")]
        [GlobalizedDescription("PenWidth_Desc")]
        [GlobalizedCategory("Category_Pens")]
        [DefaultValue(1)]
        [XmlIgnore]
        [NoUpdate]
        public int PenWidth
        {
            // The width as stored, unvalidated.
            get { return (_PenWidth); }
            set
            {
                // No range check: zero or negative widths are stored and passed on as given.
                if (_PenWidth != value)
                {
                    _PenWidth = value;
                    callPropertyChanged(PencilWidth);
                }
            }
        }
        /// <summary>
        /// Force the Pen Width Value (ignoring the changed event)
        /// </summary>
        public int ForcePenWidth
        {
            set
            {
                // Stored without range check and announced unconditionally.
                _PenWidth = value;

                // Still call the event so it updates.
                callPropertyChanged(PencilWidth);
            }
        }
        #endregion Pen Width
        #region Pen Color
        /// <summary>
        /// Pen Color.
        /// </summary>
        [GlobalizedProperty("PenColor_Name")]
        [GlobalizedDescription("PenColor_Desc")]
        [GlobalizedCategory("Category_Pens")]
        [DefaultValue(typeof(System.Drawing.Color), "Black")]
        [XmlIgnore]
        [NoUpdate]
        public System.Drawing.Color PenColor
        {
            // The pen color as stored.
            get { return (_PenColor); }
            set
            {
                if (_PenColor != value)
                {
                    // The pen color's change is reported as "PenColor".
                    _PenColor = value;
                    callPropertyChanged(PencilColor);
                }
            }
        }

        /// <summary>
        /// Force the Pen Color Value (ignoring the changed event)
        /// </summary>
        public System.Drawing.Color ForcePenColor
        {
            set
            {
                // Raised even when the color is unchanged.
                _PenColor = value;

                // Still call the event so it updates.
                callPropertyChanged(PencilColor);
            }
        }
        #endregion Pen Color
        #region Dash Style
        /// <summary>
        /// Dash Style.
        /// </summary>
        [GlobalizedProperty("DashStyle_Name")]
        [GlobalizedDescription("DashStyle_Desc")]
        [GlobalizedCategory("Category_Pens")]
        [DefaultValue(typeof(System.Drawing.Drawing2D.DashStyle), "Solid")]
        [XmlIgnore]
        [NoUpdate]
        public System.Drawing.Drawing2D.DashStyle DashStyle
        {
            // With no initializer the field holds the enum's zero value, DashStyle.Solid, which
            // matches the declared default.
            get { return (_DashStyle); }
            set
            {
                if (_DashStyle != value)
                {
                    // The dash style is reported as "DashStyle".
                    _DashStyle = value;
                    callPropertyChanged(PencilStyle);
                }
            }
        }

        /// <summary>
        /// Force the Dash Style Value (ignoring the changed event)
        /// </summary>
        public System.Drawing.Drawing2D.DashStyle ForceDashStyle
        {
            set
            {
                // Raised even when the style is unchanged.
                _DashStyle = value;

                // Still call the event so it updates.
                callPropertyChanged(PencilStyle);
            }
        }
        #endregion Dash Style
        #region Start Cap
        /// <summary>
        /// Start cap.
        /// </summary>
        [GlobalizedProperty("StartCap_Name")]
        [GlobalizedDescription("StartCap_Desc")]
        [GlobalizedCategory("Category_Pens")]
        [DefaultValue(typeof(System.Drawing.Drawing2D.LineCap), "Round")]
        [NoUpdate]
        public System.Drawing.Drawing2D.LineCap StartCap
        {
            // The start cap as stored.
            get { return (_StartCap); }
            set
            {
                if (_StartCap != value)
                {
                    // The start cap is reported as "StartCap"; unlike most pen settings this
                    // property is not XmlIgnore, so it is also written by XML serialization.
                    _StartCap = value;
                    callPropertyChanged(PencilStartCap);
                }
            }
        }
        /// <summary>
        /// Force the Start Cap (ignoring the changed event)
        /// </summary>
        public System.Drawing.Drawing2D.LineCap ForceStartCap
        {
            set
            {
                // Raised even when the cap is unchanged.
                _StartCap = value;
                // Still call the event so it updates.
                callPropertyChanged(PencilStartCap);
            }
        }
        #endregion
        #region End Cap
        /// <summary>
        /// End cap.
        /// </summary>
        [GlobalizedProperty("EndCap_Name")]
        [GlobalizedDescription("EndCap_Desc")]
        [GlobalizedCategory("Category_Pens")]
        [DefaultValue(typeof(System.Drawing.Drawing2D.LineCap), "Round")]
        [NoUpdate]
        public System.Drawing.Drawing2D.LineCap EndCap
        {
            // The end cap as stored.
            get { return (_EndCap); }
            set
            {
                if (_EndCap != value)
                {
                    // The end cap is reported as "EndCap"; it is serialized to XML like StartCap.
                    _EndCap = value;
                    callPropertyChanged(PencilEndCap);
                }
            }
        }
        /// <summary>
        /// Force the End Cap (ignoring the changed event)
        /// </summary>
        public System.Drawing.Drawing2D.LineCap ForceEndCap
        {
            set
            {
                // Raised even when the cap is unchanged.
                _EndCap = value;

                // Still call the event so it updates.
                callPropertyChanged(PencilEndCap);
            }
        }
        #endregion
        #endregion
        #region Text Font
        /// <summary>
        /// Font for Text1 text.
        /// </summary>
        [GlobalizedProperty("TextFont_Name")]
        [GlobalizedDescription("TextFont_Desc")]
        [GlobalizedCategory("Category_Text")]
        [DefaultValue(typeof(System.Drawing.Font), "Arial, 12")]
        [XmlIgnore]
        [NoUpdate]
        public System.Drawing.Font TextFont
        {
            // Returns the shared font instance; callers must not dispose it.
            get { return (_TextFont); }
            set
            {
                // Font equality compares the font's attributes, so assigning an equal font
                // notifies nothing and the instance already held is kept.
                if (_TextFont != value)
                {
                    // The font passed in is stored as is and the previous one is not disposed
                    // here, so the caller still owns both instances.
                    _TextFont = value;
                    callPropertyChanged(DrawingFont);
                }
            }
        }

        /// <summary>
        /// Force the Text Font Value (ignoring the changed event)
        /// </summary>
        public System.Drawing.Font ForceTextFont
        {
            set
            {
                // The font is replaced and announced even if equal; the earlier instance is left
                // as it is.
                _TextFont = value;

                // Still call the event so it updates.
                callPropertyChanged(DrawingFont);
            }
        }
        #endregion
        #region Special
        #region Draw Geometry
        /// <summary>
        /// Draw Geometry (Used in drawing Primitves).
        /// </summary>
        [GlobalizedProperty("DrawGeometry_Name")]
        [GlobalizedDescription("DrawGeometry_Desc")]
        [GlobalizedCategory("Category_Special")]
        [DefaultValue(false)]
        public bool DrawGeometry
        {
            // The geometry flag as stored.
            get { return (_DrawGeometry); }
            set
            {
                // ALWAYS PRODUCE EVENTS AT THIS LEVEL FOR EVERY ITEM CHANGED. Doing it else wise may cause a race condition.
                _DrawGeometry = value;
                callPropertyChanged(DoDrawGeometry);
            }
        }
        #endregion
        #region Use GDI Transformation
        /// <summary>
        /// Use GDI Transformation (Used to turn on the standard transformation logic - like mirroring with rotation).
        /// </summary>
        [GlobalizedProperty("UseGDITransformation_Name")]
        [GlobalizedDescription("UseGDITransformation_Desc")]
        [GlobalizedCategory("Category_Special")]
        [DefaultValue(true)]
        public bool UseGDITransformation
        {
            // The GDI transformation flag as stored.
            get { return (_UseGDITransformation); }
            set
            {
                // Raises "UseGDITransformation" on every assignment.
                _UseGDITransformation = value;
                callPropertyChanged(UseGDITrans);
            }
        }
        #endregion

        #region TranspencyOnClassObjectsInInstance

        /// <summary>
        /// Is there Transpency on Class Defined Objects that are Hooked into instances.
        /// </summary>
        [GlobalizedProperty("PictureClassItemsTransparency_Name")]
        [GlobalizedDescription("PictureClassItemsTransparency_Desc")]
        [GlobalizedCategory("Category_Special")]
        [DefaultValue(true)]
        public bool TranspencyOnClassObjectsInInstance
        {
            get { return (_TranspencyOnClassObjectsInInstance); }
            set
            {
                // This and the other plain flags that follow only store the value; nothing is
                // announced and nothing else is updated.
                _TranspencyOnClassObjectsInInstance = value;
            }
        }
        #endregion
        #region
        /// <summary>
        /// How is outlining of static objects used in the graphic engine ?
        /// </summary>
        [GlobalizedProperty("OutlineSelectionForStaticSymbols_Name")]
        [GlobalizedDescription("OutlineSelectionForStaticSymbols_Desc")]
        [GlobalizedCategory("Category_Special")]
        [DefaultValue(false)]
        public bool OutlineSelectionForStaticSymbols
        {
            get { return (_OutlineSelectionForStaticSymbols); }
            set
            {
                _OutlineSelectionForStaticSymbols = value;
            }
        }
        #endregion
        #region RenderCustomControl

        /// <summary>
        /// Get\Set if using the new method to Render for intimate custom controls.
        /// For most use this can stay FALSE, custom controls can be drawn normally.
        /// Turn ON in cases where custom controls are overlayed over each other.
        /// </summary>
        [GlobalizedProperty("RenderCustomControls_Name")]
        [GlobalizedDescription("RenderCustomControls_Desc")]
        [GlobalizedCategory("Category_Special")]
        [DefaultValue(false)]
        public bool RenderCustomControls
        {
            // Holds the value last set here; the static on DynCustomControl can be changed
            // elsewhere and is not read back.
            get { return (_RenderCustomControls); }
            set
            {
                // Besides storing the flag, this writes a static on DynCustomControl, so the
                // setting applies to every custom control in the process, not only to this default
                // set.
                _RenderCustomControls = value;
                // Loading this object through its setter changes the global renderer state as a
                // side effect; the setting is not confined to this instance.
                DynCustomControl.RenderCustomControl = _RenderCustomControls;
            }
        }

        #endregion

        [GlobalizedProperty("UseIERenderer_Name")]
        [GlobalizedDescription("UseIERenderer_Desc")]
        [GlobalizedCategory("Category_Special")]
        [DefaultValue(true)]
        public bool UseIERenderer
        {
            // Holds the value last set here; the static on DynControlBase is not read back.
            get { return (_UseIERenderer); }
            set
            {
                // This writes a static on DynControlBase as well, so every control in the process
                // switches renderer together.
                _UseIERenderer = value;
                DynControlBase.UseIERenderer = _UseIERenderer;
            }
        }
        #endregion
        #region DisplayBackColor
        /// <summary>
        /// Use Custom Display back color
        /// </summary>
        [GlobalizedProperty("UseDisplayBackColor_Name")]
        [GlobalizedDescription("UseDisplayBackColor_Desc")]
        [GlobalizedCategory("Category_Preview")]
        [DefaultValue(false)]
        public bool UseDisplayBackColor
        {
            // The flag as stored.
            get { return (_UseDisplayBackColor); }
            set
            {
                // Raises "UseDisplayBackColor" on every assignment, equal or not.
                _UseDisplayBackColor = value;
                callPropertyChanged(UseDisplBackColor);
            }
        }

        /// <summary>
        /// Gets\sets the Background Color to use when specifed in instances
        /// </summary>
        [GlobalizedProperty("DisplayBackColor_Name")]
        [GlobalizedDescription("DisplayBackColor_Desc")]
        [GlobalizedCategory("Category_Preview")]
        [DefaultValue(typeof(System.Drawing.Color), "White")]
        [XmlIgnore]
        public System.Drawing.Color DisplayBackColor
        {
            // The display back color as stored.
            get { return (_DisplayBackColor); }
            set
            {
                // The color itself is XmlIgnore; it is saved through DisplayBackColorName, and
                // setting that name also raises this event.
                _DisplayBackColor = value;
                callPropertyChanged(DisplBackColor);
            }
        }

        /// <summary>
        /// Gets/sets the Background color for serialization and display on designer
        /// </summary>
        [Browsable(false)]
        public string DisplayBackColorName
        {
            // A color built from ARGB values gives its hex digits as Name; the setter reads
            // those back through FromArgb, and other names through FromName.
            get { return (DisplayBackColor.Name); }
            // Color.FromName does not throw on an unknown name; it yields a color whose ARGB value
            // is zero, and that value is stored and announced like any other.
            set { DisplayBackColor = PictureDefault.ColorFromName(value); }
        }
        #endregion

        #region Edit Bitmap
        /// <summary>
        /// Which EBI should be called
        /// </summary>
        [Editor(typeof(ApplicationUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [GlobalizedProperty("EditBitmapCall_Name")]
        [GlobalizedDescription("EditBitmapCall_Desc")]
        [GlobalizedCategory("Category_EditBitmap")]
        [DefaultValue("")]
        public string EditBitmapCall
        {
            // An empty string means no call has been chosen.
            get { return (_EditBitmapCall); }
            set
            {
                // Stored as given, with no check for null or empty.
                _EditBitmapCall = value;
            }
        }

        #endregion

        #region
        [GlobalizedProperty("TakeInstValuesToAOType_Name")]
        [GlobalizedDescription("TakeInstValuesToAOType_Desc")]
        [GlobalizedCategory("Category_AO")]
        [DefaultValue(true)]
        public bool TakeInstValuesToAOType
        {
            get { return (_TakeInstValuesToAOType); }
            set
            {
                _TakeInstValuesToAOType = value;
            }
        }
        #endregion
        #region DrawMode
        /// <summary>
        /// if we draw the attribute grid - items choosen in that if no further instances are hooked up to that attribute
        /// this should be false
        /// </summary>
        [GlobalizedProperty("DisplayAttributeGrid_Name")]
        [GlobalizedDescription("DisplayAttributeGrid_Desc")]
        [GlobalizedCategory("Category_DrawMode")]
        [DefaultValue(true)]
        public bool DisplayAttributeGrid
        {
            get { return (_DisplayAttributeGrid); }
            set
            {
                _DisplayAttributeGrid = value;
            }
        }

        /// <summary>
        /// Display more that one instance field name and value in the left list box
        /// </summary>
        [GlobalizedProperty("DisplayMultipleItemsInGrid_Name")]
        [GlobalizedDescription("DisplayMultipleItemsInGrid_Desc")]
        [GlobalizedCategory("Category_DrawMode")]
        [DefaultValue(true)]
        public bool DisplayMultipleItemsInGrid
        {
            get { return (_DisplayMultipleItemsInGrid); }
            set
            {
                _DisplayMultipleItemsInGrid = value;
            }
        }
        /// <summary>
        /// Overloaded item state ?
        /// </summary>
        [GlobalizedProperty("CheckItemOutState_Name")]
        [GlobalizedDescription("CheckItemOutState_Desc")]
        [GlobalizedCategory("Category_DrawMode")]
        [DefaultValue(false)]
        public bool CheckItemOutState
        {
            get { return (_CheckItemOutState); }
            set
            {
                // Plain storage; no event.
                _CheckItemOutState = value;
            }
        }

        [GlobalizedProperty("PictureInDrawMode_Name")]
        [GlobalizedDescription("PictureInDrawMode_Desc")]
        [GlobalizedCategory("Category_DrawMode")]
        [DefaultValue(PictureInDrawMode.Transparent)]
        public PictureInDrawMode PictureInDrawMode
        {
            // The draw mode as stored.
            get { return (_pictureInDrawMode); }
            set
            {
                // ALWAYS PRODUCE EVENTS AT THIS LEVEL FOR EVERY ITEM CHANGED. Doing it else wise may cause a race condition.
                if (_pictureInDrawMode != value)
                {
                    _pictureInDrawMode = value;
                    // Raised under "PicInDrawMode", which matches the property's name.
                    callPropertyChanged(PicInDrawMode);
                }
            }
        }
        #endregion

        #region PictureDropMode

        /// <summary>
        /// Picture Drop Mode.
        /// </summary>
        [GlobalizedProperty("PictureDropMode_Name")]
        [GlobalizedDescription("PictureDropMode_Desc")]
        [GlobalizedCategory("Category_DropMode")]
        [DefaultValue(PictureDropMode.Point)]
        public PictureDropMode PictureDropMode
        {
            // The drop mode as stored.
            get { return (_pictureDropMode); }
            set
            {
                // Drop mode, origin, edit bitmap call, draw mode flags and the alarm object flag
                // raise no change event, so listeners learn of new values only by reading them.
                _pictureDropMode = value;
            }
        }
        #endregion

        #region Origin

        /// <summary>
        /// Origin for the drop of an instance.
        /// </summary>
        [GlobalizedProperty("PictureInstanceDropOrigin_Name")]
        [GlobalizedDescription("PictureInstanceDropOrigin_Desc")]
        [GlobalizedCategory("Category_DropMode")]
        [DefaultValue(typeof(Point), "0, 0")]
        public Point Origin
        {
            // The origin as stored, default 0, 0.
            get { return (_Origin); }
            set
            {
                // Point is a value type, so the origin is stored as a copy and cannot be changed
                // from outside except through this setter.
                _Origin = value;
            }
        }
        #endregion
        #region Colorbar
        /// <summary>
        /// Custom colorbar colors.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [NoUpdate]
        public Color[] CustColor
        {
            // The array itself is returned, not a copy, so a caller that changes an element alters
            // the color bar without raising CustColor.
            get { return (_ColorBar); }
            // The guard compares array references only: assigning a new array with the same colors
            // still notifies, while changing elements of the current array and assigning it back
            // notifies nothing.
            set
            {
                // ALWAYS PRODUCE EVENTS AT THIS LEVEL FOR EVERY ITEM CHANGED. Doing it else wise may cause a race condition.
                if (_ColorBar != value)
                {
                    _ColorBar = value;
                    // Listeners receive "CustColor", the value of CustomColors.
                    callPropertyChanged(CustomColors);
                }
            }
        }
        #endregion
        #endregion
    }
}
