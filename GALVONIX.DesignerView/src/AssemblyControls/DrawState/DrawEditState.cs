using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using ADD = GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;
using GALVONIX.Resources;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    /// <summary>
    /// Abstract superclass for all draw and edit states
    /// </summary>
    internal abstract class DrawEditState : ActionState
    {
        protected bool _WorkStart = false;
        private DrawPrimitives _Primitive;
        
        /// <summary>
        /// Create a valid instance of the drawn item.
        /// </summary>
        protected abstract void createVisuSymbol();
        /// <summary>
        /// Draw current primitive.
        /// </summary>
        protected abstract void RefreshPrimitive();
        /// <summary>
        /// Get a valid VisuSymbolEx copy of the drawn item.
        /// </summary>
        /// <returns></returns>
        protected abstract VisuSymbolEx[] ValidItem();
        /// <summary>
        /// Paint is called
        /// </summary>
        protected abstract void PictureBox_Paint(object sender, PaintEventArgs e);

        /// <summary>
        /// Current graphics primitive that is being drawn/edited
        /// </summary>
        internal DrawPrimitives Primitive
        {
            get
            {
                return _Primitive;
            }
            set
            {
                _Primitive = value;
            }
        }

        /// <summary>
        /// Last point set while drawing
        /// </summary>
        protected Point _LastPoint = Point.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Panel"></param>
        /// <param name="cursor"></param>
        public DrawEditState(PictureAssemblyPanel Panel, Cursor cursor)
            :
            base(Panel)
        {
            _Current.DefaultCursor = cursor;
            _Primitive = DrawPrimitives.Unknown;
            this.EnableStateHandler();
        }

        /// <summary>
        /// Create symbol from drawing and exit state.
        /// </summary>
        /// <returns>StaticSymbol[]</returns>
        protected StaticSymbol[] CreateSymbol()
        {
            // ValidItem may return null, for example for an empty text; then no symbol is built
            // and the caller receives null instead of an empty array.
            VisuSymbolEx[] Item = ValidItem();
            if (Item == null)
                return null;
            List<StaticSymbol> StaticItems = new List<StaticSymbol>();

            for (int i = 0; i < Item.Length; i++)
            {
                VisuSymbolEx visuSymbol = Item[i];
                // Each created symbol gets a fresh Guid and a picture-unique name derived from
                // "Symbol", so several items from one drawing never collide.
                Guid id = System.Guid.NewGuid();
                Rectangle border = visuSymbol.Border;
                string name = _Current.State.Picture.GetUniqueItemName("Symbol");
                StaticSymbol symbol = null;
                if (visuSymbol.IsTextItem)
                    symbol = StaticText.CreateNew(name, id, border.Location);
                else
                    symbol = StaticSymbol.CreateNew(name, id, border.Location);
                // The graphic is shifted to 0,0 because the symbol itself now carries the location
                // taken from the border.
                visuSymbol.MoveData(0, 0);
                symbol.Graphic = visuSymbol;
                // Every created symbol replaces SelectedItems[0]; with more than one item, each
                // later symbol replaces that same entry again.
                ADD.PictureManager.Instance.ReplaceItem(_Current.State.Picture, _Current.State.SelectedItems[0], symbol);
                StaticItems.Add(symbol);
            }
            return StaticItems.ToArray();
        }
        /// <summary>
        /// Exit the current state and create
        /// symbol from drawing.
        /// </summary>
        public void ExitState()
        {
            // RefreshPrimitive runs before CreateSymbol so that a pending point is applied to the
            // item before ValidItem reads it.
            RefreshPrimitive();
            StaticSymbol[] Created;
            StaticSymbol[] Valid = CreateSymbol();
            Created = Valid;
            // The mouse is released and the previous state restored before the selection changes,
            // so the new selection is handled by the state being returned to.
            ReleaseMouse();
            PreviousState();
            _Current.StateHandler.ChangeSelection(Created);
            _Current.NotifyDrawingEnd();
            // The cross cursor is set after the state change because the state change may install
            // its own cursor.
            _Current.DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
        }
        /// <summary>
        /// Disable draw mode, raise the event and exit the State
        /// </summary>
        public override void DisableDrawMode()
        {
            // The same release-then-restore order as ExitState, but no symbol is created, so the
            // drawing in progress is dropped.
            ReleaseMouse();
            PreviousState();
            _Current.StateHandler.DisableDrawMode();
        }
        /// <summary>
        /// DrawPrimitive
        /// </summary>
        /// <param name="Primitive"></param>
        public override void DrawPrimitive(DrawPrimitives Primitive)
        {
            // Choosing the primitive that is already active does nothing and keeps the current
            // drawing alive.
            if (_Primitive == Primitive)
                return;
            RefreshPrimitive();
            ReleaseMouse();
            PreviousState();
            // The selection is cleared before the new primitive starts, so the new state does not
            // pick up the old item.
            _Current.StateHandler.SelectPictureItem(null);
            _Current.StateHandler.DrawPrimitive(Primitive);
        }

        /// <summary>
        /// Enable StateHandler functions
        /// </summary>
        protected override void EnableStateHandler()
        {
            _Current.PictureBox.MouseDown += new MouseEventHandler(PictureBox_MouseDown);
        }
        /// <summary>
        /// Disable StateHandler functions
        /// </summary>
        protected override void DisableStateHandler()
        {
            // Unsubscribing with a new delegate works because delegates to the same target and
            // method compare equal.
            _Current.PictureBox.MouseDown -= new MouseEventHandler(PictureBox_MouseDown);
        }
        /// <summary>
        /// PictureBox MouseDown event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            ButtonDownStart(e);
        }
        /// <summary>
        /// Called when MouseButtonDown at beginning of Edit or Draw State.
        /// Starts mouse capture
        /// </summary>
        /// <param name="e"></param>
        protected virtual void ButtonDownStart(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Capture is taken only on the first left press; later presses within the same
                // work session leave the existing capture in place.
                if (!_WorkStart)
                {
                    CaptureMouse();
                    _WorkStart = true;
                }
            }
        }
    }
}
