/*
 * Adds a set of items to a picture as an undoable command, with a second path for assembly mode
 * where the change goes through business objects. Do adds the items through PictureManager, then
 * aligns the stored ID set with the IDs the items now carry. Redo re-adds the held items, but in
 * assembly mode it first reloads the missing ones by ID. In assembly mode Undo does nothing
 * itself; the removal happens in NotifyUndo, on a picture fetched by name and then saved.
 */
using System.Collections.Generic;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler.PictureCommand;

internal class PictureItemSetAddCommand : PictureItemSetCommand
{
	protected UndoRedo.BOCmdCtrl _BOCmdCtrl = new UndoRedo.BOCmdCtrl();

	protected override string CommandType => "add item";

	public PictureItemSetAddCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, NotifyCommand Entry)
		: base(Used, Range)
	{
		// Hands this command to the notify entry as its target.
		Entry.NotifyCommandTarget = this;
		_ItemSet = Range;
	}

	/// <summary>
	/// Rebuilds _ItemSet from business objects for only those IDs the picture no longer holds. It
	/// then passes that same ID list to OrderByBOItemSet, so a subclass can map positions.
	/// </summary>
	protected void makeItemSetFromBO(GALVONIX.DesignerModel.Picture Used)
	{
		List<System.Guid> list = new List<System.Guid>();
		for (int i = 0; i < _IDSet.Length; i++)
		{
			if (Used.GetItem(_IDSet[i].ID) == null)
			{
				list.Add(_IDSet[i].ID);
			}
		}
		_ItemSet = PictureManager.Instance.GetPictureItemsFromBO(((VisuItem)Used).ID, list.ToArray());
		OrderByBOItemSet(list);
	}

	protected virtual void OrderByBOItemSet(List<System.Guid> ItemIDs)
	{
	}

	protected override bool DoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		PictureItem[] Done = null;
		bool added;
		if (_AssemblyMode)
		{
			try
			{
				// EnableBO and DisableBO bracket the add, and the finally block turns it off again
				// even when DirectAddItem throws.
				_BOCmdCtrl.EnableBO();
				added = PictureManager.Instance.DirectAddItem(Used, _ItemSet, out Done);
			}
			finally
			{
				_BOCmdCtrl.DisableBO();
			}
		}
		else
		{
			added = PictureManager.Instance.DirectAddItem(Used, _ItemSet, out Done);
		}
		if (added)
		{
			SetNewIDs();
			makeCollectionUpdate(Done);
		}
		return added;
	}

	/// <summary>
	/// Copies each item's current ID into the matching _IDSet entry, so both arrays must have the
	/// same length and order. Later lookups by ID in redo and undo rely on these IDs.
	/// </summary>
	private void SetNewIDs()
	{
		for (int i = 0; i < _IDSet.Length; i++)
		{
			if (_IDSet[i].ID != ((VisuItem)_ItemSet[i]).ID)
			{
				_IDSet[i].ID = ((VisuItem)_ItemSet[i]).ID;
			}
		}
	}

	protected void makeCollectionUpdate(PictureItem[] Done)
	{
		if (Done.Length != 0 && !_ItemSet.Equals((object)Done))
		{
			SetIDData(Done);
		}
	}

	protected override bool RedoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		if (_AssemblyMode)
		{
			makeItemSetFromBO(Used);
		}
		return Used.AddRange(_ItemSet);
	}

	protected override bool UndoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		// In assembly mode the removal is left to NotifyUndo, so reporting success here changes
		// nothing in the picture.
		if (_AssemblyMode)
		{
			return true;
		}
		return Used.RemoveRange(_ItemSet);
	}

	public override bool NotifyUndo()
	{
		if (_AssemblyMode)
		{
			try
			{
				// A discarded picture has nothing left to undo, so this counts as success; the
				// finally block still runs.
				if (PictureManager.Instance.IsDiscarded(_Picture.Name))
				{
					return true;
				}
				bool disposePicture;
				GALVONIX.DesignerModel.Picture picture = GetPicture(_Picture.Name, out disposePicture);
				createItemSet(picture);
				bool result = picture.RemoveRange(_ItemSet);
				SavePicture(disposePicture, picture);
				return result;
			}
			catch (System.Exception exception)
			{
				LogException("undo add item failed", exception);
			}
			finally
			{
				UnconnectRemoved();
				disposeSet();
			}
			return false;
		}
		return true;
	}
}
