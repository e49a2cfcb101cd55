/*
 * Exposes a gradient portal to the graphic engine as its gradient lookup. SetDBAccess builds the
 * shared instance and registers it with GraphicsItem.Gradients, after which gradient IDs resolve
 * through the portal into GradientInfo values. Instance throws until SetDBAccess has run. Dispose
 * only drops the portal reference and leaves the shared instance in place without a portal.
 */
using System;

using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
using GALVONIX.Common.BusinessObjects.Portal;
using GALVONIX.Common.BusinessObjects.Interfaces;
using System.Drawing;


namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// Color gradient access take care of database access.
    /// It's a singleton class.
    /// </summary>
    public class ColorGradient : IGradientAccess
    {
        #region private fields

        private static ColorGradient _Instance = null;
        private GradientPortal _ColorGradientPortal;
        #endregion

        #region public methods

        /// <summary>
        /// Replaces any earlier shared instance, and the cast throws InvalidCastException if Portal
        /// is not a GradientPortal. The registration reads Instance, so it must come after the
        /// assignment on the line before.
        /// </summary>
        public static void SetDBAccess(IPortal Portal)
        {
            _Instance = new ColorGradient((GradientPortal)Portal);
            GraphicEngine.GraphicsItem.Gradients = Instance;
        }

        private ColorGradient(GradientPortal gradientPortal)
        {
            _ColorGradientPortal = gradientPortal ;
        }

        //for Designer tests
        public static ColorGradient CreateInstance(IPortal Portal)
        {
            // Unlike SetDBAccess, this leaves the shared instance and GraphicsItem.Gradients
            // untouched.
            ColorGradient instance = new ColorGradient((GradientPortal)Portal);
            return instance;
        }

        public static ColorGradient Instance
        {
            get
            {
                if (_Instance == null)
                {
                    throw new Exception("Color gradient portal not set! Use SetDBAccess methode to set.");
                }

                return _Instance;
            }
        }

        internal void DoDispose()
        {
            _ColorGradientPortal = null;
        }

        public static void Dispose()
        {
            if (_Instance != null)
            {
                _Instance.DoDispose();
            }
        }

        #endregion

        #region IGradientAccess Members

        public int Count
        {
            get { return _ColorGradientPortal.GetCount(); }
        }

		/// <summary>
		/// Copies each gradient property into a GradientInfo in the order the constructor takes
		/// them.
		/// </summary>
		private GradientInfo GetGradient(IColorGradient gradient)
		{
			return new GradientInfo(
				gradient.GradientStyle,
				gradient.GradientMode,
				gradient.StartColorValue,
				gradient.EndColorValue,
				gradient.StartPos,
				gradient.EndPos,
				gradient.IsDefault,
				gradient.ID,
				gradient.Name);
		}

        public GradientInfo GetGradientFromID(Guid ID)
        {
            // An unknown ID falls back to the portal's default gradient instead of giving no
            // result.
            IColorGradient grad = _ColorGradientPortal.Get(ID) ;
			if (grad == null)
				grad = _ColorGradientPortal.GetDefault();
			return GetGradient(grad);
        }


        #endregion
    }
}
