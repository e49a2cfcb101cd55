/*
 * Routes picture item attribute changes to the assembly panel of a designer form. ID changes are
 * checked against null and Guid.Empty both before and after the update. Geometry, color and
 * reference changes redraw the item through StateHandler.RefreshItem. After the update, location,
 * size, color and reference changes may also run CheckItemOutState, depending on the global
 * drawing setting. Generic sub-item changes refresh only the sub-item that matches the item's
 * current generic value.
 */
using System;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ItemEvents;

namespace GALVONIX.DesignerView.Plugin
{
    class PictureItemAttributeHandler : AttributeHandler
    {
        public PictureItemAttributeHandler(DesignerForm Form)
            : base(Form)
        {
        }

        protected override void InitializeMap()
        {
            NewDataValue valid = Valid;
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.PictureItemID, ValidID);
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.Name, valid);
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.PictureItem_NamedColor, PictureRefresh);
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.PictureItem_Reference, PictureRefresh);
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.PictureItem_Location, PictureRefresh);
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.PictureItem_Size, PictureRefresh);
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.Description, valid);
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.PictureItem_ReferenceList, PictureRefresh);
            _BeforeUpdateMap.Add((int)PictureItem.Attributes.PictureItem_GenericItems, SubItemPictureRefresh);


            _AfterUpdateMap.Add((int)PictureItem.Attributes.PictureItem_NamedColor, AfterPictureRefresh);
            _AfterUpdateMap.Add((int)PictureItem.Attributes.PictureItem_Reference, AfterPictureRefresh);
            _AfterUpdateMap.Add((int)PictureItem.Attributes.PictureItem_Location, AfterPictureRefresh);
            _AfterUpdateMap.Add((int)PictureItem.Attributes.PictureItem_Size, AfterPictureRefresh);
            _AfterUpdateMap.Add((int)PictureItem.Attributes.PictureItem_ReferenceList, PictureRefresh);
            _AfterUpdateMap.Add((int)PictureItem.Attributes.PictureItemID, ValidID);
            _AfterUpdateMap.Add((int)PictureItem.Attributes.PictureItem_GenericItems, SubItemPictureRefresh);
        }


        /// <summary>
        /// Returns false for null or Guid.Empty and true for any other Guid. This is the same rule
        /// used for picture IDs.
        /// </summary>
        private bool ValidID(VisuItem Item, object NewValue)
        {
            if (NewValue != null)
                return !((Guid)(NewValue)).Equals(Guid.Empty);
            else
                return false;
        }
        private bool PictureRefresh(VisuItem Item, object NewValue)
        {
            _Form.AssemblyPanel.StateHandler.RefreshItem((PictureItem)Item);
            return true;
        }
        /// <summary>
        /// The item is always refreshed first. The out-state check then runs only when
        /// Drawing.CheckItemOutState is on. With the setting off, the result is true without a
        /// check, whether or not DrawMode is set. With the setting on, CheckItemOutState runs in
        /// both modes.
        /// </summary>
        private bool AfterPictureRefresh(VisuItem Item, object NewValue)
        {
            PictureItem pItem = (PictureItem)Item;
            _Form.AssemblyPanel.StateHandler.RefreshItem(pItem);

            if (_Form.AssemblyPanel.State.DrawMode && !GALVONIX.DesignerControler.DesignState.Instance.Default.Drawing.CheckItemOutState)
                return true;

            if (GALVONIX.DesignerControler.DesignState.Instance.Default.Drawing.CheckItemOutState)
                _Form.AssemblyPanel.State.CheckItemOutState(pItem);
            return true;
        }
        /// <summary>
        /// Refreshes NewValue only when it is the same reference that CValue currently returns for
        /// PictureItem_GenericItems. Any other value is accepted without a redraw.
        /// </summary>
        private bool SubItemPictureRefresh(VisuItem Item, object NewValue)
        {
            if (NewValue == (Item.CValue<PictureItem>((int)PictureItem.Attributes.PictureItem_GenericItems)))
            {
                PictureItem pItem = (PictureItem)NewValue;
                _Form.AssemblyPanel.StateHandler.RefreshItem(pItem);
            }
            return true;
        }

        private bool Valid(VisuItem Item, object NewValue)
        { return true; }
    }
}
