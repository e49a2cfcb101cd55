// Stand-in for the studio's UI logic helpers: name checks of picture elements and the assignment of structure instances.
using System;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
namespace GALVONIX.PictureDesign.UILogicLayer.Helper
{
    public enum eCheckValueOptions
    {
        Valid, Empty, Exist
    }
    public static class CheckNameHelper
    {
        public static eCheckValueOptions CheckNameValues(string newName, IAttributeOwner owner, out string name)
        {
            name = owner.Name;
            if (string.IsNullOrWhiteSpace(newName))
                return eCheckValueOptions.Empty;
            var portal = (owner as PropertyOwnerBase)?.Portal;
            if (portal != null && portal.GetAll().OfType<IAttributeOwner>().Any(o => o != owner && o.IsType == owner.IsType && string.Equals(o.Name, newName.Trim(), StringComparison.OrdinalIgnoreCase)))
                return eCheckValueOptions.Exist;
            name = newName;
            return eCheckValueOptions.Valid;
        }
    }
    public static class StructInstAssignHelper
    {
        public static void DoMakeStructInstAssign(IStructure structInst)
        {
            if (!structInst.AOMessages.Contains(structInst.ID))
                structInst.AOMessages.AddElement(new ReferenceObject((PropertyOwnerBase)structInst, "Picture_Element"));
        }
        public static void DeleteStructInstAssign(IStructure structInst)
        {
            if (structInst.CanDeleteAssignment)
                structInst.AOMessages.DeleteElement(structInst.ID);
        }
    }
}
