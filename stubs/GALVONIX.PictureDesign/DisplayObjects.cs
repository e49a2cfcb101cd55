// Stand-in for the studio's element display data: the property groups that describe how an element looks and reacts.
using System;
using System.Drawing;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Container;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using RefList = GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList;
namespace GALVONIX.PictureDesign.BusinessObjects
{
    public enum BitmapDynamic { None }
    public class RefProperty : GenericProperty<ReferenceObject> { }
    public class DisplayObjectBase : PropertyBase
    {
        public GenericProperty<Font> Font { get; } = new GenericProperty<Font>(SystemFonts.DefaultFont);
        public ColorProperty FontColor { get; } = new ColorProperty();
        public ColorProperty ForeColor { get; } = new ColorProperty();
        public ColorProperty BackColor { get; } = new ColorProperty();
        public ColorProperty FrameColor { get; } = new ColorProperty();
        public GenericProperty<int> FrameWidth { get; } = new GenericProperty<int>(1);
        // No style guide chosen: the reference points nowhere and the element's default style applies.
        public RefProperty StyleGuide { get; } = new RefProperty { Value = new ReferenceObject(null) };
        public object DefaultStyleElement { get; set; } = new ProjectData.BusinessObjects.StyleGuide.StyleElement();
        public GenericProperty<int> VisualType { get; } = new GenericProperty<int>();
        public GenericProperty<int> Alignment { get; } = new GenericProperty<int>();
        public GenericProperty<bool> Transparent { get; } = new GenericProperty<bool>();
        public GenericProperty<bool> MultiLine { get; } = new GenericProperty<bool>();
        public GenericProperty<Size> TextMargin { get; } = new GenericProperty<Size>();
    }
    public class ControlsDisplayObject : DisplayObjectBase
    {
        public GenericProperty<bool> WinStandard { get; } = new GenericProperty<bool>();
        public RefProperty TextButton { get; } = new RefProperty { Value = NewText() };
        public RefProperty FncIcon { get; } = new RefProperty { Value = DefaultBitmap() };
        // New controls own their caption texts and show the empty default bitmap.
        internal static ReferenceObject NewText() => new ReferenceObject(new global::GALVONIX.TextItem.BusinessObjects.TextItem());
        internal static ReferenceObject DefaultBitmap() => new ReferenceObject(new ProjectData.BusinessObjects.Bitmaps.ProjectBitmap { ID = ProjectData.BusinessObjects.Resources.DefaultIDs.DefaultBitmap, IsDefault = true, BitmapData = new Bitmap(16, 16) });
    }
    public class CheckBoxDisplayObject : ControlsDisplayObject
    {
        public RefProperty DisplayValue { get; } = new RefProperty { Value = NewText() };
        public GenericProperty<bool> Frame { get; } = new GenericProperty<bool>();
    }
    public class RadioButtonDisplayObject : CheckBoxDisplayObject { }
    public class ComboBoxDisplayObject : ControlsDisplayObject
    {
        public string DisplayValue { get; set; } = string.Empty;
    }
    public class SliderDisplayObject : ControlsDisplayObject
    {
        public GenericProperty<Size> ButtonSize { get; } = new GenericProperty<Size>(new Size(20, 20));
        public GenericProperty<int> Step { get; } = new GenericProperty<int>(1);
    }
    public class SlideSwitchDisplayObject : ControlsDisplayObject
    {
        public int ButtonWidth { get; set; } = 20;
        public ColorProperty BackColorOn { get; } = new ColorProperty();
        public ColorProperty BackColorOff { get; } = new ColorProperty();
        public GenericProperty<bool> InnerShadow { get; } = new GenericProperty<bool>();
        public RefProperty TextOn { get; } = new RefProperty { Value = NewText() };
        public RefProperty TextOff { get; } = new RefProperty { Value = NewText() };
    }
    public class ButtonKeyDisplayObject : ControlsDisplayObject
    {
        public GenericProperty<int> DisplayType { get; } = new GenericProperty<int>();
        public RefProperty Bitmap { get; } = new RefProperty { Value = DefaultBitmap() };
        public RefProperty FncBitmap { get; } = new RefProperty { Value = DefaultBitmap() };
        public GenericProperty<int> FncBitmapAlignment { get; } = new GenericProperty<int>();
        public GenericProperty<Size> FncBitmapMargin { get; } = new GenericProperty<Size>();
        public GenericProperty<int> FollowBorder { get; } = new GenericProperty<int>();
        public GenericProperty<bool> NoBorderFrame { get; } = new GenericProperty<bool>();
        public RefProperty Text1 { get; } = new RefProperty { Value = NewText() };
        public RefProperty Text2 { get; } = new RefProperty { Value = NewText() };
    }
    public class BarDisplayObject : DisplayObjectBase
    {
        // No gradient: the reference is there but points nowhere.
        public RefProperty ColorGradient { get; } = new RefProperty { Value = new ReferenceObject(null) };
        public GenericProperty<int> FrameType { get; } = new GenericProperty<int>();
        public GenericProperty<int> FrameDistance { get; } = new GenericProperty<int>(5);
        public ColorProperty FrameInnerColor { get; } = new ColorProperty();
    }
    public class DisplayProperty : RefProperty
    {
        public string DisplayString { get; set; } = "0";
    }
    public class TagDisplayObjectBase : DisplayObjectBase
    {
        public GenericProperty<double> RowCount { get; } = new GenericProperty<double>(1);
        public GenericProperty<Size> SizeProperty { get; } = new GenericProperty<Size>(PropertyDependSize.DefaultSize);
        public DisplayProperty Display { get; } = new DisplayProperty();
    }
    public class TagDisplayObjectString : TagDisplayObjectBase { }
    public class TagDisplayObjectConst : TagDisplayObjectBase { }
    public class TagDisplayObjectBool : TagDisplayObjectBase { }
    public class TagDisplayObjectNumeric : TagDisplayObjectBase
    {
        public string TagUnitValue { get; set; } = string.Empty;
    }
    public class TagDisplayObjectLabel : TagDisplayObjectBase { }
    public class ContainerDisplayObject : DisplayObjectBase
    {
        public GenericProperty<int> ContainerLayout { get; } = new GenericProperty<int>();
        public GenericProperty<int> ContainerType { get; } = new GenericProperty<int>();
        public GenericProperty<bool> ContainerScale { get; } = new GenericProperty<bool>();
        public GenericProperty<Size> FloatingSpace { get; } = new GenericProperty<Size>();
        public GenericProperty<int> NavLayer { get; } = new GenericProperty<int>();
    }
    public class PictureAreaDisplayObject : ContainerDisplayObject
    {
        public PictureList PictureViewList { get; } = new PictureList();
    }
    public class CustomControlDisplayObject : DisplayObjectBase
    {
        public GenericProperty<string> ClassName { get; } = new GenericProperty<string>();
    }
    public class HelpControlDisplayObject : DisplayObjectBase
    {
        public RefProperty HelpControlLayout { get; } = new RefProperty();
    }
    public class ImageViewObject : DisplayObjectBase
    {
        public GenericProperty<int> Mode { get; } = new GenericProperty<int>();
        public RefProperty Bitmap { get; } = new RefProperty { Value = ControlsDisplayObject.DefaultBitmap() };
        public GenericProperty<RefList> ImageList { get; } = new GenericProperty<RefList>(new RefList());
    }
    public class LayoutDisplayObject : DisplayObjectBase
    {
        public GenericProperty<RefList> ContainerList { get; } = new GenericProperty<RefList>(new RefList());
    }
    public class SymbolXContainer : PropertyBase
    {
        public ReferenceObject Symbol { get; set; }
    }
    public class SymbolChangeObject : DisplayObjectBase
    {
        public GenericProperty<int> Dynamic { get; } = new GenericProperty<int>();
        public GenericProperty<int> Order { get; } = new GenericProperty<int>();
        public GenericProperty<long> SymbolCount { get; } = new GenericProperty<long>();
        public GenericProperty<RefList> SymbolList { get; } = new GenericProperty<RefList>(new RefList());
        public ReferenceObject StartSymbol => Symbol1.Symbol;
        public SymbolXContainer Symbol1 { get; } = new SymbolXContainer();
        // The slots are filled in order; an unused slot is absent.
        public SymbolXContainer Symbol2 { get; set; }
        public SymbolXContainer Symbol3 { get; set; }
        public SymbolXContainer Symbol4 { get; set; }
        public SymbolXContainer Symbol5 { get; set; }
        public SymbolXContainer Symbol6 { get; set; }
        public SymbolXContainer Symbol7 { get; set; }
        public SymbolXContainer Symbol8 { get; set; }
    }
    public class InputAttribute : AttributeBase { }
    public class ButtonKeyFunction : AttributeBase { }
    public class ButtonKeyState : AttributeBase
    {
        public GenericProperty<BitmapDynamic> Action { get; } = new GenericProperty<BitmapDynamic>();
        public ColorProperty ForeColor { get; } = new ColorProperty();
        public ColorProperty BackColor { get; } = new ColorProperty();
        // Each state owns its texts and shows the empty default bitmap.
        public RefProperty Bitmap { get; } = new RefProperty { Value = ControlsDisplayObject.DefaultBitmap() };
        public RefProperty FncBitmap { get; } = new RefProperty { Value = ControlsDisplayObject.DefaultBitmap() };
        public RefProperty Text1 { get; } = new RefProperty { Value = ControlsDisplayObject.NewText() };
        public RefProperty Text2 { get; } = new RefProperty { Value = ControlsDisplayObject.NewText() };
    }
    public class ButtonKeyInput : ButtonKeyState { }
    public class LEDColor : PropertyBase
    {
        public ColorProperty Color { get; } = new ColorProperty();
    }
    public class LEDStateDisplay : AttributeBase
    {
        public GenericProperty<int> Dependency { get; } = new GenericProperty<int>();
        public LEDColor Color1 { get; } = new LEDColor();
        public RefProperty EffectImage { get; } = new RefProperty();
        public GenericProperty<int> LEDStateDisplayAlignment { get; } = new GenericProperty<int>();
        public GenericProperty<Size> LEDStateDisplayMargin { get; } = new GenericProperty<Size>();
    }
    public class FunctionBitmap : AttributeBase
    {
        public RefProperty FncBitmap { get; } = new RefProperty();
        public GenericProperty<int> FncBitmapAlignment { get; } = new GenericProperty<int>();
        public GenericProperty<Size> FncBitmapMargin { get; } = new GenericProperty<Size>();
    }
    public class LabelFormat : AttributeBase
    {
        public GenericProperty<int> LabelOutput { get; } = new GenericProperty<int>();
        public object AssignedElement { get; set; }
        public GALVONIX.Tag.BusinessObjects.Type.eTypes AssignedType { get; set; }
    }
    public class NumericFormat : AttributeBase
    {
        public GALVONIX.LogicLayer.Contract.Base.eNumberSystem NumberSystemDisplay { get; set; }
        public string TimeFormatString { get; set; } = "HH:mm:ss";
        public string DateTimeFormatString { get; set; } = "yyyy-MM-dd HH:mm:ss";
        public bool DisplayLeftHandZeros { get; set; }
        public bool DisplayNumberSystemMarker { get; set; }
        public bool DisplaySignBlank { get; set; }
        public int LeftHandZeroCount { get; set; }
        public int RightHandZeroCount { get; set; }
    }
}
