/*
 * Removes a set of items from a picture as an undoable command, reusing the add command's ID
 * tracking and business-object bracket. The constructor records each item's index in the picture.
 * After a successful remove, those indexes are narrowed to the items actually removed. Undo
 * reinserts the items at their recorded indexes. In assembly mode this waits for NotifyUndo, which
 * reloads the items by ID from business objects and maps each one back to its index through
 * OrderByBOItemSet.
 */
using System.Collections.Generic;
using GALVONIX.Common.BusinessObjects.Exceptions;
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerModel;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerControler.PictureCommand;

internal class PictureItemSetRemoveCommand : PictureItemSetAddCommand
{
	/// <summary>
	/// Index of each item in the picture before removal; negative values are skipped when items are
	/// reinserted. Entries line up with _IDSet until UpdateItemPos rewrites them.
	/// </summary>
	protected int[] _ItemPos;

	/// <summary>
	/// Positions used by InsertItems. They are set from _ItemPos on a normal undo and from
	/// OrderByBOItemSet when items are reloaded.
	/// </summary>
	protected int[] _UndoItemPos;

	protected override string CommandType => "remove item";

	public PictureItemSetRemoveCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, NotifyCommand Entry)
		: base(Used, Range, Entry)
	{
		_ItemPos = new int[Range.Length];
		for (int i = 0; i < _ItemPos.Length; i++)
		{
			_ItemPos[i] = Used.IndexOf(Range[i]);
		}
	}

	protected override bool DoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		PictureItem[] Done = null;
		bool removed = false;
		if (!_AssemblyMode)
		{
			removed = PictureManager.Instance.DirectRemoveItem(Used, _ItemSet, out Done);
		}
		else
		{
			try
			{
				_BOCmdCtrl.EnableBO();
				removed = PictureManager.Instance.DirectRemoveItem(Used, _ItemSet, out Done);
			}
			catch (GALVONIXException ex)
			{
				// A business-object failure is shown to the user instead of propagating; removed
				// stays false, so no collection update follows.
				GALVONIXMessageBox.Show(Texte.CommonError, ex.Message, Texte.Dialog_Ok);
			}
			finally
			{
				_BOCmdCtrl.DisableBO();
			}
		}
		if (removed)
		{
			makeFullCollectionUpdate(Done);
		}
		return removed;
	}

	private void makeFullCollectionUpdate(PictureItem[] removed)
	{
		UpdateItemPos(removed);
		makeCollectionUpdate(removed);
	}

	/// <summary>
	/// Keeps the position of each removed item, in the order the removal reported them. With _IDSet
	/// A, B, C at 4, 7, 9 and removed items C, A, the result is 9, 4.
	/// </summary>
	private void UpdateItemPos(PictureItem[] removed)
	{
		List<int> list = new List<int>(removed.Length);
		for (int i = 0; i < removed.Length; i++)
		{
			for (int j = 0; j < _IDSet.Length; j++)
			{
				if (_IDSet[j].ID == ((VisuItem)removed[i]).ID)
				{
					list.Add(_ItemPos[j]);
					break;
				}
			}
		}
		_ItemPos = list.ToArray();
	}

	protected override bool RedoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		// Redo removes the held items directly and disconnects them, without the business-object
		// bracket that Do uses.
		bool result = Used.RemoveRange(_ItemSet);
		UnconnectRemoved();
		return result;
	}

	/// <summary>
	/// Maps each reloaded item to its pre-removal position by matching its ID in _IDSet. An item
	/// with no match keeps position 0 from the new array.
	/// </summary>
	protected override void OrderByBOItemSet(List<System.Guid> ItemIDs)
	{
		int[] array = new int[ItemIDs.Count];
		for (int i = 0; i < ItemIDs.Count; i++)
		{
			ItemIDs.IndexOf(((VisuItem)_ItemSet[i]).ID);
			for (int j = 0; j < _IDSet.Length; j++)
			{
				if (((VisuItem)_ItemSet[i]).ID == _IDSet[j].ID)
				{
					array[i] = _ItemPos[j];
					break;
				}
			}
		}
		_UndoItemPos = array;
	}

	protected override bool UndoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		if (_AssemblyMode)
		{
			return true;
		}
		_UndoItemPos = _ItemPos;
		return InsertItems(Used);
	}

	/// <summary>
	/// Collects only items with a non-negative position and inserts them, with those positions, in
	/// one call.
	/// </summary>
	private bool InsertItems(GALVONIX.DesignerModel.Picture Used)
	{
		List<PictureItem> list = new List<PictureItem>();
		List<int> list2 = new List<int>();
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			if (_UndoItemPos[i] >= 0)
			{
				list.Add(_ItemSet[i]);
				list2.Add(_UndoItemPos[i]);
			}
		}
		return Used.InsertRange(list.ToArray(), list2.ToArray());
	}

	public override bool NotifyUndo()
	{
		if (_AssemblyMode)
		{
			try
			{
				if (PictureManager.Instance.IsDiscarded(_Picture.Name))
				{
					return true;
				}
				bool disposePicture;
				GALVONIX.DesignerModel.Picture picture = GetPicture(_Picture.Name, out disposePicture);
				makeItemSetFromBO(picture);
				bool result = InsertItems(picture);
				SavePicture(disposePicture, picture);
				return result;
			}
			catch (System.Exception exception)
			{
				LogException("remove item undo failed", exception);
			}
			finally
			{
				disposeSet();
			}
			return false;
		}
		return true;
	}
}
