namespace GALVONIX.DesignerControler.SymbolCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    using GALVONIX.DesignerControler.PictureCommand;
    using GALVONIX.DesignerModel;
    /// <summary>
    /// Adds a symbol to the library and replaces a picture item with it, keeping the item's
    /// geometry.
    /// </summary>
    internal class UpdateAddSymbolCommand : PictureCommand
    {
        private IDData _Item;
        private StaticSymbol _NewSymbol;
        private StaticSymbol _OldSymbol;
        private GeoData _OldData;
        private GeoData _NewData;

        public UpdateAddSymbolCommand(Picture Used, PictureItem Item, StaticSymbol NewSymbol) : base(Used)
        {
            // Geometry is captured now so undo can restore it.
            this._OldData = new GeoData(Item);
            this._NewData = new GeoData(NewSymbol);
            this._Item = new IDData(Item.ItemName, Item.ID);
            this._NewSymbol = NewSymbol;
        }

        protected override bool DoExecute()
        {
            bool flag = false;
            object t = this.BeginTrans();
            try
            {
                this.DisableBO();
                flag = this.AddUpdate();
                // Commit is reached only if AddUpdate throws nothing; a false result from it still
                // commits.
                this.CommitTrans(t);
            }
            catch (System.Exception exception)
            {
                this.RollbackTrans(t);
                this.LogException("failed to add symbol and replace item", exception);
            }
            finally
            {
                this.EnableBO();
            }
            return flag;
        }

        private bool AddUpdate()
        {
            StaticSymbol[] symbolArray;
            // When the library add fails, no replacement happens, but the picture is still saved
            // and false is returned.
            bool flag2 = SymbolManager.Instance.DirectAddItem(this._NewSymbol, out symbolArray);
            bool saveChanges;
            Picture picture = base.GetPicture(base._Picture.Name, out saveChanges);
            if (flag2)
            {
                StaticSymbol symbol = picture.GetItem(this._Item.ID) as StaticSymbol;
                this._OldSymbol = SymbolManager.Instance.GetItem(symbol);
                // The new symbol's geometry is overwritten with the item's current geometry before
                // the swap, so the replacement keeps its place and size.
                this._NewData.SetData(symbol);
                ReplaceSymbolCommand.SymbolUpdate(picture, symbol, this._NewSymbol);
            }
            this.SavePicture(saveChanges, picture);
            return flag2;
        }

        protected override bool RedoExecute()
        {
            bool flag = false;
            try
            {
                this.DisableBO();
                // Redo runs without its own transaction, unlike DoExecute.
                flag = this.AddUpdate();
            }
            catch (System.Exception exception)
            {
                this.LogException("redo add symbol and replace item failed", exception);
            }
            finally
            {
                this.EnableBO();
            }
            return flag;
        }

        protected override bool UndoExecute()
        {
            bool flag = false;
            try
            {
                this.DisableBO();
                bool saveChanges;
                Picture picture = base.GetPicture(base._Picture.Name, out saveChanges);
                PictureItem item = picture.GetItem(this._Item.ID);
                // Undo swaps the old symbol back in before restoring geometry, mirroring the order
                // in AddUpdate, so the captured size and position win over the symbol's own.
                ReplaceSymbolCommand.SymbolUpdate(picture, item, this._OldSymbol);
                this._OldData.SetData(item);
                this.SavePicture(saveChanges, picture);
                // The new symbol leaves the library only after the picture is saved without it;
                // the result of this removal decides the undo result.
                flag = SymbolManager.Instance.DirectRemoveItem(this._NewSymbol.ItemName);
            }
            catch (System.Exception exception)
            {
                this.LogException("undo add symbol and replace item failed", exception);
            }
            finally
            {
                this.EnableBO();
            }
            return flag;
        }
    }
}
