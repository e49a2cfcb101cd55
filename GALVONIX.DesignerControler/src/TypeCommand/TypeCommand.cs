using GALVONIX.BusinessObjects;
using GALVONIX.Common.BusinessObjects.Command;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerControler.SymbolCommand;
using GALVONIX.DesignerModel;
using GALVONIX.Picture.LogicLayer;

namespace GALVONIX.DesignerControler.TypeCommand
{
    /// <summary>
    /// Implements the command to add a type
    /// </summary> 
    internal class AddTypeCommand : DesignerCommand
    {
        DynamicGraphic _Type;
        IDData _TypeID;

        /// <summary>
        /// compound items IDs must be saved for restoring asssembly
        /// </summary>
        IDData[] _TypeSubItemsID;

        /// <summary>
        /// create a new add type command
        /// </summary>
        /// <param name="NewType"></param>
        public AddTypeCommand(DynamicGraphic NewType)
        {
            // The graphic is held only until DoExecute; undo and redo work from the saved IDs.
            _Type = NewType;
            _TypeID = new IDData(_Type.ItemName, _Type.ID);
        }

        /// <summary>
        /// Executes the add type command
        /// </summary>
        /// <returns></returns>
        protected override bool DoExecute()
        {
            bool result = false;
            // The business object is enabled inside the transaction and disabled in finally, so
            // the picture undo state is restored even when an exception causes a rollback.
            object TransID = BeginTrans();
            try
            {
                EnableBO();
                DynamicGraphic[] TypeSubItems;

                result = DynamicTypeManager.Instance.DirectAddItem(_Type, out TypeSubItems);
                if (result==true)
                {
                    // Sub item IDs are stored only on success; undo and redo depend on this array
                    // being set.
                    _TypeSubItemsID = new IDData[TypeSubItems.Length];
                    for (int i = 0; i < TypeSubItems.Length; i++)
                    {
                        _TypeSubItemsID[i] = new IDData(TypeSubItems[i].ItemName, TypeSubItems[i].ID);
                    }
                }
                // Cleared so any later use of the object reference fails visibly instead of
                // touching a stale graphic.
                _Type = null;
                CommitTrans(TransID);
            }
            catch (System.Exception ex)
            {
                RollbackTrans(TransID); LogException("failed to add new type", ex);
            }
            finally
            {
                DisableBO();
            }

            return result;
        }

        /// <summary>
        /// Redo command execution
        /// </summary>
        /// <returns></returns>
        protected override bool RedoExecute()
        {
            bool result = false;
            try
            {
                // Loads the main type first and its sub items only if that succeeds; one failed
                // sub item makes the result false but the rest are still tried.
                result = DynamicTypeManager.Instance.DirectLoadAndAddItem(_TypeID.ID);
                //Assembly Type will be loaded with sub
                //items (simple types), this will  add the
                //sub types
                if (result == true)
                {
                    for (int i = 0; i < _TypeSubItemsID.Length; i++)
                        result &= DynamicTypeManager.Instance.DirectLoadAndAddItem(_TypeSubItemsID[i].ID);
                }
            }
            catch (System.Exception ex)
            {
                LogException("redo add new type failed", ex);
            }
            return result;
        }

        /// <summary>
        /// undo command execution
        /// </summary>
        /// <returns></returns>
        protected override bool UndoExecute()
        {
            bool result = false;
            try
            {
                //Loaded Assembly has sub items. These 
                //may then be deleted first 
                result = DynamicTypeManager.Instance.DirectRemoveType(_TypeID.ID);
                // The main type is removed before its sub items, and the sub items are skipped if
                // that removal fails.
                if (result == true)
                {
                    for (int i = 0; i < _TypeSubItemsID.Length; i++)
                        result &= DynamicTypeManager.Instance.DirectRemoveType(_TypeSubItemsID[i].ID);
                }
            }
            catch (System.Exception ex)
            {
                LogException("undo add new type failed", ex);
            }
            return result;
        }

    }


