// Stand-in for the studio's project folders: folder items of the project tree kept in memory.
using System;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
namespace GALVONIX.Common.BusinessObjects.Folder
{
    public class FolderItem : PropertyOwnerBase
    {
        public Guid ParentID { get; set; }
        public Guid ElementID { get; set; }
    }
    public class Portal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public FolderItem Create(string name, Guid parentID, Guid elementID)
        {
            var f = new FolderItem { Name = name, ParentID = parentID, ElementID = elementID };
            Add(f);
            return f;
        }
        public FolderItem Get(Guid id) => GetIStateBase(id) as FolderItem;
        public FolderItem GetByElementID(Guid elementID) => Items.Values.OfType<FolderItem>().FirstOrDefault(f => f.ElementID == elementID);
    }
}
