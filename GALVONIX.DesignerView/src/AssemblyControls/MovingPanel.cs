/*
 * Shows a borderless single-instance form under the cursor while an item is dragged onto a picture
 * assembly panel. Open scales the item path to the item size, stores the drag state, centres the
 * window on the grid-snapped location, shows it and captures the mouse. Each mouse move finds the
 * assembly panel under the cursor, possibly one on another open form, shifts the window by the
 * grid-snapped delta, and reports the preview area to the panel. Mouse up drops the item if
 * allowed, clears the preview, hides the form and resets the drag state, so Open must run again
 * before the next drag.
 */
using System;
using System.Drawing.Drawing2D;

using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Win32;


using GALVONIX.Common;

using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.DesignerView.CommonDialogs;
using GALVONIX.DesignerView.CommonDialogs.Wrapper;

using GALVONIX.PictureDesign.UILogicLayer;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.Tag.BusinessObjects;


namespace GALVONIX.DesignerView.AssemblyControls
{
	/// <summary>
	/// Floating window showing the outline of an item while it is dragged onto an assembly panel.
	/// </summary>
	public class MovingPanel : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created when the type is first used; the constructor is protected, so callers reach it
		/// through Inst.
		/// </summary>
		protected static MovingPanel _Instance = new MovingPanel();

		private PictureAssemblyPanel _Assembly;
		
		private GALVONIX.DesignerModel.PictureItem _Item;
		/// <summary>
		/// Pfad des Items
		/// </summary>
		private GraphicsPath _Path;
		/// <summary>
		/// Rechteckdarstellung
		/// </summary>
		private bool _RectDraw;
		/// <summary>
		/// Pfadrechteck
		/// </summary>
		private RectangleF _PathRect = RectangleF.Empty;

		/// <summary>
		/// The item size without the border; it is passed to the panel as the preview size.
		/// </summary>
		private Size _ItemSize = Size.Empty;

		/// <summary>
		/// Point.Empty means there is no previous position, so the first move after a reset only
		/// records the point.
		/// </summary>
		private Point _LastMouse = Point.Empty;

		/// <summary>
		/// True while Open runs, so a move raised during Show or capture does not shift the window.
		/// </summary>
		private bool InOpen;

		/// <summary>
		/// Added once to the width and once to the height of the window.
		/// </summary>
		private const int PanelBorder = 4;

		/// <summary>
		/// Minimum side of the drawn outline and the arm length of the position cross.
		/// </summary>
		private const int MinExtension = 10;

		private System.ComponentModel.IContainer components;

		protected MovingPanel()
		{
			InitializeComponent();
		}

		public static MovingPanel Inst
      {
         get { return _Instance; }
      }

      /// <summary>
      /// Gets or sets a flag telling is this is a library item?
      /// </summary>
      public bool LibraryItem
      { set{_LibraryItem = value; } }

		public void Open( Point Location, Size ItemSize, GraphicsPath ItemPath, GALVONIX.DesignerModel.PictureItem Item, PictureAssemblyPanel Assembly )
		{
			// Open resets the library flag, so LibraryItem must be set after Open for a library
			// drag.
			_LibraryItem = false;
			InOpen = true;
			ItemSize = SetPathScaling( ItemSize, ItemPath );
			// For example, an item of 40 x 20 gets a window of 44 x 24, while 40 x 20 stays the
			// preview size.
			_ItemSize = ItemSize;
			// jedoch mit Borderssize
			ItemSize.Width += PanelBorder ;
			ItemSize.Height += PanelBorder ;
			// Must run before PosMovementWindow, which uses the stored assembly panel.
			SetMovementData( ItemPath, Item, Assembly  );
			PosMovementWindow( Location, ItemSize );
			Show();
			// Capture keeps the mouse events on this form while the cursor is outside it.
			Capture = true;
			System.Windows.Forms.Cursor.Current = Cursor;
			InOpen = false; 
		}

		/// <summary>
		/// Extends the bounds so they reach back to the origin; bounds (5,3,20,10) become
		/// (0,0,25,13), while negative offsets add nothing.
		/// </summary>
		private static RectangleF FullPathRectangle( GraphicsPath ItemPath )
		{
			RectangleF ItemRect = ItemPath.GetBounds();
			ItemRect.Width += ( ItemRect.X > 0 ? ItemRect.X : 0 );
			ItemRect.Height += ( ItemRect.Y > 0 ? ItemRect.Y : 0 );
			ItemRect.Location = new PointF(0, 0);
			return ItemRect;
		}

