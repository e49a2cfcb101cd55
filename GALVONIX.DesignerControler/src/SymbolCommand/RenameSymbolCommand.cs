/*
 * Renames a symbol in the symbol manager and reverses it, storing only the old and new names so no
 * symbol instance is held. Each direction first checks that its target name is free. If the name
 * is taken it returns false without any change, so a name used by another symbol blocks do, redo
 * or undo. Only DoExecute runs inside a transaction.
 */
using System;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.SymbolCommand
{
    internal class RenameSymbolCommand : DesignerCommand
    {
        private string _OldName, _NewName;

        public RenameSymbolCommand(StaticSymbol ToRename, string NewName)
        {
            // Names are captured at construction; undo renames from _NewName back to this value.
            _OldName = ToRename.ItemName;
            _NewName = NewName;
        }

        protected override bool DoExecute()
        {
            if (SymbolManager.Instance.HasItemWithName(_NewName))
                return false;

            bool Result = false;
            object Trans = BeginTrans();
            try
            {
                DisableBO();
                Result = SymbolManager.Instance.DirectRenameItem(_OldName, _NewName);
                CommitTrans(Trans);
            }
            catch (Exception E)
            {
                RollbackTrans(Trans);
                LogException("failed rename symbol", E);
            }
            finally
            {
                EnableBO();
            }
            return Result;
        }

        protected override bool RedoExecute()
        {
            if (SymbolManager.Instance.HasItemWithName(_NewName))
                return false;
            bool Result = false;
            try
            {
                DisableBO();
                Result = SymbolManager.Instance.DirectRenameItem(_OldName, _NewName);
            }
            catch (Exception E)
            {
                LogException("redo rename symbol failed", E);
            }
            finally
            {
                EnableBO();
            }
            return Result;
        }

        protected override bool UndoExecute()
        {
            // Undo checks the old name because that is the name it is about to reuse; for example,
            // renaming A to B and then creating a new A makes this undo return false.
            if (SymbolManager.Instance.HasItemWithName(_OldName))
                return false;
            bool Result = false;
            try
            {
                DisableBO();
                Result = SymbolManager.Instance.DirectRenameItem(_NewName, _OldName);
            }
            catch (Exception E)
            {
                LogException("undo rename symbol failed", E);
            }
            finally
            {
                EnableBO();
            }
            return Result;
        }
    }//class RenameSymbolCommand
}//namespace GALVONIX.DesignerControler.SymbolCommand
