// Stand-in for the studio's library exchange: maps business objects between a project and the library and copies them over.
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Portal;
using GALVONIX.Designer.Common;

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
                if (target == null || map.Option == eMappingOption.Use)
                    continue;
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
                copied.Add(copy);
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

        private static PropertyOwnerBase Copy(PropertyOwnerBase bo)
        {
            var copy = (PropertyOwnerBase)Activator.CreateInstance(bo.GetType());
            foreach (var p in bo.GetType().GetProperties())
            {
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.Name != nameof(PropertyOwnerBase.Portal) && p.Name != nameof(PropertyOwnerBase.ReferencePortal))
                    p.SetValue(copy, p.GetValue(bo));
            }
            foreach (var entry in bo.Properties)
                copy.Properties[entry.Key] = entry.Value;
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