    /// <summary>
    /// Command to supprrt the Delete type menu
    /// </summary>
    internal class DeleteTypeCommand : ProjectCommand, ICommandNotify
    {
        IDData _TypeID;

        /// <summary>
        /// create a delete type command
        /// </summary>
        /// <param name="DelType"></param>
        public DeleteTypeCommand(DynamicGraphic DelType, NotifyCommand Notify)
        {
            // Only names and IDs are kept, because the graphic itself is gone after deletion.
            _TypeID = new IDData(DelType.ItemName, DelType.ID);
            // Registers this command for the NotifyUndo and NotifyRedo callbacks, which do the
            // actual restore work.
            Notify.NotifyCommandTarget = this;
        }

        public bool GetReferenceList()
        {
            DynamicGraphic dyntype = DynamicTypeManager.Instance.GetItem(_TypeID.ID);
            return DynamicTypeManager.Instance.IsReferenced(dyntype);
        }

        /// <summary>
        /// Executes the delete type command
        /// </summary>
        /// <returns></returns>
        protected override bool DoExecute()
        {
            //check if type is used within any picture
            if (_PictureList.Count > 0)
            {
                return false;
            }

            object TransID = BeginTrans();
            bool result = false;
            try
            {
                EnableBO();
                // Removes by name here, while NotifyUndo reloads by ID.
                result = DynamicTypeManager.Instance.DirectRemoveItem(_TypeID.Name);
                CommitTrans(TransID);
            }
            catch (System.Exception ex)
            {
                RollbackTrans(TransID); LogException("failed to delete type", ex);
            }
            finally
            {
                DisableBO();
            }

            return result;
        }

        /// <summary>
        /// Redo command execution
        /// </summary>
        /// <returns></returns>
        protected override bool RedoExecute()
        {
            //redo deletion
            bool rc = false;
            try
            {
                rc = DynamicTypeManager.Instance.DirectRemoveType(_TypeID.Name);
            }
            catch (System.Exception ex)
            {
                LogException("redo delete type failed", ex);
            }
            return rc;
        }

        /// <summary>
        /// undo command execution
        /// </summary>
        /// <returns></returns>
        protected override bool UndoExecute()
        {
            //not executed
            return true;
        }

        /// <summary>
        /// callback after redo of delete has be executed
        /// </summary>
        /// <returns></returns>
        public bool NotifyRedo()
        {
            return true;
        }

        /// <summary>
        /// callback after undo of delete has be executed
        /// </summary>
        /// <returns></returns>
        public bool NotifyUndo()
        {
            bool result = false;
            try
            {
                result = DynamicTypeManager.Instance.DirectLoadAndAddItem(_TypeID.ID);
            }
            catch (System.Exception ex)
            {
                LogException("undo delete type failed", ex);
            }
            return result;
        }
    }

    /// <summary>
    /// Command to support the replace type menu
    /// </summary>
    internal class ReplaceTypeCommand : ProjectCommand, ICommandNotify
    {
        //types references
        DynamicGraphic _Old;
        DynamicGraphic _New;
        IDData _OldID;
        IDData _NewID;

        System.Guid _ItemID;
        GALVONIX.DesignerControler.SymbolCommand.GeoData _OldData;
        GALVONIX.DesignerControler.SymbolCommand.GeoData _NewData;

        /// <summary>
        /// create a replace type command
        /// </summary>
        /// <param name="Old"></param>
        /// <param name="New"></param>
        /// <param name="Notify"></param>
        public ReplaceTypeCommand(DynamicGraphic Old, DynamicGraphic New, NotifyCommand Notify)
        {
            _OldData = new GALVONIX.DesignerControler.SymbolCommand.GeoData(Old);
            _NewData = new GALVONIX.DesignerControler.SymbolCommand.GeoData(New);
            // The item ID is set only for an old type with scale 1 and no rotation; otherwise it
            // stays Guid.Empty and ReplaceType never calls SetData.
            if ( (Old.ScalingX == 1.0f) && (Old.ScalingY == 1.0f)  && (Old.Rotation==0f))
            {
                _ItemID = Old.ID;
            }
            _Old = Old;
            _New = New;
            _OldID = new IDData(_Old.ItemName, _Old.ID);
            _NewID = new IDData(_New.ItemName, _New.ID);
            Notify.NotifyCommandTarget = this;
        }

