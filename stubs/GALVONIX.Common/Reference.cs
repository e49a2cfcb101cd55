// Stand-in for the studio's reference store: who refers to whom, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
namespace GALVONIX.Common.BusinessObjects.Reference
{
    public delegate void ReferenceEventHandler(ReferenceObject source, ReferenceObject target);
    public class ReferenceObjectType
    {
        public string PortalString { get; set; }
        public string DBString { get; set; }
    }
    public class ReferenceObject
    {
        public ReferenceObject(PropertyOwnerBase realObject, string portalString = null, string dbString = null)
        {
            RealObject = realObject;
            Type = new ReferenceObjectType { PortalString = portalString, DBString = dbString ?? portalString };
        }
        public PropertyOwnerBase RealObject { get; set; }
        public ReferenceObjectType Type { get; }
        public Guid ID => RealObject == null ? Guid.Empty : RealObject.ID;
    }
    public class Reference
    {
        public Guid ID { get; } = Guid.NewGuid();
        public ReferenceObject Source { get; set; }
        public ReferenceObject Target { get; set; }
    }
    public class Portal : IPortal
    {
        public static readonly Portal Shared = new Portal();
        private readonly Dictionary<Guid, Reference> _References = new Dictionary<Guid, Reference>();
        public event ReferenceEventHandler OnCreatedReference;
        public event ReferenceEventHandler OnDeletedReference;
        public Reference Create(ReferenceObject source, ReferenceObject target)
        {
            var r = new Reference { Source = source, Target = target };
            _References[r.ID] = r;
            OnCreatedReference?.Invoke(source, target);
            return r;
        }
        public bool Delete(Guid id)
        {
            if (!_References.TryGetValue(id, out Reference r))
                return false;
            _References.Remove(id);
            OnDeletedReference?.Invoke(r.Source, r.Target);
            return true;
        }
        public Reference Get(Guid id)
        {
            _References.TryGetValue(id, out Reference r);
            return r;
        }
        public List<Guid> GetAllReferencesOf(Guid targetID)
        {
            return _References.Values.Where(r => r.Target.ID == targetID).Select(r => r.ID).ToList();
        }
        public List<Guid> GetAllReferencesOf(IReferenceable target)
        {
            return GetAllReferencesOf(target.ID);
        }
        public List<Guid> GetAllReferencesFrom(IReferenceable source)
        {
            return _References.Values.Where(r => r.Source.ID == source.ID).Select(r => r.ID).ToList();
        }
    }
}
namespace GALVONIX.Common.BusinessObjects.Reference.Displayer
{
    public interface IRefObjDisplay
    {
        ReferenceObject ReferenceObject { get; }
        string DisplayName { get; }
    }
    public class RefObjDisplay : IRefObjDisplay
    {
        public RefObjDisplay(ReferenceObject referenceObject) { ReferenceObject = referenceObject; }
        public ReferenceObject ReferenceObject { get; }
        public string DisplayName => ReferenceObject.RealObject?.Name ?? ReferenceObject.Type.DBString;
    }
    public class RefObjDisplayController
    {
        private Portal _Portal;
        public int ReferenceCount { get; private set; }
        public void Init(GALVONIX.Common.BusinessObjects.Dialog.IProjectData projectData) => _Portal = projectData.PortalReg.GetPortal<Portal>();
        public void UnInit() => _Portal = null;
        public List<IRefObjDisplay> GetReferencesOf(IReferenceable target)
        {
            List<Guid> ids = (_Portal ?? target.ReferencePortal).GetAllReferencesOf(target);
            ReferenceCount = ids.Count;
            return ids.Select(id => (IRefObjDisplay)new RefObjDisplay((_Portal ?? target.ReferencePortal).Get(id).Source)).ToList();
        }
    }
}
