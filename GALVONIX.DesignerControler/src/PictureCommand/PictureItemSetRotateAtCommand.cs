/*
 * Rotates a set of items about a given point and stores, per item, the start and end angle and
 * origin so the change can be redone and undone. ItemRotateData takes the item's transformed
 * corner points and rotates them about the point. It derives the new angle from the first edge and
 * the new origin from the bounding rectangle under the combined transform. BaseRotate lets a
 * caller capture the starting points and angle ahead of time and pass them to the second
 * constructor; the third constructor takes finished values directly. Do writes the end angle and
 * origin, and Undo writes the start values back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerControler.PictureCommand;

/// <summary>
/// Snapshot of an item's graphic corner points, mapped through its translation, plus the edge angle
/// minus the item's rotation. ItemRotateData uses it later as its starting state.
/// </summary>
public struct BaseRotate
{
	internal Point[] StartRect;

	internal Matrix Trans;

	internal float StartRotation;

	public BaseRotate(PictureItem Item)
	{
		StartRect = ((GraphicsObject)Item.Graphic).TransPoints;
		Trans = Item.ItemTranslation();
		Trans.TransformPoints(StartRect);
		// Subtracting the item's rotation leaves the angle of the graphic's first edge alone, so
		// later angles are measured from the same base.
		StartRotation = GraphicOperation.Rotation(StartRect[0], StartRect[1]) - Item.Rotation;
	}
}
internal class PictureItemSetRotateAtCommand : PictureItemSetCommand
{
	private class ItemRotateData
	{
		private PointF[] _Rotate;

		private Matrix _ItemTrans;

		private float _StartAngle;

		private float _Angle;

		private System.Drawing.Point _StartOrigin;

		private System.Drawing.Point _Move;

		public float StartAngle => _StartAngle;

		public float Angle => _Angle;

		public System.Drawing.Point StartOrigin => _StartOrigin;

		public System.Drawing.Point Move => _Move;

		public ItemRotateData(PictureItem Item, float Angle, PointF RotateAt)
		{
			System.Drawing.Point[] transPoints = ((GraphicsObject)Item.Graphic).TransPoints;
			_Rotate = new PointF[transPoints.Length];
			for (int i = 0; i < _Rotate.Length; i++)
			{
				_Rotate[i] = (PointF)transPoints[i];
			}
			_ItemTrans = Item.ItemTranslation();
			_ItemTrans.TransformPoints(_Rotate);
			// This is the same start angle BaseRotate computes, but normalized here; the
			// BaseRotate path uses its value as stored.
			_StartAngle = GraphicOperation.Rotation(_Rotate[0], _Rotate[1]) - Item.Rotation;
			_StartAngle = GraphicOperation.NormalizeAngle(_StartAngle);
			_StartOrigin = Item.Origin;
			_Angle = _StartAngle;
			_Move = _StartOrigin;
			calculateRotation(Item, Angle, RotateAt);
		}

		public ItemRotateData(PictureItem Item, BaseRotate Start, float Angle, PointF RotateAt)
		{
			_Rotate = new PointF[Start.StartRect.Length];
			for (int i = 0; i < _Rotate.Length; i++)
			{
				_Rotate[i] = (PointF)Start.StartRect[i];
			}
			_ItemTrans = Start.Trans;
			_StartAngle = Start.StartRotation;
			_StartOrigin = Item.Origin;
			_Angle = _StartAngle;
			_Move = _StartOrigin;
			calculateRotation(Item, Angle, RotateAt);
		}

		/// <summary>
		/// Holds precomputed values only. _Rotate and _ItemTrans stay null, so calculateRotation
		/// cannot be called on this instance.
		/// </summary>
		public ItemRotateData(float StartAngle, float EndAngle, System.Drawing.Point StartOrigin, System.Drawing.Point EndOrigin)
		{
			_StartAngle = StartAngle;
			_Angle = EndAngle;
			_StartOrigin = StartOrigin;
			_Move = EndOrigin;
		}

		/// <summary>
		/// Rotates _Rotate in place, so each call adds to the earlier ones. The prepend makes the
		/// combined matrix apply the item translation first and the rotation second, matching the
		/// space _Rotate was mapped into. The item's border rectangle under that matrix gives the
		/// new origin.
		/// </summary>
		public void calculateRotation(PictureItem Item, float TrackAngle, PointF RotateAt)
		{
			Matrix val = new Matrix();
			val.RotateAt(TrackAngle, RotateAt);
			val.TransformPoints(_Rotate);
			val.Multiply(_ItemTrans, MatrixOrder.Prepend);
			Rectangle borderRectTrans = ((GraphicsObject)Item.Graphic).BorderRectTrans(val);
			_Move = borderRectTrans.Location;
			_Angle = GraphicOperation.Rotation(_Rotate[0], _Rotate[1]) - _StartAngle;
			// Keeps the angle positive. For example, an edge at 20 degrees with a start angle of
			// 50 gives -30, which becomes 330. The result is later rounded to one decimal, so
			// 12.34 becomes 12.3.
			_Angle += ((_Angle < 0f) ? 360 : 0);
			_Angle = GraphicOperation.NormalizeAngle(_Angle);
			_Angle = (float)Math.Round((double)_Angle, 1);
		}
	}

	private ItemRotateData[] _ItemData;

	protected override string CommandType => "free rotate item";

	public PictureItemSetRotateAtCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, float Angle, System.Drawing.PointF RotateAt)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_RotateItem_Name;
		base.Comment = Texte.PictureCommad_RotateItem_Comment;
		_ItemData = new ItemRotateData[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_ItemData[i] = new ItemRotateData(Range[i], Angle, RotateAt);
		}
	}

	public PictureItemSetRotateAtCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, BaseRotate[] Start, float Angle, System.Drawing.PointF RotateAt)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_RotateItem_Name;
		base.Comment = Texte.PictureCommad_RotateItem_Comment;
		_ItemData = new ItemRotateData[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_ItemData[i] = new ItemRotateData(Range[i], Start[i], Angle, RotateAt);
		}
	}

	/// <summary>
	/// Takes finished start and end values per item, so nothing is recomputed from the graphics.
	/// All four arrays need an entry for every item.
	/// </summary>
	public PictureItemSetRotateAtCommand(GALVONIX.DesignerModel.Picture Used, GALVONIX.DesignerModel.PictureItem[] Range, float[] StartAngle, float[] EndAngle, System.Drawing.Point[] StartOrigin, System.Drawing.Point[] EndOrigin)
		: base(Used, Range)
	{
		base.Name = Texte.PictureCommad_RotateItem_Name;
		base.Comment = Texte.PictureCommad_RotateItem_Comment;
		_ItemData = new ItemRotateData[Range.Length];
		for (int i = 0; i < Range.Length; i++)
		{
			_ItemData[i] = new ItemRotateData(StartAngle[i], EndAngle[i], StartOrigin[i], EndOrigin[i]);
		}
	}

	protected override bool DoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			((VisuItem)_ItemSet[i]).SetAttribute(4, (object)_ItemData[i].Angle);
			_ItemSet[i].Origin = _ItemData[i].Move;
		}
		return true;
	}

	protected override bool RedoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		return DoItemSetCommand(Used);
	}

	/// <summary>
	/// Undo restores the origin and angle through attributes, while Do sets the origin through the
	/// Origin property.
	/// </summary>
	protected override bool UndoItemSetCommand(GALVONIX.DesignerModel.Picture Used)
	{
		for (int i = 0; i < _ItemSet.Length; i++)
		{
			((VisuItem)_ItemSet[i]).SetAttribute(2, (object)_ItemData[i].StartOrigin);
			((VisuItem)_ItemSet[i]).SetAttribute(4, (object)_ItemData[i].StartAngle);
		}
		return true;
	}
}
