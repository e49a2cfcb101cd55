// Stand-in for the studio's picture views: stored pictures (types and instances), their attributes, portals and events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Picture;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer;
using GALVONIX.PictureDesign.BusinessObjects.Portal;
using Language = GALVONIX.Common.BusinessObjects.Language;
using LayerList = GALVONIX.PictureDesign.BusinessObjects.Layer.Layer;
using EntryBase = GALVONIX.PictureDesign.BusinessObjects.Layer.EntryBase;
namespace GALVONIX.PictureDesign.BusinessObjects.PictureView
{
    public enum ePictures { StandardPicture, NavigationPicture, SCADAViewPicture, Globe }
    public interface IPictureView : IPictureViewRootLayer, IAttributeOwner, IReferenceable
    {
        IPictureView Type { get; }
        long Number { get; set; }
        ePictures EnumPicture { get; set; }
        bool IsInLoadMode { get; set; }
        bool IsStartUpPicture { get; }
        bool IsStartLayoutPicture { get; }
        bool IsNavigationPicture { get; }
        Dimensions Dimension { get; }
        PictureAttributes PictureAttributes { get; }
        Language.Portal LanguagePortal { get; }
        Guid CloneForEditID { get; set; }
        object GetProperty(int property, Language.Language language);
        bool ContainsContainer();
        void MarkAsStartUpPicture();
        void PatchClonedLayouts();
        ReferenceObject GetReferenceObject();
    }
    public class PictureViewPortalBase : PicturePortalBase
    {
        public IPictureView Get(Guid id) => GetIStateBase(id) as IPictureView;
        public List<Guid> GetIDs(string name) => Items.Values.OfType<IPictureView>().Where(v => v.Name == name).Select(v => v.ID).ToList();
    }
    public class PictureViewTypeEventArgs : EventArgs
    {
        public PictureViewTypeEventArgs(int property)
        {
            Property = property;
        }
        public int Property { get; }
    }
    public class PictureViewInstanceEventArgs : EventArgs
    {
        public PictureViewInstanceEventArgs(object attribute, int property)
        {
            Attribute = attribute;
            Property = property;
        }
        public object Attribute { get; }
        public int Property { get; }
    }
    public delegate void PictureViewTypeEventHandler(IPictureView item, PictureViewTypeEventArgs args);
    public delegate void PictureViewInstanceEventHandler(IPictureView item, PictureViewInstanceEventArgs args);
    public class PictureView : PropertyOwnerBase, IPictureView, GALVONIX.Common.BusinessObjects.MetaDaten.IMetaDatenOwner
    {
        public Dictionary<string, string> MetaDaten { get; } = new Dictionary<string, string>();
        public PictureView()
        {
            Dimension = new Dimensions(this);
            PictureAttributes = new PictureAttributes(this);
            InstanceElements.ParentBO = this;
        }
        public override string Name { get => GetProperty((int)eTypeProps.PropName) as string; set => SetProperty((int)eTypeProps.PropName, value); }
        public IPictureView Type => TypeObject as IPictureView;
        public long Number { get => GetProperty((int)eTypeProps.PropPictNumber) is long n ? n : 0; set => SetProperty((int)eTypeProps.PropPictNumber, value); }
        public ePictures EnumPicture { get => GetProperty((int)eTypeProps.PropPictPages) is ePictures p ? p : ePictures.StandardPicture; set => SetProperty((int)eTypeProps.PropPictPages, value); }
        public bool IsInLoadMode { get; set; }
        // A type made for one picture (created without an ID of its own): it is no class and the type store does not list it.
        public bool IsPictureOwnType { get; set; }
        public bool IsStartUpPicture { get; set; }
        public bool IsStartLayoutPicture => EnumPicture == ePictures.Globe;
        public bool IsNavigationPicture => EnumPicture == ePictures.NavigationPicture;
        public Dimensions Dimension { get; }
        public PictureAttributes PictureAttributes { get; }
        public LayerList InstanceElements { get; } = new LayerList("Root");
        public List<AttributeBase> Attributes => new List<AttributeBase> { Dimension, PictureAttributes };
        public Language.Portal LanguagePortal => Register?.GetPortal<Language.Portal>() ?? (Portal as PicturePortalBase)?.PortalRegister.GetPortal<Language.Portal>() ?? new Language.Portal();
        public object GetProperty(int property, Language.Language language) => GetProperty(property);
        public override object GetProperty(int property) => base.GetProperty(property)
            ?? (property == (int)eTypeProps.PropBackPicture ? (Register?.GetPortal<GALVONIX.ProjectData.BusinessObjects.Bitmaps.BitmapPortal>()?.GetDefault() as PropertyOwnerBase)?.GetReferenceObject() : null);
        public bool ContainsContainer() => AllEntries().Any(e => e.ReferenceElement is IContainerBase);
        public List<ILayoutVariant> GetVariants() => InstanceElements.OfType<LayerList>().SelectMany(l => l.GetVariants()).Concat(InstanceElements.GetVariants()).ToList();
        public bool ContainsVariant() => GetVariants().Count > 0;
        public void MarkAsStartUpPicture()
        {
            IsStartUpPicture = true;
        }
        public void PatchClonedLayouts()
        {
            foreach (ILayoutVariant v in GetVariants())
                v.Name = v.Name;
        }
        private IPortalRegister Register => (Portal as PicturePortalBase)?.Register;
        private IEnumerable<EntryBase> AllEntries() => InstanceElements.SelectMany(e => e is LayerList l ? l.Cast<EntryBase>() : new[] { e });
        public PictureView CloneView(string name, long number, Guid id)
        {
            var c = new PictureView { ID = id == Guid.Empty ? Guid.NewGuid() : id, IsType = IsType, TypeObject = TypeObject };
            foreach (var p in Properties)
                c.Properties[p.Key] = p.Value;
            c.Name = name;
            c.Number = number;
            return c;
        }
        // A stored clone carries this view's layers; the elements placed in them are copied as new instances.
        internal PictureView WithLayersOf(PictureView source)
        {
            var elements = ((PicturePortalBase)Portal).PortalRegister.GetPortal<PictureElement.InstancePortal>();
            foreach (EntryBase entry in source.InstanceElements)
                InstanceElements.Add(CopyEntry(entry, elements));
            return this;
        }
        private static EntryBase CopyEntry(EntryBase entry, PictureElement.InstancePortal elements)
        {
            var copy = (EntryBase)Activator.CreateInstance(entry.GetType());
            copy.Name = entry.Name;
            foreach (var p in entry.Properties)
                copy.Properties[p.Key] = p.Value;
            copy.ReferenceElement = entry.ReferenceElement is PictureElementBase element && !element.IsType ? elements.CloneInstance(element, element.Name, Guid.NewGuid()) : entry.ReferenceElement;
            if (entry is LayerList layer)
                foreach (EntryBase child in layer)
                    ((LayerList)copy).Add(CopyEntry(child, elements));
            return copy;
        }
    }
    public class TypePortal : PictureViewPortalBase
    {
        public event PictureViewTypeEventHandler OnChangedLayerEntryProperty;
        public IPictureView CreatePicture(ePictures kind, string name, Guid id = default(Guid))
        {
            var v = new PictureView { ID = id == Guid.Empty ? Guid.NewGuid() : id, IsType = true, IsPictureOwnType = id == Guid.Empty };
            v.Name = name;
            v.EnumPicture = kind;
            return Added(v);
        }
        public IPictureView ClonePicture(IPictureView source, string name, Guid id = default(Guid)) => ((PictureView)Added(((PictureView)source).CloneView(name, source.Number, id))).WithLayersOf((PictureView)source);
        public override List<Guid> GetIDs() => Items.Values.Where(v => !(v is PictureView p && p.IsPictureOwnType)).Select(v => v.ID).ToList();
        public IPictureView GetDefault() => Items.Values.OfType<IPictureView>().FirstOrDefault(v => v.IsDefault) ?? Default();
        private IPictureView Default()
        {
            var v = (PictureView)CreatePicture(ePictures.StandardPicture, "Default");
            v.IsDefault = true;
            return v;
        }
        private IPictureView Added(PictureView v)
        {
            Add(v);
            v.AfterPropertyChanged += (s, a) => OnChangedLayerEntryProperty?.Invoke(v, new PictureViewTypeEventArgs(a.Property));
            return v;
        }
    }
    public class InstancePortal : PictureViewPortalBase
    {
        public event PictureViewInstanceEventHandler OnChangedAttributeInstanceProperty;
        public PictureElement.TypePortal PictureTypePortal => PortalRegister.GetPortal<PictureElement.TypePortal>();
        public List<PropertyOwnerBase> GetInstancesOf(PropertyOwnerBase type) => type.GetInstancesOfType();
        public IPictureView CreatePicture(IPictureView type, string name, long number, Guid id = default(Guid))
        {
            var t = (PictureView)type;
            PictureView v = t.CloneView(name, number, id);
            v.IsType = false;
            v.TypeObject = t;
            t.Instances.Add(v);
            return Added(v);
        }
        public IPictureView ClonePicture(IPictureView source, string name, long number, Guid id) => ((PictureView)Added(((PictureView)source).CloneView(name, number, id))).WithLayersOf((PictureView)source);
        public IPictureView GetDefault() => Items.Values.OfType<IPictureView>().FirstOrDefault(v => v.IsDefault)
            ?? Default(PortalRegister.GetPortal<TypePortal>().GetDefault());
        private IPictureView Default(IPictureView type)
        {
            var v = (PictureView)CreatePicture(type, "Default", 0, Guid.NewGuid());
            v.IsDefault = true;
            return v;
        }
        public List<Guid> GetIDs(Guid typeID) => Items.Values.OfType<IPictureView>().Where(v => v.Type?.ID == typeID).Select(v => v.ID).ToList();
        public IPictureView GetPossibleStartupPicture(int number) => Items.Values.OfType<PictureView>().Where(v => !v.IsDefault && v.Number != number).OrderBy(v => v.Number).FirstOrDefault();
        public void CheckSetStartUpPicture(IPictureView view)
        {
            if (!Items.Values.OfType<IPictureView>().Any(v => v.IsStartUpPicture))
                view.MarkAsStartUpPicture();
        }
        private IPictureView Added(PictureView v)
        {
            Add(v);
            v.AfterPropertyChanged += (s, a) => OnChangedAttributeInstanceProperty?.Invoke(v, new PictureViewInstanceEventArgs(AttributeOf(v, a.Property), a.Property));
            return v;
        }
        private static object AttributeOf(PictureView v, int property)
        {
            switch ((eTypeProps)property)
            {
                case eTypeProps.PropPictWidth:
                case eTypeProps.PropPictHeight:
                case eTypeProps.PropPictPosX:
                case eTypeProps.PropPictPosY:
                    return v.Dimension;
                case eTypeProps.PropPictPages:
                    return new PictureType();
                default:
                    return v.PictureAttributes;
            }
        }
    }
}
namespace GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer
{
    public interface IPictureViewRootLayer
    {
        GALVONIX.PictureDesign.BusinessObjects.Layer.Layer InstanceElements { get; }
        bool ContainsVariant();
        List<ILayoutVariant> GetVariants();
    }
}
