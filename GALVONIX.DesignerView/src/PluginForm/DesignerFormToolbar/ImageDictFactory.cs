/*
 * Builds flat lookup tables that map picture items in a tree to their icons. CreateChildIconList
 * walks the sub-items depth first and hands each one to a caller-supplied AddImage callback. That
 * callback picks the key: doAddGuidKey uses the item ID, and doAddAttributeKey uses the
 * connector's attribute.
 */
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using System.Collections.Generic;
using System.Drawing;

namespace GALVONIX.DesignerView.PluginForm.DesignerFormToolbar
{
    class ImageDictFactory
    {
        public static void doAddGuidKey(PictureItem current, Dictionary<System.Guid, Image> childIcon)
        {
            // Empty items are skipped, and an ID already present keeps its first image.
            if (!current.IsEmpty && !childIcon.ContainsKey(current.ID))
            {
                childIcon.Add(current.ID, current.Image);
            }
        }
        public static void doAddAttributeKey(PictureItem current, Dictionary<IAttributeOwner, Image> childIcon)
        {
            IPictureItemConnector picItemConn = current.Connector as IPictureItemConnector;
            if ((picItemConn != null))
            {
                childIcon.Add(picItemConn.Attribute, current.Image);
            }
        }

        public delegate void AddImage<T>(PictureItem item, Dictionary<T, Image> childIcon);

        public static Dictionary<T, Image> CreateChildIconList<T>(PictureItem item, Dictionary<T, Image> childIcon, AddImage<T> 
            Add)
        {
            // A null dictionary is replaced by a new one, and that one instance is passed down the
            // recursion, so nested results collect in it.
            childIcon = childIcon != null ? childIcon : new Dictionary<T, Image>();      
            if (item.IsCollection)
            {
                for (var x=0; x<item.SubItems.Count;x++)
                {
                    PictureItem current = item.SubItems[x];
                    if(current.IsCollection)
                        {
                            // The sub-items of a nested collection are added before the collection
                            // item itself; the top item passed in is never added.
                            CreateChildIconList<T>(current, childIcon, Add);
                        }
                    Add(current, childIcon);
                }
            }
            // norm case we don't have a collection of PictureItems
            return childIcon;
        }
    }
}
