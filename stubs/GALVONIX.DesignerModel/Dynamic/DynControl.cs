// Stand-in for the studio's picture model: the dynamic controls (buttons, check box, combo box, slider, grids, charts, browsers ...).
using System;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DesignerModel.DynControl
{
    public class DynControlBase : DynamicGraphic
    {
        protected DynControlBase(string Name, Guid ID, Point Origin, DynamicType Type) : base(Name, ID, Origin, Type)
        {
            SetD(0, ItemSize);
        }
        public static bool UseIERenderer { get; set; }
        public static bool FastControlRendering { get; set; }
        public static new ItemAction GetItemAction() => ItemAction.Movement | ItemAction.size | ItemAction.EditProps;
        public override ItemAction CanDo => GetItemAction();
        public override bool IsControl => true;
        protected override int SizeIndex => 0;
        public virtual Size MinSize => new Size(20, 20);
        protected override void DrawContent(Graphics g, Rectangle r)
        {
            g.FillRectangle(SystemBrushes.Window, r);
            ControlPaint.DrawBorder3D(g, r, Border3DStyle.Sunken);
            base.DrawContent(g, r);
        }
    }
    public class DynamicBaseButton : DynamicGraphic
    {
        private StaticText _Text;
        protected DynamicBaseButton(string Name, Guid ID, Point Origin, DynamicType Type, int DataCount = 16) : base(Name, ID, Origin, Type, DataCount)
        {
        }
        public static StaticText CreateBaseText(string Text, bool Center = false)
        {
            StaticText s = StaticText.CreateNew(Text, Guid.NewGuid(), Point.Empty);
            VisuSymbolEx v = new VisuSymbolEx();
            StringAlignment a = Center ? StringAlignment.Center : StringAlignment.Near;
            GraphicEngine.TextItem t = new GraphicEngine.TextItem(new SolidFontAttribute("Arial", 16, FontStyle.Regular), new BrushAttribute(Color.Black), Point.Empty, a, StringAlignment.Center);
            t.AllText(Text);
            v.Add(t);
            s.Graphic = v;
            return s;
        }
        public static new ItemAction GetItemAction() => ItemAction.Movement | ItemAction.size | ItemAction.EditProps;
        public override ItemAction CanDo => GetItemAction();
        public override bool IsControl => true;
        protected override int SizeIndex => 1;
        protected override void OnDataChanged()
        {
            if (D<object>(0) is StaticText t)
                _Text = t;
            base.OnDataChanged();
        }
        public StaticText Text
        {
            get => _Text;
            set
            {
                // The control keeps its own caption: a text taken from the picture stays the picture's.
                _Text = (StaticText)value?.Clone();
                RefreshItem();
            }
        }
        public override PictureItem Clone()
        {
            DynamicBaseButton c = (DynamicBaseButton)base.Clone();
            c._Text = (StaticText)_Text?.Clone();
            return c;
        }
        protected override void DrawContent(Graphics g, Rectangle r)
        {
            ControlPaint.DrawButton(g, r, ButtonState.Normal);
            string caption = _Text?.Graphic != null && _Text.Graphic.Length > 0 && _Text.Graphic[0] is GDIPTextItem t ? t.Text : ItemName;
            using (StringFormat f = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(caption, SystemFonts.DefaultFont, Brushes.Black, r, f);
        }
    }
    public class DynamicCheckBox : DynamicBaseButton
    {
        protected DynamicCheckBox(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.CheckBox)
        {
        }
        public static DynamicCheckBox CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => new DynamicCheckBox(Name, ID, Origin) { Text = Text };
    }
    public class DynamicRadioButton : DynamicBaseButton
    {
        protected DynamicRadioButton(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.RadioButton)
        {
        }
        public static DynamicRadioButton CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => new DynamicRadioButton(Name, ID, Origin) { Text = Text };
    }
    public class DynamicComboBox : DynamicBaseButton
    {
        protected DynamicComboBox(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.ComboBox)
        {
        }
        public static DynamicComboBox CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => new DynamicComboBox(Name, ID, Origin) { Text = Text };
    }
    public class DynamicSlider : DynamicBaseButton
    {
        protected DynamicSlider(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Slider)
        {
            SetD(4, new Size(20, 20));
        }
        public static DynamicSlider CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => new DynamicSlider(Name, ID, Origin) { Text = Text };
        public bool Horizontal { get; set; } = true;
        public Size ButtonSize => D<Size>(4);
    }
    public class DynamicDataGrid : DynControlBase
    {
        protected DynamicDataGrid(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.DataGrid)
        {
        }
        public static DynamicDataGrid CreateNew(string Name, Guid ID, Point Origin) => new DynamicDataGrid(Name, ID, Origin);
        public static void RefreshData(DynamicDataGrid Grid) => Grid?.RefreshItem();
    }
    public class DynCustomControl : DynControlBase
    {
        protected DynCustomControl(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.CustomControl)
        {
        }
        public static DynCustomControl CreateNew(string Name, Guid ID, Point Origin) => new DynCustomControl(Name, ID, Origin);
        public static bool RenderCustomControl { get; set; }
    }
    public class DynamicBarcode : DynControlBase
    {
        protected DynamicBarcode(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Barcode)
        {
        }
        public static DynamicBarcode CreateNew(string Name, Guid ID, Point Origin) => new DynamicBarcode(Name, ID, Origin);
    }
    public class DynamicQRCode : DynControlBase
    {
        protected DynamicQRCode(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.QRCode)
        {
        }
        public static DynamicQRCode CreateNew(string Name, Guid ID, Point Origin) => new DynamicQRCode(Name, ID, Origin);
    }
    public class DynamicChart : DynControlBase
    {
        protected DynamicChart(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Chart)
        {
        }
        public static DynamicChart CreateNew(string Name, Guid ID, Point Origin) => new DynamicChart(Name, ID, Origin);
    }
    public class DynamicPieChart : DynControlBase
    {
        protected DynamicPieChart(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.PieChart)
        {
        }
        public static DynamicPieChart CreateNew(string Name, Guid ID, Point Origin) => new DynamicPieChart(Name, ID, Origin);
    }
    public class DynamicReportViewer : DynControlBase
    {
        protected DynamicReportViewer(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.ReportViewer)
        {
        }
        public static DynamicReportViewer CreateNew(string Name, Guid ID, Point Origin) => new DynamicReportViewer(Name, ID, Origin);
    }
    public class DynamicTreeControl : DynControlBase
    {
        protected DynamicTreeControl(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.TreeControl)
        {
        }
        public static DynamicTreeControl CreateNew(string Name, Guid ID, Point Origin) => new DynamicTreeControl(Name, ID, Origin);
    }
    public class DynamicWebBrowser : DynControlBase
    {
        protected DynamicWebBrowser(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.WebBrowser)
        {
        }
        public static DynamicWebBrowser CreateNew(string Name, Guid ID, Point Origin) => new DynamicWebBrowser(Name, ID, Origin);
    }
}