		/// <summary>
		/// Setzen des Formular am Gezeigten Platz
		/// </summary>
      private void PosMovementWindow( Point Location, Size ItemSize )
		{
         // Exceptions here are caught and ignored, so Open still shows the window.
         try
         {
				this.Bounds = new Rectangle( 
					new Point( Location.X - ( ItemSize.Width / 2 ), 
					Location.Y - ( ItemSize.Height / 2 ) ), 
					ItemSize );
				// The window's top-left corner is snapped to the grid, and the snapped mouse point
				// becomes the reference for later moves.
				this.Location = _Assembly.GridDropLocation( this.Location );
            _LastMouse = _Assembly.GridDropLocation(Location); 
         }
			catch ( Exception )
			{

			}
		}

		/// <summary>
		/// Skalierung des Pfades auf 1
		/// </summary>
		/// <param name="ItemSize">Größe des Items</param>
		/// <param name="ItemPath">Pfad des Items</param>
		/// <returns>Die gewünschte Größe des (skalierten) Pfades</returns>
		private static Size SetPathScaling( Size ItemSize, GraphicsPath ItemPath )
		{
			// Scales the path in place so that its larger extended side matches the larger item
			// side; a full rectangle of 25 x 13 with an item of 50 x 40 gives factor 2. The size
			// is returned unchanged.
			RectangleF ItemRect= FullPathRectangle( ItemPath );
			float Factor = Math.Max( ItemRect.Width, ItemRect.Height );
			float TestSize = Math.Max( ItemSize.Width, ItemSize.Height ) / Factor; 
			ItemPath.Transform( new Matrix( 
				TestSize, 
				0.0f, 
				0.0f,
				TestSize,
				0.0f,
				0.0f ) );
			return ItemSize;
		}

		private void SetMovementData( GraphicsPath Path, 
			GALVONIX.DesignerModel.PictureItem Item, 
			PictureAssemblyPanel Assembly)
		{
			_Path = Path;
			_RectDraw = false;
			// A side under 10 is raised to 10, and then the plain rectangle is drawn instead of
			// the path.
			_PathRect = FullPathRectangle( _Path );
			if ( _PathRect.Width < MinExtension )
			{
				_PathRect.Width = MinExtension;
				_RectDraw = true;
			}
			if ( _PathRect.Height < MinExtension )
			{
				_PathRect.Height = MinExtension;
				_RectDraw = true;
			}
			_Item = Item;
			_Assembly = Assembly;
		}

      private bool _LibraryItem;

		/// <summary>
		/// Mit der Maus über einer zulässigen Dropstelle?
		/// </summary>
		private bool DropEnable 
		{
			get 
			{
            // Evaluated fresh on each read: the cursor must be over a control of the panel's type,
            // and the panel must accept the window bounds for the item.
            return _DropControl && _Assembly.InDropArea( Bounds, _Item );
			}
		}

		private void CheckAssemblyPanel( Point ScreenPoint )
		{
			FindAssemblyPanel( ScreenPoint );
			// The child is looked up in the parent of the panel that may just have been switched.
			Point ClientPoint = _Assembly.Parent.PointToClient( ScreenPoint );
			Control Child = _Assembly.Parent.GetChildAtPoint( ClientPoint );
			if ( Child != null )
				_DropControl = _Assembly.GetType() == Child.GetType() ;
			else 
				_DropControl = false;
			DropStateCheck();
		}

		/// <summary>
		/// Scans the visible open forms for controls named like the current panel that have a
		/// PictureAssemblyPanel at the point. It switches only to a different panel whose designer
		/// form has no secondary window open, then re-snaps both the window and the last mouse
		/// point to the new grid. It returns at the first panel found.
		/// </summary>
		private void FindAssemblyPanel( Point ScreenPoint )
		{
			FormCollection collection = Application.OpenForms;
			foreach ( Form form in collection )
			{
				if ( form.Visible )
				{
					Point ClientPoint = form.PointToClient( ScreenPoint );
					Control Child = form .GetChildAtPoint( ClientPoint );
					if ( Child != null )
					{
						Control[] Controles = Child.Controls.Find( _Assembly.Name, true );
						foreach ( Control control in Controles )
						{
							ClientPoint = control.Parent.PointToClient( ScreenPoint );
							Control InControl = control.Parent.GetChildAtPoint( ClientPoint );
							PictureAssemblyPanel Target = InControl as PictureAssemblyPanel;
							if ( Target != null )
							{
								if ( _Assembly != Target && !((DesignerForm)Target.ParentForm).IsSecondaryWindowOpen )
								{
									_Assembly = Target;
									Location = _Assembly.GridDropLocation( Location );
									_LastMouse = _Assembly.GridDropLocation( _LastMouse );
								}
								return;
							}
						}
					}
				}				
			}
		}

