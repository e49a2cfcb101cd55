using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using GALVONIX.GraphicEngine;

using GALVONIX.Common.Utilities.Globalization;

namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// This structure is used to define the defaults Picture Settings 
    /// </summary>
    [
        DefaultProperty("Origin"),
        GlobalizedObject("GALVONIX.DesignerControler.Properties.ConfigStrings")
    ]
    public class PictureDefault : GlobalizedObject
    {
        #region Global Members and Structures

        /// <summary>
        /// Plain serializable copy of a font. The *FontData properties use it because the Font
        /// properties are skipped by XML serialization.
        /// </summary>
        public struct FontData
        {
            public string FaceName;
            public float Size;
            public FontStyle Style;

            /// <summary>
            /// Builds a new Font object every time it is called. Callers that replace a stored font
            /// with the result own that object.
            /// </summary>
            public Font ToFont()
            {
                return new Font(FaceName, Size, Style);
            }

            /// <summary>
            /// Keeps only the face name, size and style. The unit, character set and vertical flag
            /// of the source font are dropped, so a round trip gives back a font in the default
            /// unit.
            /// </summary>
            public static FontData FromFont(Font Use)
            {
                return new FontData() { FaceName = Use.Name, Size = Use.Size, Style = Use.Style };
            }
        }
        #endregion;

        #region Private Members

        private Point           _Origin               = new Point(0, 0);    // The picture origin in the graphic space
        private Size            _Size                 = new Size(1024, 768);// The picture size in the graphic space
        /// <summary>
        /// Grey 204,204,204 is the value of the named colour LightGray, which is the DefaultValue
        /// declared on BackColor. A value made with FromArgb has no name, though, so BackColorName
        /// returns hex text for it.
        /// </summary>
        private Color           _BackColor            = Color.FromArgb(204, 204, 204);
        private Color           _ForeColor            = Color.Black;
        private Font            _ButtonKeyFont        = new Font("Arial", 12);
        private Font            _TextFont             = new Font("Arial", 12);
        private Font            _NumericFont          = new Font("Arial", 12);
        private Font            _SymbolFont           = new Font("Arial", 12);
        /// <summary>
        /// Kept within 0..1000 by the SleepTime setter. The field starts at 100, which matches its
        /// DefaultValue.
        /// </summary>
        private int             _SleepTime            = 100;               // The Sleep time beetween the screen redraw

        //Color defaults related to the picture related to the Designer Module.
        private Color           _AssemblyFrameBackColor = Color.White;
        private Color _DrawFrameBackColor = Color.LightBlue;
        private Color _AnimationFrameBackColor = Color.LemonChiffon;
        private Color _OutPictureSymbolColor = Color.Red;
        /// <summary>
        /// Kept within 0..32 by the DesignerFrameSize setter. The starting value of 15 matches its
        /// DefaultValue.
        /// </summary>
        private int _DesignerFrameSize = 15;
        #endregion;

        /// <summary>
        /// Reserved for Serialization
        /// </summary>
        internal PictureDefault()
        {

        }

        internal static Color ColorFromName(string value)
        {
            Color color = Color.FromName(value);
            int argb;
            if (!color.IsKnownColor && int.TryParse(value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out argb))
            {
                return Color.FromArgb(argb);
            }
            return color;
        }

        #region Properties

        #region Geometry
        /// <summary>
        /// The offset of the picture in the graphic space
        /// </summary>
        [
            GlobalizedProperty("PictureOrigin_Name"),
            GlobalizedDescription("PictureOrigin_Desc"),
            GlobalizedCategory("Category_PictureGeometry"),
            DefaultValue(typeof(Point), "0, 0")
        ]
        public Point Origin
        {
            get
            {
                return _Origin;
            }
            set
            {
                _Origin = value;
            }
        }

        /// <summary>
        /// The size of the picture in the graphic space
        /// </summary>		
        [
            GlobalizedProperty("PictureSize_Name"),
            GlobalizedDescription("PictureSize_Desc"),
            GlobalizedCategory("Category_PictureGeometry"),
            DefaultValue(typeof(Size), "1024, 768")
        ]
        public Size Size
        {
            get
            {
                return _Size;
            }
            set
            {
                _Size = value;
            }
        }
        #endregion

        #region Display
        /// <summary>
        /// The BackColor of the picture 
        /// </summary>
        [
            GlobalizedProperty("PictureBackColor_Name"),
            GlobalizedDescription("PictureBackColor_Desc"),
            GlobalizedCategory("Category_PictureDisplay"),
            DefaultValue(typeof(Color), "LightGray"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Color BackColor
        {
            get
            {
                return _BackColor;
            }
            set
            {
                _BackColor = value;
            }
        }

        /// <summary>
        /// Text value for Serialization 
        /// </summary>
        [
            Browsable(false)
        ]
        public string BackColorName
        {
            get
            {
                // Named colours serialize by name. Colours built from ARGB give their hex digits
                // here, which the setter parses back into that colour on load.
                return BackColor.Name;
            }
            set
            {
                // Setting this replaces BackColor. It is the only path by which XML serialization
                // restores the colour, because BackColor itself is marked XmlIgnore.
                BackColor = ColorFromName(value);
            }
        }
        /// <summary>
        /// The ForeColor of the picture
        /// </summary>
        [
            GlobalizedProperty("PictureForeColor_Name"),
            GlobalizedDescription("PictureForeColor_Desc"),
            GlobalizedCategory("Category_PictureDisplay"),
            DefaultValue(typeof(Color), "Black"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Color ForeColor
        {
            get
            {
                return _ForeColor;
            }
            set
            {
                _ForeColor = value;
            }
        }

        /// <summary>
        /// Text value for Serialization 
        /// </summary>
        [
            Browsable(false)
        ]
        public string ForeColorName
        {
            get
            {
                return ForeColor.Name;
            }
            set
            {
                // Restores ForeColor by name, or from the hex text of an unnamed ARGB colour as
                // in BackColorName. An unknown name loads as a colour with zero ARGB rather than
                // throwing.
                ForeColor = ColorFromName(value);
            }
        }
        /// <summary>
        /// This defines the ButtonKey font for the picture
        /// </summary>
        [
            GlobalizedProperty("PictureButtonKeyFont_Name"),
            GlobalizedDescription("PictureButtonKeyFont_Desc"),
            GlobalizedCategory("Category_PictureDisplay"),
            DefaultValue(typeof(Font), "Arial, 12"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Font ButtonKeyFont
        {
            get
            {
                return _ButtonKeyFont;
            }
            set
            {
                _ButtonKeyFont = value;
            }
        }

        /// <summary>
        /// This defines the ButtonKey font for the picture
        /// </summary>
        [
            Browsable(false)
        ]
        public FontData ButtonKeyFontData
        {
            get
            {
                // A new FontData snapshot is made on each read. Changing the returned struct does
                // not touch the stored font.
                return FontData.FromFont(_ButtonKeyFont);
            }
            set
            {
                // Replaces the stored font with a new Font built from the three serialized fields.
                // This is how the XML-ignored ButtonKeyFont is restored.
                _ButtonKeyFont = value.ToFont();
            }
        }

        /// <summary>
        /// This defines the text font for the picture
        /// </summary>
        [
            GlobalizedProperty("PictureTextFont_Name"),
            GlobalizedDescription("PictureTextFont_Desc"),
            GlobalizedCategory("Category_PictureDisplay"),
            DefaultValue(typeof(Font), "Arial, 12"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Font TextFont
        {
            get
            {
                return _TextFont;
            }
            set
            {
                _TextFont = value;
            }
        }

        /// <summary>
        /// This defines the text font for the picture (for serialization)
        /// </summary>
        [
            Browsable(false)
        ]
        public FontData TextFontData
        {
            get
            {
                return FontData.FromFont(_TextFont);
            }
            set
            {
                _TextFont = value.ToFont();
            }
        }

        /// <summary>
        /// This defines the Numeric font for the picture
        /// </summary>
        [
            GlobalizedProperty("PictureNumericFont_Name"),
            GlobalizedDescription("PictureNumericFont_Desc"),
            GlobalizedCategory("Category_PictureDisplay"),
            DefaultValue(typeof(Font), "Arial, 12"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Font NumericFont
        {
            get
            {
                return _NumericFont;
            }
            set
            {
                _NumericFont = value;
            }
        }

        /// <summary>
        /// This defines the Numeric font for the picture
        /// </summary>
        [
            Browsable(false)
        ]
        public FontData NumericFontData
        {
            get
            {
                return FontData.FromFont(_NumericFont);
            }
            set
            {
                _NumericFont = value.ToFont();
            }
        }

        /// <summary>
        /// This defines the Symbol font for the picture
        /// </summary>
        [
            GlobalizedProperty("PictureSymbolFont_Name"),
            GlobalizedDescription("PictureSymbolFont_Desc"),
            GlobalizedCategory("Category_PictureDisplay"),
            DefaultValue(typeof(Font), "Arial, 12"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Font SymbolFont
        {
            get
            {
                return _SymbolFont;
            }
            set
            {
                _SymbolFont = value;
            }
        }

        /// <summary>
        /// This defines the Symbol font for the picture
        /// </summary>
        [
            Browsable(false)
        ]
        public FontData SymbolFontData
        {
            get
            {
                return FontData.FromFont(_SymbolFont);
            }
            set
            {
                _SymbolFont = value.ToFont();
            }
        }

        /// <summary>
        /// The Sleep Time between the screen refresh
        /// </summary>
        [
            Browsable(false),
            DefaultValue(100)
        ]
        public int SleepTime
        {
            get
            {
                return _SleepTime;
            }
            set
            {
                // Clamps instead of throwing. For example, -5 is stored as 0 and 2500 is stored as
                // 1000.
                if (value < 0)
                {
                    _SleepTime = 0;
                }
                else if (value > 1000)
                {
                    _SleepTime = 1000;
                }
                else
                {
                    _SleepTime = value;
                }
            }
        }
        #endregion

        #region Automation Color Settings
        /// <summary>
        /// This defines FrameColor of Assemlby display 
        /// </summary>
        [
            GlobalizedCategory("Category_DesignerMode"),
            GlobalizedProperty("FrameColorAssembly"),
            GlobalizedDescription("FrameColorAssembly_Desc"),
            DefaultValue(typeof(Color), "White"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Color AssemblyFrameBackColor
        {
            get
            {
                return _AssemblyFrameBackColor;
            }
            set
            {
                _AssemblyFrameBackColor = value;
            }
        }

        /// <summary>
        /// This defines FrameColor of Assembly Display for serialization
        /// </summary>
        [
            Browsable(false)
        ]
        public string AssemblyFrameBackColorName
        {
            get
            { return _AssemblyFrameBackColor.Name; }
            // Name round trip for the XML-ignored AssemblyFrameBackColor; hex text of unnamed
            // ARGB colours is parsed back as in BackColorName.
            set { _AssemblyFrameBackColor = ColorFromName(value); }
        }

        /// <summary>
        /// This defines FrameColor of DesignerMode Drawing 
        /// </summary>
        [
            GlobalizedCategory("Category_DesignerMode"),
            GlobalizedProperty("FrameColorDrawing"),
            GlobalizedDescription("FrameBackColor_Desc"),
            DefaultValue(typeof(Color), "LightBlue"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Color DrawFrameBackColor
        {
            get
            {
                return _DrawFrameBackColor;
            }
            set
            {
                _DrawFrameBackColor = value;
            }
        }

        /// <summary>
        /// This defines FrameColor of DesignerMode Drawing for serialization
        /// </summary>
        [
            Browsable(false)
        ]
        public string DrawFrameBackColorName
        {
            get
            { return _DrawFrameBackColor.Name; }
            set { _DrawFrameBackColor = ColorFromName(value); }
        }

        /// <summary>
        /// This defines FrameColor of DesignerMode Animation 
        /// </summary>
        [
            GlobalizedCategory("Category_DesignerMode"),
            GlobalizedProperty("FrameColorAnimation"),
            GlobalizedDescription("AnimationFrameBackColor_Desc"),
            DefaultValue(typeof(Color), "LemonChiffon"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Color AnimationFrameBackColor
        {
            get
            {
                return _AnimationFrameBackColor;
            }
            set
            {
                _AnimationFrameBackColor = value;
            }
        }

        /// <summary>
        /// This defines FrameColor of DesignerMode Animation for serialization
        /// </summary>
        [
            Browsable(false)
        ]
        public string AnimationFrameBackColorName
        {
            get
            { return _AnimationFrameBackColor.Name; }
            set { _AnimationFrameBackColor = ColorFromName(value); }
        }

        /// <summary>
        /// This defines OutPictureSymbolColor of DesignerMode Pictures 
        /// </summary>
        [
            GlobalizedCategory("Category_DesignerMode"),
            GlobalizedProperty("OutPictureSymbolColor"),
            GlobalizedDescription("OutPictureSymbolColor_Desc"),
            DefaultValue(typeof(Color), "Red"),
            System.Xml.Serialization.XmlIgnoreAttribute()
        ]
        public Color OutPictureSymbolColor
        {
            get
            {
                return _OutPictureSymbolColor;
            }
            set
            {
                _OutPictureSymbolColor = value;
            }
        }

        /// <summary>
        /// This defines OutPictureSymbolColor of DesignerMode Pictures for serialization
        /// </summary>
        [
            Browsable(false)
        ]
        public string OutPictureSymbolColorName
        {
            get
            { return _OutPictureSymbolColor.Name; }
            set { _OutPictureSymbolColor = ColorFromName(value); }
        }

        /// <summary>
        /// This defines the Frame size for DisplayPicture in DesignerMode
        /// </summary>
        [
            GlobalizedCategory("Category_DesignerMode"),
            GlobalizedProperty("DesignerModeFrameSize"),
            GlobalizedDescription("DesignerModeFrameSize_Desc"),
            DefaultValue(15)
        ]
        public int DesignerFrameSize
        {
            get
            {
                return _DesignerFrameSize;
            }
            set
            {
                // Clamps to 0..32 without throwing. For example, -3 becomes 0 and 40 becomes 32.
                _DesignerFrameSize = Math.Min(32, Math.Max(0, value));
            }
        }
        #endregion
        #endregion
    }
}
