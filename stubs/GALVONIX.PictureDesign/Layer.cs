// Stand-in for the studio's picture layers: entries that place elements in a picture or structure, and the layers holding them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
namespace GALVONIX.PictureDesign.BusinessObjects.Layer
{
    public enum eEntryType { InstEntry, TypeEntry, GroupEntry }
    public enum eLayerProps { X, Y, Visible, Blinking, LAYERDATA_POSITION, LAYERDATA_MATRIXENTRY_SCALING, LAYERDATA_MATRIXENTRY_ROTATION }
    public class Base : PropertyOwnerBase
    {
        public PropertyOwnerBase ParentBO { get; set; }
        protected T Get<T>(eLayerProps p, T def)
        {
            return GetProperty((int)p) is T v ? v : def;
        }
        protected void Set(eLayerProps p, object value)
        {
            SetProperty((int)p, value);
        }
    }
    public class EntryBase : Base
    {
        public EntryBase() { }
        public EntryBase(IPictureElement element, Point position)
        {
            ReferenceElement = element;
            Properties[(int)eLayerProps.LAYERDATA_POSITION] = position;
            if (element is PictureElement.PictureElementBase pe)
                pe.Entry = this;
        }
        public IPictureElement ReferenceElement { get; set; }
        public IPictureElement ReferencedElement => ReferenceElement;
        public bool IsEmpty => ReferenceElement == null;
        public virtual eEntryType EntryType => eEntryType.InstEntry;
        public int Index => (ParentBO as Layer)?.IndexOf(this) ?? 0;
        public Point Position { get => Get(eLayerProps.LAYERDATA_POSITION, Point.Empty); set => Set(eLayerProps.LAYERDATA_POSITION, value); }
        public PointF Scaling { get => Get(eLayerProps.LAYERDATA_MATRIXENTRY_SCALING, new PointF(1f, 1f)); set => Set(eLayerProps.LAYERDATA_MATRIXENTRY_SCALING, value); }
        public float Rotation { get => Get(eLayerProps.LAYERDATA_MATRIXENTRY_ROTATION, 0f); set => Set(eLayerProps.LAYERDATA_MATRIXENTRY_ROTATION, value); }
        public int X { get => Position.X; set => Position = new Point(value, Position.Y); }
        public int Y { get => Position.Y; set => Position = new Point(Position.X, value); }
        public bool Visible { get => Get(eLayerProps.Visible, true); set => Set(eLayerProps.Visible, value); }
        public bool Blinking { get => Get(eLayerProps.Blinking, false); set => Set(eLayerProps.Blinking, value); }
        public bool IsDeletingAllowed(ref string messages)
        {
            List<Guid> refs = ReferenceElement?.ReferencePortal.GetAllReferencesOf(ReferenceElement) ?? new List<Guid>();
            if (refs.Count > 0)
                messages = $"{ReferenceElement.Name}: {refs.Count}";
            return refs.Count == 0;
        }
    }
    public class InstEntry : EntryBase
    {
        public InstEntry() { }
        public InstEntry(IPictureElement element, Point position) : base(element, position) { }
    }
    public class TypeEntry : InstEntry
    {
        public override eEntryType EntryType => eEntryType.TypeEntry;
        public TypeEntry() { }
        public TypeEntry(IPictureElement element, Point position) : base(element, position) { }
    }
    public class Layer : InstEntry, IEnumerable<EntryBase>
    {
        private readonly List<EntryBase> _Entries = new List<EntryBase>();
        public Layer() { }
        public Layer(string name, GALVONIX.Common.BusinessObjects.Language.Portal language = null)
        {
            Name = name;
        }
        public event Action<Layer, EntryBase> EntryAdded;
        public event Action<Layer, EntryBase> EntryDeleted;
        public override eEntryType EntryType => eEntryType.GroupEntry;
        public int Count => _Entries.Count;
        public InstEntry this[int index] => (InstEntry)_Entries[index];
        public int IndexOf(EntryBase entry) => _Entries.IndexOf(entry);
        public void Add(EntryBase entry)
        {
            Insert(_Entries.Count, entry);
        }
        public void Insert(int index, EntryBase entry)
        {
            _Entries.Insert(index, entry);
            entry.ParentBO = this;
            if (entry.ReferenceElement is PictureElement.PictureElementBase pe)
                pe.Entry = entry;
            EntryAdded?.Invoke(this, entry);
        }
        public bool DeleteEntry(Base entry)
        {
            bool done = entry is EntryBase e && _Entries.Remove(e);
            if (done)
                EntryDeleted?.Invoke(this, (EntryBase)entry);
            return done;
        }
        public void Clear() => _Entries.Clear();
        public EntryBase GetEntry(Guid elementID) => _Entries.FirstOrDefault(e => e.ReferenceElement?.ID == elementID);
        public void ReOrderEntries(List<Base> order)
        {
            List<EntryBase> sorted = order.OfType<EntryBase>().Where(_Entries.Contains).ToList();
            _Entries.RemoveAll(sorted.Contains);
            _Entries.InsertRange(0, sorted);
        }
        public List<ILayoutVariant> GetVariants() => _Entries.Select(e => e.ReferenceElement).OfType<ILayoutVariant>().ToList();
        public bool ContainsVariant() => GetVariants().Count > 0;
        public IEnumerator<EntryBase> GetEnumerator() => _Entries.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _Entries.GetEnumerator();
    }
}
