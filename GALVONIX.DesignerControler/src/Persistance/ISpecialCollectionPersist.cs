/*
 * Contract for persisting a picture's item collection through an IPictureView. It covers
 * whole-collection load and save, single-item add and delete that each return a PictureItem, batch
 * creation from a list of Guids into a list of items, connector updates for dynamic graphics, and
 * disposal.
 */
using System;
using System.Collections.Generic;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.Persistance
{
    using Picture = GALVONIX.DesignerModel.Picture;
    using GALVONIX.PictureDesign.BusinessObjects.PictureView;
    interface ISpecialCollectionPersist
    {
        PictureItem AddItem(IPictureView PictureView, Picture Picture, PictureItem Item);
        PictureItem DeleteItem(IPictureView PictureView, Picture Picture, PictureItem Item);
        void CreateAndAddItems(IPictureView PictureView, List<Guid> itemids, List<PictureItem> items);
        void DoDispose();
        void LoadCollection(IPictureView PictureView, Picture Picture);
        void SaveCollection(IPictureView PictureView, Picture Picture);
        void UpdateConnector(DynamicGraphic DynamicItem);
    }
}
