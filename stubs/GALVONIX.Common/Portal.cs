// Stand-in for the studio's portal base: business objects kept in memory keyed by their IDs.
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
namespace GALVONIX.Common.BusinessObjects.Portal
{
    public class PortalBase : IPortal
    {
        protected readonly Dictionary<Guid, IStateBase> Items = new Dictionary<Guid, IStateBase>();
        public IPortalRegister Register { get; set; }
        public GALVONIX.Common.BusinessObjects.Reference.Portal ReferencePortal
        {
            get { return Register?.GetPortal<GALVONIX.Common.BusinessObjects.Reference.Portal>() ?? GALVONIX.Common.BusinessObjects.Reference.Portal.Shared; }
        }
        public virtual void Add(IStateBase item)
        {
            Items[item.ID] = item;
            if (item is PropertyOwnerBase bo)
                bo.Portal = this;
        }
        public IStateBase GetIStateBase(Guid id)
        {
            Items.TryGetValue(id, out IStateBase item);
            return item;
        }
        public virtual bool Delete(Guid id)
        {
            return Items.Remove(id);
        }
        public bool Delete(IStateBase item)
        {
            return item != null && Delete(item.ID);
        }
        public List<IStateBase> GetAll()
        {
            return Items.Values.ToList();
        }
    }
    public class PersistPortal
    {
        public object DBConnection { get; set; }
    }
    public class PortalBaseInstType : PortalBase
    {
        public PersistPortal PersistPortal { get; } = new PersistPortal();
    }
}
