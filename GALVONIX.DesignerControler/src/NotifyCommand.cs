/*
 * Does nothing when executed and only notifies its optional target on undo or redo. Undo returns
 * the target's NotifyUndo answer, or true without a target, while redo always returns true.
 */
namespace GALVONIX.DesignerControler
{
	public class NotifyCommand : DesignerCommand
	{
		ICommandNotify _NotifyCommandTarget;
		internal ICommandNotify NotifyCommandTarget
		{
			set	{	_NotifyCommandTarget = value;	}
		}
    
		protected override bool DoExecute()
		{
			return true;
		}

		protected override bool UndoExecute()
		{
			return _NotifyCommandTarget == null || _NotifyCommandTarget.NotifyUndo();
		}

		protected override bool RedoExecute()
		{
			if (_NotifyCommandTarget != null)
				_NotifyCommandTarget.NotifyRedo();

			return true;
		}

		public NotifyCommand()
		{
			_NotifyCommandTarget = null;
		}
	}
}
