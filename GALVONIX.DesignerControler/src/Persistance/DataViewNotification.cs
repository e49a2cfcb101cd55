/*
 * Listens for property changes on data view instances of a PortalInst. When a listed property of a
 * variable changes, it refreshes each non-default data grid element that references the variable's
 * parent data view. Type elements are refreshed through DynamicTypeManager and other elements
 * through PictureManager. The constructor subscribes to the event and DoDispose unsubscribes.
 */
using System;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.BusinessObjects.Contract.Data.Instance.DataView;
using GALVONIX.Data.BusinessObjects.Type.DataView;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Data.BusinessObjects.DataView;

namespace GALVONIX.DesignerControler.Persistance
{
    public class DataViewNotification
    {
        private PortalInst _Portal;

        public DataViewNotification(PortalInst Portal)
        {
            _Portal = Portal;
            // The portal's event now holds a reference to this object, which keeps it reachable
            // until DoDispose removes the handler.
            _Portal.OnChangedInstanceProperty += _Portal_OnChangedInstanceProperty;
        }

        private void _Portal_OnChangedInstanceProperty(IDataView item, PortalEventArgs args)
        {
            eDataViewProps prop = (eDataViewProps)args.Property;
            // Only these properties trigger a refresh, and changes to any other property are
            // ignored.
            if (prop == eDataViewProps.Name ||
                prop == eDataViewProps.DataBrick ||
                prop == eDataViewProps.Description ||
                prop == eDataViewProps.DataStoreID ||
                prop == eDataViewProps.DataType ||
                prop == eDataViewProps.ErrorID ||
                prop == eDataViewProps.FormulaCompiled ||
                prop == eDataViewProps.FormulaRaw ||
                prop == eDataViewProps.InitialValue ||
                prop == eDataViewProps.Quality ||
                prop == eDataViewProps.Type ||
                prop == eDataViewProps.Language
                )
            {
                // Only variables are handled. References are looked up on the parent data view,
                // not on the element itself, because picture elements reference the parent.
                if (item.DataViewEType == eDataViewType.Variable)
                {
                    IDataViewDM DV = ((IDataViewElement)item).GetParent();
                    GetReferences(DV as PropertyOwnerBase);
                }
            }
        }

        private void GetReferences(PropertyOwnerBase Item)
        {
            Portal PRef = Item.ReferencePortal;
            // Each reference ID is resolved through the same reference portal to its source
            // object, which is the element pointing at the data view.
            foreach (Guid R in PRef.GetAllReferencesOf(Item))
            {
                IReferenceable Ref = PRef.Get(R).Source.RealObject;
                if (Ref is GALVONIX.PictureDesign.BusinessObjects.Interfaces.IDataGrid)
                {
                    GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement PE = Ref as GALVONIX.PictureDesign.BusinessObjects.Interfaces.IPictureElement;
                    // Default elements are skipped. Type elements go to DynamicTypeManager and the
                    // rest to PictureManager, both updated by ID.
                    if (!PE.IsDefault)
                    {
                        if (PE.IsType)
                        {
                            DynamicTypeManager.Instance.UpdateItemByID(PE.ID);
                        }
                        else
                        {
                            PictureManager.Instance.UpdateItemById(PE.ID);
                        }
                    }
                }
            }
        }
        public void DoDispose()
        {
            // Until this runs, every listed property change keeps triggering refreshes.
            _Portal.OnChangedInstanceProperty -= _Portal_OnChangedInstanceProperty;

        }
    }
}
