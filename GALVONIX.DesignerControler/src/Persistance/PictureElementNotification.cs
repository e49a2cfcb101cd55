/*
 * Follows a type portal's created and deleted events and adds or removes picture elements in the
 * dynamic type manager by ID. Only elements that are AO clones and not static symbols are handled.
 * On creation, symbols are also skipped while the command portal is in library import mode.
 * Setting Enabled to false mutes both handlers, and DoDispose unsubscribes them.
 */
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.ProjectData.BusinessObjects;

using GALVONIX.DesignerModel;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Interfaces.ISymbol;


namespace GALVONIX.DesignerControler.Persistance
{
    public class PictureElementNotification
    {
        private TypePortal _Portal;

        public PictureElementNotification(TypePortal Portal)
        {
            // Notifications are on from construction and stay subscribed even while Enabled is
            // false; the flag only makes the handlers return.
            Enabled = true;
            _Portal = Portal;
            _Portal.OnDeletedType += _Portal_OnDeletedType;
            _Portal.OnCreatedType += _Portal_OnCreatedType;
        }

        public bool Enabled { get; set; }

        private bool NoSymbolLibImportMode(IPictureElement item)
        {
            // False only when library import mode is on and the item is a symbol. For example, a
            // symbol created during an import is not loaded, but a non-symbol element still is.
            return !_Portal.GetCommandPortal.IsInBibImportMode || !(item is ISymbol);
        }

        private void _Portal_OnCreatedType(IPictureElement item, TypeEventArgs args)
        {
            if (!Enabled)
                return;

            //Adding the item in the dynamic model environment.
            if (!(item is IStaticSymbol) && item.IsAOClone && NoSymbolLibImportMode(item))
                DynamicTypeManager.Instance.DirectLoadAndAddItem(item.ID);
        }

        private void _Portal_OnDeletedType(IPictureElement item, TypeEventArgs args)
        {
            if (!Enabled)
                return;

            //Removing the item in the dynamic model environment.
            if (!(item is IStaticSymbol) && item.IsAOClone)
                DynamicTypeManager.Instance.DirectRemoveType(item.ID);
        }

        /// <summary>
        /// Removes both handlers added in the constructor. After this the portal's events no longer
        /// reach this object.
        /// </summary>
        public void DoDispose()
        {
            _Portal.OnDeletedType -= _Portal_OnDeletedType;
            _Portal.OnCreatedType -= _Portal_OnCreatedType;
        }
    }
}
