/*
 * Keeps drawn pictures in step with tag data. It listens for changes on a tag portal, that
 * portal's tag type portal and its unit portal. For relevant changes it walks the reference
 * records pointing at the changed object and refreshes each non-default element that shows it.
 * Type and unit changes first fan out to the objects built on them. DoDispose must be called to
 * detach the handlers the constructor attaches.
 */
using GALVONIX.BusinessObjects.Contract.Tag;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Property;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.Common.BusinessObjects.Unit;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.Tag.BusinessObjects;
using GALVONIX.Tag.BusinessObjects.Portal;
using GALVONIX.Tag.BusinessObjects.Type;
using System;

namespace GALVONIX.DesignerControler.Persistance
{
    public class TagNotification
    {
        /// <summary>
        /// The type and unit portals are read from the given tag portal once and kept, so DoDispose
        /// unsubscribes from the same instances.
        /// </summary>
        public TagNotification(GALVONIX.Tag.BusinessObjects.Portal.TagPortal Portal)
        {
            _Portal = Portal;
            _Portal.TagPropertyChanged += new TagEventHandler(_Portal_TagPropertyChanged);
            _TagTypePortal = Portal.TagTypePortal;
            _TagTypePortal.TagPropertyChanged += new TagEventHandler(_TagTypePortal_TagPropertyChanged);
            _TagUnitPortal = Portal.UnitPortal;
            _TagUnitPortal.OnChangedBaseUnitProperty += new BaseUnitEventHandler(_TagUnitPortal_OnChangedTagUnitProperty);
        }

        /// <summary>
        /// Acts only when the property code is 1. Each reference source that is itself a
        /// PropertyOwnerBase goes through GetReferences. A unit change therefore reaches displays
        /// two steps away: unit, then referencing owner, then that owner's elements.
        /// </summary>
        private void _TagUnitPortal_OnChangedTagUnitProperty(BaseUnit item, UnitEventArgs args)
        {
            if (args.Property == 1)
            {
                GALVONIX.Common.BusinessObjects.Reference.Portal portal = ((PropertyOwnerBase)item).ReferencePortal;
                foreach (var id in ((PropertyOwnerBase)item).GetAllReferencesOfMe())
                {
                    var r = portal.Get(id);
                    // Sources that are not PropertyOwnerBase make the as-cast return null and are
                    // skipped.
                    var owner = r.Source.RealObject as PropertyOwnerBase;
                    if (owner != null)
                    {
                        GetReferences(owner);
                    }
                }
            }
        }

