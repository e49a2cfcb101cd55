// Stand-in for the studio's picture logic layer: item geometry, structure (group) creation and portal helpers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.Portal;
namespace GALVONIX.Picture.LogicLayer
{
    public class ItemGeometryData
    {
        public ItemGeometryData() { }
        public ItemGeometryData(Point origin, PointF scaling, float rotation)
        {
            Origin = origin;
            Scaling = scaling;
            Rotation = rotation;
        }
        public Point Origin { get; set; }
        public PointF Scaling { get; set; } = new PointF(1f, 1f);
        public float Rotation { get; set; }
        public static ItemGeometryData operator -(ItemGeometryData a, ItemGeometryData b) => new ItemGeometryData(new Point(a.Origin.X - b.Origin.X, a.Origin.Y - b.Origin.Y), a.Scaling, a.Rotation);
    }
    public static class PortalLib
    {
        public static PortalType GetPortal<PortalType>(PicturePortalBase portal) where PortalType : IPortal => portal.PortalRegister.GetPortal<PortalType>();
        public static bool DeleteUnrefInstance(InstancePortal portal, Guid id) => DeleteUnrefInstance(portal, portal.Get(id));
        public static bool DeleteUnrefInstance(InstancePortal portal, IPictureElement instance)
        {
            if (instance == null || instance.ReferencePortal.GetAllReferencesOf(instance).Count > 0)
                return false;
            return portal.Delete(instance.ID);
        }
    }
    public class StructureCreator : IStructureCreator
    {
        private readonly TypePortal _Types;
        private readonly List<IStaticSymbol> _Symbols = new List<IStaticSymbol>();
        public StructureCreator(TypePortal types)
        {
            _Types = types;
        }
        private InstancePortal Instances => PortalLib.GetPortal<InstancePortal>(_Types);
        public IStructure CreateStructureType(string name, Guid id) => (IStructure)_Types.CreateType(eTypes.Group, name, id);
        public IStructure GetStructureType(Guid id) => _Types.Get(id) as IStructure;
        public IStructure GetStructureInstance(Guid id) => Instances.Get(id) as IStructure;
        public IStructure CreateStructureInstance(string name, IStructure type, Guid id)
        {
            var inst = (IStructure)Instances.CreateInstance(type, name, id);
            inst.Elements.Clear();
            foreach (EntryBase e in type.Elements)
                AddInstanceEntry(inst, e);
            return inst;
        }
        public IStructure CloneStructureInstance(IStructure source, string name, Guid id)
        {
            var inst = (IStructure)Instances.CloneInstance(source, name, id);
            inst.Elements.Clear();
            foreach (EntryBase e in source.Elements)
                inst.Elements.Add(Place(new InstEntry(Instances.CloneInstance(e.ReferenceElement, e.ReferenceElement.Name), e.Position), e));
            return inst;
        }
        public IEnumerable<Guid> DeleteStructureType(Guid id)
        {
            IStructure type = GetStructureType(id);
            if (type == null)
                return new List<Guid>();
            List<Guid> symbols = type.Elements.Select(e => e.ReferenceElement).OfType<IStaticSymbol>().Where(s => s.Symbol != null).Select(s => s.Symbol.ID).ToList();
            foreach (PropertyOwnerBase inst in ((PropertyOwnerBase)type).GetInstancesOfType())
                Instances.Delete(inst.ID);
            _Types.Delete(id);
            return symbols;
        }
        public void DeleteStructureInstance(Guid id)
        {
            IStructure inst = GetStructureInstance(id);
            if (inst == null)
                return;
            foreach (EntryBase e in inst.Elements.ToList())
                if (e.ReferenceElement != null)
                    Instances.Delete(e.ReferenceElement.ID);
            Instances.Delete(id);
        }
        public int AddTypeElement(Guid structID, Guid elementTypeID, ItemGeometryData data)
        {
            IStructure type = GetStructureType(structID);
            var entry = new TypeEntry(_Types.Get(elementTypeID), data.Origin) { Scaling = data.Scaling, Rotation = data.Rotation };
            type.Elements.Add(entry);
            foreach (IStructure inst in ((PropertyOwnerBase)type).GetInstancesOfType().OfType<IStructure>())
                AddInstanceEntry(inst, entry);
            return type.Elements.Count - 1;
        }
        private void AddInstanceEntry(IStructure inst, EntryBase typeEntry)
        {
            IPictureElement element = Instances.CreateInstance(typeEntry.ReferenceElement, typeEntry.ReferenceElement.Name, Guid.NewGuid());
            inst.Elements.Add(Place(new InstEntry(element, typeEntry.Position), typeEntry));
        }
        private static EntryBase Place(EntryBase entry, EntryBase from)
        {
            entry.Scaling = from.Scaling;
            entry.Rotation = from.Rotation;
            return entry;
        }
        public void RemoveElementFromType(Guid structID, int index)
        {
            IStructure type = GetStructureType(structID);
            if (type == null || index >= type.Elements.Count)
                return;
            type.Elements.DeleteEntry(type.Elements[index]);
            foreach (IStructure inst in ((PropertyOwnerBase)type).GetInstancesOfType().OfType<IStructure>())
                RemoveElementFromInstance(inst.ID, index);
        }
        public void RemoveElementFromInstance(Guid structID, int index) => RemoveElementFromInstance(structID, index, Guid.Empty);
        public void RemoveElementFromInstance(Guid structID, int index, Guid typeID)
        {
            IStructure inst = GetStructureInstance(structID);
            if (inst == null || index >= inst.Elements.Count)
                return;
            EntryBase entry = inst.Elements[index];
            inst.Elements.DeleteEntry(entry);
            if (entry.ReferenceElement != null)
                Instances.Delete(entry.ReferenceElement.ID);
            if (typeID != Guid.Empty)
                _Types.Delete(typeID);
        }
        private static EntryBase At(IStructure s, int index) => s != null && index >= 0 && index < s.Elements.Count ? s.Elements[index] : null;
        public IPictureElement GetElementFromType(Guid structID, int index) => At(GetStructureType(structID), index)?.ReferenceElement;
        public IPictureElement GetElementFromInstance(Guid structID, int index) => At(GetStructureInstance(structID), index)?.ReferenceElement;
        public TypeEntry GetElementEntryFromType(Guid structID, int index) => At(GetStructureType(structID), index) as TypeEntry;
        public InstEntry GetElementEntryFromInstance(Guid structID, int index) => At(GetStructureInstance(structID), index) as InstEntry;
        public int GetElementIndex(Guid structID, Guid elementID)
        {
            IStructure s = GetStructureInstance(structID) ?? GetStructureType(structID);
            return s == null ? -1 : s.Elements.IndexOf(s.Elements.GetEntry(elementID));
        }
        public void GetElementTypeData(Guid structID, int index, ref ItemGeometryData data) => data = Geometry(At(GetStructureType(structID), index)) ?? data;
        public void GetElementInstanceData(Guid structID, int index, ref ItemGeometryData data) => data = Geometry(At(GetStructureInstance(structID), index)) ?? data;
        private static ItemGeometryData Geometry(EntryBase e) => e == null ? null : new ItemGeometryData(e.Position, e.Scaling, e.Rotation);
        public void SetElementTypePos(Guid structID, int index, ItemGeometryData data)
        {
            EntryBase e = At(GetStructureType(structID), index);
            if (e == null || data == null)
                return;
            e.Position = data.Origin;
            e.Scaling = data.Scaling;
            e.Rotation = data.Rotation;
        }
        public void SetInstValuesToTypeElement(Guid structID, int index, IPictureElement instance) => SetInstanceValues(GetElementFromType(structID, index), instance as PropertyOwnerBase);
        public void SetInstanceValues(IPictureElement target, PropertyOwnerBase source)
        {
            if (!(target is PropertyOwnerBase t) || source == null)
                return;
            foreach (var p in source.Properties)
                t.SetProperty(p.Key, p.Value);
        }
        public IStaticSymbol FindOrCreateStaticSymbolType(Guid symbolID, string name)
        {
            IStaticSymbol found = _Symbols.FirstOrDefault(s => s.Symbol?.ID == symbolID)
                ?? _Types.GetIDs(eTypes.StaticSymbol).Select(_Types.Get).OfType<IStaticSymbol>().FirstOrDefault(s => s.Symbol?.ID == symbolID && s.Name == name);
            if (found == null)
            {
                var symbol = PortalLib.GetPortal<GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal>(_Types).Get(symbolID);
                if (symbol == null)
                    return null;
                found = (IStaticSymbol)_Types.CreateType(eTypes.StaticSymbol, name, Guid.NewGuid());
                found.Symbol = symbol.GetReferenceObject();
            }
            if (!_Symbols.Contains(found))
                _Symbols.Add(found);
            return found;
        }
        public void ResetSymbolList() => _Symbols.Clear();
    }
}
