/*
 * Adds a detached symbol to the symbol manager inside a transaction and supports undo and redo of
 * that addition. The constructor records the symbol's name and ID up front, because DoExecute
 * drops the symbol reference once it is added. Redo then reloads the symbol by ID, and undo
 * removes it by name.
 */
using System;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.SymbolCommand
{
    internal class AddSymbolCommand : DesignerCommand
    {
        private StaticSymbol _NewSymbol;
        /// <summary>
        /// Name and ID copied at construction; after DoExecute this is the only data left for undo
        /// and redo.
        /// </summary>
        private IDData _NewID;

        public AddSymbolCommand(StaticSymbol NewSymbol)
        {
            _NewSymbol = NewSymbol;
            _NewID = new IDData(_NewSymbol.ItemName, _NewSymbol.ID);
        }

        protected override bool DoExecute()
        {
            bool Result = false;
            object Trans = BeginTrans();
            try
            {
                EnableBO();
                //detached symbol instance are invariably added
                //to symbol manager. (symbol changes are persistent)
                StaticSymbol[] BackRef;
                Result = SymbolManager.Instance.DirectAddItem(_NewSymbol, out BackRef);
                // The reference is dropped after adding, so later steps rely on _NewID and not on
                // this instance.
                _NewSymbol = null;
                CommitTrans(Trans);
            }
            catch (Exception E)
            {
                RollbackTrans(Trans);
                LogException("failed add symbol", E);
            }
            finally
            {
                DisableBO();
            }
            return Result;
        }

        protected override bool RedoExecute()
        {
            bool Result = false;
            try
            {
                // Redo runs outside a transaction and reloads the symbol by ID instead of
                // re-adding the instance.
                Result = SymbolManager.Instance.DirectLoadAndAddItem(_NewID.ID);
            }
            catch (Exception E)
            {
                LogException("redo add symbol failed", E);
            }
            return Result;
        }

        protected override bool UndoExecute()
        {
            bool Result = false;
            try
            {
                Result = SymbolManager.Instance.DirectRemove(_NewID.Name);
            }
            catch (Exception E)
            {
                LogException("undo add symbol failed", E);
            }
            return Result;
        }

    }//class AddSymbolCommand
}//namespace GALVONIX.DesignerControler.SymbolCommand
