/*
 * Changes the X and Y scaling of a set of items and restores it on undo. The old scale comes from
 * an item attribute at construction, or from the caller, and is copied. The new-scale array is
 * stored by reference, so later changes the caller makes to it reach Redo. Each point's X goes to
 * ScalingX and its Y to ScalingY, one index per item.
 */
using GALVONIX.DesignerModel;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerControler.PictureCommand;

internal class PictureItemSetScaleCommand : PictureItemSetCommand
{
	private System.Drawing.PointF[] _NewScale;

	private System.Drawing.PointF[] _OldScale;

	protected override string CommandType => "scale item";

	public PictureItemSetScaleCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, System.Drawing.PointF[] NewScale)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_ScaleItem_Name;
		base.Comment = Texte.PictureCommad_ScaleItem_Comment;
		_NewScale = NewScale;
		_OldScale = new System.Drawing.PointF[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_OldScale[i] = ((VisuItem)Range[i]).CValue<System.Drawing.PointF>(3);
		}
	}

	/// <summary>
	/// For items that already hold the new scale; OldScale and NewScale both need at least as many
	/// entries as Range.
	/// </summary>
	public PictureItemSetScaleCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, System.Drawing.PointF[] OldScale, System.Drawing.PointF[] NewScale)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_ScaleItem_Name;
		base.Comment = Texte.PictureCommad_ScaleItem_Comment;
		_NewScale = NewScale;
		_OldScale = new System.Drawing.PointF[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_OldScale[i] = OldScale[i];
		}
	}

	protected override bool DoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			// X and Y are set one after the other, so between the two lines the item has the new X
			// with the old Y.
			_ItemSet[i].ScalingX = _NewScale[i].X;
			_ItemSet[i].ScalingY = _NewScale[i].Y;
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
			_ItemSet[i].ScalingX = _OldScale[i].X;
			_ItemSet[i].ScalingY = _OldScale[i].Y;
		}
		return true;
	}
}
