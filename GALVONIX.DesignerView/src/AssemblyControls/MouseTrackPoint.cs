/*
 * Represents one handle of a selection outline: a square, or a circle for rotation, centred on a
 * point. Its edge length starts at the rubber-band default from the design state, and ScaledSize
 * can override it. The movement kind picks the cursor, the per-axis factor and whether the handle
 * is proportional. Enabled gates both the cursor and the factor, so a disabled handle gives a null
 * cursor and a (0,0) factor.
 */
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using Res=GALVONIX.Resources.Res;

namespace GALVONIX.DesignerView.AssemblyControls
{
	/// <summary>
	/// Die Klasse zur Zusammenfassung von Rectangle und Movementcursor
	/// </summary>
	internal class MouseTrackPoint
	{
		#region Enummeration

		/// <summary>
		/// The values are compared only by equality in this class; the corner and rotate values are
		/// plain sequential numbers, not single-bit flags.
		/// </summary>
		public enum Movement
		{
			LeftRight		= 0x01,
			UpDown			= 0x02,
			All				= 0x03,
			LeftTopProp		= 0x04,
			RightTopProp	= 0x05,
			LeftBottomProp	= 0x06,
			RightBottomProp	= 0x07,
			Rotate			= 0x08			
		}

		#endregion

		#region Felder

		private PointF					_Center;
		private	Movement				_TrackMovement;
		private bool					_Enabled;
		/// <summary>
		/// Shared by every instance; it is loaded once in the static constructor.
		/// </summary>
		private static Cursor					_RotateCursor;

		#endregion

		#region Eigenschaften

		public PointF Center
		{
         get { return _Center; }
         set { _Center = value; }
		}

		/// <summary>
		/// Read from the design state on every access, not cached.
		/// </summary>
		public static int Size
      {
         get { return (int)DesignState.Instance.Default.RubberBand.TrackPointSize; }
      }

		/// <summary>
		/// Write-only; it replaces the edge length that TrackPointRectangle, and so Paint, use.
		/// </summary>
		public float ScaledSize {set { _ScaledSize = value; } }

		internal Movement TrackMovement
		{
         get { return _TrackMovement; }
         set { _TrackMovement = value; }
		}

		internal bool Enabled
		{
         get { return _Enabled; }
         set { _Enabled = value; }
		}

		#endregion

		#region Konstruktor

		static MouseTrackPoint()
      {
         _RotateCursor = Res.SmallCursor(Res.Cursors.Rotate);

      }

      /// <summary>
      /// The initializer reads the static Size at construction, so each new handle starts at the
      /// current default edge length.
      /// </summary>
      private float _ScaledSize = Size;

		public MouseTrackPoint(Point Center, Movement TrackMovement)
		{
			_Center = Center;
			_TrackMovement = TrackMovement;
		}

		#endregion

		/// <summary>
		/// Zeichnen des TrackingPoint in einem Bitmap
		/// </summary>
		/// <param name="Grfx">Grafikcontainer zum Zeichnen</param>
		/// <param name="Pen">Zum Zeichnem mit Vordergrundfarbe</param>
		/// <param name="BackPen">zum Zeichnen mit Hintergrundfarbe</param>
		public void Paint( Graphics Grfx, Pen Pen, Pen BackPen )
		{
			RectangleF Rect = TrackPointRectangle;
			switch( _TrackMovement )
			{
				case Movement.Rotate:
					// The background pen is drawn first so the foreground outline lands on top of
					// it.
					Grfx.DrawEllipse( BackPen, Rect );
					Grfx.DrawEllipse( Pen, Rect );
					break;
				default:
					Grfx.DrawRectangle( BackPen, Rect.X, Rect.Y, Rect.Width, Rect.Height );
					Grfx.DrawRectangle( Pen, Rect.X, Rect.Y, Rect.Width, Rect.Height );
					break;
			}
		}

		/// <summary>
		/// Rechteck des Trackingpoints
		/// </summary>
		public RectangleF TrackPointRectangle
		{
			get
			{
                RectangleF Rect = new RectangleF(0, 0, _ScaledSize, _ScaledSize);
				// Centres the square on Center; for example, centre (100,50) with size 8 gives the
				// rectangle (96,46,8,8).
				Rect.Location = new PointF( Center.X - _ScaledSize / 2, Center.Y - _ScaledSize / 2 );
				return Rect;
			}
		}

		/// <summary>
		/// Cursor für TrackPoints
		/// </summary>
      public static Cursor MovementCursor
		{
			get { return Cursors.SizeAll;  }
		}

		/// <summary>
		/// Der Cursor zum Bewegungsmuster
		/// </summary>
		public Cursor TrackCursor
		{
			get
			{
				// A disabled handle returns null, and so does an unlisted movement value.
				if ( _Enabled )
				{
					switch( _TrackMovement )
					{
						case Movement.All:
							return MovementCursor;
						case Movement.LeftRight:
							return Cursors.SizeWE;
						case Movement.UpDown:
							return Cursors.SizeNS;
						case Movement.LeftTopProp:
						case Movement.RightBottomProp:
							return Cursors.SizeNWSE;
						case Movement.RightTopProp:
						case Movement.LeftBottomProp:
							return Cursors.SizeNESW;
						case Movement.Rotate:
							return _RotateCursor;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns 1 for each axis the movement kind covers and 0 otherwise; the four corner kinds
		/// give (1,1) like All, and Rotate or a disabled handle gives (0,0).
		/// </summary>
		public Size TrackFactor
		{
			get
			{
				if ( _Enabled )
				{
					switch( _TrackMovement )
					{
						case Movement.All:
							return new Size( 1, 1 );
						case Movement.LeftRight:
							return new Size( 1, 0 );
						case Movement.UpDown:
							return new Size( 0, 1 );
						case Movement.LeftTopProp:
						case Movement.RightBottomProp:
							return new Size( 1, 1 );
						case Movement.RightTopProp:
						case Movement.LeftBottomProp:
							return new Size( 1, 1 );
					}
				}
				return new Size( 0, 0 );
			}
		}

		/// <summary>
		/// True only for the four corner kinds, whether or not the handle is enabled.
		/// </summary>
		public bool Propotial 
		{
			get
			{
				return ( _TrackMovement == Movement.LeftTopProp || 
					_TrackMovement == Movement.RightTopProp || 
					_TrackMovement == Movement.LeftBottomProp ||
					_TrackMovement == Movement.RightBottomProp );
			}
		}
	}
}
