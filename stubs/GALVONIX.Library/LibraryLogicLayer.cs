// Stand-in for the studio's library exchange: maps business objects between a project and the library and copies them over.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Portal;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.Designer.Common;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.ProjectData.BusinessObjects.Colors;

namespace GALVONIX.Library.LogicLayer
{
    public enum eMappingOption { New, Overwrite, Use, Rename }

    public class Mapping
    {
        public PropertyOwnerBase SourceBO { get; set; }
        public PropertyOwnerBase TargetBO { get; set; }
        public eMappingOption Option { get; set; }
        public bool Imported { get; set; }
    }

    public class MappingDescription
    {
        private readonly List<Mapping> _Mappings = new List<Mapping>();

        public MappingDescription(IProjectData source, IProjectData target)
        {
            Source = source;
            Target = target;
        }

        public IProjectData Source { get; }
        public IProjectData Target { get; }

        public void Add(Mapping mapping)
        {
            _Mappings.Add(mapping);
        }

        public List<Mapping> GetMappings()
        {
            return new List<Mapping>(_Mappings);
        }

        public List<Guid> GetMappingsBOIDList()
        {
            return _Mappings.Select(m => m.SourceBO.ID).ToList();
        }

        public Mapping GetMapping(PropertyOwnerBase bo)
        {
            return _Mappings.FirstOrDefault(m => m.SourceBO.ID == bo.ID);
        }

        public List<Mapping> GetNotImportedMappings()
        {
            return _Mappings.Where(m => !m.Imported).ToList();
        }
    }

    public class LibraryLogicLayer
    {
        public MappingDescription CreateMappingDescription(IProjectData source, IProjectData target)
        {
            return new MappingDescription(source, target);
        }

        public void PrepareLibraryCopy(List<PropertyOwnerBase> bos, MappingDescription mappings, bool allPictureReferences, bool allTagReferences)
        {
            foreach (PropertyOwnerBase bo in bos)
            {
                if (bo == null || mappings.GetMapping(bo) != null)
                    continue;
                PortalBase target = TargetPortal(bo, mappings);
                PropertyOwnerBase existing = target?.GetAll().OfType<PropertyOwnerBase>().FirstOrDefault(o => o.ID == bo.ID || (o.Name != null && o.Name == bo.Name));
                mappings.Add(new Mapping { SourceBO = bo, TargetBO = existing, Option = existing == null ? eMappingOption.New : eMappingOption.Use });
                if (allPictureReferences || allTagReferences)
                {
                    var referenced = bo.ReferencePortal.GetAllReferencesFrom(bo).Select(id => bo.ReferencePortal.Get(id)?.Target?.RealObject).OfType<PropertyOwnerBase>().ToList();
                    PrepareLibraryCopy(referenced, mappings, allPictureReferences, allTagReferences);
                }
            }
        }

        public List<PropertyOwnerBase> LibraryCopy(StatusLineManager status, MappingDescription mappings)
        {
            var copied = new List<PropertyOwnerBase>();
            foreach (Mapping map in mappings.GetMappings())
            {
                if (status != null)
                    status.ProgressBar.Progress++;
                PortalBase target = TargetPortal(map.SourceBO, mappings);
                if (target == null || map.Option == eMappingOption.Use || map.Imported)
                    continue;
                copied.Add(Place(map, target, mappings));
            }
            status?.ProgressBar.FinishProgress();
            return copied;
        }

        private static PortalBase TargetPortal(PropertyOwnerBase bo, MappingDescription mappings)
        {
            if (bo.Portal == null || mappings.Target?.PortalReg == null)
                return null;
            var getPortal = typeof(IPortalRegister).GetMethod(nameof(IPortalRegister.GetPortal)).MakeGenericMethod(bo.Portal.GetType());
            return getPortal.Invoke(mappings.Target.PortalReg, null) as PortalBase;
        }

        // Copies the mapped object into the target store; what it refers to is carried along (see Fill).
        private static PropertyOwnerBase Place(Mapping map, PortalBase target, MappingDescription mappings)
        {
            PropertyOwnerBase copy = Copy(map.SourceBO);
            if (map.Option == eMappingOption.Overwrite && map.TargetBO != null)
            {
                copy.ID = map.TargetBO.ID;
                target.Delete(map.TargetBO.ID);
            }
            else if (map.Option == eMappingOption.Rename || target.GetIStateBase(copy.ID) != null)
            {
                copy.ID = Guid.NewGuid();
                copy.Name = UniqueName(target, copy.Name);
            }
            target.Add(copy);
            map.TargetBO = copy;
            map.Imported = true;
            Fill(copy, map.SourceBO, mappings);
            return copy;
        }

