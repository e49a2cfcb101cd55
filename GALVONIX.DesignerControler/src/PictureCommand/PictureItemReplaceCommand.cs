using System;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand
{
    /// <summary>
    /// Replace(or actually copy) an item
    /// </summary>
    internal class PictureItemReplaceCommand : PictureCommand, ICommandNotify
    {
        /// <summary>
        /// New item
        /// </summary>
        private PictureItem _NewItem;
        /// <summary>
        /// Old Item
        /// </summary>
        private PictureItem _OldItem;
        /// <summary>
        /// New item ID
        /// </summary>
        private IDData _NewID;
        /// <summary>
        /// Old item ID
        /// </summary>
        private IDData _OldID;
        /// <summary>
        /// Is an item to copy or is a real replace
        /// </summary>
        private bool _AssemblyMode;

        /// <summary>
        /// Simple assembly
        /// </summary>
        /// <param name="Used">Used picture</param>
        /// <param name="OldItem">Old item</param>
        /// <param name="NewItem">NewItem</param>
        /// <param name="Notyfiy">Notify if necessary</param>
        public PictureItemReplaceCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem OldItem, GALVONIX.DesignerModel.PictureItem NewItem, NotifyCommand Notyfiy)
            : base(Used)
        {
            // The notifier is pointed at this command so its NotifyUndo and NotifyRedo calls reach
            // this instance as the replace sub command.
            Notyfiy.NotifyCommandTarget = this;
            _NewItem = NewItem;
            _NewID = new IDData(NewItem.ItemName, NewItem.ID);
            _OldItem = OldItem;
            _OldID = new IDData(OldItem.ItemName, OldItem.ID);
            // Assembly mode is decided once, from whether the picture has a connector at
            // construction time; it never changes afterwards.
            _AssemblyMode = Used.Connector != null;
        }

        #region Methods
        /// <summary>
        /// Do the dispose operation<br></br>
        /// If we are in real mode then items will come from database  
        /// </summary>
        private void disposeItems()
        {
            // In assembly mode the item references are dropped after each step and later rebuilt
            // from the stored data through their IDs, so no stale instance outlives an execute,
            // undo or redo.
            if (_AssemblyMode)
            {
                _OldItem = null;
                _NewItem = null;
            }
        }

        /// <summary>
        /// Create the item if is necessary
        /// </summary>
        /// <param name="Item">Used item</param>
        /// <param name="Use">output</param>
        private void createItemFromBO(IDData Item, ref GALVONIX.DesignerModel.PictureItem Use)
        {
            // Outside assembly mode the held reference is kept as is and Use stays untouched.
            if (_AssemblyMode)
            {
                Use = PictureManager.Instance.GetPictureItemFromBO(_Picture.ID, Item.ID);
            }
        }

        /// <summary>
        /// Make the execution
        /// </summary>
        /// <returns>true if no error occurs</returns>
        protected override bool DoExecute()
        {
            // The transaction wraps the replace and the save so that a failure rolls both back
            // together.
            object Trans = BeginTrans();
            try
            {
                EnableBO();
                bool Discarded;
                GALVONIX.DesignerModel.Picture Used = GetPicture(_Picture.Name, out Discarded);
                bool Result = PictureManager.Instance.DirectReplaceItem(Used, _OldItem, _NewItem);
                // The picture is saved before commit so the saved state belongs to the same
                // transaction.
                SavePicture(Discarded,Used);
                CommitTrans(Trans);
                return Result;
            }
            catch (Exception ex)
            {
                // Rollback comes before the message box and the log, so the user sees the error
                // only after the data is restored.
                RollbackTrans(Trans);
                GALVONIXMessageBox.Show(GALVONIX.Ressources.Texte.CommonError, ex.Message, GALVONIX.Ressources.Texte.Dialog_Ok);
                LogException("item replace command execution failed", ex);
            }
            finally
            {
                // Cleanup runs on success and on failure alike, so in assembly mode both item
                // references are null after every execute.
                disposeItems();
                DisableBO();
            }
            return false;
        }

        /// <summary>
        /// Excute a redo command
        /// </summary>
        /// <returns></returns>
        protected override bool RedoExecute()
        {
            // A null old item here means it was released in assembly mode and not fetched again by
            // NotifyRedo, so there is nothing to replace and the redo counts as done.
            if (_OldItem == null)
                return true;
            try
            {
                bool Discarded;
                GALVONIX.DesignerModel.Picture Used = GetPicture(_Picture.Name, out Discarded);
                //in redo we don't have old item but old item ID
                createItemFromBO(_NewID, ref _NewItem);
                // Redo goes through DirectReplacePictureItem while the first execution used
                // DirectReplaceItem; the two calls are not interchangeable.
                bool Result = PictureManager.Instance.DirectReplacePictureItem(Used, _OldItem, _NewItem);
                SavePicture(Discarded, Used);
                return Result;
            }
            catch (Exception ex)
            {
                LogException("redo item replace command execution failed", ex);
            }
            finally
            {
                // The finally block runs even when the replace threw, so the old item is
                // unconnected either way; it must not be null at this point.
                UnConnectRemovedItem(_OldItem);
                disposeItems();
            }
            return false;
        }

        /// <summary>
        /// Make the undo item replacing
        /// </summary>
        /// <returns></returns>
        private bool UndoReplaceItems()
        {
            // A null new item means assembly mode released it and UndoExecute could not find it
            // again, so the undo is treated as done.
            if (_NewItem == null)
                return true;

            try
            {
                bool Discarded;
                GALVONIX.DesignerModel.Picture Used = GetPicture(_Picture.Name, out Discarded);
                //in undo we don't have new item but only his ID
                createItemFromBO(_OldID, ref _OldItem);
                bool Result = PictureManager.Instance.DirectReplacePictureItem(Used, _NewItem, _OldItem);
                SavePicture(Discarded, Used);
                return Result;
            }
            catch (Exception ex)
            {
                LogException("undo item replace command execution failed", ex);
            }
            finally
            {
                // The new item is unconnected even when the replace failed, in the same way redo
                // treats the old item.
                UnConnectRemovedItem(_NewItem);
                disposeItems();
            }
            return false;
        }

        /// <summary>
        /// Unconnect the removed item
        /// </summary>
        /// <param name="item">Item to remove</param>
        private void UnConnectRemovedItem(PictureItem item)
        {
            item.UnConnect();
        }

        /// <summary>
        /// Get picture item from ID
        /// </summary>
        /// <param name="Item">Used ID</param>
        /// <returns>null if not exist</returns>
        private GALVONIX.DesignerModel.PictureItem GetPictureItem(IDData Item)
        {
            // A discarded picture yields null, which the undo and redo guards treat as nothing to
            // do.
            if (!PictureManager.Instance.IsDiscarded(_Picture.Name))
            {
                bool Discarded;
                GALVONIX.DesignerModel.Picture Used = GetPicture(_Picture.Name, out Discarded);
                GALVONIX.DesignerModel.PictureItem Result = Used.GetItem(Item.ID);
                SavePicture(Discarded, Used);
                return Result;
            }
            return null;
        }
        #endregion

        #region PictureCommand Members

        /// <summary>
        /// Undo command
        /// </summary>
        /// <returns>true if not error occurs</returns>
        protected override bool UndoExecute()
        {
            // In assembly mode the real undo happens elsewhere; this step only fetches the current
            // new item so a later undo or redo has an instance to work with.
            if (_AssemblyMode)
            {
                //get the actual item
                _NewItem = GetPictureItem(_NewID);
                return true;
            }
            return UndoReplaceItems();
        }
        #endregion

        #region ICommandNotify Members
        /// <summary>
        /// Replace item sub command Undo
        /// </summary>
        /// <returns>true if no error occurs</returns>
        public bool NotifyUndo()
        {
            //if assembly mode do really the action when notified else do it in UndoExecute
            if (_AssemblyMode)
            {
                // In assembly mode the whole undo happens here, on the sub command
                // notification, after UndoExecute has fetched the new item.
                return UndoReplaceItems();
            }
            return true;
        }

        /// <summary>
        /// Replace item sub command Redo
        /// </summary>
        /// <returns>always true</returns>
        public bool NotifyRedo()
        {
            // Both branches return true; only assembly mode refetches the old item, which arms
            // RedoExecute.
            if (_AssemblyMode)
            {
                //get the actual item
                _OldItem = GetPictureItem(_OldID);
                return true;
            }
            return true;
        }
        #endregion
    }
}
