/*
 * Adds a new static symbol to the symbol library and switches a picture item over to it, as an
 * undoable picture command. The constructor records the item's geometry, the new symbol's
 * geometry, and the item's name and ID. Execute, redo and undo each reload the picture by name and
 * find the item again by that ID. DoExecute runs the shared AddUpdate inside a transaction, redo
 * runs it without one, and undo reverses the switch and removes the symbol from the library.
 */
namespace GALVONIX.DesignerControler.SymbolCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    using GALVONIX.DesignerControler.PictureCommand;
    using GALVONIX.DesignerModel;
    /// <summary>
    /// Adds a symbol to the library and replaces a picture item with it; the item takes the new
    /// symbol's geometry, and undo gives it back its own.
    /// </summary>
    internal class UpdateAddSymbolCommand : PictureCommand
    {
        /// <summary>
        /// Stores the item's name and ID rather than the item, so it can be found in a freshly
        /// loaded picture.
        /// </summary>
        private IDData _Item;
        private StaticSymbol _NewSymbol;
        /// <summary>
        /// Symbol the item used before the switch. It is set in AddUpdate only when the library add
        /// succeeds, and undo reads it.
        /// </summary>
        private StaticSymbol _OldSymbol;
        private GeoData _OldData;
        private GeoData _NewData;

        public UpdateAddSymbolCommand(Picture Used, PictureItem Item, StaticSymbol NewSymbol) : base(Used)
        {
            this._OldData = new GeoData(Item);
            this._NewData = new GeoData(NewSymbol);
            this._Item = new IDData(Item.ItemName, Item.ID);
            this._NewSymbol = NewSymbol;
        }

        protected override bool DoExecute()
        {
            bool result = false;
            // If AddUpdate throws, the transaction is rolled back and the exception is logged, and
            // false is returned.
            object trans = this.BeginTrans();
            try
            {
                this.DisableBO();
                result = this.AddUpdate();
                this.CommitTrans(trans);
            }
            catch (System.Exception exception)
            {
                this.RollbackTrans(trans);
                this.LogException("failed to add symbol and replace item", exception);
            }
            finally
            {
                this.EnableBO();
            }
            return result;
        }

        private bool AddUpdate()
        {
            StaticSymbol[] symbolArray;
            // When the add fails, the switch is skipped, but the picture is still saved and false
            // is returned.
            bool added = SymbolManager.Instance.DirectAddItem(this._NewSymbol, out symbolArray);
            bool saveChanges;
            Picture picture = base.GetPicture(base._Picture.Name, out saveChanges);
            if (added)
            {
                StaticSymbol symbol = picture.GetItem(this._Item.ID) as StaticSymbol;
                this._OldSymbol = SymbolManager.Instance.GetItem(symbol);
                // The item takes the new symbol's geometry before the swap, as the worked item does
                // in ReplaceSymbolCommand.
                this._NewData.SetData(symbol);
                ReplaceSymbolCommand.SymbolUpdate(picture, symbol, this._NewSymbol);
            }
            this.SavePicture(saveChanges, picture);
            return added;
        }

        /// <summary>
        /// Redo repeats AddUpdate without a transaction, so a failure is only logged.
        /// </summary>
        protected override bool RedoExecute()
        {
            bool result = false;
            try
            {
                this.DisableBO();
                result = this.AddUpdate();
            }
            catch (System.Exception exception)
            {
                this.LogException("redo add symbol and replace item failed", exception);
            }
            finally
            {
                this.EnableBO();
            }
            return result;
        }

        protected override bool UndoExecute()
        {
            bool result = false;
            try
            {
                this.DisableBO();
                bool saveChanges;
                Picture picture = base.GetPicture(base._Picture.Name, out saveChanges);
                PictureItem item = picture.GetItem(this._Item.ID);
                // Steps run in the reverse order of AddUpdate: the old symbol goes back first,
                // then the geometry recorded in the constructor.
                ReplaceSymbolCommand.SymbolUpdate(picture, item, this._OldSymbol);
                this._OldData.SetData(item);
                this.SavePicture(saveChanges, picture);
                // The undo result reflects only whether the library removal succeeded.
                result = SymbolManager.Instance.DirectRemoveItem(this._NewSymbol.ItemName);
            }
            catch (System.Exception exception)
            {
                this.LogException("undo add symbol and replace item failed", exception);
            }
            finally
            {
                this.EnableBO();
            }
            return result;
        }
    }
}
