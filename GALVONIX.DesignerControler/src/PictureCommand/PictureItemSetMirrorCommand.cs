/*
 * Mirrors a set of items horizontally or vertically as one group, and undoes the change from a
 * snapshot. The constructor copies four attribute values from each item, including a clone of its
 * graphic, into MirrorData before anything changes. MirrorItems groups the items into a temporary
 * static symbol and transforms its graphic with a flip matrix sized to that group. It then
 * ungroups the symbol and copies the resulting attributes and graphic back onto the items by
 * index. Redo runs the same flip again, and Undo writes the snapshot back.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerControler.PictureCommand;

internal class PictureItemSetMirrorCommand : PictureItemSetCommand
{
	/// <summary>
	/// Snapshot of the values a mirror changes; it keeps a clone of the graphic rather than the
	/// item's own instance.
	/// </summary>
	private struct MirrorData
	{
		private System.Drawing.Point _Origin;

		private float _Rotate;

		private System.Drawing.PointF _Scale;

		private VisuSymbolEx _Graphics;

		public MirrorData(PictureItem Item)
		{
			_Origin = ((VisuItem)Item).CValue<System.Drawing.Point>(2);
			_Rotate = ((VisuItem)Item).CValue<float>(4);
			_Scale = ((VisuItem)Item).CValue<System.Drawing.PointF>(3);
			_Graphics = (VisuSymbolEx)((GraphicsItem)((VisuItem)Item).CValue<VisuSymbolEx>(11)).Clone();
		}

		/// <summary>
		/// Writes the snapshot back into the same four attributes it was read from. The stored
		/// clone itself is assigned, so a repeated undo reuses that one instance.
		/// </summary>
		public void SetItem(PictureItem Item)
		{
			((VisuItem)Item).SetAttribute(2, (object)_Origin);
			((VisuItem)Item).SetAttribute(4, (object)_Rotate);
			((VisuItem)Item).SetAttribute(3, (object)_Scale);
			((VisuItem)Item).SetAttribute(11, (object)_Graphics);
		}
	}

	private MirrorDirection _Axis;

	private MirrorData[] _Original;

	protected override string CommandType => "mirror item";

	public PictureItemSetMirrorCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, MirrorDirection Axis)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_MirrorItem_Name;
		base.Comment = Texte.PictureCommad_MirrorItem_Comment;
		_Axis = Axis;
		_Original = new MirrorData[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_Original[i] = new MirrorData(Range[i]);
		}
	}

	/// <summary>
	/// Builds the flip around the group's own box. Horizontal maps y to Height - y (with height
	/// 100, y 30 becomes 70), and Vertical maps x to Width - x. Any other value gives the identity
	/// matrix, which leaves the items where they are.
	/// </summary>
	private Matrix GetMatrix(MirrorDirection Axis, GALVONIX.DesignerModel.StaticSymbol Group)
	{
		switch (Axis)
		{
		case MirrorDirection.Horizontal:
			return new Matrix(1f, 0f, 0f, -1f, 0f, ((GALVONIX.DesignerModel.PictureItem)Group).Size.Height);
		case MirrorDirection.Vertical:
			return new Matrix(-1f, 0f, 0f, 1f, ((GALVONIX.DesignerModel.PictureItem)Group).Size.Width, 0f);
		default:
			return new Matrix();
		}
	}

	private bool MirrorItems(MirrorDirection Axis)
	{
		// The temporary symbol exists only to treat the selection as one shape; it is not added to
		// the picture here.
		GALVONIX.DesignerModel.StaticSymbol staticSymbol = GALVONIX.DesignerModel.StaticSymbol.CreateNew("Mirror", System.Guid.NewGuid(), new System.Drawing.Point(0, 0));
		((GALVONIX.DesignerModel.PictureItem)staticSymbol).GroupFromStatic(_ItemSet);
		Matrix matrix = GetMatrix(Axis, staticSymbol);
		((GALVONIX.GraphicEngine.GraphicsObject)((GALVONIX.DesignerModel.PictureItem)staticSymbol).Graphic).Transform(matrix, new System.Drawing.SizeF(1f, 1f));
		// Results are copied back by index, so the ungrouped items must come back in the same
		// order as _ItemSet.
		PictureItem[] array = ((GALVONIX.DesignerModel.PictureItem)staticSymbol).UngroupToStatic();
		for (int i = 0; i < array.Length; i++)
		{
			((GALVONIX.DesignerModel.VisuItem)_ItemSet[i]).SetAttribute(2, (object)((GALVONIX.DesignerModel.VisuItem)array[i]).CValue<System.Drawing.Point>(2));
			((GALVONIX.DesignerModel.VisuItem)_ItemSet[i]).SetAttribute(4, (object)((GALVONIX.DesignerModel.VisuItem)array[i]).CValue<float>(4));
			((GALVONIX.DesignerModel.VisuItem)_ItemSet[i]).SetAttribute(3, (object)((GALVONIX.DesignerModel.VisuItem)array[i]).CValue<System.Drawing.PointF>(3));
			_ItemSet[i].Graphic = array[i].Graphic;
		}
		return true;
	}

	protected override bool DoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		return MirrorItems(_Axis);
	}

	protected override bool RedoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		return DoItemSetCommand(Used);
	}

	protected override bool UndoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			_Original[i].SetItem(_ItemSet[i]);
		}
		return true;
	}
}