        private void ReleasePicture(bool discarded, GALVONIX.DesignerModel.Picture Picture)
        {
            // Only pictures that GetPicture reported as loaded just for this call are discarded
            // again.
            if (discarded)
                PictureManager.Instance.Discard(Picture.ItemName);
        }

        private bool GetItems(GALVONIX.DesignerModel.Picture Picture, DynamicGraphic Used)
        {
            PictIDData Replace = new PictIDData(Picture.ItemName, Picture.ID);
            foreach (PictureItem p in Picture.Items)
            {
                // Collects only dynamic items whose TypeID is the replaced type; pictures with no
                // match are not added.
                if (p.IsDynamic && ( ((DynamicGraphic)p).TypeID == Used.ID) )
                { // this dynamic uses the type
                    IDData i = new IDData(p.ItemName, p.ID);
                    Replace.Items.Add(i);
                }
            }

            //keep list if not empty
            if (Replace.Items.Count > 0)
            {
                // Keyed by picture ID, so a picture collected twice would make Add throw.
                _PictureList.Add(Replace.ID, Replace);
                return true;
            }

            return false;
        }

        public void GetPictures(DynamicGraphic Used)
        {
            //check all pictures if the new replacing type is
            //used within the picture that's analyzed -> loop
            //through each type of the picture
            foreach (string Name in PictureManager.Instance.PictureNames)
            {
                // Discarded pictures are skipped so they are not loaded just for the scan.
                if (PictureManager.Instance.IsDiscarded(Name) == false)
                {

                    bool release;
                    GALVONIX.DesignerModel.Picture Picture = GetPicture(out release,Name);

                    //save this as used picture if any usage has been found
                    GetItems(Picture, Used);
                    // release picture if we have obtained it fome the picture manager
                    ReleasePicture(release, Picture);
                }
            }
        }

        private void ReplaceType(DynamicGraphic Change, GALVONIX.DesignerControler.SymbolCommand.GeoData Origin)
        {
            foreach (PictIDData Pict in _PictureList.Values)
            {
                bool discarded;
                GALVONIX.DesignerModel.Picture Picture=GetPicture(out discarded,Pict.Name);
                foreach (IDData Item in Pict.Items)
                {
                    PictureItem p=Picture.GetItem(Item.ID);
                    if (p is DynamicSymbol)
                    {// This sets the modification time of the picture
                        //  so we an be certain to have modifications of the 
                        //  update pixel combinations (animation objects)
                        (p as DynamicSymbol).TypeUpdate(Change);
                    }

                    // it is not be sufficient to just to check the picture item id
                    //  when replacing certain symbols the geometrical command will be set to a single
                    //  symbol id and  the setdata will be not be executed.
                    if (p.ID.Equals(this._ItemID) )
                    { // this is the replacing symbol for single symbol
                        Origin.SetData(p);

                    }
                }
                // Saves each picture; the discarded flag is passed through so a picture loaded for
                // this call can be handled the same way.
                SavePicture(discarded, Picture);
            }
        }

        private void nullItems()
        {
            //set variabel to null to catch any possible failures
            _Old = null;
            _New = null;
        }
        #region inherited overrides

