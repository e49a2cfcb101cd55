/*
 * Builds the attribute tree for a picture and keeps the rows of selected items current.
 * AddTreeItems clears the grid and the shared node dictionary and creates the picture row plus one
 * row per visible item through PictureNodeFactory. It tags each row with its ID, selects the
 * picture row and subscribes to PropertyChanged on every item. When an item changes, its cells are
 * refreshed only if its ID is in the list last handed to CurrentSelection. Clear unsubscribes and
 * drops this state, so it must run before AddTreeItems is called for another picture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.UILogicLayer.Controls;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    class DrawUpdate : IItemUpdate
    {
        private ITreeGridItem _Top;

        private PropertyChangedEventHandler _Handler;


        private DesignerModel.Picture _Picture;
        private List<Guid> _IDs;
        private Dictionary<Guid, DesignerAttributeControl.NodeItem> _Nodes;
        private TreeAttributeGrid _View;

        #region constructor

        public DrawUpdate(TreeAttributeGrid View)
        {
               _Handler = new PropertyChangedEventHandler(DrawUpdate_PropertyChanged);
               _IDs = new List<Guid>();
               _View = View;
        }
        #endregion

        /// <summary>
        /// Subscribes to every item in the picture, hidden ones included, and requires each item to
        /// be a VisuItem.
        /// </summary>
        private void AddUpdateHandler()
        {
            foreach (PictureItem item in _Picture.Items)
                ((VisuItem)item).PropertyChanged += _Handler;
        }

        /// <summary>
        /// Walks _Picture.Items, so it needs _Picture to have been set by AddTreeItems since the
        /// last Clear.
        /// </summary>
        private void RemoveUpdateHandler()
        {
            foreach (PictureItem item in _Picture.Items)
                ((VisuItem)item).PropertyChanged -= _Handler;
        }

        #region eventhandler

        private void DrawUpdate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PictureItem item = sender as PictureItem;

            // Only selected items are refreshed; the lookup assumes each selected ID has a row in
            // _Nodes.
            if (_IDs.Contains(item.ID))
                PictureNodeFactory.RefreshInstanceCells(_Nodes[item.ID].UsedNode, _View);
        }

        #endregion

        #region public method

        public void AddTreeItems(TreeAttributeGrid TreeView, GALVONIX.DesignerView.AssemblyControls.PictureAssemblyPanel Panel,
            GALVONIX.Common.BusinessObjects.Language.Portal Language, Dictionary<Guid, DesignerAttributeControl.NodeItem> Nodes)
        {
            TreeView.Clear();
            Nodes.Clear();

            PictureNodeFactory fac = new PictureNodeFactory(TreeView);
            _Picture = Panel.Picture;
            _Nodes = Nodes;

            #region tree items
            List<ITreeGridItem> entries = new List<ITreeGridItem>();

            _Top = fac.CreatePictureNode(Panel.Picture);
            entries.Add(_Top);

            // tag the node with the ID. 
            _Top.Tag = Panel.Picture.ID;
            // add the node to the nodes (this dictionary holds all nodes) 
            Nodes.Add(Panel.Picture.ID, new DesignerAttributeControl.NodeItem(_Top));

            foreach (PictureItem item in Panel.Picture.Items)
            {
                // add the node to the treeview
                // only if the item is visible   
                if (DynamicEngine.DynEngine.Instance.IsVisible(item))
                {
                    ITreeGridItem node = fac.CreatePictureItemNode(Panel.Picture, item, Language);
                    entries.Add(node);

                    // tag the node with the ID  
                    node.Tag = item.ID;
                    // add the node to the nodes (this dictionary holds all nodes) 
                    Nodes.Add(item.ID, new DesignerAttributeControl.NodeItem(node));
                }
            }

            // All rows are added in one call, with the picture row first.
            TreeView.AddNode(entries);

            entries.Clear();
            entries.Add(_Top);

            // After building, only the picture row is selected.
            TreeView.SelectItems(entries);
            #endregion

            #region handler
            AddUpdateHandler();
            #endregion
        }

        public void SelectPicture(TreeAttributeGrid TreeView, GALVONIX.DesignerView.AssemblyControls.PictureAssemblyPanel Panel)
        {
            // CurrentSelection stores the caller's list itself, so clearing it here also empties
            // that list.
            _IDs.Clear();
            List<ITreeGridItem> sel = new List<ITreeGridItem>();
            sel.Add(_Top);
            TreeView.SelectItems(sel);
        }

        public void Clear()
        {
            RemoveUpdateHandler();

            _Picture = null;
            _Top = null;

            _IDs.Clear();
            _Nodes = null;
        }

        public void CurrentSelection(List<Guid> IDs)
        {
            // The list is kept by reference, not copied.
            _IDs = IDs;
        }

        public Guid GetID(Object Selected)
        {
            // Selected objects here are the Guid tags set in AddTreeItems; any other object type
            // throws on unboxing.
            return (Guid)Selected;
        } 
        #endregion
    }
}
