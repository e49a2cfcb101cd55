using System;
using System.Collections.Generic;

namespace GALVONIX.DesignerControler.PictureCommand
{
    /// <summary>
    /// Order item command
    /// </summary>
    internal abstract class PictureOrderCommand : DesignerCommand
    {
        /// <summary>
        /// Used item ID
        /// </summary>
        protected IDData _Picture;
        /// <summary>
        /// Grouped item
        /// </summary>
        protected IDData _Group;
        /// <summary>
        /// In reorder list
        /// </summary>
        protected List<IDData> _InReorder;
        /// <summary>
        /// Last order of item
        /// </summary>
        protected List<IDData> _LastOrder;
        /// <summary>
        /// Mode Group
        /// </summary>
        protected bool _IsGroup;
        /// <summary>
        /// Drawing mode
        /// </summary>
        protected bool _InDrawMode;
        /// <summary>
        /// Reorder specific list of items
        /// </summary>
        /// <param name="Use">Used picture</param>
        /// <param name="List">Item to reorder</param>
        protected abstract bool  SpecialReorder(GALVONIX.DesignerModel.Picture Use, GALVONIX.DesignerModel.PictureItem[] List);
        /// <summary>
        /// Reorder specific list of items
        /// </summary>
        /// <param name="Use">Used picture</param>
        /// <param name="List">Item to reorder</param>
        protected abstract bool SpecialReorder(GALVONIX.DesignerModel.Group.GroupSet Use, GALVONIX.DesignerModel.PictureItem[] List);
        /// <summary>
        /// Constructor of command withg Picture
        /// </summary>
        /// <param name="InReorder">Used picture</param>
        /// <param name="inDrawMode"></param>
        public PictureOrderCommand(GALVONIX.DesignerModel.Picture InReorder, bool inDrawMode)
        {
            // Only IDs are kept, not the picture object, so the command can look the picture up
            // again on every execute or undo.
            _Picture = new IDData(InReorder.ItemName, InReorder.ID);
            _InReorder = new List<IDData>();
            _IsGroup = false;
            _InDrawMode = inDrawMode;
            // The order before the change is captured at construction, so the command must be
            // built before anything is reordered.
            GetLastOrder(InReorder);
        }
        /// <summary>
        /// Constructor of command with a group
        /// </summary>
        /// <param name="usedPicture"></param>
        /// <param name="InReorder">used grou</param>
        public PictureOrderCommand(GALVONIX.DesignerModel.Picture usedPicture, GALVONIX.DesignerModel.Group.GroupSet InReorder)
        {
            _Picture = new IDData(usedPicture.ItemName, usedPicture.ID);
            _Group = new IDData(InReorder.ItemName, InReorder.ID);
            _InReorder = new List<IDData>();
            _IsGroup = true;
            // Group reorders never run in draw mode, so SetOrder has no draw mode branch for
            // groups.
            _InDrawMode = false;
            // For a group only its direct sub items are recorded, not the items of the whole
            // picture.
            GetLastOrder(InReorder);
        }
        /// <summary>
        /// Get the last order of items in picture
        /// </summary>
        /// <param name="InReorder"></param>
        private void GetLastOrder(GALVONIX.DesignerModel.Picture InReorder)
        {
            _LastOrder = new List<IDData>();
            foreach (GALVONIX.DesignerModel.PictureItem Item in InReorder.Items)
            {
                _LastOrder.Add(new IDData(Item.ItemName, Item.ID));
            }
        }
        /// <summary>
        /// Get the last order of items in group
        /// </summary>
        /// <param name="InReorder"></param>
        private void GetLastOrder(GALVONIX.DesignerModel.Group.GroupSet InReorder)
        {
            _LastOrder = new List<IDData>();
            foreach (GALVONIX.DesignerModel.PictureItem Item in InReorder.SubItems)
            {
                _LastOrder.Add(new IDData(Item.ItemName, Item.ID));
            }
        }
        /// <summary>
        /// Add an item to reorder
        /// </summary>
        /// <param name="Item">Item to add</param>
        public void AddItem(GALVONIX.DesignerModel.PictureItem Item)
        {
            IDData Add = new IDData(Item.ItemName, Item.ID);
            // Duplicates are not filtered; an item added twice appears twice in the selection.
            _InReorder.Add(Add);
        }
        /// <summary>
        /// Add an array of items to reorder
        /// </summary>
        /// <param name="Items">Item to add</param>
        public void AddRange(GALVONIX.DesignerModel.PictureItem[] Items)
        {
            IDData[] Add = new IDData[Items.Length];
            for (int i = 0; i < Items.Length; i++)
                Add[i] = new IDData(Items[i].ItemName, Items[i].ID);
            _InReorder.AddRange(Add);
        }

