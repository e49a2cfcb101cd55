/*
 * Static helpers that attach a PictureItemConnector linking a designer entry to a picture item.
 * They also walk a picture item tree depth first, visiting a collection's sub items before the
 * item itself and reading the connector of each non-empty item.
 */
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Layer;

namespace GALVONIX.DesignerControler.Persistance
{
    internal class PersistUtilities
    {
        #region Methods


        internal static void AddConnector(EntryBase Entry, PictureItem Item)
        {
            // The connector is built from both the entry and the item, then stored on the item,
            // replacing any earlier connector.
            PictureItemConnector Conn = new PictureItemConnector(Entry, Item);
            Item.Connector = Conn;
        }

        internal static void checkConnector(PictureItem Item)
        {
            if (Item.IsCollection)
            {
                foreach (PictureItem PI in Item.SubItems)
                {
                    checkConnector(PI);
                }
            }
            if (!Item.IsEmpty)
            {
                IItemConnector IC = Item.Connector;
            }
        }

        internal static void checkEntries(PictureItem Item)
        {
            if (Item.IsCollection)
            {
                foreach (PictureItem PI in Item.SubItems)
                {
                    checkEntries(PI);
                }
            }
            if (!Item.IsEmpty)
            {
                PictureItemConnector IC = Item.Connector as PictureItemConnector;
            }
        }

        #endregion Methods
    }
}
