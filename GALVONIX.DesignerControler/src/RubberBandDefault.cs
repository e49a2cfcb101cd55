/*
 * Holds the drawing settings for the rubber band and its track points, and builds the GDI+ pens
 * drawn with them. Every setter stores the value, clamping integers to a fixed range, and then
 * raises one change notification under a single shared name, so a listener learns that something
 * changed but not which setting. Colour properties are excluded from XML, and each is stored
 * through a companion string property that round-trips the colour by name. The three pen getters
 * read only the fields, so they always reflect the latest setter calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALVONIX.Common.Utilities.Globalization;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALVONIX.DesignerControler
{
    [GlobalizedObject(typeof(Properties.ConfigStrings))]
    public class RubberBandDefault : NotifyGlobalizedObject
    {
        #region static const
        /// <summary>
        /// Passed by every setter, so all changes arrive under this one name rather than under the
        /// individual property names.
        /// </summary>
        private const string RubberBandProperty = "RubberBandDefault";
        #endregion

        #region Public property's
        /// <summary>
        /// The field initialisers below match the DefaultValue attributes, so a designer treats
        /// untouched values as defaults; keep both in step when changing one.
        /// </summary>
        [GlobalizedProperty("RubberPenColor_Name")]
        [GlobalizedDescription("RubberPenColor_Desc")]
        [GlobalizedCategory("Category_RubberDisplay")]
        [DefaultValue(typeof(Color), "Red")]
        [XmlIgnore]
        public Color PenColor
        {
            get { return _PenColor; }
            set
            {
                // The colour goes through SetColor before storage, so the stored value can differ
                // from the one assigned.
                _PenColor = SetColor(value);
                callPropertyChanged(RubberBandProperty);
            }
        }

        [Browsable(false)]
        public string PenColorName
        {
            // Color.Name gives the known name for a named colour such as Red, and the hex ARGB
            // text for an unnamed one.
            get { return PenColor.Name; }
            // The hex text of an unnamed ARGB colour is parsed back. An unknown name does not
            // fail; it yields a colour with zero ARGB, so a bad stored name loads silently as an
            // empty colour.
            set { PenColor = PictureDefault.ColorFromName(value); }
        }

        [GlobalizedProperty("RubberPenBackColor_Name")]
        [GlobalizedDescription("RubberPenBackColor_Desc")]
        [GlobalizedCategory("Category_RubberDisplay")]
        [DefaultValue(typeof(Color), "Transparent")]
        [XmlIgnore]
        public Color PenBackColor
        {
            get { return _PenBackColor; }
            set
            {
                _PenBackColor = SetColor(value);
                callPropertyChanged(RubberBandProperty);
            }
        }

        [Browsable(false)]
        public string PenBackColorName
        {
            get { return PenBackColor.Name; }
            set { PenBackColor = PictureDefault.ColorFromName(value); }
        }

        [GlobalizedProperty("RubberPenWidth_Name")]
        [GlobalizedDescription("RubberPenWidth_Desc")]
        [GlobalizedCategory("Category_RubberDisplay")]
        [DefaultValue(1)]
        public int PenWidth
        {
            get { return _PenWidth; }
            set
            {
                // Clamped to 1..10; for example 0 becomes 1 and 15 becomes 10.
                _PenWidth = Math.Max(1, Math.Min(value, 10));
                callPropertyChanged(RubberBandProperty);
            }
        }

        [GlobalizedProperty("RubberSpacing_Name")]
        [GlobalizedDescription("RubberSpacing_Desc")]
        [GlobalizedCategory("Category_RubberDisplay")]
        [DefaultValue(2)]
        public int Spacing
        {
            get { return _Spacing; }
            set
            {
                // Clamped to -1..30; for example -5 becomes -1 and 40 becomes 30.
                _Spacing = Math.Max(-1, Math.Min(value, 30));
                callPropertyChanged(RubberBandProperty);
            }
        }

        [GlobalizedProperty("RubberPenStyle_Name")]
        [GlobalizedDescription("RubberPenStyle_Desc")]
        [GlobalizedCategory("Category_RubberDisplay")]
        [DefaultValue(DashStyle.Dot)]
        public DashStyle PenStyle
        {
            get { return _PenStyle; }
            set
            {
                // Any DashStyle is accepted; Custom makes the pen getters apply the shared dash
                // pattern.
                _PenStyle = value;
                callPropertyChanged(RubberBandProperty);
            }
        }

        [GlobalizedProperty("RubberTrackPointSize_Name")]
        [GlobalizedDescription("RubberTrackPointSize_Desc")]
        [GlobalizedCategory("Category_RubberDisplay")]
        [DefaultValue(5)]
        public int TrackPointSize
        {
            get { return _TrackPointSize; }
            set
            {
                // Clamped to 2..20; for example 1 becomes 2 and 25 becomes 20.
                _TrackPointSize = Math.Max(2, Math.Min(value, 20));
                callPropertyChanged(RubberBandProperty);
            }
        }

        [GlobalizedProperty("SingleColor_Name")]
        [GlobalizedDescription("SingleColor_Desc")]
        [GlobalizedCategory("Category_RubberDisplay")]
        [DefaultValue(typeof(Color), "Aquamarine")]
        [XmlIgnore]
        public Color SingleColor
        {
            get { return _SingleColor; }
            set
            {
                _SingleColor = SetColor(value);
                callPropertyChanged(RubberBandProperty);
            }
        }

        [Browsable(false)]
        public string SingleColorName
        {
            get { return SingleColor.Name; }
            set { SingleColor = PictureDefault.ColorFromName(value); }
        }

        [GlobalizedProperty("LeadingSingleColor_Name")]
        [GlobalizedDescription("LeadingSingleColor_Desc")]
        [GlobalizedCategory("Category_RubberDisplay")]
        [DefaultValue(typeof(Color), "BlueViolet")]
        [XmlIgnore]
        public Color LeadingSingleColor
        {
            get { return _LeadingSingleColor; }
            set
            {
                _LeadingSingleColor = SetColor(value);
                callPropertyChanged(RubberBandProperty);
            }
        }

        [Browsable(false)]
        public string LeadingSingleColorName
        {
            get { return LeadingSingleColor.Name; }
            set { LeadingSingleColor = PictureDefault.ColorFromName(value); }
        }

        [Browsable(false)]
        public Pen RubberBandPen
        {
            get
            {
                // A new Pen is created on every read, so the caller owns it and must dispose it;
                // repeated reads return distinct pens.
                Pen P = new Pen(_PenColor, _PenWidth);
                // DashPattern is assigned only for Custom, and DashStyle is assigned after it, so
                // the pen ends with the chosen style.
                if (_PenStyle == DashStyle.Custom)
                    P.DashPattern = _DashPattern;
                P.DashStyle = _PenStyle;
                return P;
            }
        }

        [Browsable(false)]
        public Pen SingleBandPen
        {
            get
            {
                Pen P = new Pen(_SingleColor, _PenWidth);
                if (_PenStyle == DashStyle.Custom)
                    P.DashPattern = _DashPattern;
                P.DashStyle = _PenStyle;
                return P;
            }
        }

        [Browsable(false)]
        public Pen FirstSingleBandPen
        {
            get
            {
                Pen P = new Pen(_LeadingSingleColor, _PenWidth);
                if (_PenStyle == DashStyle.Custom)
                    P.DashPattern = _DashPattern;
                P.DashStyle = _PenStyle;
                return P;
            }
        }
        #endregion

        #region private variable

        Color _PenColor = Color.Red;
        Color _PenBackColor = Color.Transparent;
        int _PenWidth = 1;
        int _Spacing = 2;
        DashStyle _PenStyle = DashStyle.Dot;
        int _TrackPointSize = 5;
        Color _SingleColor = Color.Aquamarine, _LeadingSingleColor = Color.BlueViolet;

        #endregion

        #region static variable
        /// <summary>
        /// Internal, so code outside this assembly reads the settings but cannot construct them.
        /// </summary>
        internal RubberBandDefault()
        {
        }
        /// <summary>
        /// Static and shared by all instances and pens. The values alternate dash and gap lengths
        /// in units of pen width: dash 1, gap 2, dash 3, gap 2.
        /// </summary>
        static float[] _DashPattern = new float[] { 1, 2, 3, 2 };
        #endregion
    }
}
