/*
 * Holds the designer's grid settings: origin, cell size, visibility, snapping, and the pen the
 * grid is drawn with. Every setter raises a change notification through callPropertyChanged. The
 * localized attributes feed a property grid, and the DefaultValue attributes tell it and the
 * serializer which values count as unchanged. GridPointFromPoint and GridSizeFromSize apply
 * snapping to positions and sizes, with GridOffset doing the rounding for positions. PenColor is
 * kept out of XML and is stored through PenColorName instead.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using GALVONIX.Common.Utilities.Globalization;

namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// 这个类用于设置绘图网格的参数，包括网格大小、起点、颜色、线宽等
    /// 它通过DesignState.Instance.Default.Grid属性可以获得实例
    /// </summary>
    [DefaultProperty("GridDisplay")]
    [GlobalizedObject("GALVONIX.DesignerControler.Properties.ConfigStrings")]
    public class GridDefault : NotifyGlobalizedObject
    {
        #region 网格几何
        /// <summary>
        /// Must match the DefaultValue below: XmlSerializer omits a value equal to DefaultValue, so
        /// on load the field initializer is what comes back.
        /// </summary>
        private Point _GridOrigin = new Point(0, 0);
        [GlobalizedProperty("GridOrigin_Name")]
        [GlobalizedDescription("GridOrigin_Desc")]
        [GlobalizedCategory("Category_GridGeometrie")]                     // 网格原点
        [DefaultValue(typeof(Point), "0, 0")]
        public Point GridOrigin
        {
            get { return _GridOrigin; }
            set { _GridOrigin = value; callPropertyChanged("GridOrigin"); }
        }

        private Size _GridSize = new Size(8, 8);
        [GlobalizedProperty("GridSize_Name")]
        [GlobalizedDescription("GridSize_Desc")]
        [GlobalizedCategory("Category_GridGeometrie")]                     // 网格大小
        [DefaultValue(typeof(Size), "8, 8")]        
        public Size GridSize
        {
            get { return _GridSize; }
            // No check for zero or negative sizes. GridSizeFromSize and GridOffset divide by these
            // values, so a zero component makes snapping throw DivideByZeroException.
            set { _GridSize = value; callPropertyChanged("GridSize"); }
        }
        #endregion

        #region 网格功能
        private bool _GridDisplay;
        [GlobalizedProperty("GridDisplay_Name")]
        [GlobalizedDescription("GridDisplay_Desc")]
        [GlobalizedCategory("Category_GridFuction")]                       //  网格显示
        [DefaultValue(false)]
        public bool GridDisplay
        {
            get { return _GridDisplay; }
            set { _GridDisplay = value; callPropertyChanged("GridDisplay"); }
        }

        private bool _SnapToGrid;
        [GlobalizedProperty("SnapToGrid_Name")]
        [GlobalizedDescription("SnapToGrid_Desc")]
        [GlobalizedCategory("Category_GridFuction")]                       // 捕捉网格
        [DefaultValue(false)]
        public bool SnapToGrid
        {
            get { return _SnapToGrid; }
            set { _SnapToGrid = value; callPropertyChanged("SnapToGrid"); }
        }
        #endregion

        #region 网格一杆
        private Color _PenColor = Color.Black;
        [GlobalizedProperty("GridPenColor_Name")]
        [GlobalizedDescription("GridPenColor_Desc")]
        [GlobalizedCategory("Category_GridDisplay")]                       // 笔刷颜色
        [DefaultValue(typeof(Color), "Black")]
        [XmlIgnore]
        public Color PenColor
        {
            get { return _PenColor; }
            set { _PenColor = value; callPropertyChanged("PenColor"); }
        }
        /// <summary>
        /// Hidden from the property grid but still public and writable, so XmlSerializer stores the
        /// color through this string.
        /// </summary>
        [Browsable(false)]
        public string PenColorName
        {
            get { return PenColor.Name; }
            // Restores the color by name, or from the hex text of an unnamed ARGB color, because
            // PenColor itself is excluded from XML; an unknown name gives a color with all
            // components zero.
            set { PenColor = PictureDefault.ColorFromName(value); callPropertyChanged("PenARGBColor"); }
        }

        private int _PenWidth = 1;
        [GlobalizedProperty("GridPenWidth_Name")]
        [GlobalizedDescription("GridPenWidth_Desc")]
        [GlobalizedCategory("Category_GridDisplay")]                       // 笔刷线宽
        [DefaultValue(1)]
        public int PenWidth
        {
            get { return _PenWidth; }
            set { _PenWidth = value; callPropertyChanged("PenWidth"); }
        }

        private DashStyle _PenStyle = DashStyle.Custom;
        [GlobalizedProperty("GridPenStyle_Name")]
        [GlobalizedDescription("GridPenStyle_Desc")]
        [GlobalizedCategory("Category_GridDisplay")]                       // 笔刷样式
        [DefaultValue(DashStyle.Custom)]        
        public DashStyle PenStyle
        {
            get { return _PenStyle; }
            set { _PenStyle = value; callPropertyChanged("PenStyle"); }
        }
        #endregion

        [Browsable(false)]
        public Pen GridPen
        {
            // Each read builds a new Pen from the current color, width and dash style. The caller
            // owns it and must dispose it, and later property changes do not affect a pen already
            // obtained.
            get { return new Pen(_PenColor, _PenWidth) { DashStyle = _PenStyle }; }
        }

        internal GridDefault() { }

        public Point GridPointFromPoint(Point Point)
        {
            // Reads the snap flag, origin and size from the shared DesignState grid, not from this
            // instance's fields. With snapping off the point is returned unchanged. Point is a
            // struct, so only the local copy is modified.
            if (DesignState.Instance.Default.Grid.SnapToGrid) 
            { 
                Point.X = GridOffset(Point.X, DesignState.Instance.Default.Grid.GridOrigin.X, DesignState.Instance.Default.Grid.GridSize.Width);
                Point.Y = GridOffset(Point.Y, DesignState.Instance.Default.Grid.GridOrigin.Y, DesignState.Instance.Default.Grid.GridSize.Height); 
            }
            return Point;
        }

        public Size GridSizeFromSize(Size Vector)
        {
            if (DesignState.Instance.Default.Grid.SnapToGrid) 
            {
                // Rounds down to a whole number of cells but never below one cell. With a cell
                // width of 8, a width of 21 gives 16 and a width of 5 gives 8. Unlike
                // GridPointFromPoint, the cell size here is this instance's GridSize.
                Vector.Width = Math.Max((Vector.Width / GridSize.Width) * GridSize.Width, GridSize.Width);
                Vector.Height = Math.Max((Vector.Height / GridSize.Height) * GridSize.Height, GridSize.Height);
            }
            return Vector;
        }

        private static int GridOffset(int Position, int GridOrigin, int GridExtension)
        {
            int Distance;
            int NumberTimes;
            int Rest;
            int Offset;
            
            // Rounds to the nearest grid line, and half a cell or more rounds up. With origin 0
            // and extent 8, position 13 gives quotient 1, remainder 5 and base 8; since 10 >= 8
            // the result is 16. Position 11 has remainder 3, and 6 < 8, so it stays at 8.
            Distance = Position - GridOrigin;
            NumberTimes = Distance / GridExtension;
            Rest = Distance % GridExtension;
            Offset = GridOrigin + NumberTimes * GridExtension;
            
            if ((Rest * 2) >= GridExtension)
            {
                Offset += GridExtension;
            }
            return Offset;
        }

    }
}