        // The target's object for a source object: the mapped one, one of the same ID or name, or a new copy.
        private static PropertyOwnerBase TargetOf(PropertyOwnerBase bo, MappingDescription mappings)
        {
            Mapping map = mappings.GetMapping(bo);
            if (map?.TargetBO != null)
                return map.TargetBO;
            PortalBase target = TargetPortal(bo, mappings);
            if (target == null)
                return bo;
            PropertyOwnerBase existing = target.GetAll().OfType<PropertyOwnerBase>().FirstOrDefault(o => o.ID == bo.ID || (o.Name != null && o.Name == bo.Name && o.IsType == bo.IsType));
            if (existing != null)
                return existing;
            if (map == null)
                mappings.Add(map = new Mapping { SourceBO = bo, Option = eMappingOption.New });
            return Place(map, target, mappings);
        }

        private static PropertyOwnerBase Copy(PropertyOwnerBase bo)
        {
            if (bo is PictureElementBase element)
            {
                PictureElementBase c = element.CloneElement(element.Name, element.ID);
                c.IsDefault = element.IsDefault;
                return c;
            }
            if (bo is PictureView view)
            {
                PictureView c = view.CloneView(view.Name, view.Number, view.ID);
                c.IsPictureOwnType = view.IsPictureOwnType;
                return c;
            }
            if (bo is ExtendedColor color)
                return new ExtendedColor(color.Color, color.GroupID) { ID = color.ID, Name = color.Name };
            var copy = (PropertyOwnerBase)Activator.CreateInstance(bo.GetType());
            foreach (var p in bo.GetType().GetProperties())
            {
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.Name != nameof(PropertyOwnerBase.Portal) && p.Name != nameof(PropertyOwnerBase.ReferencePortal))
                    p.SetValue(copy, p.GetValue(bo));
            }
            return copy;
        }

        // Points the copy's type and references at the target's objects and copies a picture's layers with their elements.
        private static void Fill(PropertyOwnerBase copy, PropertyOwnerBase bo, MappingDescription mappings)
        {
            if (bo.TypeObject != null)
            {
                copy.TypeObject = TargetOf(bo.TypeObject, mappings);
                copy.TypeObject.Instances.Add(copy);
            }
            foreach (var entry in bo.Properties)
                copy.Properties[entry.Key] = entry.Value is ReferenceObject r && r.RealObject != null
                    ? new ReferenceObject(TargetOf(r.RealObject, mappings), r.Type.PortalString, r.Type.DBString) : entry.Value;
            if (bo is PictureElementBase)
                MapFields(copy, mappings);
            if (bo is PictureView view)
            {
                foreach (EntryBase entry in view.InstanceElements)
                    ((PictureView)copy).InstanceElements.Add(CopyEntry(entry, mappings));
            }
        }

        // Repoints the references held in an element's property groups (colours, texts, bitmaps) at the target's objects.
        private static void MapFields(object holder, MappingDescription mappings)
        {
            for (Type t = holder.GetType(); t != null && t.Namespace != null && t.Namespace.StartsWith("GALVONIX.PictureDesign"); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(holder);
                    if (value is GenericProperty<ReferenceObject> p && p.Value?.RealObject != null)
                        p.Value = new ReferenceObject(TargetOf(p.Value.RealObject, mappings), p.Value.Type.PortalString, p.Value.Type.DBString);
                    else if (value is PropertyBase group)
                        MapFields(group, mappings);
                }
        }

        // A layer entry with its element, which is copied into the target's element store.
        private static EntryBase CopyEntry(EntryBase entry, MappingDescription mappings)
        {
            var copy = (EntryBase)Activator.CreateInstance(entry.GetType());
            copy.Name = entry.Name;
            foreach (var p in entry.Properties)
                copy.Properties[p.Key] = p.Value;
            if (entry.ReferenceElement is PropertyOwnerBase element)
            {
                PortalBase target = TargetPortal(element, mappings);
                copy.ReferenceElement = (IPictureElement)(target == null ? element : Place(new Mapping { SourceBO = element }, target, mappings));
            }
            if (entry is Layer layer)
                foreach (EntryBase child in layer)
                    ((Layer)copy).Add(CopyEntry(child, mappings));
            return copy;
        }

        private static string UniqueName(PortalBase portal, string name)
        {
            var names = new HashSet<string>(portal.GetAll().OfType<PropertyOwnerBase>().Select(o => o.Name));
            string result = name;
            for (int i = 1; names.Contains(result); i++)
                result = name + "_" + i;
            return result;
        }
    }
}
