using System;
using System.Drawing;
using GALVONIX.DesignerModel;
using GALVONIX.Ressources;
using GALVONIX.GraphicEngine;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.ProjectData.LogicLayer;
using Svg;

namespace GALVONIX.DesignerControler
{
	/// <summary>
	/// This object directly creates a bitmap object for the loaded image.
	/// It is not placed in the library but with each symbol
	/// </summary>
	public class ImageCache : IBitmapAccess
	{
		#region Static

		private static ImageCache _Instance;
		/// <summary>
		/// Sets the bitmap portal for saving and loading images from the DB.  Should be called only once
		/// in the application.
		/// </summary>
		/// <param name="Portal">The IPortal param.</param>
		public static void SetDBAccess(IPortal Portal)
		{
			// This sets the process-wide instance and hands it to BitmapItem. A second call
			// replaces both with a new instance.
			_Instance = new ImageCache((BitmapPortal)Portal);
			BitmapItem.GlobalCache = Inst;
		}

		#endregion

		#region Member Variables

		private BitmapPortal _BitmapPortal;

		#endregion

		#region Construction

		private ImageCache(BitmapPortal BitmapPortal)
		{
			_BitmapPortal = BitmapPortal;
		}

		/// <summary>
		/// This creates an instance that is not stored in _Instance, so it does not make Inst
		/// available and is not reached by the static Dispose.
		/// </summary>
		public static ImageCache CreateInstance(IPortal Portal)
		{
			return new ImageCache((BitmapPortal)Portal);
		}

		#endregion

		#region Dispose

		internal void DoDispose()
		{
			// Only the portal is dropped. Any later image call then fails with a
			// NullReferenceException.
			_BitmapPortal = null;
		}

		/// <summary>
		/// Removes all stale references held by this instance. This must be
		/// called after SetDBAccess and before the instance object is accosted.
		/// It should occur generally only as the application leaves.
		/// </summary>
		public static void Dispose()
		{
			if (_Instance != null)
				_Instance.DoDispose();
		}

		#endregion

		#region Instance

		#region properties

		public static ImageCache Inst
		{
			get
			{
				// This fails loudly before SetDBAccess instead of returning null.
				if (_Instance == null)
					throw new Exception("Bitmap portal not set! Use SetDBAccess method to " +
						"set.");
				return _Instance;
			}
		}

		#endregion

		#region image IO methods

		public Guid SaveImage(Image Image, string Name)
		{
			IBitmap b = _BitmapPortal.CreateBitmap(Image, Name);
			return b.ID;
		}

		public Guid SaveImageWithType(Image Image, string Name, eImageType ImageType)
		{
			IBitmap b = _BitmapPortal.CreateBitmap(Image, Name, ImageType);
			return b.ID;
		}

		public void SaveImageAs(Image Image, Guid ID)
		{
			IBitmap b = _BitmapPortal.Get(ID);
			b.BitmapData = Image;
		}

		public bool HasImage(Guid ID)
		{
			return (_BitmapPortal.Get(ID) != null);
		}

		public string ImageName(Guid ID)
		{
			IBitmap b = _BitmapPortal.Get(ID);
			return b.Name;
		}

		public void DeleteImage(Guid ID)
		{
			_BitmapPortal.Delete(ID);
		}

		public Guid GetDefaultImageID()
		{
			IBitmap b = _BitmapPortal.GetDefault();
			return b.ID;
		}

        public IBitmap GetBitmap(Guid ID)
        {
            return _BitmapPortal.Get(ID);
        }

		public Image GetImageFromID(ref Guid ID)
		{
			IBitmap b = _BitmapPortal.Get(ID);
			// The ID is written back from the bitmap the portal returned, so the caller sees the
			// ID actually served, for example when the portal substitutes another image. A null
			// result from Get throws here.
			ID = b.ID;
			return b.BitmapData;
		}

        public SvgDocument GetSVGFromID(ref Guid ID)
        {
            IBitmap b = _BitmapPortal.Get(ID);
            ID = b.ID;
            return b.SVGData;
        }
		#endregion
		#endregion
		#region Params for save calls

		public Guid SaveImage(Image Image)
		{
			// A random Guid suffix keeps generated names unique, so this always creates a new
			// bitmap and never overwrites an existing one.
			return SaveImage(Image, "Img" + Guid.NewGuid().ToString());
		}

		public Guid SaveImageWithType(Image Image)
		{
			// The image type is detected from the image, then saved the same way as with an
			// explicit type.
			eImageType type = ImageTypeHelper.GetImageType(Image);
			return SaveImageWithType(Image, "Img" + Guid.NewGuid().ToString(), type);
		}

		#endregion
	}
}