        #region DesignerCommand Membres
        /// <summary>
        /// Do the reorder
        /// </summary>
        /// <returns>true on succsess</returns>
        protected override bool DoExecute()
        {
            object Trans = BeginTrans();
            // The business object link is disabled while the reorder runs and enabled again in
            // finally, even when the reorder fails.
            DisableBO();
            try
            {
                bool Result = SetOrder();
                CommitTrans(Trans);
                return Result;
            }
            catch (Exception ex)
            {
                RollbackTrans(Trans);
                LogException("Reorder picture items failed", ex);
            }
            finally
            {
                EnableBO();
            }
            return false;
        }
        /// <summary>
        /// Set order of drawiing
        /// </summary>
        /// <returns></returns>
        private bool SetOrder()
        {
            bool Discarded;
            bool Result = false;
            if (_IsGroup)
            {
                // The item with the group ID is expected to be a GroupSet; if it is not, the cast
                // gives null and the reorder fails.
                GALVONIX.DesignerModel.Group.GroupSet Group = PictureManager.Instance.GetPicture(_Picture.Name, out Discarded).GetItem(_Group.ID) as GALVONIX.DesignerModel.Group.GroupSet;
                Result = SpecialReorder(Group, makeSelection(Group));
                PictureManager.Instance.SaveGroup(Group);
            }
            else
            {
                GALVONIX.DesignerModel.Picture Used = PictureManager.Instance.GetPicture(_Picture.Name, out Discarded);
                GALVONIX.DesignerModel.PictureItem[] list = makeSelection(Used);
                Result = SpecialReorder(Used, list);
                // A discarded picture is saved and discarded again; an open one saves only the new
                // order, and in draw mode it is not saved at all.
                if (Discarded)
                    PictureManager.Instance.SaveAndDiscard(Used);
                else if (!_InDrawMode)
                    PictureManager.Instance.SaveReorderdItems(Used);
            }
            return Result;
        }

        /// <summary>
        /// Redo the reoder
        /// </summary>
        /// <returns>true on succsess</returns>
        protected override bool RedoExecute()
        {
            // Redo repeats the whole execute, so it works again from the stored IDs and the
            // current picture state.
            return DoExecute();
        }

        /// <summary>
        /// Undo the reorder
        /// </summary>
        /// <returns>true on succsess</returns>
        protected override bool UndoExecute()
        {
            try
            {
                bool Discarded;
                GALVONIX.DesignerModel.Picture Used;
                if (_IsGroup)
                {
                    //get the picture item
                    Used = PictureManager.Instance.GetPicture(_Picture.Name, out Discarded);
                    //get the group set
                    GALVONIX.DesignerModel.Group.GroupSet Group = Used.GetItem(_Group.ID) as GALVONIX.DesignerModel.Group.GroupSet;
                    //make the reordeding array
                    GALVONIX.DesignerModel.PictureItem[] list = new GALVONIX.DesignerModel.PictureItem[_LastOrder.Count];
                    // The saved order is rebuilt by ID; an item deleted since then gives a null
                    // entry in the array.
                    for (int i=0;i<list.Length;i++)
                    {
                        list[i] = Group.GetItem(_LastOrder[i].ID);
                    }
                    //Do the Reorder
                    Group.DoReorder(list);
                    //Save the group
                    PictureManager.Instance.SaveGroup(Group);
                }
                else
                {
                    //get the picture item
                    Used = PictureManager.Instance.GetPicture(_Picture.Name, out Discarded);
                    //make the reordering array
                    GALVONIX.DesignerModel.PictureItem[] list = new GALVONIX.DesignerModel.PictureItem[_LastOrder.Count];
                    for (int i = 0; i < list.Length; i++)
                    {
                        // Every recorded item is looked up again by ID because the stored list
                        // holds IDs, not objects.
                        list[i] = Used.GetItem(_LastOrder[i].ID);
                    }
                    //do the Reoder
                    Used.DoReorder(list);
                    //Save the picture
                    if (Discarded)
                    {
                        // A discarded picture is saved and discarded again; an open one saves only
                        // the restored order, and in draw mode it is not saved at all.
                        try
                        {
                            // The business object link is disabled around the save and enabled
                            // again in finally, as in DoExecute.
                            DisableBO();
                            PictureManager.Instance.SaveAndDiscard(Used);
                        }
                        finally
                        {
                            EnableBO();
                        }
                    }
                    else if (!_InDrawMode)
                    {
                        try
                        {
                            DisableBO();
                            PictureManager.Instance.SaveReorderdItems(Used);
                        }
                        finally
                        {
                            EnableBO();
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogException("undo reorder picture items failed", ex);
            }
            return false;
        }

        #endregion

        #region Make array selection
        /// <summary>
        /// Make a selection array to sent to classes that manage the reorder
        /// </summary>
        /// <returns>Array of sorting items</returns>
        private GALVONIX.DesignerModel.PictureItem[] makeSelection(GALVONIX.DesignerModel.Picture Used)
        {
            // The selection keeps the order in which items were added, not their current drawing
            // order.
            GALVONIX.DesignerModel.PictureItem[] Result = new GALVONIX.DesignerModel.PictureItem[_InReorder.Count];
            for (int i = 0; i < _InReorder.Count; i++)
                Result[i] = Used.GetItem(_InReorder[i].ID);
            return Result;
        }
        /// <summary>
        /// Make a selection array to sent to classes that manage the reorder
        /// </summary>
        /// <returns>Array of sorting items</returns>
        private GALVONIX.DesignerModel.PictureItem[] makeSelection(GALVONIX.DesignerModel.Group.GroupSet Used)
        {
            // Same lookup as for a picture, but IDs are resolved among the group's items.
            GALVONIX.DesignerModel.PictureItem[] Result = new GALVONIX.DesignerModel.PictureItem[_InReorder.Count];
            for (int i = 0; i < _InReorder.Count; i++)
                Result[i] = Used.GetItem(_InReorder[i].ID);
            return Result;
        }
        #endregion
    }
}
