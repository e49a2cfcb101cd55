// Stand-in for the studio's picture model: a dynamic (animated or control) picture item bound to a type.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DesignerModel
{
    public class DynamicGraphic : PictureItem
    {
        public enum DynamicType
        {
            None, Error, Symbol, SymbolSet, SlideIn, Panel, Text, Digit, Label, Bar, CheckBox, RadioButton, ComboBox, Slider, Group, ButtonKey, SlideSwitch,
            DataGrid, Chart, ReportViewer, WebBrowser, Container, PictureArea, LayoutVariant, Wizard, HelpControl, Barcode, QRCode, PieChart, ImageView,
            CustomControl, TreeControl, ActiveObject, Anchor, BackgroundImage, BackgroundPart, BarCode, Bargraph, BitmapItem, BoundPolyline, Button,
            ButtonKeyEx, C, Custom, ContainerView, DynamicText, Dynamic_Graphic_BarGraph, ForegroundImage, ForegroundPart, Help, Image,
            ImageAnimation, InvBackgroundImage, InvBackgroundPart, Numeric, Picture, QrCode, RadioBox, SharedBlinkingPicture, SysOfflineBarcode,
            SysOfflineChart, SysOfflineCustomControl, SysOfflineHelpControl, SysOfflineReport, SysOfflineWebBrowser, SysOnlineContainer, SysOnlineDataGrid,
            SysOnlinePieChart, SysOnlineTreeControl, SysOnlineWizard, SysQRCode, TextField, Tree, TreeView, UserControl, BUTTON_KEY, CHECK_BOX, COMBO_BOX,
            RADIO_BUTTON, TRACK_BAR, CONTROL_APPLICATION_MENU, CONTROL_CALENDAR, CONTROL_CDV, CONTROL_CHART_CONTROL, CONTROL_CHECKBOX, CONTROL_COLORBAR,
            CONTROL_COLORFILLING, CONTROL_CURVE, CONTROL_GAUGE, CONTROL_GRIDS, CONTROL_LISTBOX, CONTROL_MENUBUTTON, CONTROL_RADIOBUTTON, CONTROL_SLIDER,
            CONTROL_TEXT, CONTROL_TEXT_CONTROL, CONTROL_TOGGLESWITCH, ContainerBitmap = BitmapItem
        }
        public delegate T CreateDynamic<T>(string Name, Guid ID, Point Origin);
        public delegate T CreateDynamicEx<T>(string Name, Guid ID, Point Origin, StaticText Text);
        private List<AttributeValue> _DynData = new List<AttributeValue>();
        protected DynamicGraphic(string Name, Guid ID, Point Origin, DynamicType Type, int DataCount = 16) : base(Name, ID, Origin)
        {
            DynType = Type;
            SetD(DataCount - 1, null);
            SetValue(AttrID.Item_Size, new Size(100, 30));
            SetValue(AttrID.Graphic, new GraphicEngine.VisuSymbolEx());
        }
        public DynamicType DynType { get; protected set; }
        public bool IsType => TypeID != Guid.Empty && TypeID == ID;
        public override bool IsDynamic => true;
        public override bool IsLayoutVariant => DynType == DynamicType.LayoutVariant;
        protected virtual int SizeIndex => -1;
        public new List<AttributeValue> Data
        {
            get => _DynData;
            set
            {
                _DynData = value ?? new List<AttributeValue>();
                OnDataChanged();
                RefreshItem();
            }
        }
        protected virtual void OnDataChanged()
        {
            if (SizeIndex >= 0 && D<object>(SizeIndex) is Size s && s != ItemSize)
                ItemSize = s;
        }
        protected T D<T>(int Index) => Index < _DynData.Count && _DynData[Index]?.Value is T t ? t : default(T);
        protected void SetD(int Index, object Value)
        {
            while (_DynData.Count <= Index)
                _DynData.Add(new AttributeValue(null));
            _DynData[Index].Value = Value;
        }
        public virtual bool TypeUsed(DynamicGraphic Type) => Type != null && Type != this && (Type.ID == TypeID || Type.TypeID == TypeID && TypeID != Guid.Empty);
        public virtual void TypeUpdate(DynamicGraphic Type)
        {
            if (Type == null || Type == this)
                return;
            _DynData = Type.CopyData();
            Graphic = (GraphicEngine.VisuSymbolEx)Type.Graphic?.Clone();
            RefreshItem();
        }
        public void CreateDotNetImage() => RefreshItem();
        public virtual void StaticSymbolUpdate(StaticSymbol Updated)
        {
        }
        private List<AttributeValue> CopyData() => _DynData.ConvertAll(a => new AttributeValue(a?.Value is ICloneable c && !(a.Value is string) ? c.Clone() : a?.Value));
        public override PictureItem Clone()
        {
            DynamicGraphic c = (DynamicGraphic)base.Clone();
            c._DynData = CopyData();
            return c;
        }
        public override void Draw(Graphics g)
        {
            base.Draw(g);
            if (Graphic != null && Graphic.Length > 0)
                return;
            GraphicsState state = g.Save();
            using (Matrix m = ItemTranslation())
                g.Combine(m);
            DrawContent(g, new Rectangle(Point.Empty, ItemSize));
            g.Restore(state);
        }
        protected virtual void DrawContent(Graphics g, Rectangle r)
        {
            using (StringFormat f = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(ItemName, SystemFonts.DefaultFont, Brushes.Black, r, f);
        }
    }
}
