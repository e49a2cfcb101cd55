/*
 * Keeps an attribute tree grid in step with a picture's visible items. Each item row is stored in
 * a caller-owned Guid-to-NodeItem dictionary under the item's ID, and the picture's own view
 * instance is stored under the picture ID. AddTreeItems first tries two cheap incremental paths:
 * AddOnly appends rows when the visible items only grew, and RemoveOnly drops rows when they only
 * shrank. If neither applies, or the dictionary is empty, it clears the grid and the dictionary
 * and rebuilds every row. CreateNodeFromItem builds one row from an item's connector and registers
 * it, and SetChildIcon decorates rows for collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Layer;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.PictureDesign.UILogicLayer.Controls;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    class AssemblyUpdate : IItemUpdate
    {
        private DesignerModel.Picture _InAttributeView;
        private PictureNodeFactory _NodeFactory;

        private const int OptimizeCount = 0;

        public AssemblyUpdate(TreeAttributeGrid TreeView,
            DesignerModel.Picture InAttributeView)
        {
            _InAttributeView = InAttributeView;

            _NodeFactory = new PictureNodeFactory(TreeView);
        }

        #region new tree algorithm

        /// <summary>
        /// Copies the picture's items and drops those the dynamic engine reports as hidden, so the
        /// add and remove checks compare against the same set a full rebuild would show.
        /// </summary>
        private PictureItem[] VisibleItems(DesignerModel.Picture Picture)
        {
            List<PictureItem> items = new List<PictureItem>(Picture.Items);
            // Walking backwards means a removal never shifts an index that has yet to be checked.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (!DynamicEngine.DynEngine.Instance.IsVisible(items[i]))
                {
                    items.Remove(items[i]);
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Succeeds only when visible items strictly outnumber item rows and every existing item
        /// row still matches a visible item; then only the missing rows are created and existing
        /// ones stay untouched.
        /// </summary>
        private bool AddOnly(TreeAttributeGrid TreeView, DesignerModel.Picture Picture, Dictionary<Guid, DesignerAttributeControl.NodeItem> Nodes)
        {
            PictureItem[] items = VisibleItems(Picture);

            int nodesCount = Nodes.Count - 1; // top node is not an item node, so we need -1

            // Example: a dictionary with the top row and 3 item rows gives nodesCount 3; 5 visible
            // items enter this branch, while 3 or fewer return false.
            if (items.Length > nodesCount)
            {
                List<PictureItem> newItems = new List<PictureItem>();
                List<Guid> ids = new List<Guid>(Nodes.Keys);

                ids.Remove(Picture.ID); // the top node is not an item node

                for (int i = 0; i < items.Length; i++)
                {
                    // List.Remove returns false when the ID has no row, which marks the item as
                    // new; a successful remove checks that row off.
                    if (!ids.Remove(items[i].ID))
                    {
                        newItems.Add(items[i]);
                    }
                }

                if (ids.Count > 0)
                {
                    // this doesn't look like an add only change
                    // so return false
                    return false;
                }

                // Items whose connector yields no row are skipped by CreateNodeFromItem and get no
                // dictionary entry.
                for (int i = 0; i < newItems.Count; i++)
                    CreateNodeFromItem(TreeView, Nodes, newItems[i]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of AddOnly: succeeds only when visible items are strictly fewer than item rows
        /// and every visible item already has a row; the rows left unmatched are then removed from
        /// the grid and the dictionary.
        /// </summary>
        private bool RemoveOnly(TreeAttributeGrid TreeView, DesignerModel.Picture Picture, Dictionary<Guid, DesignerAttributeControl.NodeItem> Nodes)
        {
            PictureItem[] items = VisibleItems(Picture);

            int nodesCount = Nodes.Count - 1; // top node is not an item node, so we need -1

            if (items.Length < nodesCount)
            {
                List<Guid> ids = new List<Guid>(Nodes.Keys);
                ids.Remove(Picture.ID); // the top node is not an item node

                // remove all existing nodes in ids
                for (int i = 0; i < items.Length; i++)
                {
                    if (!Nodes.ContainsKey(items[i].ID))
                    {
                        // an item without node, so this is not a remove only change
                        return false;
                    }
                    ids.Remove(items[i].ID);
                }

                // Rows built from a connector entry carry UsedEntry and are removed by entry; rows
                // built from an attribute have a null UsedEntry and are removed by their grid row
                // instead.
                List<EntryBase> removeEntries = new List<EntryBase>();
                List<ITreeGridItem> removeNodes = new List<ITreeGridItem>();

                // ids now contains all items which should be removed
                for (int i = 0; i < ids.Count; i++)
                {
                    DesignerAttributeControl.NodeItem node = Nodes[ids[i]];
                    if(node.UsedEntry != null)
                    {
                        removeEntries.Add(node.UsedEntry);
                    }
                    else
                    {
                        removeNodes.Add(node.UsedNode);
                    }

                    // remove node entry
                    Nodes.Remove(ids[i]);
                }

                // remove all attributes at once (better performance)
                TreeView.RemoveNode(removeEntries);
                TreeView.RemoveNode(removeNodes);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Prefers the connector's Entry over its Attribute; with neither, or with no
        /// IPictureItemConnector, returns null and registers nothing. Dictionary.Add throws if the
        /// ID already has a row, so callers pass only items without one.
        /// </summary>
        private static ITreeGridItem CreateNodeFromItem(TreeAttributeGrid TreeView, Dictionary<Guid, DesignerAttributeControl.NodeItem> Nodes, PictureItem item)
        {
            IPictureItemConnector connector = item.Connector as IPictureItemConnector;
            if (connector == null)
            {
                return null;
            }

            List<ITreeGridItem> rows = null;
            EntryBase entry = null;
            if (connector.Entry != null)
            {
                List<EntryBase> entries = new List<EntryBase>();
                entries.Add(connector.Entry);
                rows = TreeView.AddNode(entries);
                // Layout variants show the shared layout bitmap instead of the item's own image.
                if (item.IsLayoutVariant)
                {
                    TreeView.SetAttributeOwnerImage(entries[0], Bitmaps.Layout);
                }
                else
                {
                    TreeView.SetAttributeOwnerImage(entries[0], item.Image);
                }
                if (item.IsCollection)
                {
                    SetChildIcon(entries[0], item, TreeView);
                }
                entry = entries[0];
            }
            else if (connector.Attribute != null)
            {

                List<IAttributeOwner> entries = new List<IAttributeOwner>();
                entries.Add(connector.Attribute);
                rows = TreeView.AddNode(entries);
                TreeView.SetAttributeOwnerImage(entries[0], item.Image);
                if (item.IsCollection)
                {
                    SetChildIcon(entries[0], item, TreeView);
                }
            }
            else
            {
                return null;
            }

            // entry stays null on the attribute path, which is what RemoveOnly later uses to
            // choose how to remove the row.
            Nodes.Add(item.ID, new DesignerAttributeControl.NodeItem(entry, rows[0]));
            
            return rows[0];
        }

        /// <summary>
        /// Recurses into nested collections before setting each sub-item's image, and every level
        /// is registered against the same top-level parent, so deep descendants all get their
        /// images on that one row. Sub-items without a connector are skipped along with their
        /// children.
        /// </summary>
        private static void SetChildIcon(EntryBase parent, PictureItem item, TreeAttributeGrid TreeView)
        {
            for (int i = 0; i < item.SubItems.Count; i++)
            {
                IPictureItemConnector subConn = item.SubItems[i].Connector as IPictureItemConnector;
                if (subConn != null)
                {
                    if(item.SubItems[i].IsCollection)
                    {
                        SetChildIcon(parent, item.SubItems[i], TreeView);
                    }
                    TreeView.SetAttributeChildImage(parent, subConn.Entry, item.SubItems[i].Image);
                }
            }
        }

        /// <summary>
        /// Same walk as the EntryBase overload, but passes each sub-connector's Attribute for rows
        /// built from an attribute owner.
        /// </summary>
        private static void SetChildIcon(IAttributeOwner parent, PictureItem item, TreeAttributeGrid TreeView)
        {
            for (int i = 0; i < item.SubItems.Count; i++)
            {
                IPictureItemConnector subConn = item.SubItems[i].Connector as IPictureItemConnector;
                if (subConn != null)
                {
                    if(item.SubItems[i].IsCollection)
                    {
                        SetChildIcon(parent, item.SubItems[i], TreeView);
                    }
                    TreeView.SetAttributeChildImage(parent, subConn.Attribute, item.SubItems[i].Image);
                }
            }
        }

        #endregion

        #region  public method

        /// <summary>
        /// Equal counts of visible items and item rows, whether the items changed or not, pass
        /// neither incremental check and lead to a full rebuild; an empty dictionary skips the
        /// checks because nothing has been built yet.
        /// </summary>
        public void AddTreeItems(TreeAttributeGrid TreeView, GALVONIX.DesignerView.AssemblyControls.PictureAssemblyPanel Panel,
            GALVONIX.Common.BusinessObjects.Language.Portal Language, Dictionary<Guid, DesignerAttributeControl.NodeItem> Nodes)
        {
            // if ids are totally different, we have to remove everything and readd
            if (Nodes.Count > 0)
            {
                if (AddOnly(TreeView, Panel.Picture, Nodes))
                {
                    return;
                }

                if (RemoveOnly(TreeView, Panel.Picture, Nodes))
                {
                    return;
                }
            }

            // BeginUpdate and EndUpdate bracket the clear and the rebuild so the grid is updated
            // once at the end.
            TreeView.BeginUpdate();
            TreeView.Clear();
            Nodes.Clear();

            List<ITreeGridItem> entries = null;

            #region findings

            // get this instance out of pictureview, findings is now tied to an instance. 
            IPictureView view = PictureManager.Instance.GetInstance(Panel.Picture);

            // tree => list<object> 
            List<IAttributeOwner> outputTree = new List<IAttributeOwner>();
            outputTree.Add(view);	// add the instance of the picture as a tree node object 

            entries = TreeView.AddNode(outputTree);
            // The top row is registered under the picture's own ID, which is why AddOnly and
            // RemoveOnly subtract one from the count and drop that ID.
            Nodes.Add(Panel.Picture.ID, new DesignerAttributeControl.NodeItem(entries[0]));

            foreach (PictureItem item in Panel.Picture.Items)
            {
                // only visible items are added to the tree
                if (DynamicEngine.DynEngine.Instance.IsVisible(item))
                {
                    CreateNodeFromItem(TreeView, Nodes, item);
                }
            }

            // After a rebuild the picture view row becomes the selection.
            TreeView.SelectItems(outputTree);

            #endregion

            TreeView.EndUpdate();
        }

        public void SelectPicture(TreeAttributeGrid TreeView, GALVONIX.DesignerView.AssemblyControls.PictureAssemblyPanel Panel)
        {
            // Selects the picture's view instance, the same object used for the top row in
            // AddTreeItems.
            IPictureView view = PictureManager.Instance.GetInstance(Panel.Picture);

            List<IAttributeOwner> outputTree = new List<IAttributeOwner>();
            outputTree.Add(view);

            TreeView.SelectItems(outputTree);
        }

        /// <summary>
        /// Clear and CurrentSelection keep no state in this class, so they do nothing.
        /// </summary>
        public void Clear()
        {
        }

        public void CurrentSelection(List<Guid> IDs)
        {
        }

        /// <summary>
        /// The grid's selected objects here are attribute owners, so the cast yields their ID; any
        /// other object type raises InvalidCastException.
        /// </summary>
        public Guid GetID(Object Selected)
        {
            return ((IAttributeOwner)Selected).ID;
        }
        #endregion
    }
}
