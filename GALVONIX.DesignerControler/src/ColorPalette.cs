/*
 * Serves palette colors and color IDs to the graphic engine. SetDBAccess builds the shared
 * instance and registers it as GraphicsItem.Colors. Indexes, colors and Guids are translated
 * through the palette held here, while GetColor and GetOldPaletteColor go to the portal itself.
 * Dispose clears both references but leaves the shared instance set.
 */
using System;
using System.Drawing;

using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
using GALVONIX.Common.BusinessObjects.Portal;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;


namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// Color palette access take care of database access.
    /// It's a singleton class.
    /// </summary>
	public class ColorPalette : IColorIndex
	{
        private static ColorPalette _Instance = null;
        private ColorPortal _ColorPortal;
        private IColorPalette _ColorPalette;

        public static void SetDBAccess(IPortal Portal)
        {
            _Instance = new ColorPalette((ColorPortal)Portal);
            GraphicsItem.Colors = Instance;
        }

        private ColorPalette(ColorPortal ColorPortal)
        {
            _ColorPortal = ColorPortal;
            // The palette is read once here, so a later change of the portal's current palette is
            // only seen after SetDBAccess runs again.
            _ColorPalette = _ColorPortal.GetCurrentColorPalette();
        }

        //for Designer tests
        public static ColorPalette CreateInstance(IPortal Portal)
        {
            ColorPalette instance = new ColorPalette((ColorPortal)Portal);
            return instance;
        }

        public static ColorPalette Instance
        {
            get
            {
                if (_Instance == null)
                {
                    throw new Exception("Color palette portal not set! Use SetDBAccess methode to set.");
                }

                return _Instance;
            }
        }

        internal void DoDispose()
        {
            _ColorPortal = null;
            _ColorPalette = null;
        }

        public static void Dispose()
        {
            if (_Instance != null)
            {
                _Instance.DoDispose();
            }
        }

		public int Count
		{
			get { return _ColorPalette == null? 0: _ColorPalette.Count; }
		}
		
		public Color this[int Index]
		{
			get
			{
				// An index past the end falls back to entry 0, so index 300 in a 256-entry palette
				// returns the first color.
				if (Index >= _ColorPalette.Count)
					return _ColorPalette[0];
				// A negative index is read as a packed ARGB value: -1 becomes opaque white
				// (0xFFFFFFFF), which is looked up in the palette, and the entry at that position
				// is returned.
				if (Index < 0)
					return _ColorPalette[_ColorPalette.GetColorIndex(Color.FromArgb(Index))];
				return _ColorPalette[Index];
			}
		}

		public Color GetOldPaletteColor(int Index)
		{
			// Reads from the portal's previous palette, not from the palette held here.
			return _ColorPortal.OldColorPalette[Index];
		}

		public int	GetColorIndex(Color Color)
		{
			return _ColorPalette.GetColorIndex(Color);
		}

		public int GetColorIndex(Guid colorID)
		{
			return _ColorPalette.GetColorIndex(colorID);
		}

		public int TransparentIndex
		{
			get
			{
				return _ColorPalette.TransparentColorIndex;
			}
		}

		public bool	CreateColorReference(ref Color color, ref Guid refID)
		{
			bool refcreated = false;
			// refID is cleared first, so it stays Guid.Empty unless both the extended color and
			// its reference object are obtained. On success, color is also replaced by the color
			// the palette stores.
			refID = Guid.Empty;
			ExtendedColor xcol = _ColorPalette.GetOrCreateColor(color);
			if (xcol != null)
			{
				ReferenceObject robj = xcol.GetReferenceObject();
				if (robj != null)
				{
					color = xcol.Color;
					refID = robj.ID;
				}
			}
			return refcreated;
		}

		public ReferenceObject CreateReferenceObject(Color color)
		{
			ReferenceObject result = null;
			ExtendedColor xcol = _ColorPalette.GetOrCreateColor(color);
			if (xcol != null)
			{
				result = xcol.GetReferenceObject();
			}
			return result;
		}

		public object GetExtendedColor(Color color)
		{
			return _ColorPalette.GetOrCreateColor(color);
		}

		public Guid	GetPW5ColorID(int index)
		{
			return _ColorPalette.GetPW5ExtendedColor(index).ID;
		}

		public Guid GetColorID(Color color)
		{
			Guid result = Guid.Empty;
			// With no palette loaded this returns Guid.Empty without a lookup.
			if (_ColorPalette == null)
				return result;

			ExtendedColor xcol = _ColorPalette.GetOrCreateColor(color);
			if (xcol != null)
			{
				result = xcol.ID;
			}
			return result;
		}

		public Color GetColor(Guid ID)
		{
			// Guid.Empty stands for no color and maps to Transparent without a portal query.
			if (ID == Guid.Empty)
				return Color.Transparent;
			return _ColorPortal.GetColor(ID).Color;
		}
	}


	
	
}
