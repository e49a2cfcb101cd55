/*
 * Sets the rotation of a set of items to new angles and back on undo. Old angles are read from an
 * item attribute at construction, or taken from the caller, and copied into a private array. The
 * new-angle array is kept by reference. Do and Redo assign the new angles by index, and Undo
 * assigns the old ones.
 */
using GALVONIX.DesignerModel;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerControler.PictureCommand;

internal class PictureItemSetRotateCommand : PictureItemSetCommand
{
	private float[] _NewAngle;

	private float[] _OldAngle;

	protected override string CommandType => "center rotate item";

	public PictureItemSetRotateCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, float[] NewAngle)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_RotateItem_Name;
		base.Comment = Texte.PictureCommad_RotateItem_Comment;
		_NewAngle = NewAngle;
		_OldAngle = new float[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_OldAngle[i] = ((VisuItem)Range[i]).CValue<float>(4);
		}
	}

	/// <summary>
	/// For items that already carry the new angle, so the old angles must be supplied; OldAngle
	/// needs an entry for each item.
	/// </summary>
	public PictureItemSetRotateCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, float[] OldAngle, float[] NewAngle)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_RotateItem_Name;
		base.Comment = Texte.PictureCommad_RotateItem_Comment;
		_NewAngle = NewAngle;
		_OldAngle = new float[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_OldAngle[i] = OldAngle[i];
		}
	}

	protected override bool DoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			_ItemSet[i].Rotation = _NewAngle[i];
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
			_ItemSet[i].Rotation = _OldAngle[i];
		}
		return true;
	}
}