        /// <summary>
        /// Executes the replace type command
        /// </summary>
        /// <returns></returns>
        protected override bool DoExecute()
        {
            bool result = false;
            object TransID = BeginTrans();
            try
            {
                EnableBO();
                DynamicGraphic Old = DynamicTypeManager.Instance.GetItem(_OldID.ID);

                // The old type is looked up again by ID, since the stored reference may differ
                // from the one the manager holds now.
                result = DynamicTypeManager.Instance.DirectReplaceItem(Old, _New);
                //remove old fom type maneger->release any connections -> pictures
                Old.UnConnect();

                if (result == true)
                {//update pictures containing type item
                    ReplaceType(_New,_NewData);
                }

                CommitTrans(TransID);
            }
            catch (System.Exception ex)
            {
                RollbackTrans(TransID); LogException("failed to replace type", ex);
            }
            finally
            {
                // After every attempt both references are cleared; redo and undo must reload them
                // through GetItem or the notify callbacks.
                nullItems();
                DisableBO();
            }

            return result;
        }

        /// <summary>
        /// Redo command execution
        /// </summary>
        /// <returns></returns>
        protected override bool RedoExecute()
        {
            //Notify has loaded new item
            _Old = DynamicTypeManager.Instance.GetItem(_OldID.ID);
            return true;
        }

        /// <summary>
        /// undo command execution
        /// </summary>
        /// <returns></returns>
        protected override bool UndoExecute()
        {
            bool result = false;
            try
            {
                _New = DynamicTypeManager.Instance.GetItem(_NewID.ID);
                _Old = DynamicTypeManager.Instance.GetItem(_OldID.ID);
                // A local copy is needed because nullItems in finally clears _New.
                DynamicGraphic New = _New;
                result = DynamicTypeManager.Instance.DirectReplaceType(New, _Old);
                //remove new from type maneger->release any connections -> pictures
                New.UnConnect();
                if (result == true)
                {//update pictures containing type item
                    ReplaceType(_Old,_OldData);
                }
            }
            catch (System.Exception ex)
            {
                LogException("undo replace type failed", ex);
            }
            finally
            {
                nullItems();
            }
            return result;
        }
        #endregion

        /// <summary>
        /// callback after undo of replace has be executed
        /// </summary>
        /// <returns></returns>
        public bool NotifyUndo()
        {//Notify has loaded old item
            // Restores the new type reference that the next redo will need.
            _New = DynamicTypeManager.Instance.GetItem(_NewID.ID);
            return true;
        }

        /// <summary>
        /// callback after redo of replace has be executed
        /// </summary>
        /// <returns></returns>
        public bool NotifyRedo()
        {
            bool result = false;
            try
            {
                // A local copy is needed because nullItems in finally clears _Old.
                DynamicGraphic Old = _Old;
                result = DynamicTypeManager.Instance.DirectReplaceType(Old, _New);
                //remove off from type maneger->release any connections -> pictures
                Old.UnConnect();
                if (result == true)
                {//update pictures containing type item
                    ReplaceType(_New,_NewData);
                }
            }
            catch (System.Exception ex)
            {
                LogException("redo replace type failed", ex);
            }
            finally
            {
                nullItems();
            }
            return result;
        }
    }

    /// <summary>
    /// used to save/restore layout
    /// </summary>
    internal class LayoutData
    {
        System.Drawing.Size _Size;

        GALVONIX.Picture.LogicLayer.ItemGeometryData data;

        public System.Drawing.Size Size { get { return _Size; } }

        /// <summary>
        /// get layout state
        /// </summary>
        /// <param name="Item"></param>
        public LayoutData(PictureItem Item, System.Drawing.Point Offset)
        {
            // An empty item leaves size zero and GetData returning null.
            if (Item.IsEmpty)
                return;
            System.Drawing.Point loc = Item.CValue<System.Drawing.Point>(VALUE.POINT);

            data = new GALVONIX.Picture.LogicLayer.ItemGeometryData(loc, Item.Scaling, Item.Rotation);
            _Size = Item.Size;
        }

        /// <summary>
        /// returns the geometry data
        /// </summary>
        /// <returns></returns>
        public GALVONIX.Picture.LogicLayer.ItemGeometryData GetData()
        {
            return data;
        }
    }
}
