/*
 * Base for undoable designer commands. Execute records the command on the WorkingMode stack around
 * DoExecute. Undo and Redo route to UndoExecute and RedoExecute, and RedoExecute by default just
 * runs DoExecute again. Subclasses also get transaction tokens and a per-command switch for
 * business-object handling.
 */
using System;
using GALVONIX.Common.BusinessObjects.Command;
using GALVONIX.DesignerModel;
using GALVONIX.Common.BusinessObjects;


namespace GALVONIX.DesignerControler
{
    public abstract class DesignerCommand : Base
    {
        private class CmdTransaction
        {
            public Guid ID = Guid.NewGuid();

            public void Dispose()
            {
            }
        }

        private UndoRedo.BOCmdCtrl _BOCmdCtrl = new UndoRedo.BOCmdCtrl();

        public DesignerCommand() : base(CommandType.DesignerCommand)
        {
        }

        public override void Redo()
        {
            RedoExecute();
        }

        public override void Undo()
        {
            UndoExecute();
        }

        /// <summary>
        /// Pushes and pops must pair up: any command pushed during DoExecute must be popped before
        /// DoExecute returns, or the identity check below throws.
        /// </summary>
        public bool Execute()
        {
            WorkingMode.Instance.PushCommand(this);
            bool result = DoExecute();
            if (this != WorkingMode.Instance.PopCommand())
                throw new Exception("command stack error, command implementation wrong");

            return result;
        }

        protected void LogException(string Message, Exception Ex)
        {
            if (log.IsErrorEnabled)
                log.Info(Message, Ex);
        }

        /// <summary>
        /// The token carries only a new Guid. Commit and rollback both just call its empty Dispose,
        /// so neither changes any state here.
        /// </summary>
        protected object BeginTrans()
        {
            return new CmdTransaction();
        }

        protected void CommitTrans(object Trans)
        {
            ((CmdTransaction)Trans).Dispose();
        }

        protected void RollbackTrans(object Trans)
        {
            ((CmdTransaction)Trans).Dispose();
        }

        protected abstract bool DoExecute();
        protected abstract bool UndoExecute();

        /// <summary>
        /// Override this when a redo has to differ from the first run.
        /// </summary>
        protected virtual bool RedoExecute()
        {
            return DoExecute();
        }

        public void DisableBO()
        {
            _BOCmdCtrl.DisableBO();
        }

        public void EnableBO()
        {
            _BOCmdCtrl.EnableBO();
        }
    }
}
