// Stand-in for the studio's business-object contracts: identity, portals and the portal register.
using System;
using System.Collections.Generic;
namespace GALVONIX.Common.BusinessObjects.Interfaces
{
    public interface IStateBase
    {
        Guid ID { get; }
    }
    public interface IReferenceable : IStateBase
    {
        GALVONIX.Common.BusinessObjects.Reference.Portal ReferencePortal { get; }
    }
    public interface IPortal
    {
    }
    public interface IPortalRegister
    {
        T GetPortal<T>() where T : IPortal;
        void Register(IPortal portal);
    }
    public class PortalRegister : IPortalRegister
    {
        private readonly Dictionary<Type, IPortal> _Portals = new Dictionary<Type, IPortal>();
        public T GetPortal<T>() where T : IPortal
        {
            if (!_Portals.TryGetValue(typeof(T), out IPortal portal))
            {
                portal = (IPortal)Activator.CreateInstance(typeof(T));
                Register(portal);
            }
            return (T)portal;
        }
        public void Register(IPortal portal)
        {
            _Portals[portal.GetType()] = portal;
            if (portal is GALVONIX.Common.BusinessObjects.Portal.PortalBase pb)
                pb.Register = this;
        }
    }
}
