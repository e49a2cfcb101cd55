/*
 * Moves a set of items to new origins and back again on undo. Old origins are taken from the items
 * at construction or passed in by the caller. The new-origin array is the caller's own, kept by
 * reference. Do and Redo apply the new origins and Undo restores the old ones, one index per item.
 */
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerControler.PictureCommand;

internal class PictureItemSetMoveCommand : PictureItemSetCommand
{
	private System.Drawing.Point[] _NewPos;

	private System.Drawing.Point[] _OldPos;

	protected override string CommandType => "move item";

	public PictureItemSetMoveCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, System.Drawing.Point[] NewPos)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_MoveItem_Name;
		base.Comment = Texte.PictureCommad_MoveItem_Comment;
		_NewPos = NewPos;
		_OldPos = new System.Drawing.Point[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_OldPos[i] = Range[i].Origin;
		}
	}

	/// <summary>
	/// Use this overload when the items already sit at their new positions, so the old positions
	/// must come from the caller. Both arrays need at least as many entries as Range.
	/// </summary>
	public PictureItemSetMoveCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, System.Drawing.Point[] OldPos, System.Drawing.Point[] NewPos)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_MoveItem_Name;
		base.Comment = Texte.PictureCommad_MoveItem_Comment;
		_NewPos = NewPos;
		_OldPos = new System.Drawing.Point[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_OldPos[i] = OldPos[i];
		}
	}

	protected override bool DoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		// Turns off item refresh on each graphic before changing its origin. The loop stops at the
		// first item without a graphic and returns false, leaving earlier items already moved.
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			if (_ItemSet[i].Graphic != null)
			{
				((GraphicsObject)_ItemSet[i].Graphic).DoRefreshItem = false;
				_ItemSet[i].Origin = _NewPos[i];
				continue;
			}
			return false;
		}
		return true;
	}

	protected override bool RedoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		return DoItemSetCommand(Used);
	}

	protected override bool UndoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			_ItemSet[i].Origin = _OldPos[i];
		}
		return true;
	}
}
