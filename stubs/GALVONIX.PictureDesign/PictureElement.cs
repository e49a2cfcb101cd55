// Stand-in for the studio's picture elements: element kinds, their properties, the element base and the type and instance portals.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.Portal;
namespace GALVONIX.PictureDesign.BusinessObjects.PictureElement
{
    public enum eTypes
    {
        Agate, Alarm, AlarmTableDisplay, BackgroundEvent, Bar, BarLevel, Barcode, Button, ButtonKey, CDV, Calendar, Chart, CheckBox, Cluster, ColorFilling, ComboBox, ComboBoxExt, Command, ConstStringDisplay, Constant, Container, Control, Counter, CustomControl, DataGrid, Date, Event, Filter, GALVONIXInfo, Graphic, Group, HelpControl, ImageView, InsertedScript, LayoutVariant, ListBox, Menu, MenuButton, MenuItem, Message, Panel, Parameter, PictureArea, PictureWindow, PieChart, QRCode, RadioButton, ReportViewer, RuntimeLink, ScriptPicture, Scrollbar, SlideIn, SlideSwitch, Slider, StackingViewer, StaticSymbol, Switch, Swivel, Symbol, TabControl, Table, TagBoolDisplay, TagLabelDisplay, TagNumericDisplay, TagStringDisplay, Text, TextBox, Tie, ToggleSwitch, Tooltip, TreeControl, Trend, TrendDisplay, Viewer, WebBrowser, Wizard, eOwner,
        BoolDisplay = TagBoolDisplay, DisplayDigital = TagNumericDisplay, DisplayImage = ImageView, DisplayLED = TagBoolDisplay, DisplayLabel = TagLabelDisplay, DisplayPTText = ConstStringDisplay, DisplayText = TagStringDisplay, DynChart = Chart, DynContainer = Container, DynCustomControl = CustomControl, DynHelpControl = HelpControl, DynLayoutVariant = LayoutVariant, DynPictureArea = PictureArea, DynPieChart = PieChart, DynReport = ReportViewer, DynTreeControl = TreeControl, DynWebBrowser = WebBrowser, DynWizard = Wizard, DynamicSymbol = Symbol, GroupSet = Group, Image = ImageView, NumDisplay = TagNumericDisplay, STYPE_SYMBOL = StaticSymbol, Slidein = SlideIn, StaticPicture = StaticSymbol, StringDisplay = TagStringDisplay, Struct = Group, SysOfflineReport = ReportViewer, SysOfflineWebBrowser = WebBrowser, SysOfflineWizard = Wizard, SysOnlineBarcode = Barcode, SysOnlineChart = Chart, SysOnlineCustomControl = CustomControl, SysOnlineDataGrid = DataGrid, SysOnlineHelpControl = HelpControl, SysOnlinePieChart = PieChart, SysOnlineQRCode = QRCode, SysOnlineTreeControl = TreeControl, SysTrackBar = Slider, TrackBar = Slider
    }
    public enum eTypeProps
    {
        All = -1, Name = 0, PropName = 0, SelectMaxValue, SelectChangeAtAnyValue, TouchMaxValue, TouchChangeAtAnyValue, BarMaximumValue, BarUseThemePenInactiveColor, ImageMaximumValue, ImageImageSameAsBackColor, SlideInMaximumValue, SlideInDescActive, ExtraCIPSyncRemoteDisplay_Center, ExtraCIPVideoAxVersion,
        ALIGNMENT, ATTRPROP_TEXT_HFONT_ALIAS, BASE_MULTI_LANGUAGE, FONT, HEIGHT, Height, MULTI_LINE, MultiLine, PropBackPicture, PropClear, PropPictHeight, PropPictNumber, PropPictPages, PropPictPosX, PropPictPosY, PropPictWidth, RowCount, TAGPROP_TEXT, TAGPROP_TEXT_BINARY_TEXT, TEXT_MARGIN, TextDisplayType, TextDisplayTypeBackColorInactive, TextDisplayTypeBackColorNotUsed, TextDisplayTypeFont
    }
    public class TypeEventArgs : EventArgs
    {
        public TypeEventArgs(IPictureElement element)
        {
            Element = element;
        }
        public IPictureElement Element { get; }
    }
    public delegate void TypeEventHandler(IPictureElement item, TypeEventArgs args);
    public class InstanceEventArgs : EventArgs { }
    public delegate void InstanceEventHandler(IPictureElement item, InstanceEventArgs args);
    public class PictureElementBase : PropertyOwnerBase, IPictureElement, GALVONIX.Common.BusinessObjects.MetaDaten.IMetaDatenOwner
    {
        public Dictionary<string, string> MetaDaten { get; } = new Dictionary<string, string>();
        public static bool WhenDoneDisabled;
        private EntryBase _Entry;
        public PictureElementBase()
        {
            AfterPropertyChanged += (s, a) => { if (!WhenDoneDisabled) WhenDone?.Invoke(s, a); };
        }
        public static PictureElementBase Create(eTypes type)
        {
            var e = (PictureElementBase)Activator.CreateInstance(ElementKinds.Kinds.TryGetValue(type, out Type kind) ? kind : typeof(PictureElementBase));
            e.EnumType = type;
            return e;
        }
        public event PropertyChanged WhenDone;
        public override string Name { get => GetProperty((int)eTypeProps.Name) as string; set => SetProperty((int)eTypeProps.Name, value); }
        public event EventHandler AfterDeleteAllReferences;
        public eTypes EnumType { get; set; }
        public PictureElementBase Type => TypeObject as PictureElementBase;
        public void SetEntry(EntryBase entry) => Entry = entry;
        public GALVONIX.Common.BusinessObjects.Language.Portal LanguagePortal => (Portal as PicturePortalBase)?.PortalRegister.GetPortal<GALVONIX.Common.BusinessObjects.Language.Portal>() ?? new GALVONIX.Common.BusinessObjects.Language.Portal();
        ElementPortalBase IPictureElement.Portal => Portal as ElementPortalBase;
        public void FinishUpdateElement() => WhenDone?.Invoke(this, new PropertyChangedEventArgs((int)eTypeProps.All, null, null));
        public EntryBase Entry { get => _Entry ?? (_Entry = new InstEntry()); set => _Entry = value; }
        public Guid AOCloneParentID { get; set; }
        public bool IsAOClone => AOCloneParentID != Guid.Empty;
        public bool UseAsTemplate { get; set; }
        public bool IsDeleted { get; set; }
        public Size Size { get; set; } = new Size(100, 30);
        public int Opacity { get; set; } = 100;
        public List<AttributeBase> Attributes => GetType().GetProperties().Where(p => typeof(AttributeBase).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0)
            .Select(p => { var a = (AttributeBase)p.GetValue(this); if (a != null) a.Name = a.Name ?? p.Name; return a; }).Where(a => a != null).ToList();
        public ReferenceObject GetReferenceObject() => new ReferenceObject(this, IsType ? "Picture_Type" : "Picture_Instance");
        public void UpdatePositionEndPoint(Point origin, Point position, bool isNew)
        {
            Entry.Position = isNew || position.IsEmpty ? origin : position;
        }
        public void MarkDeleted()
        {
            IsDeleted = true;
            foreach (Guid id in ReferencePortal.GetAllReferencesOf(this))
                ReferencePortal.Delete(id);
            AfterDeleteAllReferences?.Invoke(this, EventArgs.Empty);
        }
        public virtual PictureElementBase CloneElement(string name, Guid id)
        {
            var c = Create(EnumType);
            PropertyBase.CopyFields(this, c);
            foreach (var p in Properties)
                c.Properties[p.Key] = p.Value;
            c.Name = name;
            c.ID = id == Guid.Empty ? Guid.NewGuid() : id;
            c.IsType = IsType;
            c.TypeObject = TypeObject;
            c.Size = Size;
            c.Opacity = Opacity;
            c.UseAsTemplate = UseAsTemplate;
            c.AOCloneParentID = AOCloneParentID;
            return c;
        }
    }
    public class TypePortal : ElementPortalBase
    {
        public event TypeEventHandler OnCreatedType;
        public event TypeEventHandler OnDeletedType;
        protected IPictureElement Created(PictureElementBase e)
        {
            Add(e);
            OnCreatedType?.Invoke(e, new TypeEventArgs(e));
            return e;
        }
        public IPictureElement CreateType(eTypes type, string name, Guid id)
        {
            PictureElementBase e = PictureElementBase.Create(type);
            e.Name = name;
            e.ID = id;
            e.IsType = true;
            // A new symbol or slide-in type starts with the project's default symbol.
            SymbolXContainer start = (e as SymbolElement)?.Symbolchange.Symbol1 ?? (e as SlideInElement)?.SlideSymbol.Symbol1;
            if (start != null)
                start.Symbol = PortalRegister.GetPortal<Symbol.Portal>().GetDefault().GetReferenceObject();
            return Created(e);
        }
        public IPictureElement CloneType(object source, string name, Guid id) => CloneType(false, source, name, id);
        public IPictureElement CloneType(bool fromParent, object source, string name, Guid id)
        {
            PictureElementBase c = ((PictureElementBase)source).CloneElement(name, id);
            c.IsType = true;
            c.IsDefault = false;
            if (fromParent)
                c.AOCloneParentID = ((IPictureElement)source).ID;
            return Created(c);
        }
        public bool IsControlGroup(eTypes type) => type == eTypes.CheckBox || type == eTypes.RadioButton || type == eTypes.ComboBox || type == eTypes.TabControl;
        public IPictureElement Get(Guid id) => GetIStateBase(id) as IPictureElement;
        public List<Guid> GetIDs(eTypes type) => Items.Values.OfType<IPictureElement>().Where(e => e.EnumType == type).Select(e => e.ID).ToList();
        public IPictureElement GetDefaultType(eTypes type)
        {
            IPictureElement e = Items.Values.OfType<IPictureElement>().FirstOrDefault(x => x.EnumType == type && x.IsDefault);
            if (e != null)
                return e;
            PictureElementBase d = PictureElementBase.Create(type);
            d.Name = type.ToString();
            d.IsType = true;
            d.IsDefault = true;
            Add(d);
            return d;
        }
        public bool IsDeletingAllowed(Guid id)
        {
            IPictureElement e = Get(id);
            return e == null || (!e.IsDefault && e.ReferencePortal.GetAllReferencesOf(e).Count == 0);
        }
        public override bool Delete(Guid id)
        {
            IPictureElement e = Get(id);
            if (e == null || !base.Delete(id))
                return false;
            (e as PictureElementBase)?.MarkDeleted();
            OnDeletedType?.Invoke(e, new TypeEventArgs(e));
            return true;
        }
    }
    public class InstancePortal : ElementPortalBase
    {
        // Undo puts a deleted instance back into the portal and at its place in its layer.
        private class DeleteCommand : GALVONIX.Common.BusinessObjects.Command.Base
        {
            private readonly InstancePortal _Portal;
            private readonly PictureElementBase _Element;
            private readonly Layer.Layer _Layer;
            private readonly int _Index;
            public DeleteCommand(InstancePortal portal, PictureElementBase element, Layer.Layer layer, int index) : base(GALVONIX.Common.BusinessObjects.Command.CommandType.CMD)
            {
                _Portal = portal;
                _Element = element;
                _Layer = layer;
                _Index = index;
                Name = "delete " + element.Name;
            }
            public override void Undo()
            {
                _Portal.Add(_Element);
                _Element.IsDeleted = false;
                (_Element.TypeObject as PropertyOwnerBase)?.Instances.Add(_Element);
                _Layer?.Insert(Math.Max(0, Math.Min(_Index, _Layer.Count)), _Element.Entry);
            }
            public override void Redo() => _Portal.Delete(_Element.ID);
        }
        public event InstanceEventHandler OnCreatedInstance;
        public event InstanceEventHandler OnDeletedInstance;
        private IPictureElement Created(IPictureElement e)
        {
            Add(e);
            OnCreatedInstance?.Invoke(e, new InstanceEventArgs());
            return e;
        }
        public IPictureElement CreateInstance(IPictureElement type, string name, Guid id = default(Guid))
        {
            var t = (PictureElementBase)type;
            PictureElementBase e = t.CloneElement(name, id);
            e.IsType = false;
            e.IsDefault = false;
            e.TypeObject = t;
            t.Instances.Add(e);
            return Created(e);
        }
        public IPictureElement CloneInstance(IPictureElement source, string name, Guid id = default(Guid))
        {
            PictureElementBase c = ((PictureElementBase)source).CloneElement(name, id);
            c.Entry.Position = source.Entry.Position;
            (c.TypeObject as PropertyOwnerBase)?.Instances.Add(c);
            return Created(c);
        }
        public int TypeChangeLevel { get; private set; }
        public void BeginTypeChange() { TypeChangeLevel++; }
        public void EndTypeChange() { TypeChangeLevel--; }
        public IPictureElement Get(Guid id) => GetIStateBase(id) as IPictureElement;
        public List<Guid> GetIDs(Guid typeID) => Items.Values.OfType<IPictureElement>().Where(e => e.Type?.ID == typeID).Select(e => e.ID).ToList();
        public override bool Delete(Guid id)
        {
            var e = GetIStateBase(id) as PictureElementBase;
            if (!base.Delete(id))
                return false;
            (e?.TypeObject as PropertyOwnerBase)?.Instances.Remove(e);
            var layer = e?.Entry.ParentBO as Layer.Layer;
            if (e != null && PortalRegister.GetPortal<CommonPicturePortal>().Enable)
                GetCommandPortal.AddCommand(new DeleteCommand(this, e, layer, layer?.IndexOf(e.Entry) ?? -1));
            layer?.DeleteEntry(e.Entry);
            e?.ReferencePortal.GetAllReferencesFrom(e).ForEach(r => e.ReferencePortal.Delete(r));
            e?.MarkDeleted();
            OnDeletedInstance?.Invoke(e, new InstanceEventArgs());
            return true;
        }
    }
}
