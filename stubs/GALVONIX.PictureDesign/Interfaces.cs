// Stand-in for the studio's picture business-object interfaces: elements, structures, symbols and element kinds.
using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.PictureDesign.BusinessObjects;
namespace GALVONIX.PictureDesign.BusinessObjects.Interfaces
{
    public interface IPictureElement : IAttributeOwner, IReferenceable
    {
        eTypes EnumType { get; }
        PictureElementBase Type { get; }
        EntryBase Entry { get; }
        Guid CloneForEditID { get; set; }
        GALVONIX.Common.BusinessObjects.Language.Portal LanguagePortal { get; }
        void SetEntry(EntryBase entry);
        Guid AOCloneParentID { get; set; }
        bool IsAOClone { get; }
        bool UseAsTemplate { get; set; }
        bool IsDeleted { get; }
        GALVONIX.PictureDesign.BusinessObjects.Portal.ElementPortalBase Portal { get; }
        event PropertyChanged WhenDone;
        event EventHandler AfterDeleteAllReferences;
        ReferenceObject GetReferenceObject();
        void UpdatePositionEndPoint(Point origin, Point position, bool isNew);
    }
    public interface IWinControl
    {
        Size Size { get; set; }
        int Opacity { get; set; }
    }
    public interface IPictureItemConnector
    {
        EntryBase Entry { get; }
        IAttributeOwner Attribute { get; }
        void UpdateInstanceText();
        void UpdateFromBO();
    }
    public class StructChangedEventArgs : EventArgs
    {
        public StructChangedEventArgs(EntryBase entry)
        {
            Entry = entry;
        }
        public EntryBase Entry { get; }
    }
    public delegate void StructAfterChanged(IStrctBase sender, StructChangedEventArgs args);
    public interface IStrctBase
    {
        GALVONIX.PictureDesign.BusinessObjects.Layer.Layer Elements { get; }
        event StructAfterChanged AfterAddedLayerEntry;
        event StructAfterChanged AfterDeletedLayerEntry;
    }
    public interface IStructure : IPictureElement, IStrctBase
    {
        GALVONIX.Common.BusinessObjects.ReferenceList.ReferenceList AOMessages { get; }
        bool HasStrctAssigned { get; }
        bool CanDeleteAssignment { get; }
    }
    public interface IStructureCreator
    {
        IStructure CreateStructureType(string name, Guid id);
        IStructure CreateStructureInstance(string name, IStructure type, Guid id);
        IStructure CloneStructureInstance(IStructure source, string name, Guid id);
        IStructure GetStructureType(Guid id);
        IStructure GetStructureInstance(Guid id);
        IEnumerable<Guid> DeleteStructureType(Guid id);
        int AddTypeElement(Guid structID, Guid elementTypeID, ItemGeometryData data);
        void RemoveElementFromType(Guid structID, int index);
        void RemoveElementFromInstance(Guid structID, int index);
        void RemoveElementFromInstance(Guid structID, int index, Guid typeID);
        IPictureElement GetElementFromType(Guid structID, int index);
        IPictureElement GetElementFromInstance(Guid structID, int index);
        TypeEntry GetElementEntryFromType(Guid structID, int index);
        InstEntry GetElementEntryFromInstance(Guid structID, int index);
        int GetElementIndex(Guid structID, Guid elementID);
        void GetElementTypeData(Guid structID, int index, ref ItemGeometryData data);
        void GetElementInstanceData(Guid structID, int index, ref ItemGeometryData data);
        void SetElementTypePos(Guid structID, int index, ItemGeometryData data);
        void SetInstValuesToTypeElement(Guid structID, int index, IPictureElement instance);
        void SetInstanceValues(IPictureElement target, PropertyOwnerBase source);
        IStaticSymbol FindOrCreateStaticSymbolType(Guid symbolID, string name);
        void ResetSymbolList();
    }
    public interface IStaticSymbol : IPictureElement
    {
        ReferenceObject Symbol { get; set; }
    }
    public interface IBar : IPictureElement, IWinControl { BarDisplayObject Object { get; } }
    public interface IBarcode : IPictureElement, IWinControl { }
    public interface IButtonKey : IPictureElement, IWinControl
    {
        ButtonKeyDisplayObject Object { get; }
        ButtonKeyInput Input { get; }
        ButtonKeyFunction FunctionUp { get; }
        ButtonKeyState Pressed { get; }
        ButtonKeyState State { get; }
        LEDStateDisplay LEDStateDisplay { get; }
        FunctionBitmap DynFunctionBitmap1 { get; }
        FunctionBitmap DynFunctionBitmap2 { get; }
        bool DynInput { get; }
        bool DynState { get; }
        bool HasPressed { get; }
    }
    public interface IChart : IPictureElement, IWinControl { }
    public interface ICheckBox : IPictureElement, IWinControl { CheckBoxDisplayObject Object { get; } InputAttribute Input { get; } }
    public interface IComboBox : IPictureElement, IWinControl { ComboBoxDisplayObject Object { get; } InputAttribute Input { get; } }
    public interface IConstStringDisplay : ITagDisplay { TagDisplayObjectConst Object { get; } }
    public interface IContainerBase : IPictureElement, IWinControl { }
    public interface IContainer : IContainerBase { ContainerDisplayObject ContainerDisplayObject { get; } }
    public interface ICustomControl : IPictureElement, IWinControl { CustomControlDisplayObject ControlDisplayObject { get; } }
    public interface IDataGrid : IPictureElement, IWinControl { InputAttribute GridProperties { get; } }
    public interface IHelpControl : IPictureElement, IWinControl { HelpControlDisplayObject HelpControlDisplayOjbect { get; } }
    public interface IImageView : IPictureElement, IWinControl { ImageViewObject ImageViewObject { get; } }
    public interface ILayoutVariant : IPictureElement, IWinControl { LayoutDisplayObject LayoutDisplay { get; } }
    public interface IPanel : IPictureElement, IWinControl { }
    public interface IPictureArea : IContainerBase { PictureAreaDisplayObject PictureAreaDisplayObject { get; } }
    public interface IPieChart : IPictureElement, IWinControl { }
    public interface IQRCode : IPictureElement, IWinControl { }
    public interface IRadioButton : IPictureElement, IWinControl { RadioButtonDisplayObject Object { get; } }
    public interface IReportViewer : IPictureElement, IWinControl { }
    public interface ISlideIn : IPictureElement, IWinControl { SymbolChangeObject SlideSymbol { get; } }
    public interface ISlideSwitch : IPictureElement, IWinControl { SlideSwitchDisplayObject Object { get; } InputAttribute Input { get; } }
    public interface ISlider : IPictureElement, IWinControl { SliderDisplayObject Object { get; } InputAttribute Input { get; } }
    public interface ISymbol : IPictureElement, IWinControl { SymbolChangeObject Symbolchange { get; } }
    public interface ITagDisplay : IPictureElement, IWinControl { }
    public interface ITagBoolDisplay : ITagDisplay { TagDisplayObjectBool Object { get; } }
    public interface ITagLabelDisplay : ITagDisplay { TagDisplayObjectLabel Object { get; } LabelFormat Format { get; } }
    public interface ITagNumericDisplay : ITagDisplay { TagDisplayObjectNumeric Object { get; } NumericFormat Format { get; } GALVONIX.Common.BusinessObjects.Language.Portal LanguagePortal { get; } }
    public interface ITagStringDisplay : ITagDisplay { TagDisplayObjectString Object { get; } }
    public interface ITreeControl : IPictureElement, IWinControl { }
    public interface IWebBrowser : IPictureElement, IWinControl { }
    public interface IWizard : IPictureElement, IWinControl { }
}
