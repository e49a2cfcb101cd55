/*
 * Resizes the current selection by dragging one track point of the selection band. The constructor
 * hooks mouse-up, move and paint, enters fast control size mode, captures the mouse and opens a
 * picture command with command recording switched off. The creator must set SelectionBand,
 * TrackPoint and StartPos, in which the StartPos setter snapshots the selection, before the first
 * move, since sizing and leaving read them. Each mouse move or cursor key recomputes scale factors
 * and applies new sizes and origins directly. Mouse-up records one move and one size command from
 * the start values to the final ones, then returns to the previous state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using GALVONIX.GraphicEngine;
using GALVONIX.DynamicEngine;

using GALVONIX.Resources;
using GALVONIX.Ressources;

namespace GALVONIX.DesignerView.AssemblyControls.AssemblyState
{
	internal class SizeState : ActionState
	{
		private SelectionBand _SelectionBand;
		
		private Rectangle _SelectionStart;
		private Point _StartPos;
		private Size _LastExtension;
		
		
		/// <summary>
		/// Parallel arrays, all indexed like _Selection and sized in the StartPos setter.
		/// </summary>
		private PictureItem[] _Selection;
		private Point[] _StartOrigin;
		private Point[] _Move;
		private Size[] _StartSize;
		private Size[] _NewSize;
		
		/// <summary>
		/// Extra translation gathered by GetTranslation and added to items whose action flag is
		/// set.
		/// </summary>
		private Size _OffsetMove;
		
		TransformationHelper[] _ItemData;
		
		private MouseTrackPoint _TrackPoint;
		
		#region properties
		internal SelectionBand SelectionBand
		{
			set
			{
				_SelectionBand = value;
			}
			get
			{
				return _SelectionBand;
			}
		}
		#endregion
		
		public SizeState(PictureAssemblyPanel Panel) : base(Panel)
		{
			EnableStateHandler();
			CaptureMouse();
			PictureManager.Instance.BeginCommand(Texte.PictureCommad_SizeItem_Name,Texte.PictureCommad_SizeItem_Comment,
			                                     DesignState.Instance.Default.Picture.SleepTime);
			// Switched off so the many SizeItemInPicture and MoveItemInPicture calls during the
			// drag are not recorded one by one.
			PictureManager.Instance.EnableCommand = false;
			
		}
		
		protected override void EnableStateHandler()
		{
			_Current.PictureBox.MouseUp += new MouseEventHandler(PictureBox_MouseUp);
			_Current.PictureBox.MouseMove += new MouseEventHandler(PictureBox_MouseMove);
			_Current.PictureBox.Paint += new PaintEventHandler(PictureBox_Paint);
			DesignState.Instance.FastControlSizeMode = true;
		}
		
		protected override void DisableStateHandler()
		{
			LeaveFastControlSizeMode();
			_Current.PictureBox.MouseMove -= new MouseEventHandler(PictureBox_MouseMove);
			_Current.PictureBox.MouseUp -= new MouseEventHandler(PictureBox_MouseUp);
			_Current.PictureBox.Paint -= new PaintEventHandler(PictureBox_Paint);
		}

		/// <summary>
		/// Image-based dynamic items get their images rebuilt once sizing ends. Only if any were
		/// rebuilt is the band rectangle recomputed and the picture box repainted synchronously.
		/// </summary>
		private void LeaveFastControlSizeMode()
		{
			DesignState.Instance.FastControlSizeMode = false;
			bool Refresh = false;
			foreach (var Item in _Selection)
			{
				if(Item.IsDynamic)
				{
					DynamicGraphic DG = (DynamicGraphic)Item;
					if(DG.DynType == DynamicGraphic.DynamicType.BackgroundImage ||
					   DG.DynType == DynamicGraphic.DynamicType.InvBackgroundImage ||
					   DG.DynType == DynamicGraphic.DynamicType.BackgroundPart ||
					   DG.DynType == DynamicGraphic.DynamicType.InvBackgroundPart ||
					   DG.DynType == DynamicGraphic.DynamicType.ForegroundImage ||
					   DG.DynType == DynamicGraphic.DynamicType.ForegroundPart ||
					   DG.DynType == DynamicGraphic.DynamicType.Picture ||
					   DG.DynType == DynamicGraphic.DynamicType.ImageAnimation)
					{
						DG.CreateDotNetImage();
						Refresh = true;
					}
				}
			}
			if(Refresh)
			{
                _SelectionBand.SetBandRectangle();
                _Current.PictureBox.Refresh();
			}
		}
		
		private void PictureBox_Paint(object sender, PaintEventArgs e)
		{
			if(_SelectionBand != null)
			{
				_SelectionBand.PaintBand(e.Graphics);
			}
		}
		
		public Point StartPos
		{
			get{return _StartPos;}
			// The offset between the selection's top-left corner and its grid point is subtracted
			// from the snapped start position, so the drag keeps the selection's own offset from
			// the grid. For example, if the grid maps (13,7) to (10,10), toCenter is (-3,3).
			// _LastExtension is seeded from the same points and the selection is snapshotted for
			// sizing.
			set
			{
				Size toCenter = new Size(0,0);
				Point BL = _Current.State.SelectionBorderRect().Location;
				Point RBRotated = DesignState.Instance.Default.Grid.GridPointFromPoint(BL);
				toCenter.Width = RBRotated.X - BL.X;
				toCenter.Height = RBRotated.Y - BL.Y;
				_StartPos = DesignState.Instance.Default.Grid.GridPointFromPoint(value);
				_StartPos -= toCenter;
				_LastExtension = new Size(RBRotated.X-_StartPos.X, RBRotated.Y-_StartPos.Y);
				_OffsetMove = new Size(0,0);
				
				//Prepare sizing
				_Selection = _Current.State.SelectedItems;
				_SelectionStart = _Current.State.SelectionBorderRect();
                SetActionFlags(_Selection, PictureItem.ItemAction.size, !_AssemblyMode);
				_StartOrigin = new Point[_Selection.Length];
				_Move = new Point[_Selection.Length];
				_StartSize = new Size[_Selection.Length];
				_NewSize = new Size[_Selection.Length];
				_ItemData = new TransformationHelper[_Selection.Length];
				
				for (int i = 0; i < _Selection.Length; i++) 
				{
					_StartOrigin[i] = _Selection[i].Origin;
					_Move[i] = _StartOrigin[i];
					_StartSize[i] = _NewSize[i] = _Selection[i].ItemSize;
					_ItemData[i] = TransformationHelper.ForeSizeing(_Selection[i]);
				}
			}
		}
	
		internal MouseTrackPoint TrackPoint
		{
			set{_TrackPoint = value;}
			get{return _TrackPoint;}
		}
		
		#region sizing
		/// <summary>
		/// Proportional track points force both axes to the smaller delta. TrackFactor then scales
		/// or masks each axis, and the extension is written back by ref. For example, (12,5) made
		/// proportional becomes (5,5), and with factor (1,0) it becomes (5,0). The resized
		/// selection rectangle must still intersect the picture area.
		/// </summary>
		private bool validExtension(ref Size Extension)
		{
			Rectangle Result = _SelectionStart;
			Size Track = _TrackPoint.TrackFactor;
			if(_TrackPoint.Propotial)
				Extension.Height = Extension.Width = Math.Min(Extension.Width, Extension.Height);
				
			Extension.Height *= Track.Height;
			Extension.Width *= Track.Width;
			
			Result.Size += Extension;
            Rectangle PicRect = new Rectangle(0, 0, _Current.Picture.Size.Width, _Current.Picture.Size.Height);
			if(PicRect.IntersectsWith(Result))
				return true;
			return false;
		}
			
		
		/// <summary>
		/// For band points 1 and 7, the drag on one axis becomes an origin offset and the size
		/// change on that axis is negated. For example, a height delta of -10 on point 1 moves
		/// items by -10 and grows them by 10.
		/// </summary>
		private void GetTranslation(ref Size Extension)
		{
		    if (_TrackPoint == _SelectionBand[1])
            {
                _OffsetMove.Height = Extension.Height; Extension.Height = -Extension.Height;
            }
            else if(_TrackPoint == _SelectionBand[7])
            {
                _OffsetMove.Width = Extension.Width; Extension.Width = -Extension.Width;
            }
		}


		/// <summary>
		/// Scale factors are the new selection size over the start size. For example, a width of
		/// 100 with an extension of 50 gives dx 1.5. A zero width keeps the factor at 1, and a
		/// factor at or below 0 aborts the step. Each origin is scaled about the selection's start
		/// location, so x 60 with start x 20 becomes (40*1.5+0.5) -&gt; 60 + 20 = 80. Mouse drags
		/// snap to the grid; key moves do not.
		/// </summary>
		private void sizeSelection(bool KeyMove)
		{
			Point snapTo = _StartPos;
			Size Extension = GetMovementDelta(KeyMove, ref snapTo);
			GetTranslation(ref Extension);
			
			if(!validExtension(ref Extension))
				return;
			// Unchanged extensions are skipped, which avoids repeated resizes on the same delta.
			if(_LastExtension == Extension)
				return;
			_LastExtension = Extension;
			
			float dx = 1.0f;
			if(_SelectionStart.Width > 0)
			{
				dx = (float)(_SelectionStart.Width+Extension.Width)/_SelectionStart.Width;
				if(dx <= 0)
					return;
			}
			float dy = 1.0f;
			if(_SelectionStart.Height > 0)
			{
				dy = (float)(_SelectionStart.Height+Extension.Height)/_SelectionStart.Height;
				if(dy <= 0)
					return;
			}
			Size Offset = new Size(_SelectionStart.Location);
			PointF Transformation = new PointF(dx, dy);
			for (int i = 0; i < _Selection.Length; i++) 
			{
				_Move[i] = _StartOrigin[i]-Offset;
				_Move[i].X = (int)(_Move[i].X*dx +0.5)+Offset.Width;
				_Move[i].Y = (int)(_Move[i].Y*dy +0.5)+Offset.Height;
				_Move[i] += _DoAction[i] ? _OffsetMove : new Size(0,0);
				if(!KeyMove)
					_Move[i] = DesignState.Instance.Default.Grid.GridPointFromPoint(_Move[i]);
				
				if(_DoAction[i])
					_NewSize[i] = _ItemData[i].CalculateSize(Transformation, !KeyMove);
				else
 					_NewSize[i] = _StartSize[i];
			}
			
			// Applied directly while recording is off; the undoable commands are built on mouse-up
			// from the start and final arrays.
			PictureManager.Instance.SizeItemInPicture(_Current.State.Picture, _Selection, _NewSize);
			PictureManager.Instance.MoveItemInPicture(_Current.State.Picture, _Selection, _Move);
			_SelectionBand.SetBandRectangle();
			_SelectionBand.FullBandRefresh();
		}
		#endregion
		
		public override void HandleKeyCursor()
		{
			sizeSelection(true);
		}

		#region event handling
		private void PictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			if(IsSamePos(e.Location))
				return;
			sizeSelection(false);
		}

		private void PictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			// Recording is re-enabled before the summary commands are issued so that they are the
			// ones recorded.
			PictureManager.Instance.EnableCommand = true;
			PictureManager.Instance.MoveItemInPictureCommand(_Current.State.Picture, _Selection, _StartOrigin, _Move);
			PictureManager.Instance.SizeItemInPictureCommand(_Current.State.Picture, _Selection, _StartSize, _NewSize);
			PictureManager.Instance.EndCommand();
			ReleaseMouse();
			PreviousState();
		}
		#endregion
		
		#region IActionState
		public override void RefreshItem(PictureItem Item)
		{}
		#endregion

		#region IAssemblyState
		public override string Info
		{
			get{
				return "SizeStr";
			}
		}

		public override Image Icon
		{
			get{
				return DrawingIcons.Instance.Size;
			}
		}

		public override AssemblyStates StateType
		{
			get{
				return AssemblyStates.Size;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Converts a band scale factor into a size or scaling for one item, taking its rotation angle
	/// and base scaling into account. The two factories differ only in the base extent they start
	/// from: the graphic's border size or its item size.
	/// </summary>
	internal class TransformationHelper
	{
		protected TransformationHelper(PictureItem Item)
		{
			angle = ((VisuItem)Item).CValue<float>(4);
			Trans = new Matrix();
			Trans.Rotate(angle);
			CurrentExtension = DynEngine.Instance.Border(Item).Size;
			BaseScaling = ((VisuItem)Item).CValue<PointF>(3);
		}
		
		public static TransformationHelper ForScaling(PictureItem Item)
		{
			TransformationHelper New = new TransformationHelper(Item);
			New.BaseExtension = ((GraphicsObject)DynEngine.Instance.DynamicItem(Item).Graphic).Border.Size;
			return New;
		}
		
		public static TransformationHelper ForeSizeing(PictureItem Item)
		{
			TransformationHelper New = new TransformationHelper(Item);
			New.BaseExtension = ((GraphicsObject)DynEngine.Instance.DynamicItem(Item).Graphic).ItemSize;
			return New;
		}
		
		private SizeF BaseExtension, CurrentExtension;
		private Matrix Trans;
		private PointF BaseScaling;
		private float angle;
		
		/// <summary>
		/// Growth of the item's current extent, for example 40 * 1.5 - 40 = 20. It is mapped into
		/// the item's frame, added to the base extent, rounded and optionally snapped to the grid
		/// size.
		/// </summary>
		public Size CalculateSize(PointF NewSizeFactor, bool SnapToGrid)
		{
			float x = CurrentExtension.Width*NewSizeFactor.X - CurrentExtension.Width;
			float y = CurrentExtension.Height*NewSizeFactor.Y - CurrentExtension.Height;
			
			SizeF Result = new SizeF(BaseSizeExtension(NewSizeFactor, x, y));
			Result += BaseExtension;
			Size Size2 = Size.Round(Result);
			if(SnapToGrid)
				Size2 = DesignState.Instance.Default.Grid.GridSizeFromSize(Size2);
			return Size2;
		}
		
		/// <summary>
		/// Returns the base scaling multiplied by the ratio of the grown base extent to the
		/// original base extent.
		/// </summary>
		public PointF CalculateScaling(PointF BandScaling)
		{
			float x = CurrentExtension.Width*BandScaling.X - CurrentExtension.Width;
			float y = CurrentExtension.Height*BandScaling.Y - CurrentExtension.Height;
			
			PointF SizeFactor = BaseSizeExtension(BandScaling, x, y);
			
			float dx = (SizeFactor.X + BaseExtension.Width) / BaseExtension.Width;
			float dy = (SizeFactor.Y + BaseExtension.Height) / BaseExtension.Height;
			return new PointF(dx*BaseScaling.X, dy*BaseScaling.Y);
		}
		
		/// <summary>
		/// Rotates the growth vector by the item's angle. The quadrant decides which band axis
		/// drives each item axis: between 90 and 180 and between 270 and 360 the axes swap. A
		/// component is zeroed when its driving band factor is exactly 1. An angle of 360 or more
		/// matches no branch and keeps the unrotated growth. The result is divided by the base
		/// scaling.
		/// </summary>
		private PointF BaseSizeExtension(PointF BandScaling, float NewX, float NewY)
		{
			PointF Extension = new PointF(NewX, NewY);
			PointF[] P = new PointF[]{Extension};
			Trans.TransformVectors(P);
			if(angle < 90)
			{
				Extension.X = (BandScaling.X != 1) ? P[0].X : 0;
				Extension.Y = (BandScaling.Y != 1) ? P[0].Y : 0;
			}
			else if(angle < 180)
			{
				Extension.X = (BandScaling.Y != 1) ? -P[0].X : 0;
				Extension.Y = (BandScaling.X != 1) ? P[0].Y : 0;
			}
			else if(angle < 270)
			{
				Extension.X = (BandScaling.X != 1) ? -P[0].X : 0;
				Extension.Y = (BandScaling.Y != 1) ? -P[0].Y : 0;
			}
			else if(angle < 360)
			{
				Extension.X = (BandScaling.Y != 1) ? P[0].X : 0;
				Extension.Y = (BandScaling.X != 1) ? -P[0].Y : 0;
			}
			Extension.X /= BaseScaling.X;Extension.Y /= BaseScaling.Y;
			return Extension;
		}
	}
}
