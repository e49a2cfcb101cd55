/*
 * Removes a symbol from the symbol manager by name; undo re-adds the kept instance and redo
 * removes it again. Do and redo refuse to run while the inherited _PictureList holds any entry, so
 * recorded picture references block the deletion. Only DoExecute wraps its change in a
 * transaction; redo and undo run without one but still disable the business-object layer around
 * the call.
 */
using System;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.SymbolCommand
{
    internal class DeleteSymbolCommand : ProjectCommand
    {
        /// <summary>
        /// Kept after deletion so undo can add the same instance back.
        /// </summary>
        private StaticSymbol _Delete;

        public DeleteSymbolCommand(StaticSymbol ToDelete)
        {
            _Delete = ToDelete;
        }

        /// <summary>
        /// Reports whether the symbol is still referenced; it returns the answer without filling
        /// _PictureList.
        /// </summary>
        public bool GetReferenceList()
        {
            return SymbolManager.Instance.IsReferenced(_Delete);
        }

        protected override bool DoExecute()
        {
            // A single referencing picture entry is enough to return false without touching the
            // manager.
            if (_PictureList.Count > 0)//there are reference disable command
                return false;
            bool Result = false;
            object Trans = BeginTrans();
            try
            {
                DisableBO();
                // Removal is by ItemName, so it acts on whatever symbol currently carries that
                // name.
                Result = SymbolManager.Instance.DirectRemoveItem(_Delete.ItemName);
                CommitTrans(Trans);
            }
            catch (Exception E)
            {
                RollbackTrans(Trans);
                LogException("failed delete symbol", E);
            }
            finally
            {
                EnableBO();
            }
            return Result;
        }

        protected override bool RedoExecute()
        {
            if (_PictureList.Count > 0)//there are reference disable command
                return false;
            bool Result = false;
            try
            {
                DisableBO();
                Result = SymbolManager.Instance.DirectRemoveItem(_Delete.ItemName);
            }
            catch (Exception E)
            {
                LogException("redo delete symbol failed", E);
            }
            finally
            {
                EnableBO();
            }
            return Result;
        }

        protected override bool UndoExecute()
        {
            bool Result = false;
            try
            {
                DisableBO();
                //detached symbol instance are invariably added
                //to symbol manager. (symbol changes are persistent)
                StaticSymbol[] BackRef;
                Result = SymbolManager.Instance.DirectAddItem(_Delete, out BackRef);
            }
            catch (Exception E)
            {
                LogException("undo delete symbol failed", E);
            }
            finally
            {
                EnableBO();
            }

            return Result;
        }
    }//class DeleteSymbolCommand
}//namespace GALVONIX.DesignerControler.SymbolCommand