        /// <summary>
        /// A change to a type's unit, decimal places, data type or format alters how every instance
        /// of that type is shown, so each instance is refreshed. Other type properties are ignored.
        /// </summary>
        private void _TagTypePortal_TagPropertyChanged(PropertyOwnerBase item, TagEventArgs args)
        {
            switch ((eTagProps)args.Property)
            {
                case eTagProps.TypeUnit:
                case eTagProps.TypeDecimalPlaces:
                case eTagProps.TypeDataType:
                case eTagProps.TypeFormat:
                    foreach (PropertyOwnerBase instance in item.GetInstancesOfType())
                    {
                        //保证tag的单位名称改变后，图上的值随着一起刷新
                        GetReferences(instance);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the listed properties trigger a refresh; any other value falls through the switch
        /// and does nothing.
        /// </summary>
        private void _Portal_TagPropertyChanged(PropertyOwnerBase item, TagEventArgs args)
        {
            switch ((eTagProps)args.Property)
            {
                case eTagProps.Name:
                case eTagProps.Description:
                case eTagProps.Deleted:
                case eTagProps.Type:
                case eTagProps.Operation:
                case eTagProps.ReportECode:
                case eTagProps.ReportDecimalPlaces:
                case eTagProps.Address:
                case eTagProps.DataSource:
                case eTagProps.Unit:
                case eTagProps.DecimalPlaces:
                case eTagProps.DataType:
                case eTagProps.Format:
                case eTagProps.MinValue:
                case eTagProps.MaxValue:
                case eTagProps.LowLimit:
                case eTagProps.HighLimit:
                    GetReferences(item);
                    break;
            }
        }

        /// <summary>
        /// Resolves each reference to Item through Item's own ReferencePortal and refreshes the
        /// source when it is a known display kind that is not IsDefault. IsType routes the refresh:
        /// type-level elements go to DynamicTypeManager and instances to PictureManager. Other
        /// owners are ignored.
        /// </summary>
        private void GetReferences(PropertyOwnerBase Item)
        {
            GALVONIX.Common.BusinessObjects.Reference.Portal portal = Item.ReferencePortal;
            foreach (System.Guid ID in Item.GetAllReferencesOfMe())
            {
                var r = portal.Get(ID);
                IReferenceable owner = r.Source.RealObject;
                // Tag displays and combo boxes are handled through their IPictureElement view. The
                // order of these checks decides which branch an object implementing several
                // interfaces takes.
                if (owner is ITagDisplay || owner is IComboBox)
                {
                    IPictureElement pe = owner as IPictureElement;
                    if (!pe.IsDefault)
                    {
                        if (pe.IsType)
                        {
                            DynamicTypeManager.Instance.UpdateItemByID(pe.ID);
                        }
                        else
                        {
                            PictureManager.Instance.UpdateItemById(pe.ID);
                        }
                    }
                }
                else if (owner is IBarcode)
                {
                    IBarcode bc = owner as IBarcode;
                    if (!bc.IsDefault)
                    {
                        if (bc.IsType)
                        {
                            DynamicTypeManager.Instance.UpdateItemByID(bc.ID);
                        }
                        else
                        {
                            PictureManager.Instance.UpdateItemById(bc.ID);
                        }
                    }
                }
                else if (owner is IPieChart)
                {
                    IPieChart pieChart = owner as IPieChart;
                    if (!pieChart.IsDefault)
                    {
                        if (pieChart.IsType)
                        {
                            DynamicTypeManager.Instance.UpdateItemByID(pieChart.ID);
                        }
                        else
                        {
                            PictureManager.Instance.UpdateItemById(pieChart.ID);
                        }
                    }
                }
                else if (owner is IStructure)
                {
                    // The structure itself is not refreshed; each element it references is. The
                    // structure's IsType decides whether entries are read as TypeEntry or
                    // InstEntry. Each referenced element's own IsType picks the manager, and
                    // entries without one are skipped.
                    IStructure strt = owner as IStructure;
                    if (!strt.IsDefault)
                    {
                        for (int i = 0; i < strt.Elements.Count; i++)
                        {
                            IPictureElement pe = strt.IsType ? ((TypeEntry)strt.Elements[i]).ReferenceElement : ((InstEntry)strt.Elements[i]).ReferenceElement;
                            if (pe != null)
                            {
                                if (pe.IsType)
                                {
                                    DynamicTypeManager.Instance.UpdateItemByID(pe.ID);
                                }
                                else
                                {
                                    PictureManager.Instance.UpdateItemById(pe.ID);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the three handlers the constructor added. A new delegate instance still matches,
        /// because delegates compare equal by target and method.
        /// </summary>
        public void DoDispose()
        {
            _Portal.TagPropertyChanged -= new TagEventHandler(_Portal_TagPropertyChanged);
            _TagTypePortal.TagPropertyChanged -= new TagEventHandler(_TagTypePortal_TagPropertyChanged);
            _TagUnitPortal.OnChangedBaseUnitProperty -= new BaseUnitEventHandler(_TagUnitPortal_OnChangedTagUnitProperty);
        }

        /// <summary>
        /// Set once in the constructor; DoDispose depends on them to reach the subscribed portals.
        /// </summary>
        private TagPortal _Portal;
        private GALVONIX.Tag.BusinessObjects.Type.Portal _TagTypePortal;
        private UnitPortal _TagUnitPortal;
    }
}
