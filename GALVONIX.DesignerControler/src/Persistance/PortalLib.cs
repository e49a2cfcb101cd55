/*
 * Static helpers that look up or delete the object behind a reference by its source portal name.
 * Three names are handled: picture instances, picture types and picture view instances, the last
 * one in a separate InstancePortal from the PictureView namespace. Any other name is ignored. The
 * portal lookups and the unreferenced-instance deletion are forwarded to the PortalLib of
 * GALVONIX.Picture.LogicLayer.
 */
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.PictureDesign.BusinessObjects.Portal;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using static GALVONIX.Picture.LogicLayer.PortalLib;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;

namespace GALVONIX.DesignerControler.Persistance
{
    internal static class PortalLib
    {
        public static void DeleteObject(PicturePortalBase Portal, Reference RefData)
        {
            // The source's portal name picks the target portal; names that match none of the three
            // cases leave everything unchanged.
            string PortalName = RefData.Source.Type.PortalString;
            if (PortalName == (string)ReferenceListLib.Picture_Instance)
            {
                GetPortal<InstancePortal>(Portal).Delete((RefData.Source.RealObject).ID);
            }
            else if (PortalName == (string)ReferenceListLib.Picture_Type)
            {
                GetPortal<TypePortal>(Portal).Delete((RefData.Source.RealObject).ID);
            }
            else if (PortalName == (string)ReferenceListLib.Picture_PictureViewInstance)
            {
                GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal>(Portal).Delete((RefData.Source.RealObject).ID);
            }
        }

        //Bitte hier nicht DirectAccess Lib verwenden!
        public static bool DeleteUnrefInstance(InstancePortal Portal, System.Guid ID)
        {
            // Forwards to the logic-layer helper and returns its result unchanged.
            return GALVONIX.Picture.LogicLayer.PortalLib.DeleteUnrefInstance(Portal, ID);
        }

        public static bool DeleteUnrefInstance(InstancePortal Portal, IPictureElement Inst)
        {
            return GALVONIX.Picture.LogicLayer.PortalLib.DeleteUnrefInstance(Portal, Inst);
        }

        public static IReferenceable GetObject(PicturePortalBase Portal, Reference RefData)
        {
            string PortalName = RefData.Source.Type.PortalString;
            // Same name matching as DeleteObject, but an unknown portal name returns null instead
            // of doing nothing.
            if (PortalName == (string)ReferenceListLib.Picture_Instance)
            {
                return GetPortal<InstancePortal>(Portal).Get((RefData.Source.RealObject).ID);
            }
            if (PortalName == (string)ReferenceListLib.Picture_Type)
            {
                return GetPortal<TypePortal>(Portal).Get((RefData.Source.RealObject).ID);
            }
            if (PortalName == (string)ReferenceListLib.Picture_PictureViewInstance)
            {
                return (IReferenceable)GetPortal<GALVONIX.PictureDesign.BusinessObjects.PictureView.InstancePortal>(Portal).Get(RefData.Source.RealObject.ID);
            }
            else
            {
                return null;
            }
        }

        public static PortalType GetPortal<PortalType>(PicturePortalBase Portal)
            where PortalType : IPortal
        {
           // Within this class, unqualified GetPortal calls find this method first, and it
           // forwards to the logic-layer version.
           return GALVONIX.Picture.LogicLayer.PortalLib.GetPortal<PortalType>(Portal);
        }
    }
}
