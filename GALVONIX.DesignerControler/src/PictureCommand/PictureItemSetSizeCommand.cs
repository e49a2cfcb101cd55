/*
 * Resizes a set of items and restores their sizes on undo. Old sizes come from ItemSize at
 * construction, or from the caller, and are copied into a private array. The new-size array is
 * held by reference, so later edits by the caller show up on Redo. Do and Redo assign the new
 * sizes by index, and Undo assigns the old ones.
 */
using GALVONIX.DesignerModel;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerControler.PictureCommand;

internal class PictureItemSetSizeCommand : PictureItemSetCommand
{
	private System.Drawing.Size[] _NewSize;

	private System.Drawing.Size[] _OldSize;

	protected override string CommandType => "size item";

	public PictureItemSetSizeCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, System.Drawing.Size[] NewSize)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_SizeItem_Name;
		base.Comment = Texte.PictureCommad_SizeItem_Comment;
		_NewSize = NewSize;
		_OldSize = new System.Drawing.Size[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_OldSize[i] = Range[i].ItemSize;
		}
	}

	/// <summary>
	/// For items that have already been resized, when their current ItemSize would be the new size;
	/// OldSize needs an entry for every item.
	/// </summary>
	public PictureItemSetSizeCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, System.Drawing.Size[] OldSize, System.Drawing.Size[] NewSize)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_SizeItem_Name;
		base.Comment = Texte.PictureCommad_SizeItem_Comment;
		_NewSize = NewSize;
		_OldSize = new System.Drawing.Size[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_OldSize[i] = OldSize[i];
		}
	}

	protected override bool DoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			_ItemSet[i].ItemSize = _NewSize[i];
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
			_ItemSet[i].ItemSize = _OldSize[i];
		}
		return true;
	}
}