		private bool _DropControl;
		/// <summary>
		/// The drop state last painted; the window is repainted only when it changes, and Update
		/// paints it at once.
		/// </summary>
		private bool _lastState;

		private void DropStateCheck()
		{
			if ( _lastState != DropEnable )
			{
				Invalidate();
				Update();
				_lastState = DropEnable;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Mono follows the button release with a move, which reaches the panel hidden and reset.
			if ( !Visible )
				return;
			Point ScreenPoint = PointToScreen( new Point( e.X, e.Y ) );
			CheckAssemblyPanel( ScreenPoint );
			if ( !InOpen && _LastMouse != Point.Empty )
			{
				// Both points are grid-snapped, so the window moves in grid steps; last (100,100)
				// and now (110,100) move it 10 pixels right.
				ScreenPoint = _Assembly.GridDropLocation( ScreenPoint );
				Size PointDif = new Size( 
					ScreenPoint.X - _LastMouse.X,
					ScreenPoint.Y - _LastMouse.Y) ;
				Point NewLocation = Location + PointDif;
				Location = NewLocation;
			}
			// Stored even while Open runs, so the first real move has a reference point.
			_LastMouse = ScreenPoint;
			OverAssemblyPanel();
			base.OnMouseMove (e);
		}

		protected void OverAssemblyPanel()
		{
			// The window location is sent in screen coordinates; empty values clear the panel's
			// preview.
			if ( DropEnable )
				_Assembly.DropDataMovement( Location , _ItemSize );
			else
				_Assembly.DropDataMovement( Point.Empty, Size.Empty );
		}

        /// <summary>
        /// A Key was pressed during mouse left up
        /// </summary>
        bool _AKeyPressed;


		/// <summary>
		/// Drops first, then clears the preview, releases the capture, hides the form and resets
		/// the state; after the reset OnPaint draws nothing because the path is null.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if ( DropEnable )
			{
				_Assembly.DropData( Location, _Item, _LibraryItem, _AKeyPressed );
			}
			_Assembly.DropDataMovement( Point.Empty, Size.Empty );
			Capture = false;
			base.OnMouseUp (e);
			Hide() ;
			ResetMovementData();
            _AKeyPressed = false;

		}

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // KeyData includes modifiers, so only a plain A sets the flag, and any key release
            // clears it.
            if(e.KeyData == Keys.A)
            {
                this._AKeyPressed = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            this._AKeyPressed = false;
        }

		private void ResetMovementData()
		{
			_LastMouse = Point.Empty;
			// Disposes the path handed to Open, so the caller must not use that path after the
			// drop.
			_Path.Dispose();
			_Path = null;
			_Assembly = null;
			_Item = null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if ( _Path != null )
			{
				// Black when a drop is allowed here and gray otherwise.
				Pen UsedPen = DropEnable ? Pens.Black : Pens.Gray;
				drawPosCross( e.Graphics, UsedPen );

				if ( _RectDraw )
					e.Graphics.DrawRectangle(
						UsedPen, 
						_PathRect.X, 
						_PathRect.Y, 
						_PathRect.Width , 
						_PathRect.Height );
				else
					e.Graphics.DrawPath(
						UsedPen, 
						_Path );
			}
			base.OnPaint (e);
		}

		protected void drawPosCross( Graphics Grfx, Pen UsedPen )
		{
			// Draws two 10-pixel arms from the top-left corner, one to the right and one down.
			Point[] Pts = 
				new Point[] 
					{ 
					new Point( 0  , 0 ), 
					new Point( MinExtension  , 0 ), 
					new Point( 0  , 0 ),
					new Point( 0  , MinExtension )
					};
			Grfx.DrawLines( 
				UsedPen, 
				Pts );
		}



		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form Designer generierter Code
		/// <summary>
		/// The SizeAll cursor set here is the one Open applies through Cursor.Current.
		/// </summary>
		private void InitializeComponent()
		{
         this.SuspendLayout();
         // 
         // MovingPanel
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.BackColor = System.Drawing.SystemColors.Window;
         this.ClientSize = new System.Drawing.Size(96, 88);
         this.Cursor = System.Windows.Forms.Cursors.SizeAll;
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         this.Name = "MovingPanel";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
         this.Text = "MovingPanel";
         this.TransparencyKey = System.Drawing.Color.Transparent;
         this.ResumeLayout(false);
		}
		#endregion
	}
}
