/*
 * Holds designer state for the whole process in one instance that is created when the type is
 * first used: the edit mode, the default settings, the culture, the color selection and the fast
 * control rendering switch. The mode starts at LoLevelMode, and the culture comes from whichever
 * thread first touches the type.
 */
using System;
using System.Globalization;
using System.Threading;
using GALVONIX.DesignerModel.DynControl;

namespace GALVONIX.DesignerControler
{
    public class DesignState
    {

        private EnumDesignMode _CurrentMode;


        /// <summary>
        ///  Single design state access.
        /// </summary>
        protected static DesignState _Instance = new DesignState();

        /// <summary>
        ///  PictureDesigner default setting.
        /// </summary>
        private DesignerDefault _Default;

        /// <summary>
        /// Current culture.
        /// </summary>
        private CultureInfo _DesignCulture;

        protected DesignState()
        {
            _CurrentMode = EnumDesignMode.LoLevelMode;
            _Default = new DesignerDefault();
            _DesignCulture = Thread.CurrentThread.CurrentCulture;
            ColorSelectionState = new ColorSelectionState();
            FastControlSizeMode = false;
        }


        public EnumDesignMode CurrentMode
        {
            get { return _CurrentMode; }
            set { _CurrentMode = value; }
        }

        /// <summary>
        /// Nothing is stored here: the property reads and writes a static on DynControlBase, so it
        /// affects every dynamic control, and the constructor sets it back to false.
        /// </summary>
        public bool FastControlSizeMode
        {
            get { return DynControlBase.FastControlRendering; }
            set { DynControlBase.FastControlRendering = value; }
        }

        public static DesignState Instance
        {
            get { return _Instance; }
        }

        public DesignerDefault Default
        {
            get { return _Default; }
        }

        public CultureInfo DesignCulture
        {
            get { return _DesignCulture; }
            set { _DesignCulture = value; }
        }

        public ColorSelectionState ColorSelectionState
        {
            get;
            set;
        }
    }
}
