// Stand-in for the studio's picture element kinds: one business object class per element interface.
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
namespace GALVONIX.PictureDesign.BusinessObjects.PictureElement
{
    public class BarElement : PictureElementBase, IBar { public BarDisplayObject Object { get; } = new BarDisplayObject(); }
    public class BarcodeElement : PictureElementBase, IBarcode { }
    public class ButtonKeyElement : PictureElementBase, IButtonKey
    {
        public ButtonKeyDisplayObject Object { get; } = new ButtonKeyDisplayObject();
        public ButtonKeyInput Input { get; } = new ButtonKeyInput();
        public ButtonKeyFunction FunctionUp { get; } = new ButtonKeyFunction();
        public ButtonKeyState Pressed { get; } = new ButtonKeyState();
        public ButtonKeyState State { get; } = new ButtonKeyState();
        public LEDStateDisplay LEDStateDisplay { get; } = new LEDStateDisplay();
        public FunctionBitmap DynFunctionBitmap1 { get; } = new FunctionBitmap();
        public FunctionBitmap DynFunctionBitmap2 { get; } = new FunctionBitmap();
        public bool DynInput => Input.IsDynamic;
        public bool DynState => State.IsDynamic;
        public bool HasPressed => Pressed.IsDynamic;
    }
    public class ChartElement : PictureElementBase, IChart { }
    public class CheckBoxElement : PictureElementBase, ICheckBox { public CheckBoxDisplayObject Object { get; } = new CheckBoxDisplayObject(); public InputAttribute Input { get; } = new InputAttribute(); }
    public class ComboBoxElement : PictureElementBase, IComboBox { public ComboBoxDisplayObject Object { get; } = new ComboBoxDisplayObject(); public InputAttribute Input { get; } = new InputAttribute(); }
    public class ConstStringDisplayElement : PictureElementBase, IConstStringDisplay
    {
        // A constant display owns the text item it shows.
        public ConstStringDisplayElement() => Object.Display.Value = new Common.BusinessObjects.Reference.ReferenceObject(new global::GALVONIX.TextItem.BusinessObjects.TextItem());
        public TagDisplayObjectConst Object { get; } = new TagDisplayObjectConst();
    }
    public class ContainerElement : PictureElementBase, IContainer { public ContainerDisplayObject ContainerDisplayObject { get; } = new ContainerDisplayObject(); }
    public class CustomControlElement : PictureElementBase, ICustomControl { public CustomControlDisplayObject ControlDisplayObject { get; } = new CustomControlDisplayObject(); }
    public class DataGridElement : PictureElementBase, IDataGrid { public InputAttribute GridProperties { get; } = new InputAttribute(); }
    public class HelpControlElement : PictureElementBase, IHelpControl { public HelpControlDisplayObject HelpControlDisplayOjbect { get; } = new HelpControlDisplayObject(); }
    public class ImageViewElement : PictureElementBase, IImageView { public ImageViewObject ImageViewObject { get; } = new ImageViewObject(); }
    public class LayoutVariantElement : PictureElementBase, ILayoutVariant { public LayoutDisplayObject LayoutDisplay { get; } = new LayoutDisplayObject(); }
    public class PanelElement : PictureElementBase, IPanel { }
    public class PictureAreaElement : PictureElementBase, IPictureArea { public PictureAreaDisplayObject PictureAreaDisplayObject { get; } = new PictureAreaDisplayObject(); }
    public class PieChartElement : PictureElementBase, IPieChart { }
    public class QRCodeElement : PictureElementBase, IQRCode { }
    public class RadioButtonElement : PictureElementBase, IRadioButton { public RadioButtonDisplayObject Object { get; } = new RadioButtonDisplayObject(); }
    public class ReportViewerElement : PictureElementBase, IReportViewer { }
    public class SlideInElement : PictureElementBase, ISlideIn { public SymbolChangeObject SlideSymbol { get; } = new SymbolChangeObject(); }
    public class SlideSwitchElement : PictureElementBase, ISlideSwitch { public SlideSwitchDisplayObject Object { get; } = new SlideSwitchDisplayObject(); public InputAttribute Input { get; } = new InputAttribute(); }
    public class SliderElement : PictureElementBase, ISlider { public SliderDisplayObject Object { get; } = new SliderDisplayObject(); public InputAttribute Input { get; } = new InputAttribute(); }
    public class SymbolElement : PictureElementBase, ISymbol { public SymbolChangeObject Symbolchange { get; } = new SymbolChangeObject(); }
    public class TagBoolDisplayElement : PictureElementBase, ITagBoolDisplay { public TagDisplayObjectBool Object { get; } = new TagDisplayObjectBool(); }
    public class TagLabelDisplayElement : PictureElementBase, ITagLabelDisplay { public TagDisplayObjectLabel Object { get; } = new TagDisplayObjectLabel(); public LabelFormat Format { get; } = new LabelFormat(); }
    public class TagNumericDisplayElement : PictureElementBase, ITagNumericDisplay
    {
        public TagDisplayObjectNumeric Object { get; } = new TagDisplayObjectNumeric();
        public NumericFormat Format { get; } = new NumericFormat();
        public GALVONIX.Common.BusinessObjects.Language.Portal LanguagePortal => (Portal as Portal.PicturePortalBase)?.PortalRegister.GetPortal<GALVONIX.Common.BusinessObjects.Language.Portal>() ?? new GALVONIX.Common.BusinessObjects.Language.Portal();
    }
    public class TagStringDisplayElement : PictureElementBase, ITagStringDisplay { public TagDisplayObjectString Object { get; } = new TagDisplayObjectString(); }
    public class TreeControlElement : PictureElementBase, ITreeControl { }
    public class WebBrowserElement : PictureElementBase, IWebBrowser { }
    public class WizardElement : PictureElementBase, IWizard { }
    public class StaticSymbolElement : PictureElementBase, IStaticSymbol
    {
        private ReferenceObject _Symbol;
        // An instance refers to its symbol in the reference store, so a symbol in use counts as referenced.
        public ReferenceObject Symbol
        {
            get => _Symbol;
            set
            {
                foreach (Guid r in ReferencePortal.GetAllReferencesFrom(this).Where(r => ReferencePortal.Get(r).Target.ID == _Symbol?.ID))
                    ReferencePortal.Delete(r);
                _Symbol = value;
                if (value?.RealObject != null && !IsType)
                    ReferencePortal.Create(GetReferenceObject(), value);
            }
        }
    }
    public class StructureElement : PictureElementBase, IStructure
    {
        public StructureElement()
        {
            Elements.ParentBO = this;
            Elements.EntryAdded += (l, e) => AfterAddedLayerEntry?.Invoke(this, new StructChangedEventArgs(e));
            Elements.EntryDeleted += (l, e) => AfterDeletedLayerEntry?.Invoke(this, new StructChangedEventArgs(e));
        }
        public Layer.Layer Elements { get; } = new Layer.Layer();
        public GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList AOMessages { get; } = new GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList();
        public bool HasStrctAssigned => Elements.Count > 0;
        public bool CanDeleteAssignment => !IsType && Type?.Instances.Count <= 1;
        public event StructAfterChanged AfterAddedLayerEntry;
        public event StructAfterChanged AfterDeletedLayerEntry;
    }
    internal static class ElementKinds
    {
        internal static readonly Dictionary<eTypes, Type> Kinds = new Dictionary<eTypes, Type>
        {
            [eTypes.Bar] = typeof(BarElement), [eTypes.Barcode] = typeof(BarcodeElement), [eTypes.ButtonKey] = typeof(ButtonKeyElement),
            [eTypes.Chart] = typeof(ChartElement), [eTypes.CheckBox] = typeof(CheckBoxElement), [eTypes.ComboBox] = typeof(ComboBoxElement),
            [eTypes.ConstStringDisplay] = typeof(ConstStringDisplayElement), [eTypes.Container] = typeof(ContainerElement), [eTypes.CustomControl] = typeof(CustomControlElement),
            [eTypes.DataGrid] = typeof(DataGridElement), [eTypes.HelpControl] = typeof(HelpControlElement), [eTypes.ImageView] = typeof(ImageViewElement),
            [eTypes.LayoutVariant] = typeof(LayoutVariantElement), [eTypes.Panel] = typeof(PanelElement), [eTypes.PictureArea] = typeof(PictureAreaElement),
            [eTypes.PieChart] = typeof(PieChartElement), [eTypes.QRCode] = typeof(QRCodeElement), [eTypes.RadioButton] = typeof(RadioButtonElement),
            [eTypes.ReportViewer] = typeof(ReportViewerElement), [eTypes.SlideIn] = typeof(SlideInElement), [eTypes.SlideSwitch] = typeof(SlideSwitchElement),
            [eTypes.Slider] = typeof(SliderElement), [eTypes.Symbol] = typeof(SymbolElement), [eTypes.TagBoolDisplay] = typeof(TagBoolDisplayElement),
            [eTypes.TagLabelDisplay] = typeof(TagLabelDisplayElement), [eTypes.TagNumericDisplay] = typeof(TagNumericDisplayElement), [eTypes.TagStringDisplay] = typeof(TagStringDisplayElement),
            [eTypes.TreeControl] = typeof(TreeControlElement), [eTypes.WebBrowser] = typeof(WebBrowserElement), [eTypes.Wizard] = typeof(WizardElement),
            [eTypes.StaticSymbol] = typeof(StaticSymbolElement), [eTypes.Group] = typeof(StructureElement)
        };
    }
}
