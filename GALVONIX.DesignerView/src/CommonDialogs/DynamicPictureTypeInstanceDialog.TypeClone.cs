// The type/instance dialog's type clone: an editable copy of a picture element type with its own preview item.
using System;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.DesignerControler.Persistance;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;

namespace GALVONIX.DesignerView.CommonDialogs
{
    public partial class DynamicPictureTypeInstanceDialog
    {
        /// <summary>
        /// The clone is cached per original, so asking twice for the same type returns the same
        /// clone; without this check the two Add calls below would throw on the duplicate key.
        /// </summary>
        private IPictureElement CreatePictureElementTypeClone(IPictureElement pictureType, DynamicGraphic dynGraph)
        {
            PropertyOwnerBase original = (PropertyOwnerBase)pictureType;
            if (_TypeClones.ContainsKey(original))
            {
                return (IPictureElement)_TypeClones[original].Item1;
            }
            IPictureElement typeClone = _TypePortal.CloneType(pictureType, pictureType.Name, Guid.NewGuid());
            // Records the source type's ID on the clone, which marks it as a clone for edit.
            typeClone.CloneForEditID = original.ID;
            DynamicGraphic clonePictureItem = null;
            if (dynGraph != null)
            {
                clonePictureItem = (DynamicGraphic)dynGraph.Clone();
                // The preview item takes the clone's ID rather than the source item's.
                clonePictureItem.ID = ((PropertyOwnerBase)typeClone).ID;
                clonePictureItem.Connector = new TypeConnector(typeClone, clonePictureItem, _DynamicTypeManager, true);
            }
            // Without a graphic the cached preview item is null.
            _TypeClones.Add(original, new Tuple<PropertyOwnerBase, VisuItem>((PropertyOwnerBase)typeClone, clonePictureItem));
            _DisplayTypeClonesVisuItems.Add(typeClone, clonePictureItem);
            return typeClone;
        }
    }
}
