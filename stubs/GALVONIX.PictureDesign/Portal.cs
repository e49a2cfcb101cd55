// Stand-in for the studio's picture portal bases: stores of picture business objects kept in memory by ID.
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Portal;
namespace GALVONIX.PictureDesign.BusinessObjects.Portal
{
    public class PicturePortalBase : PortalBaseInstType
    {
        public IPortalRegister PortalRegister
        {
            get
            {
                if (Register == null)
                    new PortalRegister().Register(this);
                return Register;
            }
        }
        public GALVONIX.Common.BusinessObjects.Command.Portal GetCommandPortal => PortalRegister.GetPortal<GALVONIX.Common.BusinessObjects.Command.Portal>();
        public bool IsInLoadMode { get; set; }
        public bool IsUndoCommandEnabled => GetCommandPortal.Enabled;
        public virtual List<Guid> GetIDs() => Items.Keys.ToList();
        public int GetCount() => Items.Count;
        public bool Delete(IStateBase item) => item != null && Delete(item.ID);
    }
    public class ElementPortalBase : PicturePortalBase
    {
    }
    public class CommonPicturePortal : PicturePortalBase
    {
        public bool Enable { get; set; } = true;
    }
}
