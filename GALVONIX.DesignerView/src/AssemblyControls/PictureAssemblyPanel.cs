/*
 * Hosts the zoomable drawing surface of the picture designer: a frame panel holds a picture box
 * that paints the current picture, an optional template picture, a background image and a grid,
 * all through the scale transforms kept in PictureAssemblyStateData. Keyboard, mouse, wheel and
 * drag-and-drop input is converted to picture coordinates, stored in that shared state object and
 * handed to the current PictureAssemblyState handler, while events report cursor, selection, key
 * and state changes outward. LayoutPicture recomputes frame size, box size and scroll offsets
 * whenever the zoom or the control size changes, and a timer scrolls while the left button is held
 * outside the client area. A context menu sets each entry's Enabled state from the current
 * selection and forwards a click, by the entry's Tag string, to the ToolbarHandler given to
 * InitialAssemblyState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using log4net;
using GALVONIX.DesignerView.Plugin.DesignerFormToolbar;
using GALVONIX.Designer.Common.Library;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.DesignerModel.Group;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using GALVONIX.DynamicEngine;
using GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using GALVONIX.PictureDesign.BusinessObjects.PictureView.Layer;
using System.Drawing.Drawing2D;
using GALVONIX.Resources;
using System.Reflection;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.DesignerControler.Persistance;
using System.Linq;
using Panel = System.Windows.Forms.Panel;
using OutRect = GALVONIX.GraphicEngine.GraphicOperation.OutRect;


namespace GALVONIX.DesignerView.AssemblyControls
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Drawing panel for pictures
    /// </summary>
    public class PictureAssemblyPanel : UserControl
    {
        /// <summary>
        /// Logger shared by every instance of the panel; the paint and print paths write a debug
        /// entry through it when debug logging is enabled.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        // Toolbar handling
        private ToolbarHandler _ToolbarHandler;

        // State handling for Drawing
        private PictureAssemblyStateData _State;
        /// <summary>
        /// Current input state object; key, mouse, drop and menu actions delegate to it, and it is
        /// replaced through the StateHandler setter, InitialAssemblyState or SetGridOrigin.
        /// </summary>
        private PictureAssemblyState _StateHandler;

        // Has the context menu been actually displayed
        private bool _ContextMenuHandling;

        #region CursorMovement

        // Tiny movement with keyboard support
        private const int TinyMovement = 1;

        // Ctrl factor is multiplied with grid size to increase keyboard cursor movement
        private const int CtrlFactor = 10;

        #endregion

        /// <summary>
        /// Square frame margin, DesignerFrameSize on both axes, read once in the constructor;
        /// LayoutPicture adds it to the scaled picture size and passes half of it as the unscaled
        /// border when rescaling scroll offsets.
        /// </summary>
        private readonly Size _BorderSize;     // Border size around picture

        #region AutoScroll

        /// <summary>
        /// Created by InitializeAutoScroll with a 200 ms interval; a left press on the picture box
        /// starts it, a left release or loss of focus stops it, and each tick scrolls by
        /// CalculateMovement.
        /// </summary>
        private Timer _ScrollTimer;                 // Timer to control scroll handling
        private const int _ScrollBorder = 10;       // Outside Border to start scrolling
        /// <summary>
        /// Used in two ways: as the margin added on every side of a repaint clip rectangle before
        /// it is mapped to picture coordinates, and as the distance the mouse must be past the
        /// client edge before auto scroll moves.
        /// </summary>
        public const int InflateSize = 10;         // Size of panel border in current zoom
        #endregion

        #region Design Mode

        // bool to prevent re-entrancy of dropdata
        private bool isInLibMode = false;
        #endregion

        private System.ComponentModel.IContainer components;               // components for disposal
        /// <summary>
        /// Child of panelFrame showing the picture at zoomed size; LayoutPicture sets its client
        /// size to the picture size divided by the scaling and centres it, and its Paint event
        /// draws background image, picture and grid.
        /// </summary>
        private DrawPanel pictureBox;                        // picture
        /// <summary>
        /// Outer panel placed at the auto-scroll position and sized to the zoomed picture plus the
        /// border, or to the full client area when that is larger; its Paint event draws the
        /// out-of-picture edge marks around pictureBox.
        /// </summary>
        private Panel panelFrame;                   // border

        #region Context Menue

        ///<summary>
        /// ContextMenueStrip for context dependent menues
        /// </summary>
        protected System.Windows.Forms.ContextMenuStrip contextMenuStripItems;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem ungroupToolStripMenuItem;
        private ToolStripMenuItem groupToolStripMenuItem;
        private ToolStripMenuItem groupAsToolStripMenuItem;
        private ToolStripMenuItem elementsAsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem promoteToolStripMenuItem;
        private ToolStripMenuItem dynamicSymbolToolStripMenuItem;
        private ToolStripMenuItem dynamicTextToolStripMenuItem;
        private ToolStripMenuItem dynamicBooleanDigitToolStripMenuItem;
        private ToolStripMenuItem dynamicBarToolStripMenuItem;
        private ToolStripMenuItem dynamicNumericDigitToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem mirrorToolStripMenuItem;
        private ToolStripMenuItem horizontalToolStripMenuItem;
        private ToolStripMenuItem verticalToolStripMenuItem;
        private ToolStripMenuItem constantTextToolStripMenuItem;
        private ToolStripMenuItem typeToolStripMenuItem;
        private ToolStripMenuItem browseToolStripMenuItem;

        private ToolStripMenuItem softkeyToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem checkboxToolStripMenuItem;
        private ToolStripMenuItem radiobuttonToolStripMenuItem;
        private ToolStripMenuItem trackbarToolStripMenuItem;
        private ToolStripMenuItem comboboxToolStripMenuItem;
        private ToolStripMenuItem layoutTypeToolStripMenuItem;
        /// <summary>
        /// toolStripSeparator4 and addToLibraryToolStripMenuItem are appended to the menu by
        /// enableContextItems while a library is open and removed from it otherwise.
        /// </summary>
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem addToLibraryToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        /// <summary>
        /// The constructor takes arrangeToolStripMenuItem, rearrangeToolStripMenuItem and
        /// toolStripSeparator6 out of the menu; enableContextItems still assigns their Enabled
        /// state, which shows nowhere while they are detached.
        /// </summary>
        private ToolStripMenuItem arrangeToolStripMenuItem;
        private ToolStripMenuItem rearrangeToolStripMenuItem;

        private ToolStripMenuItem adjustToolStripMenuItem;
        private ToolStripMenuItem toBottomToolStripMenuItem;
        private ToolStripMenuItem toTopToolStripMenuItem;
        private ToolStripMenuItem oneDownToolStripMenuItem;
        private ToolStripMenuItem oneUpToolStripMenuItem;
        private ToolStripMenuItem instanceToolStripMenuItem;
        /// <summary>
        /// assignInstanceToolStripMenuItem and deleteInstanceToolStripMenuItem are visible only
        /// while exactly one group is selected outside draw mode; enableContextItems hides them in
        /// every other case.
        /// </summary>
        private ToolStripMenuItem assignInstanceToolStripMenuItem;
        private ToolStripMenuItem deleteInstanceToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem changeClassToolStripMenuItem;
        private ToolStripMenuItem createAOToolStripMenuItem;
        /// <summary>
        /// The bitmap entries are enabled only in draw mode with a single selected symbol that has
        /// a bitmap; the transparency entry's check mark comes from the first element of that
        /// symbol.
        /// </summary>
        private ToolStripMenuItem showBitmapsToolStripMenuItem;
        private ToolStripMenuItem transparentBitmapToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem SlideInToolStripMenuItem;
        private ToolStripMenuItem layoutVariantToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem addLayoutVariantToolStripMenuItem;
        private ToolStripMenuItem copyLayoutVariantToolStripMenuItem;
        private ToolStripMenuItem deleteLayoutVariantToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem addContainerToLayoutToolStripMenuItem;
        private ToolStripMenuItem removeContainerFromLayoutToolStripMenuItem;
        private ToolStripMenuItem moveContainerToLayoutToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem metaDataToolStripMenuItem;
        #endregion
        /// <summary>
        /// Frame colours saved by SetFrameColor so ResetFrameColor can restore them in reverse
        /// order; nested set and reset pairs therefore unwind to the colour each one replaced.
        /// </summary>
        private Stack<Color> _PushedColors = new Stack<Color>();
        /// <summary>
        /// Last picture-box mouse location handled by pictureBox_MouseMove; a move at the same
        /// location returns right after the multi-selection flag is updated, so cursor and position
        /// updates run only on real movement.
        /// </summary>
        private Point _LastMousePos = Point.Empty;
        /// <summary>
        /// Cursor returned by GetCursorForItem when no sizing or scaling cursor applies; the
        /// DefaultCursor setter also applies a new value to pictureBox.
        /// </summary>
        private Cursor _DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
        #region Constructor

        /// <summary>
        /// Build order matters: the state object first, then the designer controls, menu images,
        /// and InitialAssemblyState(null) for tags, layout, timer and Selection state.
        /// _ToolbarHandler stays null until InitialAssemblyState is called again with a handler,
        /// which menu clicks and drops depend on.
        /// </summary>
        public PictureAssemblyPanel()
        {
            // Zoom_ValueChanged is handed to the state object so it can trigger a relayout; the
            // state exists before InitializeComponent so the handlers wired there find it.
            _State = new PictureAssemblyStateData(Zoom_ValueChanged);
            InitializeComponent();

            _DefaultCursor = Res.SmallCursor(Res.Cursors.Cross);
            // Load menü images

            SetMenuImages();

            // Remove not yet implemented arrangment
            contextMenuStripItems.Items.Remove(toolStripSeparator6);
            contextMenuStripItems.Items.Remove(arrangeToolStripMenuItem);
            contextMenuStripItems.Items.Remove(rearrangeToolStripMenuItem);

            // Initialise membervariables
            _BorderSize = new Size(DesignState.Instance.Default.Picture.DesignerFrameSize, DesignState.Instance.Default.Picture.DesignerFrameSize);

            // The menu starts disabled; the EnableContextMenu setter and enableContextItems are
            // what switch it on.
            contextMenuStripItems.Enabled = false;

            // Initializes Selection State
            InitialAssemblyState(null);
            // Hooks the frame paint and the state's OutPictureSymbol notification so
            // out-of-picture edge marks are drawn around the picture box.
            InitOutOfPictureHandling();
        }

        private void InitOutOfPictureHandling()
        {
            // The colour set here is the base value; ResetFrameColor cannot pop past it because
            // the colour stack starts empty.
            panelFrame.BackColor = DesignState.Instance.Default.Picture.AssemblyFrameBackColor;
            panelFrame.Paint += new PaintEventHandler(panelFrame_Paint);
            _State.OutPictureSymbol += new PictureAssemblyStateData.ChangedStateData(State_OutPictureSymbol);
        }

        /// <summary>
        /// Stores the toolbar handler, tags the menu entries with command names, resets the layout
        /// to scaling 1 (100 %), creates a new scroll timer and switches to the Selection state;
        /// each call replaces the previous timer and state object.
        /// </summary>
        internal void InitialAssemblyState(ToolbarHandler Handler)
        {
            _ToolbarHandler = Handler;
            setTagDataForToolbar();
            LayoutPicture(1f);
            InitializeAutoScroll();
            _StateHandler = PictureAssemblyState.State(PictureAssemblyState.AssemblyStates.Selection, this);
        }
        #endregion    // constructor

        #region Properties

        /// <summary>
        /// Statedata for picture element handling
        /// </summary>
        public PictureAssemblyStateData State
        {
            get { return _State; }
        }

        internal PictureAssemblyState StateHandler
        {
            get { return _StateHandler; }
            set { _StateHandler = value; }
        }

        /// <summary>
        /// Current picture to display
        /// </summary>
        [Browsable(false)]
        public Picture Picture
        {
            get
            {
                return _State.Picture;
            }
            // A null value is ignored and the previous picture stays; otherwise the box colour
            // follows the new picture before the state takes it.
            set
            {
                if (value != null)
                {
                    pictureBox.BackColor = value.BackColor;
                    _State.Picture = value;
                }

            }
        }

        /// <summary>
        /// used to display template picture as a background in instances
        /// </summary>
        [Browsable(false)]
        public Picture TemplatePicture
        {
            get { return _State.TemplatePicture; }
            set { _State.TemplatePicture = value; }
        }

        /// <summary>
        /// Control that frames the Panel
        /// </summary>
        public Panel PictureBox { get { return pictureBox; } }

        internal Panel PanelFrame { get { return panelFrame; } }

        internal void SetFrameColor(Color Value)
        {
            // Saves the current colour before changing it so ResetFrameColor can return to it.
            _PushedColors.Push(panelFrame.BackColor);
            panelFrame.BackColor = Value;
        }

        internal void ResetFrameColor()
        {
            // With no saved colour, for example after more resets than sets, the frame colour is
            // left unchanged.
            if (_PushedColors.Count > 0)
                panelFrame.BackColor = _PushedColors.Pop();
        }

        /// <summary>
        /// Has the context menu been handled
        /// </summary>
        public bool ContextMenuHandling
        {
            get { return _ContextMenuHandling; }
            set { _ContextMenuHandling = value; }
        }
        #endregion    // Properties

        /// <summary>
        /// Treats a key as an input key when it contains every bit of one entry of
        /// PictureAssemblyStateData.Allowed, so such keys, with any added modifiers, reach
        /// OnKeyDown instead of being used for dialog navigation; other keys fall back to the base
        /// rules.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            for (int i = 0; i < PictureAssemblyStateData.Allowed.Length; i++)
            {
                if ((keyData & PictureAssemblyStateData.Allowed[i]) == PictureAssemblyStateData.Allowed[i])
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        #region Event Handling     // Methods required for controlling event handling

        /// <summary>
        /// Key down is passed to Picturestate class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape only clears the selection; it is not recorded in the key state and NewKey is
            // not raised for it.
            if (e.KeyCode == Keys.Escape)
            {
                _StateHandler.ClearSelectedItems();
            }
            else
            {
                // The key is recorded in the state before PictureKeyDown acts on it, and NewKey is
                // raised afterwards with the updated key text.
                _State.DownKey(e.KeyData);
                PictureKeyDown(this, e);
                NotifyNewKeyState();
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Key up is passed to Picturestate class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Releasing an arrow key ends keyboard movement, which lets TransformCursorPosition
            // write mouse positions into the state again.
            _State.UpKey(e.KeyData);
            if (MovementKey(e.KeyCode))
                _State.KeyboardMove = false;

            NotifyNewKeyState();
            base.OnKeyUp(e);
        }
        /// <summary>
        /// Lost focus needs proper keystate modification
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            // A key-up with Keys.None goes to the state and keyboard movement is ended, so neither
            // key nor keyboard-move state from before focus left carries over; NewKey then reports
            // the result.
            _State.UpKey(Keys.None);
            _State.KeyboardMove = false;
            NotifyNewKeyState();
            base.OnLeave(e);
        }

        /// <summary>
        /// Moves the Assembly cursor in small grid size distances
        /// </summary>
        /// <param name="Key"></param>
        private void MoveAssemblyCursor(KeyEventArgs Key)
        {
            // Step per key press: with SnapToGrid and a 10x10 grid a plain arrow moves 10,
            // Ctrl+arrow moves 10 * 10 = 100, Shift+arrow moves 1 (TinyMovement). Without snapping
            // the grid is 1x1, so plain moves 1 and Ctrl moves 10. Ctrl wins when Shift is also
            // held.
            Size diff = new Size(0, 0);
            Size Grid = new Size(TinyMovement, TinyMovement);
            if (DesignState.Instance.Default.Grid.SnapToGrid)
                Grid = DesignState.Instance.Default.Grid.GridSize;
            switch (Key.KeyCode)
            {
                case Keys.Left:
                    diff.Width = -TinyMovement;
                    break;
                case Keys.Right:
                    diff.Width = TinyMovement;
                    break;
                case Keys.Up:
                    diff.Height = -TinyMovement;
                    break;
                case Keys.Down:
                    diff.Height = TinyMovement;
                    break;
                default:
                    return;
            }
            // The check uses the position before the step, so a step may end outside the picture;
            // further steps are refused only when the cursor is outside and the selection border
            // no longer touches the picture.
            if (MoveInPicture())
            {
                if (Key.Control)
                {
                    diff.Height *= Grid.Height * CtrlFactor;
                    diff.Width *= Grid.Width * CtrlFactor;
                }
                else if (!Key.Shift)
                {
                    diff.Height *= Grid.Height;
                    diff.Width *= Grid.Width;
                }
                Point Location = _State.CursorPosition;
                Location += diff;
                // The state handler is told after the position is stored, so it reacts to the
                // moved cursor.
                _State.SetAnyCursorPosition(Location, false);
                _StateHandler.HandleKeyCursor();
            }
        }
        /// <summary>
        /// Checks if movement only occures within picture and border
        /// </summary>
        /// <returns></returns>
        private bool MoveInPicture()
        {
            // True when the cursor lies inside the picture's origin rectangle or when the
            // selection border still intersects it, so a selection overlapping the picture can
            // keep moving while the cursor is outside.
            Rectangle PictureRect = _State.OriginRectangle;
            if (PictureRect.Contains(_State.CursorPosition))
                return true;
            if (PictureRect.IntersectsWith(_State.SelectionBorderRect()))
                return true;
            return false;
        }
        /// <summary>
        /// Checks keydown is key used for cursor keyboaed move
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        private bool MovementKey(Keys Code)
        {
            switch (Code)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if keydown is a key
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        private bool EditKey(Keys Code)
        {
            if (Code == Keys.F2)
                return true;
            return false;
        }
        /// <summary>
        /// Determine movement direction with keycode and then move
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PictureKeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys switch into keyboard-move mode before moving, which stops mouse-move
            // events from overwriting the state cursor; F2 starts text editing through the state
            // handler; any other key does nothing here.
            if (MovementKey(e.KeyCode))
            {
                _State.KeyboardMove = true;
                MoveAssemblyCursor(e);
                return;
            }
            if (EditKey(e.KeyCode))
            {
                _StateHandler.HandleTextEdit();
                return;
            }
        }
        /// <summary>
        /// Zoom value changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Zoom_ValueChanged(object sender, EventArgs e)
        {
            // A NumericUpDown sender holds a percentage that becomes the divisor used by
            // LayoutPicture: 200 gives 100 / 200 = 0.5, the picture drawn twice as large, and 50
            // gives 2. Any other sender relayouts at the state's current SX.
            NumericUpDown Zoom = sender as NumericUpDown;
            float Value = (Zoom == null) ? _State.SX : 100f / (float)Zoom.Value;
            LayoutPicture(Value);
        }
        /// <summary>
        /// Determines the correct offset for auto scroll offset
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="sxUpdate"></param>
        /// <returns></returns>
        private int ScrollOffset(int Value, float sxUpdate, int Border)
        {
            // Rescales a scroll position while leaving the first Border pixels unscaled. With
            // Border 10, Value 110 and sxUpdate 2: (110 - 10) * 2 + 10 + 0.5 = 210.5, truncated to
            // 210. Values below Border pass through unchanged.
            int ScrollOffset = 0;
            if (Value < Border)
                ScrollOffset = Value;
            else
                ScrollOffset = (int)(((float)(Value - Border) * sxUpdate) + Border + 0.5);
            return ScrollOffset;
        }

        /// <summary>
        /// Layout of window picture panel and frame, recalculate rectangles
        /// </summary>
        /// <param name="scaling"></param>
        public void LayoutPicture(float scaling)
        {
            // Ratio of the state's SX before this call to the new scaling, used to rescale the
            // scroll bars: going from 1 to 0.5 gives 2, so offsets double along with the picture.
            float OldScale = _State.SX / scaling;
            _State.Scaling(scaling, scaling);

            // Calculation of sizes
            SizeF sizeFrame = ScaleSize(scaling, _State.OriginSize);
            // Frame size is the picture size divided by the scaling plus the border; an 800x600
            // picture at scaling 0.5 with a 20 pixel border gives 1620x1220.
            sizeFrame += _BorderSize;
            SizeF sizePictureBox = ScaleSize(scaling, _State.OriginSize);
            SizeF sizeMax = this.ClientRectangle.Size;

            int ScrollX = 0; int ScrollY = 0;

            // A frame smaller than the client area is stretched to fill it and keeps scroll 0 on
            // that axis; only a larger frame rescales the current scroll value.
            if (sizeFrame.Width <= sizeMax.Width)
                sizeFrame.Width = sizeMax.Width;
            else
            {
                ScrollX = ScrollOffset(HorizontalScroll.Value, OldScale, _BorderSize.Width / 2);
                HorizontalScroll.SmallChange = 1;
            }
            if (sizeFrame.Height <= sizeMax.Height)
                sizeFrame.Height = sizeMax.Height;
            else
            {
                ScrollY = ScrollOffset(VerticalScroll.Value, OldScale, _BorderSize.Height / 2);
                VerticalScroll.SmallChange = 1;
            }

            // Half the spare frame space on each axis centres the box: a 1000 pixel wide frame
            // around an 800 pixel box puts the box at x = 100.
            SizeF locationDiff = sizeFrame - sizePictureBox;
            locationDiff.Height /= 2;
            locationDiff.Width /= 2;

            this.SuspendLayout();
            panelFrame.Location = this.AutoScrollPosition;
            panelFrame.Size = sizeFrame.ToSize();
            // In fullscreen mode a box whose right or bottom edge currently lies past the
            // control's bounds is pinned to the top-left corner instead of centred.
            pictureBox.Location = ShouldRepositionPicInFullscreenMode() ? new Point(0, 0) : new Point(locationDiff.ToSize());
            pictureBox.ClientSize = sizePictureBox.ToSize();

            // Update Scroll Bar position
            if (this.HorizontalScroll.Visible)
                HorizontalScroll.Value = Math.Min(ScrollX, HorizontalScroll.Maximum);
            if (this.VerticalScroll.Visible)
                VerticalScroll.Value = Math.Min(ScrollY, VerticalScroll.Maximum);
            // The frame is repainted only while out-of-picture marks exist, so the marks follow
            // the box to its new place.
            if(_State.OutSymbolState != 0)
            {
                panelFrame.Invalidate();
            }
            pictureBox.Invalidate();
            this.ResumeLayout();
        }
        /// <summary>
        /// Size as scaled by Scaling
        /// </summary>
        /// <param name="scaling"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        private static SizeF ScaleSize(float scaling, SizeF Size)
        {
            // Divides both dimensions by the scaling: 800x600 at 0.5 becomes 1600x1200, at 2
            // becomes 400x300. SizeF is a value type, so the caller's size is not changed.
            Size.Width = Size.Width / scaling;
            Size.Height = Size.Height / scaling;
            return Size;
        }
        /// <summary>
        /// //// Size Changed Event, resizes the picture drawingbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelDrawing_SizeChanged(object sender, EventArgs e)
        {
            // Relayouts at the current scale whenever the control is resized, so the frame fills
            // or scrolls within the new client area.
            if (_State != null)
                LayoutPicture(_State.SX);
        }
        /// <summary>
        /// Calculates scaling factor to fit image by 100% into Panel
        /// </summary>
        public int GetFitToPageScaling()
        {
            // Returns a truncated zoom percentage that fits the picture. If the frame is wider
            // than the client, the axis factor is client width / frame width * SXReverse, e.g. 500
            // / 1000 * 1 = 0.5; if the frame has more spare room than the border, it is client
            // width / (box width + border) * SXReverse; otherwise 1.0.
            float scalex = 1.0f;
            float scaley = 1.0f;

            if (this.ClientSize.Width < this.panelFrame.Size.Width)
                scalex = (float)this.ClientSize.Width / (float)this.panelFrame.Width * _State.SXReverse;
            else // if the window is bigger than the picture
                if (this.panelFrame.ClientSize.Width - this.pictureBox.ClientSize.Width >
                        _BorderSize.Width)
                scalex = (float)this.ClientSize.Width / (float)(this.pictureBox.ClientSize.Width + _BorderSize.Width) * _State.SXReverse;
            if (this.ClientSize.Height < this.panelFrame.Height)
                scaley = (float)this.ClientSize.Height / (float)this.panelFrame.Height * _State.SYReverse;
            else
                if (this.panelFrame.ClientSize.Height - this.pictureBox.ClientSize.Height >
                _BorderSize.Height)
                scaley = (float)this.ClientSize.Height / (float)(this.pictureBox.ClientSize.Height + _BorderSize.Height) * _State.SYReverse;
            // The smaller axis factor wins so the whole picture fits; factors 0.5 and 0.8 give 50.
            float f = Math.Min(scalex, scaley);
            return (int)(f * 100);
        }

        /// <summary>
        /// LostFocus only stops the created Scroll timer
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus stops the auto-scroll timer, so scrolling does not continue after focus
            // moves elsewhere.
            if (_ScrollTimer != null)
                _ScrollTimer.Stop();
            base.OnLostFocus(e);
        }
        /// <summary>
        /// Starts auto scroll action
        /// </summary>
        private void InitializeAutoScroll()
        {
            // Each call creates a new timer; it is started by pictureBox_MouseDown, not here.
            _ScrollTimer = new Timer();
            _ScrollTimer.Interval = 200;
            _ScrollTimer.Tick += new EventHandler(_ScrollTimer_Tick);
        }
        /// <summary>
        /// Default scroll action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _ScrollTimer_Tick(object sender, EventArgs e)
        {
            ScrollPictureBox();
        }
        /// <summary>
        /// Calculate Scroll movements
        /// </summary>
        /// <returns></returns>
        private Size CalculateMovement()
        {
            // No scrolling while the mouse is inside the client area; outside it, the distance
            // from the client centre is turned into grid-sized steps per axis by ScrollFactor.
            Point MousePoint = this.PointToClient(Cursor.Position);
            if (this.ClientRectangle.Contains(MousePoint))
                return new Size(0, 0);
            Size popUpSize = new Size(this.ClientRectangle.Width / 2, this.ClientRectangle.Height / 2);
            Point diffPoint = MousePoint - popUpSize;
            int scrollX = ScrollFactor(popUpSize.Width, diffPoint.X, DesignState.Instance.Default.Grid.GridSize.Width);
            int scrollY = ScrollFactor(popUpSize.Height, diffPoint.Y, DesignState.Instance.Default.Grid.GridSize.Height);
            Size diff = new Size(scrollX, scrollY);
            return diff;
        }
        private static int ScrollFactor(int CenterSize, int diffSize, int GridSize)
        {
            // Steps only once the pointer is more than InflateSize past the edge. CenterSize 200,
            // diffSize 250, GridSize 10: overlap 50, lookup 5, movement 50. diffSize -230: overlap
            // 30, movement -30. diffSize 205: overlap 5, no movement. Overlap 15 gives one step
            // after integer division.
            int overlap = Math.Abs(diffSize) - CenterSize, lookup;
            lookup = (overlap > InflateSize) ? overlap / GridSize : 0;
            lookup *= (diffSize > 0) ? 1 : -1;
            int movement = GridSize * lookup;
            return movement;
        }
        /// <summary>
        /// Scroll picture box as necessary at auto scroll
        /// </summary>
        private void ScrollPictureBox()
        {
            // Applies the step to each visible scroll bar, clamped by NewAutoScrollValue; a hidden
            // bar is left alone.
            Size diff = CalculateMovement();
            this.SuspendLayout();
            if (this.HorizontalScroll.Visible)
            {
                HorizontalScroll.Value = NewAutoScrollValue(diff.Width, HorizontalScroll);
            }
            if (this.VerticalScroll.Visible)
            {
                VerticalScroll.Value = NewAutoScrollValue(diff.Height, VerticalScroll);
            }
            this.ResumeLayout();
        }
        private int NewAutoScrollValue(int Size, ScrollProperties Scroll)
        {
            // Clamps into [Minimum, Maximum], since assigning an out-of-range value to
            // ScrollProperties.Value throws ArgumentOutOfRangeException.
            int NewValue = Scroll.Value + Size;
            if (NewValue < Scroll.Minimum)
                NewValue = Scroll.Minimum;
            else
                if (NewValue > Scroll.Maximum)
                NewValue = Scroll.Maximum;
            return NewValue;
        }

        /// <summary>
        /// Change AutoScroll Position to Rectangle
        /// </summary>
        /// <param name="Rect"></param>
        internal void ScrollToRectangle(Rectangle Rect)
        {
            // Calulate actual coordinates
            Point[] p = { Rect.Location, new Point(Rect.Right, Rect.Bottom) };
            // Corners are mapped with ScaleReverse, the transform the paint code applies to
            // picture coordinates, giving positions in picture-box pixels.
            _State.ScaleReverse.TransformPoints(p);

            // Calculate leftupper point of current visible rectangle
            Point RectLocation = this.DisplayRectangle.Location;
            // DisplayRectangle.Location carries the auto-scroll offset; adding the box location
            // gives the visible top-left corner relative to the picture box.
            RectLocation.X += pictureBox.Location.X;
            RectLocation.Y += pictureBox.Location.Y;

            // Calculate client rectangle in current window
            Rectangle ClientRect = this.ClientRectangle;
            // The client rectangle is widened by the distance to that corner, moved onto it, then
            // shrunk by both scroll-bar sizes and by the target's own size, so it describes where
            // the target's top-left corner can lie while the target stays visible.
            ClientRect = this.RectangleToScreen(ClientRect);
            ClientRect = this.RectangleToClient(ClientRect);
            ClientRect.Width += ClientRect.X - RectLocation.X;
            ClientRect.Height += ClientRect.Y - RectLocation.Y;
            ClientRect.Location = RectLocation;

            // Reduce Client rect by scrollbar width
            ClientRect.Width = ClientRect.Width - SystemInformation.VerticalScrollBarWidth;
            ClientRect.Height = ClientRect.Height - SystemInformation.HorizontalScrollBarHeight;

            // Reduce for Mark size
            ClientRect.Width -= (p[1].X - p[0].X);
            ClientRect.Height -= (p[1].Y - p[0].Y);

            // Change AutoPosition so the lupper point of Rectangle is displayed
            this.SuspendLayout();
            if (this.HorizontalScroll.Visible)
            {
                // Scrolls horizontally only when the target's left edge falls outside that range;
                // the new value is the target's x position clamped to the scroll bar range.
                if (ClientRect.X + p[0].X < 0 || ClientRect.Right < p[0].X)
                {

                    int ScrollX = Math.Max(HorizontalScroll.Minimum, Math.Min(p[0].X, HorizontalScroll.Maximum));
                    HorizontalScroll.Value = ScrollX;
                }
            }

            if (this.VerticalScroll.Visible)
            {
                // Same rule vertically, using the target's top edge.
                if (ClientRect.Y + p[0].Y < 0 || ClientRect.Bottom < p[0].Y)
                {
                    int ScrollY = Math.Max(VerticalScroll.Minimum, Math.Min(p[0].Y, VerticalScroll.Maximum));
                    VerticalScroll.Value = ScrollY;
                }
            }
            // Forces a layout pass so the new scroll values move the frame before layout resumes.
            this.PerformLayout();
            this.ResumeLayout();
        }

        #endregion  // AutoScroll

        #region Grid

        public void SetGridOrigin()
        {
            // Replaces the current state handler, so subsequent key and mouse handling goes to the
            // grid-origin state.
            _StateHandler = PictureAssemblyState.State(PictureAssemblyState.AssemblyStates.SetGridOrigin, this);
        }

        #endregion // Grid

        /// <summary>
        /// Determines the depth of a grid element when looked at hight zoom (factor smaller 1)
        /// </summary>
        /// <param name="Scaling"></param>
        /// <param name="OrgLen"></param>
        /// <returns></returns>
        private int ScaledGrid(float Scaling, float OrgLen)
        {
            // Below 1 the grid is coarsened by an even factor: 0.3 gives (int)3.33 + 1 = 4,
            // already even; 0.5 gives 3, raised to 4; 0.25 gives 5, raised to 6. A length of 10
            // then becomes 40, 40 or 60. At 1 or above the length is only truncated.
            if (Scaling < 1)
            {
                int factor = (int)(1 / Scaling) + 1;
                factor = factor + (factor % 2);
                return (int)(OrgLen * factor);
            }
            return (int)OrgLen;
        }

        /// <summary>
        /// Paints Grid into Picturebox
        /// </summary>
        /// <param name="pea"></param>
        private void PaintGrid(PaintEventArgs pea)
        {
            if (!DesignState.Instance.Default.Grid.GridDisplay)
                return;
            // Grid lines are drawn in picture coordinates under ScaleReverse, with spacing from
            // ScaledGrid, which widens it when SXReverse is below 1.
            pea.Graphics.Transform = _State.ScaleReverse;
            int ScaledSizeX = ScaledGrid(_State.SXReverse, DesignState.Instance.Default.Grid.GridSize.Width);
            int ScaledSizeY = ScaledGrid(_State.SYReverse, DesignState.Instance.Default.Grid.GridSize.Height);
            int stepsX = DesignState.Instance.Default.Grid.GridOrigin.X;
            int stepsY = DesignState.Instance.Default.Grid.GridOrigin.Y;
            // The first line is the grid origin reduced modulo the spacing: origin 25 with spacing
            // 10 gives 5. Integer division truncates toward zero, so origin -25 gives -5 and the
            // first line starts left of the picture.
            int x0 = stepsX - ((stepsX / ScaledSizeX) * ScaledSizeX);
            int y0 = stepsY - ((stepsY / ScaledSizeY) * ScaledSizeY);
            Rectangle ClipRect = PictureClipRectangle(pea.ClipRectangle);

            // The pen width is multiplied by SX because it is applied under the ScaleReverse
            // transform.
            float penWidth = _State.SX * DesignState.Instance.Default.Grid.GridPen.Width;

            if (DesignState.Instance.Default.Grid.PenStyle != DashStyle.Custom)
            {
                // GridPen builds a new Pen on each read, so the Width is changed on this copy
                // only.
                Pen MyPen = DesignState.Instance.Default.Grid.GridPen;
                MyPen.Width = penWidth;
                // Non-custom styles draw full vertical then horizontal lines across the picture
                // size; these loops do not test the clip rectangle.
                for (int stepX = x0; stepX < _State.OriginSize.Width; stepX += ScaledSizeX)
                    pea.Graphics.DrawLine(MyPen, stepX, 0, stepX, _State.OriginSize.Height);
                for (int stepX = y0; stepX < _State.OriginSize.Height; stepX += ScaledSizeY)
                    pea.Graphics.DrawLine(MyPen, 0, stepX, _State.OriginSize.Width, stepX);
            }
            else
            {
                // The custom style draws a short horizontal stroke at each grid point inside the
                // inflated clip rectangle instead of full lines; the pen keeps the width computed
                // above while the stroke length becomes SX.
                Pen MyPen = new Pen(DesignState.Instance.Default.Grid.PenColor, penWidth);
                penWidth = _State.SX;
                for (int stepX = x0; stepX < _State.OriginSize.Width; stepX += ScaledSizeX)
                {
                    float x = stepX;
                    float x1 = x - penWidth;
                    for (int stepY = y0; stepY < _State.OriginSize.Height; stepY += ScaledSizeY)
                    {
                        if (ClipRect.Contains(stepX, stepY))
                        {
                            pea.Graphics.DrawLine(MyPen, x, stepY, x1, stepY);
                        }
                    }
                }
            }
        }

        #region Picture Painting

        /// <summary>
        /// Control Paint change picture size if necessary.
        /// The picture and perhaps the grid (but not the selection to minimize calculation time) are printed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn without a picture or when the picture has been disposed.
            if (_State.Picture != null && !_State.Picture.IsDisposed)
            {
                if (log.IsDebugEnabled)
                    log.Debug("PictureAssemblyPanel -> pictureBox_Paint()");

                // The call order sets stacking: background image first, then template and picture,
                // then the grid on top.
                PaintBackgroundImage(e);
                PaintPicture(e);
                PaintGrid(e);
            }
        }

        /// <summary>
        /// Determine clip rectangle for painting given by Grid Size and inflate Size.
        /// </summary>
        protected Rectangle PictureClipRectangle(Rectangle ClipRectangle)
        {
            // The clip is widened by InflateSize per side, so a 100x100 region at 0,0 becomes
            // -10,-10 with size 120x120, then mapped with Scale into picture coordinates, so
            // content near the region's edges is included.
            ClipRectangle.Inflate(InflateSize, InflateSize);
            Point[] p = { new Point((int)(ClipRectangle.Left),
                (int)(ClipRectangle.Top)),  new Point((int)(ClipRectangle.Right),
                (int)(ClipRectangle.Bottom))};
            _State.Scale.TransformPoints(p);
            Size s = new Size(p[1].X - p[0].X, p[1].Y - p[0].Y);
            Rectangle rect = new Rectangle(p[0], s);
            return rect;
        }

        /// <summary>
        /// Print the whole picture. Called by printer component.
        /// </summary>
        public void PrintAll(PaintEventArgs pea)
        {
            // Printing draws border and fill first, then the background image, which sets
            // ScaleReverse on the Graphics when an image exists, then every layer of template and
            // picture using the print clip rectangle as given.
            if (_State.Picture != null)
            {
                if (log.IsDebugEnabled)
                    log.Debug("PictureAssemblyPanel -> PrintAll()");
                PaintBackground(pea);
                PaintBackgroundImage(pea);
                PrintPicture(pea);
            }
        }

        /// <summary>
        /// Print all picture art layers
        /// </summary>
        /// <param name="pea"></param>
        private void PrintPicture(PaintEventArgs pea)
        {
            // Layers are drawn one at a time in the order AllLayerIDs returns them, so later
            // layers cover earlier ones.
            var layerIds = Layer.Instance.AllLayerIDs();
            foreach (int layerID in layerIds)
            {
                DoPrintPicture(pea, layerID);
            }
        }

        /// <summary>
        /// Print the whole current picture.
        /// </summary>
        private void DoPrintPicture(PaintEventArgs pea, int LayerToDraw)
        {
            // Within each layer the template goes first, so the picture's own items on that layer
            // appear above it.
            if (_State.TemplatePicture != null)
            {
                DynEngine.Instance.DrawPicture(pea.Graphics, _State.TemplatePicture,
                        pea.ClipRectangle, LayerToDraw);
            }
            DynEngine.Instance.DrawPicture(pea.Graphics, _State.Picture,
                pea.ClipRectangle, LayerToDraw);
        }
        /// <summary>
        /// Paint whole picture into canvas.
        /// </summary>
        protected virtual void PaintPicture(PaintEventArgs pea)
        {
            // picture painting know nothing about drawing hence transform in local pea needed
            pea.Graphics.Transform = _State.ScaleReverse;
            // Repaint region in picture coordinates; every draw call below is limited to it.
            Rectangle rect = PictureClipRectangle(pea.ClipRectangle);

            // Painting of picture in Drawing Mode
            if (_State.DrawMode)
            {
                if (_State.PaintPictureOption != PictureInDrawMode.Clear)   // Clear color will be painted by background
                    PaintDrawModeBackground(pea, rect, Layer.Instance.StaticLayerIndex);
                // In draw mode the background comes from the static layer only, and the picture
                // itself is drawn in one call with all layers.
                DynEngine.Instance.DrawPicture(pea.Graphics, _State.Picture, rect, Layer.Instance.AllLayers);
            }
            else        // Normal mode painting      
            {
                // Normal mode interleaves per layer, template then picture, so a template item on
                // a higher layer covers picture items on lower layers.
                List<int> layerIDs = Layer.Instance.AllLayerIDs();
                foreach (int layerID in layerIDs)
                    DoPaintPicture(pea, rect, layerID);
            }
        }

        private void DoPaintPicture(PaintEventArgs pea, Rectangle clip, int LayerToDraw)
        {
            if (_State.TemplatePicture != null)
            {
                // The template is drawn fully opaque in animation mode or when the class-object
                // transparency setting is off; otherwise at half alpha.
                PictureInDrawMode Option = _State.AnimationMode
                    || !DesignState.Instance.Default.Drawing.TranspencyOnClassObjectsInInstance ?
                    PictureInDrawMode.DisplayAll : PictureInDrawMode.Semitransparent;
                PaintAsBackground(pea, clip, _State.TemplatePicture, Option,
                    _State.PaintPictureOffset, LayerToDraw);
            }

            DynEngine.Instance.DrawPicture(pea.Graphics, _State.Picture, clip, LayerToDraw);
        }

        /// <summary>
        /// Paint Background in Drawmode
        /// </summary>
        /// <param name="pea"></param>
        /// <param name="clipRectangle"></param>
        private void PaintDrawModeBackground(PaintEventArgs pea, Rectangle clip, int LayerToDraw)
        {
            // semitransparent or all picture painting only
            if (_State.TemplatePicture != null)
                PaintAsBackground(pea, clip, _State.TemplatePicture, _State.PaintPictureOption,
                    _State.PaintPictureOffset, LayerToDraw);

            // support for animation editing
            PaintAsBackground(pea, clip, _State.BasePicture, _State.PaintPictureOption,
                _State.PaintPictureOffset, LayerToDraw);
        }

        /// <summary>
        /// Paint as template
        /// </summary>
        /// <param name="pea"></param>
        /// <param name="clip"></param>
        /// <param name="pictToDraw"></param>
        private void PaintAsBackground(PaintEventArgs pea, Rectangle clip, Picture pictToDraw, PictureInDrawMode paintPictureOption, Point paintPictureOffset, int LayerToDraw = -1)
        {
            // Semitransparent mode renders into an off-screen bitmap the size of the current
            // picture, then blends it onto the canvas at half alpha; other options draw straight
            // onto the canvas. LayerToDraw is -1 when the caller passes none.
            Bitmap bitmap = null;
            if (paintPictureOption == PictureInDrawMode.Semitransparent)
            {
                bitmap = new Bitmap(_State.Picture.Size.Width, _State.Picture.Size.Height);
                Graphics GR = Graphics.FromImage(bitmap);
                Rectangle Rect = clip;
                // The clip is shifted back by the paint offset, and the offset itself is handed to
                // DrawPicture.
                Rect.Offset(-paintPictureOffset.X, -paintPictureOffset.Y);
                DynEngine.Instance.DrawPicture(GR, pictToDraw, Rect, paintPictureOffset, LayerToDraw);

                // Identity colour matrix except the alpha scale of 0.5, halving the opacity of
                // every bitmap pixel.
                ColorMatrix colormtx = new ColorMatrix(new float[][]
                    {
                        new float[] {1, 0, 0, 0, 0},
		                        new float[] {0, 1, 0, 0, 0},
		                        new float[] {0, 0, 1, 0, 0},
		                        new float[] {0, 0, 0, .5F, 0}, // half alpha
		                        new float[] {0, 0, 0, 0, 1}
		                    });

                ImageAttributes imgattr = new ImageAttributes();
                imgattr.SetColorMatrix(colormtx, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                // The bitmap is drawn at 0,0 under the current Graphics transform, covering the
                // whole picture area.
                pea.Graphics.DrawImage(
                    bitmap,
                    new Rectangle(0, 0, bitmap.Width, bitmap.Height),  // Destination rectangle
                    0, 0, bitmap.Width, bitmap.Height,               // source rectangle
                    GraphicsUnit.Pixel,
                    imgattr);

                // A Graphics and a bitmap are created on each semitransparent paint, so both are
                // released here.
                GR.Dispose(); GR = null;
                bitmap.Dispose(); bitmap = null;
            }
            else		// all picture painting only
            {
                Rectangle Rect = clip;
                Rect.Offset(-paintPictureOffset.X, -paintPictureOffset.Y);
                DynEngine.Instance.DrawPicture(pea.Graphics, pictToDraw, Rect, paintPictureOffset, LayerToDraw);
            }
        }
        /// <summary>
        /// Paint background picture.
        /// </summary>
        private void PaintBackgroundImage(PaintEventArgs pea)
        {
            // Draws only when a back image is set, switching to the zoom transform first.
            if (!_State.Picture.BackImage.IsEmpty)
            {
                pea.Graphics.Transform = _State.ScaleReverse;
                Image Img = _State.Picture.BackImage.Picture;
                Size origSize = Img.Size;
                Size pictSize = _State.Picture.Size;
                // Centres the image on the picture: an 800x600 picture with a 400x300 image gives
                // offsets 200,150; a larger image gets negative offsets and spills over evenly on
                // both sides.
                int xOffset = (pictSize.Width - origSize.Width) / 2;
                int yOffset = (pictSize.Height - origSize.Height) / 2;
                pea.Graphics.DrawImage(Img, xOffset, yOffset, origSize.Width, origSize.Height);
            }
        }

        /// <summary>
        /// Paint the picture border.
        /// </summary>
        private void PaintBackground(PaintEventArgs pea)
        {
            // Border outline then background fill over the picture size; only PrintAll calls this.
            Pen pen = new Pen(Brushes.Black, 2f);
            SolidBrush brush = new SolidBrush(_State.Picture.BackColor);

            pea.Graphics.DrawRectangle(pen, 0, 0, _State.Picture.Size.Width,
                _State.Picture.Size.Height);
            pea.Graphics.FillRectangle(brush, 0, 0, _State.Picture.Size.Width,
                _State.Picture.Size.Height);
        }

        /// <summary>
        /// Change the picture background color in the picturebox and invalidate box
        /// </summary>
        public void PictureBackColor(Color BackColor)
        {
            pictureBox.BackColor = BackColor;
        }

        public void PictureBackImage()
        {
            pictureBox.Invalidate();    // new image will be displayed by event paint
        }


        /// <summary>
        /// RelevantParts of border rect will be painted in red color.
        /// Description of conditions see PictureAssemblyStateData.CheckRectangleSituation(Rectangle Space)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pea"></param>
        private void panelFrame_Paint(object sender, PaintEventArgs pea)
        {
            // Draws a 6 pixel line in OutPictureSymbolColor along each picture-box edge whose flag
            // is set in OutSymbolState; OutRect.Empty draws nothing.
            OutRect OutSymbolState = _State.OutSymbolState;
            if (OutSymbolState == OutRect.Empty)
                return;

            Graphics graphics = pea.Graphics;
            // pictureBox.Bounds is in frame coordinates, the space this handler paints in.
            Rectangle rect = pictureBox.Bounds;
            Pen pen = new Pen(DesignState.Instance.Default.Picture.OutPictureSymbolColor, 6f);

            // Check top edge
            if (((int)OutSymbolState & (int)OutRect.Top) != 0)
                graphics.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Top);

            // check bottom edge
            if (((int)OutSymbolState & (int)OutRect.Bottom) != 0)
                graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);

            // check left edge
            if (((int)OutSymbolState & (int)OutRect.Left) != 0)
                graphics.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom);

            // check right edge
            if (((int)OutSymbolState & (int)OutRect.Right) != 0)
                graphics.DrawLine(pen, rect.Right, rect.Top, rect.Right, rect.Bottom);

        }

        private void State_OutPictureSymbol(PictureAssemblyStateData State)
        {
            // Invalidates the frame and also paints the marks at once with a temporary Graphics,
            // so they appear before the queued repaint; the using block releases that Graphics.
            using (Graphics Gfx = panelFrame.CreateGraphics())
            {
                // Do repaint 
                panelFrame.Invalidate(false);
                panelFrame_Paint(panelFrame, new PaintEventArgs(Gfx, panelFrame.ClientRectangle));
            }
        }


        #endregion  // Picture painting

        #region Mouse

        /// <summary>
        /// MouseDown is relevant for autoscrolling and other handling
        /// of Picturebox (control of boxes).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // A left press takes focus, so keys reach this control, and starts auto scroll.
            if (e.Button == MouseButtons.Left)
            {
                this.Focus();
                _ScrollTimer.Start();
            }
        }

        /// <summary>
        /// A left release stops auto scroll; a release of any button clears multi-selection.
        /// </summary>
        protected virtual void pictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                _ScrollTimer.Stop();

            DynEngine.MultiSelection = false;
            
        }

        public Cursor DefaultCursor
        {
            get
            {
                return _DefaultCursor;
            }
            set
            {
                // Only a changed value is applied to the box cursor; the field is updated either
                // way.
                if (_DefaultCursor != value)
                {
                    pictureBox.Cursor = value;
                }
                _DefaultCursor = value;
            }
        }

        /// <summary>
        /// Handles MouseMove for cursor position display
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void pictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Detect multiselection Button pressed
            if (e.Button == MouseButtons.Left)
                DynEngine.MultiSelection = true;
            else
                DynEngine.MultiSelection = false;

            if(_LastMousePos == e.Location)
            {
                return;
            }
            UpdateCursor(e.Location);
            _LastMousePos = e.Location;
            SetCurrentCursorPosition(sender, e);
        }

        protected void UpdateCursor(Point location)
        {
            // Item-dependent cursors apply only in the four selection states; other states keep
            // the cursor they set.
            if(_StateHandler.StateType == PictureAssemblyState.AssemblyStates.Selection 
                || _StateHandler.StateType == PictureAssemblyState.AssemblyStates.DrawSelection
                || _StateHandler.StateType == PictureAssemblyState.AssemblyStates.Selected 
                || _StateHandler.StateType == PictureAssemblyState.AssemblyStates.DrawSelected)
            {
                pictureBox.Cursor = GetCursorForItem(location);
            }
        }

        /// <summary>
        /// Gets proper cursor for moving if the location is in any movement detail
        /// </summary>
        /// <param name="location"></param>
        protected Cursor GetCursorForItem(Point location)
        {
            // The item is looked up at the state's NormalCursorPosition with the state's selection
            // flags. SizeAll is returned for an item that can size while size mode is on, or that
            // can scale while it is off; otherwise the default cursor.
            PictureItem Item = DynEngine.Instance.GetItem(State.Picture, State.NormalCursorPosition, State.SelectionFlags);
            if (Item != null)
            {
                if(_State.SizeScaleModeFlag && Item.CanSize)
                {
                    return Cursors.SizeAll;
                }
                else if(!_State.SizeScaleModeFlag && Item.CanScale)
                {
                    return Cursors.SizeAll;
                }
            }
            return _DefaultCursor;
        }
        /// <summary>
        /// Calculation of the actual cursor position (changes scrolling parameter).
        /// Mouse click is relevant for returning the focus to PAS control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void SetCurrentCursorPosition(object sender, MouseEventArgs e)
        {
            // Converts the box location to picture coordinates, updates the state cursor, and
            // raises CursorMove with a new argument object carrying the converted location.
            Point Location = TransformCursorPosition(e.Location);
            MouseEventArgs eCorr = new MouseEventArgs(e.Button, e.Clicks, Location.X, Location.Y, e.Delta);
            CursorPositionDisplay(sender, eCorr);
        }

        private Point TransformCursorPosition(Point Location)
        {
            Point[] p = { Location };
            // Scale maps box pixels to picture coordinates; during keyboard movement the state
            // cursor is left alone so the mouse cannot override arrow-key positioning, but the
            // converted point is still returned.
            _State.Scale.TransformPoints(p);
            if (!_State.KeyboardMove)
                _State.SetValidCursorPosition(p[0], DesignState.Instance.Default.Grid.SnapToGrid);
            return p[0];
        }

        /// <summary>
        /// Distribution of the moveMouse from the PAS window to the subwindows.
        /// Called by MouseMove of pictureBox
        /// </summary>
        internal void CursorPositionDisplay(object sender, MouseEventArgs args)
        {
            if (CursorMove != null)
                CursorMove(sender, args);
        }

        /// <summary>
        /// Raised on every handled mouse move, with coordinates already converted to picture space.
        /// </summary>
        public event MouseEventHandler CursorMove;
        /// <summary>
        /// Generall click actions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void pictureBox_Click(object sender, EventArgs e)
        {
            this.Focus();
            // Clicks from the frame or the control itself, outside the picture box, clear the
            // selection; clicks on the box only take focus here.
            if (sender != pictureBox)
            {
                _StateHandler.ClearSelectedItems();
            }
        }

        protected virtual void pictureBox_DoubleClick(object sender, EventArgs e)
        {

        }
        #endregion  // Mouse

        /// <summary>
        /// Raised on Ctrl+wheel with a step of Delta / 10; the panel does not change its zoom
        /// itself, a subscriber must.
        /// </summary>
        public event EventHandler<ZoomRequestedEventArgs> ZoomRequested;

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Control)
            {
                // One wheel notch of 120 gives 12, backwards -12, and no scrolling happens.
                // ModifierKeys must equal Keys.Control exactly, so Ctrl combined with other
                // modifiers scrolls normally.
                int zoom = e.Delta / 10;
                if (ZoomRequested != null)
                {
                    ZoomRequested(this, new ZoomRequestedEventArgs(zoom));
                }

                return;
            }

            // otherwise preserve normal functionality
            base.OnMouseWheel(e);
        }
        #region Notification
        public delegate void ExtensionData(Point Location, Size Extension);
        public event ExtensionData ExtensionUpdate;
        /// <summary>
        /// Reports a location and size to ExtensionUpdate subscribers; Point.Empty with Size.Empty
        /// clears the display.
        /// </summary>
        internal void ExtensionUpdateData(Point Location, Size Size)
        {
            if (ExtensionUpdate != null)
                ExtensionUpdate(Location, Size);
        }
        /// <summary>
        /// Event handling for Drop operations.
        /// The item dimensions are displayed within the information dialog
        /// </summary>
        /// <param name="Location"></param>
        /// <param name="Size"></param>
        internal void DropDataMovement(Point Location, Size Size)
        {
            // Point.Empty is treated as no position and clears the extension display.
            if (Location == Point.Empty)
            {
                ExtensionUpdateData(Point.Empty, Size.Empty);
            }
            else
            {
                Point PosInBox = pictureBox.PointToClient(Location);
                // A button-less mouse move is simulated at the drop point so cursor, state
                // position and CursorMove follow the drag; it also clears multi-selection.
                pictureBox_MouseMove(pictureBox, new MouseEventArgs(MouseButtons.None, 0, PosInBox.X, PosInBox.Y, 0));
                ExtensionUpdateData(_State.CursorPosition, Size);
            }
        }

        internal void DropData(Point Location, PictureItem Item, bool LibraryDrop, bool aKeyPressed)
        {
            // Saved first so the value passed as aKeyPressed is readable through AKeyPressed while
            // the drop is processed.
            _AKeyPressed = aKeyPressed;

            // Screen location converted to picture-box client pixels.
            Point PosInBox = pictureBox.PointToClient(Location);
            _ToolbarHandler.ActivateForm();

            if (LibraryDrop)
            {
                // Library drops are guarded by isInLibMode, so a drop arriving while an import
                // runs is ignored; the flag is reset on both the failed-import and the success
                // path.
                if (!isInLibMode)
                {
                    // set isInLibMode flag to prevent re-entrancy
                    isInLibMode = true;

                    // delegate import processing to toolbar handler
                    if (!_ToolbarHandler.ImportLibraryItem(Item, out PictureItem outItem))
                    {
                        isInLibMode = false;
                        return;
                    }

                    makeContainerDrop(PosInBox, outItem);
                    isInLibMode = false;
                    return;
                }
            }
            else
            {
                makeContainerDrop(PosInBox, Item);
            }
        }

        public bool AKeyPressed { get { return _AKeyPressed; } }

        /// <summary>
        /// Passes the location on unchanged, so callers must give picture-box client coordinates;
        /// no library import and no AKeyPressed update happens here.
        /// </summary>
        internal void DropData(Point Location, DesignerModel.PictureItem Item)
        {
            _ToolbarHandler.ActivateForm();
            makeContainerDrop(Location, Item);
        }
        /// <summary>
        /// Correct drop around dynamic element.
        /// </summary>
        /// <param name="PosInBox"></param>
        /// <param name="DropItem"></param>
        private void makeContainerDrop(Point PosInBox, DesignerModel.PictureItem DropItem)
        {
            // Outside draw mode every non-bitmap item gets as collection parent the dynamic
            // graphic of its drop type under the drop point, or null when none is there; the state
            // handler then places it.
            if (!_State.DrawMode)
            {
                if (DropItem.DropType != DynamicGraphic.DynamicType.BitmapItem)
                {
                    DynamicGraphic Parent = GetDropParent(PosInBox, DropItem);
                    // set collection item parent
                    DropItem.CollectionItemParent = Parent;
                }
            }
            _StateHandler.HandleItemDrop(PosInBox, DropItem);
        }

        /// <summary>
        /// ItemExtension arrives in screen coordinates. Outside draw mode the picture must accept
        /// the item at the converted top-left point and, for non-bitmap items, a matching parent
        /// must lie under it. The top-left point must also be inside the box.
        /// </summary>
        internal bool InDropArea(Rectangle ItemExtension, DesignerModel.PictureItem DropItem)
        {
            bool ValidItemDrop = true;
            ItemExtension = pictureBox.RectangleToClient(ItemExtension);
            if (!_State.DrawMode)
            {
                Point[] TargetPoint = { ItemExtension.Location };
                State.Scale.TransformPoints(TargetPoint);
                if (!_State.Picture.ValidPictureItem(DropItem, TargetPoint[0]))
                    return false;
                if (DropItem.DropType != DynamicGraphic.DynamicType.BitmapItem)
                {
                    DynamicGraphic Parent = GetDropParent(ItemExtension.Location, DropItem);
                    ValidItemDrop = (Parent != null);
                }
            }
            return pictureBox.ClientRectangle.Contains(ItemExtension.Location) & ValidItemDrop;
        }
        /// <summary>
        /// Control that the dropped item has a valid Parent within the current picture candidates.
        /// </summary>
        /// <param name="Location"></param>
        /// <param name="DropItem"></param>
        internal DynamicGraphic GetDropParent(Point Location, DesignerModel.PictureItem DropItem)
        {
            // Converts the box point to picture coordinates and returns the item found there with
            // flags 0 only when it is a dynamic graphic whose type equals the item's drop type.
            Point[] p = { Location };
            State.Scale.TransformPoints(p);
            PictureItem Target = DynEngine.Instance.GetItem(_State.Picture, p[0], 0);
            if (Target is DynamicGraphic && (Target as DynamicGraphic).DynType == DropItem.DropType)
                return Target as DynamicGraphic;
            return null;
        }

        /// <summary>
        /// Snaps a screen point to the grid and returns it in screen coordinates. When SX is not 1
        /// the point is rounded again to steps of grid size / SX with snapping, or 1 / SX without.
        /// </summary>
        internal Point GridDropLocation(Point Location)
        {
            Location = pictureBox.PointToClient(Location);
            Location = DesignState.Instance.Default.Grid.GridPointFromPoint(Location);
            if (_State.SX != 1.0f)
            {
                float xDivFactor = 1.0f; float yDivFactor = 1.0f;
                if (DesignState.Instance.Default.Grid.SnapToGrid)
                {
                    xDivFactor = (float)DesignState.Instance.Default.Grid.GridSize.Width / _State.SX;
                    yDivFactor = (float)DesignState.Instance.Default.Grid.GridSize.Height / _State.SY;
                }
                else
                {
                    xDivFactor = 1.0f / (float)_State.SX;
                    yDivFactor = 1.0f / (float)_State.SY;
                }
                // With SX 2 and a 10 pixel grid the step is 5, so x 23 gives (int)(23 / 5 + 0.5) =
                // 5 steps, x 25; without snapping the step is 0.5 and 23 stays 23.
                int x = (int)((float)Location.X / xDivFactor + 0.5);
                int y = (int)((float)Location.Y / yDivFactor + 0.5);
                Location.X = (int)(xDivFactor * (float)x);
                Location.Y = (int)(yDivFactor * (float)y);
            }
            return pictureBox.PointToScreen(Location);
        }
        public delegate void NewSelectionHandler(PictureItem[] SelectedItems);
        public event NewSelectionHandler NewSelection;
        /// <summary>
        /// Value passed as aKeyPressed to the last four-argument DropData call, exposed through
        /// AKeyPressed.
        /// </summary>
        private bool _AKeyPressed = false;

        /// <summary>
        /// Forwards the new selection to NewSelection subscribers; nothing happens without
        /// subscribers.
        /// </summary>
        internal virtual void NotifyNewSelection(PictureItem[] SelectedItems)
        {
            if (NewSelection != null)
                NewSelection(SelectedItems);
        }

        public delegate void NewDesignState(String Info, Image Icon);
        public event NewDesignState NewState;
        internal delegate void NewDesignStatePanel(PictureAssemblyPanel Panel);
        internal event NewDesignStatePanel NewStatePanel;

        /// <summary>
        /// Raises NewState with text and icon, then NewStatePanel with this panel, in that order.
        /// </summary>
        internal virtual void NotifyNewState(String Info, Image Icon)
        {
            if (NewState != null)
                NewState(Info, Icon);
            if (NewStatePanel != null)
                NewStatePanel(this);
        }

        public delegate void EndDrawingState();
        public event EndDrawingState EndDrawing;
        internal void NotifyDrawingEnd()
        {
            if (EndDrawing != null)
                EndDrawing();
        }

        /// <summary>
        /// Lets the toolbar handler auto-group the drawn items; does nothing until a handler is
        /// set.
        /// </summary>
        internal void DirectDrawExit()
        {
            if (_ToolbarHandler != null)
            {
                _ToolbarHandler.AutoGroupItemAs();
            }
        }

        public delegate void NewKeyState(String KeyText);

        public event NewKeyState NewKey;
        /// <summary>
        /// Publishes the state's current key text after every key change.
        /// </summary>
        internal void NotifyNewKeyState()
        {
            if (NewKey != null)
                NewKey(_State.KeyString);
        }

        #endregion // Notification

        #region ContextMenu

        /// <summary>
        /// The menue images need to be loaded separately for control designer
        /// </summary>
        private void SetMenuImages()
        {
            // Cut, copy, delete, paste and the four ordering entries use Res small images;
            // ungroup, promote and create AO use bitmaps from Ressources.
            cutToolStripMenuItem.Image = Res.SmallImg(Res.Images.Cut);
            copyToolStripMenuItem.Image = Res.SmallImg(Res.Images.Copy);
            deleteToolStripMenuItem.Image = Res.SmallImg(Res.Images.Delete);
            pasteToolStripMenuItem.Image = Res.SmallImg(Res.Images.Paste);
            ungroupToolStripMenuItem.Image = Ressources.Bitmaps.picture_drawing_small;
            promoteToolStripMenuItem.Image = Ressources.Bitmaps.Dynamic;
            createAOToolStripMenuItem.Image = Ressources.Bitmaps.Group;
            toTopToolStripMenuItem.Image = Res.SmallImg(Res.Images.ArrangeTop);
            oneUpToolStripMenuItem.Image = Res.SmallImg(Res.Images.ArrangeOneUp);
            toBottomToolStripMenuItem.Image = Res.SmallImg(Res.Images.ArrangeBottom);
            oneDownToolStripMenuItem.Image = Res.SmallImg(Res.Images.ArrangeOneDown);

        }

        /// <summary>
        /// control caller setting of context activation.
        /// </summary>
        public bool EnableContextMenu
        {
            // Setting true only enables the menu; enableContextItems also enables it each time the
            // menu opens.
            set
            {
                contextMenuStripItems.Enabled = value;
            }
            get
            {
                return contextMenuStripItems.Enabled;
            }
        }

        internal bool ContextMenuIsVisible
        {
            get { return contextMenuStripItems.Visible; }
        }

        /// <summary>
        /// Ungroup needs exactly one selected item outside draw mode; a dynamic item qualifies only
        /// as a container that is not itself a collection item.
        /// </summary>
        private bool UngroupEnable()
        {
            bool Enable = State.SelectedItemLength == 1 && !_State.DrawMode;
            if (Enable)
            {
                if (State.SelectedItems[0].IsDynamic)
                {
                    DynamicGraphic DynItem = State.SelectedItems[0] as DynamicGraphic;
                    Enable &= DynItem.DynType == DynamicGraphic.DynamicType.Container &&
                        !DynItem.IsCollectionItem;
                }
            }
            return Enable;
        }

        /// <summary>
        /// True only in draw mode while the state is DrawSelection or DrawSelected;
        /// enableContextItems narrows the group entries further.
        /// </summary>
        private bool GroupEnable()
        {

            // Drawmode is mandatory, no other selection mode should be en/disabled
            return (_State.DrawMode &&
                ((_StateHandler.StateType == PictureAssemblyState.AssemblyStates.DrawSelection) ||
                (_StateHandler.StateType == PictureAssemblyState.AssemblyStates.DrawSelected)));
        }

        /// <summary>
        /// Promote needs the Ungroup conditions, a selection accepted by ElementIsNoAOElement and a
        /// non-dynamic item, so in effect one plain item outside draw mode.
        /// </summary>
        private bool PromoteEnable()
        {
            bool Enable = UngroupEnable() && ElementIsNoAOElement(_State.SelectedItems);
            if (Enable)
            {
                Enable &= !_State.SelectedItems[0].IsDynamic;
            }
            return Enable;
        }

        /// <summary>
        /// Instance entry: off in draw mode; with nothing selected, off for template pictures; with
        /// a selection the first item must be dynamic and, when it is a DynamicGraphic, have a
        /// non-empty TypeID.
        /// </summary>
        private bool InstEnable()
        {
            bool EnableInst = !_State.DrawMode;
            if (_State.SelectedItemLength == 0)
            {
                EnableInst &= !_State.Picture.IsTemplatePicture;
            }
            if (_State.SelectedItemLength > 0)
            {
                DynamicGraphic DynItem = _State.SelectedItems[0] as DynamicGraphic;
                if (DynItem != null)
                {
                    EnableInst &= (_State.SelectedItems[0].IsDynamic) && DynItem.TypeID != Guid.Empty;
                }
                else
                {
                    EnableInst &= (_State.SelectedItems[0].IsDynamic);
                }
            }
            return EnableInst;
        }

        /// <summary>
        /// Type entry: allowed outside draw mode or on template pictures; a single selected item
        /// must be dynamic with a non-empty TypeID when it is a DynamicGraphic; nothing selected
        /// keeps the base value.
        /// </summary>
        private bool TypeEnable()
        {
            bool EnableType = !_State.DrawMode || _State.Picture.IsTemplatePicture;
            if (_State.SelectedItemLength == 1)
            {
                DynamicGraphic DynItem = _State.SelectedItems[0] as DynamicGraphic;
                if (DynItem != null)
                {
                    EnableType &= (_State.SelectedItems[0].IsDynamic) && DynItem.TypeID != Guid.Empty;
                }
                else
                {
                    EnableType &= (_State.SelectedItems[0].IsDynamic);
                }
            }
            else if (_State.SelectedItemLength > 1)
            {
                // More than one selected item always turns the type entry off.
                EnableType = false;
            }
            return EnableType;
        }

        /// <summary>
        /// Browse needs one selected item outside draw mode and is refused for a collection item
        /// whose parent is a group; a DynamicGraphic also needs a TypeID whose registered type has
        /// an empty BOCloneParentID.
        /// </summary>
        private bool BrowseEnable()
        {
            bool EnableBrowse = false;
            // cannot browse onto collection item which is in a group
            if (_State.SelectedItemLength > 0 && _State.SelectedItems[0].IsCollectionItem
                && _State.SelectedItems[0].CollectionItemParent.IsGroup)
            {
                return false;
            }
            EnableBrowse = _State.SelectedItemLength == 1 && !_State.DrawMode;
            if (EnableBrowse)
            {
                DynamicGraphic DynItem = _State.SelectedItems[0] as DynamicGraphic;
                if (DynItem != null)
                {
                    EnableBrowse &= (DynItem.TypeID != Guid.Empty);
                    DynamicGraphic Item = DynamicTypeManager.Instance.GetItem(DynItem.TypeID);
                    if (Item.BOCloneParentID != Guid.Empty)
                    {
                        EnableBrowse = false;
                    }
                }
            }
            return EnableBrowse;
        }

        /// <summary>
        /// Base rule for delete, copy, cut and change class: something is selected, and a first
        /// item that is a DynamicGraphic has a non-empty TypeID.
        /// </summary>
        private bool ToolsEnable()
        {
            bool Enable = _State.SelectedItemLength > 0;
			if (Enable)
			{
				DynamicGraphic DynItem = _State.SelectedItems[0] as DynamicGraphic;
				if (DynItem != null)
				{
					Enable &= DynItem.TypeID != Guid.Empty;
				}
			}
			return Enable;
        }

        /// <summary>
        /// Same rule as ToolsEnable, applied to the adjust entry and its four ordering entries.
        /// </summary>
        private bool AdjustEnable()
        {
            bool Enable = _State.SelectedItemLength > 0;
			if (Enable)
			{
				DynamicGraphic DynItem = _State.SelectedItems[0] as DynamicGraphic;
				if (DynItem != null)
				{
					Enable &= DynItem.TypeID != Guid.Empty;
				}
			}
			return Enable;
        }

        /// <summary>
        /// Cut also needs ElementIsNoAOElement to accept the selection.
        /// </summary>
        internal bool CutEnable()
        {
            bool Enable = _State.SelectedItemLength > 0;
			if (Enable)
			{
                Enable = ElementIsNoAOElement(_State.SelectedItems);
            }
            return Enable;
        }

		/// <summary>
		/// Scans items in order and stops at the first deciding one: a layout variant accepts the
		/// whole list at once; a dynamic non-Panel item whose type is a BO clone and that has a
		/// collection parent rejects it; a non-dynamic collection item rejects it. If none decides,
		/// including an empty list, the result is true.
		/// </summary>
		private bool ElementIsNoAOElement(PictureItem[] pictureItems)
		{
			foreach (var pictureItem in pictureItems)
			{
				if (pictureItem.IsLayoutVariant)
				{
					return true;
				}
				else if (pictureItem.IsDynamic)
				{
					var dynItem = pictureItem as DynamicGraphic;
					if (dynItem != null && dynItem.TypeID != Guid.Empty && !(dynItem is DesignerModel.Panel))
					{
						var item = DynamicTypeManager.Instance.GetItem(dynItem.TypeID);
						if (item.IsBOTypeClone && dynItem.CollectionItemParent != null)
						{
							return false;
						}
					}
				}
				else if (pictureItem.IsCollectionItem)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Change class is off in draw mode, for members of a group, and for DynContainer and
		/// DynPictureArea items; the first selected item is read without a length check, which
		/// enableContextItems covers by evaluating ToolsEnable first.
		/// </summary>
		private bool ChangeClassAllowed()
        {
            bool EnableSelection = !_State.DrawMode;
            PictureItem Image = _State.SelectedItems[0];
            if (Image == null)
                return EnableSelection;
            if (Image.IsCollectionItem)   // no group members allowed
            {
                EnableSelection &= !Image.CollectionItemParent.IsGroup;
            }
            // DynContainer are dropable and therfore the genral change class menu item has to be deactivated here
            else if (Image is DynContainer || Image is DynPictureArea)
            {
                EnableSelection = false;
            }
            return EnableSelection;
        }

		/// <summary>
		/// No connector disables the layout-variant entries; a connected object that is not an
		/// IPictureView enables them; otherwise they follow ContainsVariant on its root layer.
		/// </summary>
		private bool EnableLayout()
		{
			if (State.Picture.Connector == null)
				return false;

			IPictureView view = ((PictureConnector)State.Picture.Connector).ConnectedBO as IPictureView;
			if (view == null)
				return true;

			return ((IPictureViewRootLayer)view).ContainsVariant();
		}

		/// <summary>
		/// True only when something is selected and every selected item is a container.
		/// </summary>
		private bool EnableContainer()
		{
			if (_State.SelectedItemLength == 0)
				return false;

			var selectedItems = _State.SelectedItems;
			foreach (var item in selectedItems)
			{
				if (!item.IsContainer)
				{
					return false;
				}
			}
			return true;
		}

        /// <summary>
        /// Metadata is offered outside draw mode for zero or one selected item.
        /// </summary>
        private bool EnableMetaData()
        {
            if (_State.DrawMode)
            {
                return false;
            }
            if (_State.SelectedItemLength > 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on every menu opening and recomputes each entry from the current selection, mode
        /// and state; several entries are assigned together and then narrowed with &amp;= further
        /// down.
        /// </summary>
        private void enableContextItems()
        {
            contextMenuStripItems.Enabled = true;

            toBottomToolStripMenuItem.Enabled = oneDownToolStripMenuItem.Enabled
                    = oneUpToolStripMenuItem.Enabled = toTopToolStripMenuItem.Enabled
                    = adjustToolStripMenuItem.Enabled = AdjustEnable();

            deleteToolStripMenuItem.Enabled = ToolsEnable();
            copyToolStripMenuItem.Enabled = ToolsEnable();
            cutToolStripMenuItem.Enabled = ToolsEnable() && CutEnable();
            // The && order matters: ChangeClassAllowed reads the first selected item, which
            // ToolsEnable has confirmed exists.
            changeClassToolStripMenuItem.Enabled = ToolsEnable() && ChangeClassAllowed();
			layoutVariantToolStripMenuItem.Enabled = EnableLayout();
			addLayoutVariantToolStripMenuItem.Enabled = EnableLayout();
			copyLayoutVariantToolStripMenuItem.Enabled = EnableLayout();
			deleteLayoutVariantToolStripMenuItem.Enabled = EnableLayout();
			addContainerToLayoutToolStripMenuItem.Enabled = EnableContainer();
			moveContainerToLayoutToolStripMenuItem.Enabled = EnableContainer();
			removeContainerFromLayoutToolStripMenuItem.Enabled = EnableContainer();
            metaDataToolStripMenuItem.Enabled = EnableMetaData();

            // clipboard
            if (_ToolbarHandler != null)
                pasteToolStripMenuItem.Enabled = _ToolbarHandler.ClipboardHasItemData();
            else
                pasteToolStripMenuItem.Enabled = false;

            // groupmenue
            ungroupToolStripMenuItem.Enabled = UngroupEnable();
            // Group and exit follow GroupEnable; group as and elements as also need SymbolManager
            // to be outside AO edit mode. Then group is narrowed by GroupPossible, group as by a
            // non-empty picture, elements as by a selection.
            groupToolStripMenuItem.Enabled = exitToolStripMenuItem.Enabled = GroupEnable();
            groupAsToolStripMenuItem.Enabled = elementsAsToolStripMenuItem.Enabled = 
				GroupEnable() && !SymbolManager.Instance.InAOEditMode;
			groupToolStripMenuItem.Enabled &= _State.GroupPossible;
            groupAsToolStripMenuItem.Enabled &= Picture.Items.Length != 0;
            elementsAsToolStripMenuItem.Enabled &= _State.SelectedItemLength > 0;
            mirrorToolStripMenuItem.Enabled = enableMirrorItems();
            // The add-to-library entry and its separator are in the menu only while a library is
            // open; the entry is then disabled in draw mode, with nothing selected, or when
            // ElementIsNoAOElement rejects the selection.
            if (GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibIsOpen)
            {
                contextMenuStripItems.Items.Add(toolStripSeparator4);
                contextMenuStripItems.Items.Add(addToLibraryToolStripMenuItem);
                if (_State.DrawMode || _State.SelectedItems.Length == 0 || !ElementIsNoAOElement(_State.SelectedItems))
                    addToLibraryToolStripMenuItem.Enabled = false;
                else
                    addToLibraryToolStripMenuItem.Enabled = true;
            }
            else
            {
                contextMenuStripItems.Items.Remove(toolStripSeparator4);
                contextMenuStripItems.Items.Remove(addToLibraryToolStripMenuItem);
            }

            // dynmaic functions
            promoteToolStripMenuItem.Enabled = PromoteEnable();
            instanceToolStripMenuItem.Enabled = InstEnable();
            typeToolStripMenuItem.Enabled = TypeEnable();
            browseToolStripMenuItem.Enabled = BrowseEnable();

            // newlayouting
            if (!_State.DrawMode && (_State.SelectedItems.Length != 0) && ElementIsNoAOElement(_State.SelectedItems))
            {
                // Outside draw mode with an accepted selection, create AO is offered and arrange
                // needs at least two items; otherwise both are off.
                arrangeToolStripMenuItem.Enabled = _State.SelectedItems.Length > 1;
                createAOToolStripMenuItem.Enabled = true;
            }
            else
            {
                arrangeToolStripMenuItem.Enabled = createAOToolStripMenuItem.Enabled = false;
            }
            // Layout type is offered only for a single selected collection.
            if (_State.SelectedItemLength == 1 && (_State.SelectedItems[0].IsCollection))
            {
                layoutTypeToolStripMenuItem.Enabled = true;
            }
            else
            {
                layoutTypeToolStripMenuItem.Enabled = false;
            }

            // Only a single group outside draw mode shows the assign and delete instance entries,
            // each enabled by the structure referenced through the group's connector.
            if (!_State.DrawMode && _State.SelectedItems.Length == 1 && _State.SelectedItems[0].IsGroup)
            {
                rearrangeToolStripMenuItem.Enabled = true;
                assignInstanceToolStripMenuItem.Enabled = CheckStructAssignment(_State.SelectedItems[0] as GroupSet);
                assignInstanceToolStripMenuItem.Visible = true;
                deleteInstanceToolStripMenuItem.Enabled = CanDeleteStructAssignment(_State.SelectedItems[0] as GroupSet);
                deleteInstanceToolStripMenuItem.Visible = true;
            }
            else
            {
                rearrangeToolStripMenuItem.Enabled = false;
                assignInstanceToolStripMenuItem.Enabled = false;
                assignInstanceToolStripMenuItem.Visible = false;
                deleteInstanceToolStripMenuItem.Enabled = false;
                deleteInstanceToolStripMenuItem.Visible = false;
            }

            // Bitmap entries need draw mode and one selected item whose graphic is a VisuSymbol
            // with a bitmap; the transparency check mark mirrors the bitmap's current flag.
            if (_State.DrawMode && _State.SelectedItems.Length == 1 && (_State.SelectedItems[0].Graphic as VisuSymbol).HasBitmap)
            {
                showBitmapsToolStripMenuItem.Enabled = true;
                transparentBitmapToolStripMenuItem.Enabled = true;

                transparentBitmapToolStripMenuItem.Checked = IsBitmapTransparent();
            }
            else
            {
                showBitmapsToolStripMenuItem.Enabled = false;
                transparentBitmapToolStripMenuItem.Checked = false;
                transparentBitmapToolStripMenuItem.Enabled = false;
            }
        }

        private bool IsBitmapTransparent()
        {
            if (_State.DrawMode && _State.SelectedItems.Length == 1 && (_State.SelectedItems[0].Graphic as VisuSymbol).HasBitmap)
            {
                // The symbol's first element is taken as the bitmap; if it is not a BitmapItem the
                // result is false.
                BitmapItem bitmapItem = (_State.SelectedItems[0].Graphic as VisuSymbol)[0] as BitmapItem;
                if (bitmapItem != null)
                {
                    return bitmapItem.TransparentFlag;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the group's connector entry references an IStructure whose Type reports
        /// HasStrctAssigned; any other reference gives false.
        /// </summary>
        private bool CheckStructAssignment(GroupSet group)
        {
            IStructure structure = ((IPictureItemConnector)group.Connector).Entry.ReferencedElement as IStructure;
            if (structure != null)
            {
                if (((IStructure)structure.Type).HasStrctAssigned == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the referenced IStructure reports CanDeleteAssignment; any other reference
        /// gives false.
        /// </summary>
        private bool CanDeleteStructAssignment(GroupSet group)
        {
            IStructure structure = ((IPictureItemConnector)group.Connector).Entry.ReferencedElement as IStructure;
            if (structure != null)
            {
                if (structure.CanDeleteAssignment == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each Tag is the command name that ToolStripMenuItem_Click passes to
        /// ToolbarHandler.CallHandler, so changing a tag changes which command a click sends; paste
        /// sends PasteOffset.
        /// </summary>
        private void setTagDataForToolbar()
        {
            cutToolStripMenuItem.Tag = "Cut";
            copyToolStripMenuItem.Tag = "Copy";
            deleteToolStripMenuItem.Tag = "Delete";
            changeClassToolStripMenuItem.Tag = "ChangeClass";
            pasteToolStripMenuItem.Tag = "PasteOffset";
            adjustToolStripMenuItem.Tag = "Adjust";
            oneUpToolStripMenuItem.Tag = "OneUp";
            oneDownToolStripMenuItem.Tag = "OneDown";
            toTopToolStripMenuItem.Tag = "ToTop";
            toBottomToolStripMenuItem.Tag = "ToBottom";
            ungroupToolStripMenuItem.Tag = "UnGroup";
            groupToolStripMenuItem.Tag = "DoGroup";
            groupAsToolStripMenuItem.Tag = "DoGroupAs";
            elementsAsToolStripMenuItem.Tag = "DoElementsAs";
            exitToolStripMenuItem.Tag = "Exit";
            dynamicSymbolToolStripMenuItem.Tag = "DynamicSymbol";
            SlideInToolStripMenuItem.Tag = "DynSlideIn";
            dynamicTextToolStripMenuItem.Tag = "DynamicText";
            constantTextToolStripMenuItem.Tag = "ConstantText";
            dynamicNumericDigitToolStripMenuItem.Tag = "DynamicNumericDigit";
            dynamicBooleanDigitToolStripMenuItem.Tag = "DynamicBooleanDigit";
            dynamicNumericDigitToolStripMenuItem.Tag = "DynamicNumericDigit";
            dynamicBarToolStripMenuItem.Tag = "DynamicBar";
            checkboxToolStripMenuItem.Tag = "Checkbox";
            radiobuttonToolStripMenuItem.Tag = "RadioButton";
            comboboxToolStripMenuItem.Tag = "Combobox";
            trackbarToolStripMenuItem.Tag = "Trackbar";
            horizontalToolStripMenuItem.Tag = "HorizontalItemMirror";
            verticalToolStripMenuItem.Tag = "VerticalItemMirror";
            instanceToolStripMenuItem.Tag = "ShowInstance";
            typeToolStripMenuItem.Tag = "ShowType";
            browseToolStripMenuItem.Tag = "BrowseType";
            showBitmapsToolStripMenuItem.Tag = "ShowBitmap";
            transparentBitmapToolStripMenuItem.Tag = "TransparentBitmap";
            addToLibraryToolStripMenuItem.Tag = "AddToLibrary";
            arrangeToolStripMenuItem.Tag = "Arrange";
            rearrangeToolStripMenuItem.Tag = "ReArrange";
            createAOToolStripMenuItem.Tag = "CreateAO";
            assignInstanceToolStripMenuItem.Tag = "AssignInstance";
            deleteInstanceToolStripMenuItem.Tag = "DeleteInstance";

            layoutTypeToolStripMenuItem.Tag = "LayoutCollection";

            addLayoutVariantToolStripMenuItem.Tag = "AddLayoutVariant";
            copyLayoutVariantToolStripMenuItem.Tag = "CopyLayoutVariant";
            deleteLayoutVariantToolStripMenuItem.Tag = "DeleteLayoutVariant";

            addContainerToLayoutToolStripMenuItem.Tag = "AddContainerToLayout";
            moveContainerToLayoutToolStripMenuItem.Tag = "MoveContainerToLayout";
            removeContainerFromLayoutToolStripMenuItem.Tag = "RemoveContainerFromLayout";
            metaDataToolStripMenuItem.Tag = "ShowMetaData";
        }
        /// <summary>
        /// Shared click handler for every menu entry: the state's paste offset goes to the toolbar
        /// handler first, then the entry's Tag is called as a command.
        /// </summary>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                _ToolbarHandler.ItemOffset = _State.PasteOffset;
                _ToolbarHandler.CallHandler((string)menuItem.Tag);
            }
        }

        /// <summary>
        /// Determine items for context menu dependent from selected items.
        /// Tools, ungroup, rearrange, group and group as are en/disabled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void contextMenuStripItems_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // On a SystemPicture the entries keep their previous state; for other pictures the
            // handling flag is set and all entries are recomputed. The flag is not reset here.
            if (! (this.Picture is DesignerModel.SystemPicture))
            {
                _ContextMenuHandling = true;
                enableContextItems();
            }
        }
        /// <summary>
        /// Keeps opening state for custom drop down entries
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void promoteToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The radio button entry is taken out of the promote submenu each time it opens, so it
            // is not offered even though enablePromoteItems still sets its Enabled state.
            promoteToolStripMenuItem.DropDownItems.Remove(radiobuttonToolStripMenuItem);
            enablePromoteItems();
        }
        /// <summary>
        /// Enables/Disables promote menue entries
        /// </summary>
        private void enablePromoteItems()
        {
            // Everything starts disabled; one selected non-dynamic item enables symbol and
            // slide-in, a text item adds the text, digit and control entries, and any other item
            // enables the bar only when it is a rectangle.
            dynamicSymbolToolStripMenuItem.Enabled = SlideInToolStripMenuItem.Enabled = dynamicTextToolStripMenuItem.Enabled = constantTextToolStripMenuItem.Enabled
                = dynamicNumericDigitToolStripMenuItem.Enabled = dynamicBooleanDigitToolStripMenuItem.Enabled = dynamicBarToolStripMenuItem.Enabled = false;
            checkboxToolStripMenuItem.Enabled = radiobuttonToolStripMenuItem.Enabled = comboboxToolStripMenuItem.Enabled = trackbarToolStripMenuItem.Enabled = false;
            layoutTypeToolStripMenuItem.Enabled = false;
            if (_State.SelectedItemLength == 1 && !_State.SelectedItems[0].IsDynamic)
            {
                dynamicSymbolToolStripMenuItem.Enabled = SlideInToolStripMenuItem.Enabled = true;
                if ((_State.SelectedItems[0].Graphic as VisuSymbol).IsTextItem)
                {
                    dynamicTextToolStripMenuItem.Enabled = constantTextToolStripMenuItem.Enabled = dynamicNumericDigitToolStripMenuItem.Enabled = dynamicBooleanDigitToolStripMenuItem.Enabled = true;
                    checkboxToolStripMenuItem.Enabled = radiobuttonToolStripMenuItem.Enabled = comboboxToolStripMenuItem.Enabled = trackbarToolStripMenuItem.Enabled = true;
                }
                else
                {
                    dynamicBarToolStripMenuItem.Enabled = (_State.SelectedItems[0].Graphic as VisuSymbol).IsRectangleItem;
                }
            }
        }
        /// <summary>
        /// Mirroring needs draw mode, a selection and no text item in it; the result is stored on
        /// both submenu entries and returned for the parent entry.
        /// </summary>
        private bool enableMirrorItems()
        {
            bool enable = (_State.SelectedItemLength > 0) && _State.DrawMode;
            for (int i = 0; i < _State.SelectedItemLength; i++)
                if ((_State.SelectedItems[i].Graphic as VisuSymbol).IsTextItem)
                    enable = false;
            return horizontalToolStripMenuItem.Enabled = verticalToolStripMenuItem.Enabled = enable;
        }
        /// <summary>
        /// Both dialog methods delegate to the toolbar handler and return its result.
        /// </summary>
        public bool DoOpenPictureViewInstDialog()
        {
            return _ToolbarHandler.ShowPictureViewInst();
        }
        public bool DoOpenPictureViewTypeDialog()
        {
            return _ToolbarHandler.ShowPictureViewType();
        }

        /// <summary>
        /// Outside draw mode a double click on one dynamic item runs ShowInstance; in draw mode
        /// with one selected item the state handler takes it; other cases do nothing.
        /// </summary>
        public void HandleMouseDoubleClick()
        {
            if (!_State.DrawMode && _State.SelectedItemLength == 1 && _State.SelectedItems[0].IsDynamic)
            {
                _ToolbarHandler.CallHandler("ShowInstance");
            }

            if (_State.DrawMode && _State.SelectedItemLength == 1)
            {
                _StateHandler.MouseDoubleClicked();
            }
        }

        #endregion // ContextMenu

        #region Fullscreen Mode

        /// <summary>
        /// Set only by SetFullscreenMode; read by LayoutPicture through
        /// ShouldRepositionPicInFullscreenMode.
        /// </summary>
        private bool _fullscreenModeActive;

        /// <summary>
        /// Fullscreen turns off auto scroll and docks the frame to fill the control; leaving it
        /// restores both. Layout is not recomputed here.
        /// </summary>
        public void SetFullscreenMode(bool fullscreenActive)
        {
            _fullscreenModeActive = fullscreenActive;
            AutoScroll = !fullscreenActive;
            // set panel frame to fill size of panel it is docked within (or revert back to unfilled when exiting)
            panelFrame.Dock = fullscreenActive ? DockStyle.Fill : DockStyle.None;
        }

        /// <summary>
        /// Repositioning applies only in fullscreen, when the box's right or bottom edge lies past
        /// the control's width or height.
        /// </summary>
        private bool ShouldRepositionPicInFullscreenMode()
        {
            if (!_fullscreenModeActive) return false;

            // need to reposition picture box within one of these conditions
            if (pictureBox.Right > Bounds.Width) return true;
            if (pictureBox.Bottom > Bounds.Height) return true;

            return false;
        }
        #endregion
        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container, which owns the context menu.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Componenten-Designer generierter Code

        /// <summary>
        /// Designer setup: the frame holds the picture box, the context menu is attached to the
        /// box, most entries send clicks to ToolStripMenuItem_Click, promote wires DropDownOpening,
        /// and clicks on box, frame and control all go to pictureBox_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PictureAssemblyPanel));
            this.panelFrame = new Panel();
            this.pictureBox = new DrawPanel();
            this.contextMenuStripItems = new ContextMenuStrip(this.components);
            this.instanceToolStripMenuItem = new ToolStripMenuItem();
            this.typeToolStripMenuItem = new ToolStripMenuItem();
            this.browseToolStripMenuItem = new ToolStripMenuItem();
            this.changeClassToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator10 = new ToolStripSeparator();
            this.metaDataToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.createAOToolStripMenuItem = new ToolStripMenuItem();
            this.assignInstanceToolStripMenuItem = new ToolStripMenuItem();
            this.deleteInstanceToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.adjustToolStripMenuItem = new ToolStripMenuItem();
            this.toBottomToolStripMenuItem = new ToolStripMenuItem();
            this.toTopToolStripMenuItem = new ToolStripMenuItem();
            this.oneDownToolStripMenuItem = new ToolStripMenuItem();
            this.oneUpToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.cutToolStripMenuItem = new ToolStripMenuItem();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.pasteToolStripMenuItem = new ToolStripMenuItem();
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.promoteToolStripMenuItem = new ToolStripMenuItem();
            this.dynamicSymbolToolStripMenuItem = new ToolStripMenuItem();
            this.SlideInToolStripMenuItem = new ToolStripMenuItem();
            this.constantTextToolStripMenuItem = new ToolStripMenuItem();
            this.dynamicTextToolStripMenuItem = new ToolStripMenuItem();
            this.dynamicBooleanDigitToolStripMenuItem = new ToolStripMenuItem();
            this.dynamicNumericDigitToolStripMenuItem = new ToolStripMenuItem();
            this.dynamicBarToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripSeparator();
            this.checkboxToolStripMenuItem = new ToolStripMenuItem();
            this.radiobuttonToolStripMenuItem = new ToolStripMenuItem();
            this.comboboxToolStripMenuItem = new ToolStripMenuItem();
            this.trackbarToolStripMenuItem = new ToolStripMenuItem();
            this.layoutTypeToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.ungroupToolStripMenuItem = new ToolStripMenuItem();
            this.groupToolStripMenuItem = new ToolStripMenuItem();
            this.groupAsToolStripMenuItem = new ToolStripMenuItem();
            this.elementsAsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.layoutVariantToolStripMenuItem = new ToolStripMenuItem();
            this.addLayoutVariantToolStripMenuItem = new ToolStripMenuItem();
            this.copyLayoutVariantToolStripMenuItem = new ToolStripMenuItem();
            this.deleteLayoutVariantToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator9 = new ToolStripSeparator();
            this.addContainerToLayoutToolStripMenuItem = new ToolStripMenuItem();
            this.moveContainerToLayoutToolStripMenuItem = new ToolStripMenuItem();
            this.removeContainerFromLayoutToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.arrangeToolStripMenuItem = new ToolStripMenuItem();
            this.rearrangeToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.mirrorToolStripMenuItem = new ToolStripMenuItem();
            this.horizontalToolStripMenuItem = new ToolStripMenuItem();
            this.verticalToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.showBitmapsToolStripMenuItem = new ToolStripMenuItem();
            this.transparentBitmapToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator8 = new ToolStripSeparator();
            this.addToLibraryToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem5 = new ToolStripSeparator();
            this.panelFrame.SuspendLayout();
            this.contextMenuStripItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFrame
            // 
            resources.ApplyResources(this.panelFrame, "panelFrame");
            this.panelFrame.Controls.Add(this.pictureBox);
            this.panelFrame.Name = "panelFrame";
            this.panelFrame.Click += new EventHandler(this.pictureBox_Click);
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox.ContextMenuStrip = this.contextMenuStripItems;
            this.pictureBox.Cursor = Cursors.Cross;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Click += new EventHandler(this.pictureBox_Click);
            this.pictureBox.Paint += new PaintEventHandler(this.pictureBox_Paint);
            this.pictureBox.DoubleClick += new EventHandler(this.pictureBox_DoubleClick);
            this.pictureBox.MouseDown += new MouseEventHandler(this.pictureBox_MouseDown);
            this.pictureBox.MouseMove += new MouseEventHandler(this.pictureBox_MouseMove);
			this.pictureBox.MouseUp += new MouseEventHandler(this.pictureBox_MouseUp);
			// 
			// contextMenuStripItems
			// 
			resources.ApplyResources(this.contextMenuStripItems, "contextMenuStripItems");
            this.contextMenuStripItems.Items.AddRange(new ToolStripItem[] {
            this.instanceToolStripMenuItem,
            this.typeToolStripMenuItem,
            this.browseToolStripMenuItem,
            this.changeClassToolStripMenuItem,
            this.toolStripSeparator10,
            this.metaDataToolStripMenuItem,
            this.toolStripSeparator7,
            this.createAOToolStripMenuItem,
            this.assignInstanceToolStripMenuItem,
            this.deleteInstanceToolStripMenuItem,
            this.toolStripMenuItem1,
            this.adjustToolStripMenuItem,
            this.toolStripMenuItem2,
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem3,
            this.promoteToolStripMenuItem,
            this.layoutTypeToolStripMenuItem,
            this.toolStripSeparator2,
            this.ungroupToolStripMenuItem,
            this.groupToolStripMenuItem,
            this.groupAsToolStripMenuItem,
            this.elementsAsToolStripMenuItem,
            this.toolStripSeparator5,
            this.layoutVariantToolStripMenuItem,
            this.toolStripSeparator6,
            this.arrangeToolStripMenuItem,
            this.rearrangeToolStripMenuItem,
            this.toolStripSeparator3,
            this.mirrorToolStripMenuItem,
            this.toolStripSeparator1,
            this.showBitmapsToolStripMenuItem,
            this.transparentBitmapToolStripMenuItem,
            this.toolStripSeparator8,
            this.addToLibraryToolStripMenuItem,
            this.toolStripSeparator4,
            this.exitToolStripMenuItem});
            this.contextMenuStripItems.Name = "contextMenuStripItems";
            this.contextMenuStripItems.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripItems_Opening);
            // 
            // instanceToolStripMenuItem
            // 
            resources.ApplyResources(this.instanceToolStripMenuItem, "instanceToolStripMenuItem");
            this.instanceToolStripMenuItem.Name = "instanceToolStripMenuItem";
            this.instanceToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // typeToolStripMenuItem
            // 
            resources.ApplyResources(this.typeToolStripMenuItem, "typeToolStripMenuItem");
            this.typeToolStripMenuItem.Name = "typeToolStripMenuItem";
            this.typeToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // browseToolStripMenuItem
            // 
            resources.ApplyResources(this.browseToolStripMenuItem, "browseToolStripMenuItem");
            this.browseToolStripMenuItem.Name = "browseToolStripMenuItem";
            this.browseToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // changeClassToolStripMenuItem
            // 
            resources.ApplyResources(this.changeClassToolStripMenuItem, "changeClassToolStripMenuItem");
            this.changeClassToolStripMenuItem.Name = "changeClassToolStripMenuItem";
            this.changeClassToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
			//
			// toolStripSeparator10
			//
			resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
			this.toolStripSeparator10.Name = "toolStripSeparator10";
            //
            // metaDataToolStripMenuItem
            //
            resources.ApplyResources(this.metaDataToolStripMenuItem, "metaDataToolStripMenuItem");
            this.metaDataToolStripMenuItem.Name = "metaDataToolStripMenuItem";
            this.metaDataToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            //
            // toolStripSeparator7
            //
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            this.toolStripSeparator7.Name = "toolStripSeparator7";

            // 
            // createAOToolStripMenuItem
            // 
            resources.ApplyResources(this.createAOToolStripMenuItem, "createAOToolStripMenuItem");
            this.createAOToolStripMenuItem.Name = "createAOToolStripMenuItem";
            this.createAOToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // assignInstanceToolStripMenuItem
            // 
            resources.ApplyResources(this.assignInstanceToolStripMenuItem, "assignInstanceToolStripMenuItem");
            this.assignInstanceToolStripMenuItem.Name = "assignInstanceToolStripMenuItem";
            this.assignInstanceToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // deleteInstanceToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteInstanceToolStripMenuItem, "deleteInstanceToolStripMenuItem");
            this.deleteInstanceToolStripMenuItem.Name = "deleteInstanceToolStripMenuItem";
            this.deleteInstanceToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // adjustToolStripMenuItem
            // 
            resources.ApplyResources(this.adjustToolStripMenuItem, "adjustToolStripMenuItem");
            this.adjustToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.toBottomToolStripMenuItem,
            this.toTopToolStripMenuItem,
            this.oneDownToolStripMenuItem,
            this.oneUpToolStripMenuItem});
            this.adjustToolStripMenuItem.Name = "adjustToolStripMenuItem";
            // 
            // toBottomToolStripMenuItem
            // 
            resources.ApplyResources(this.toBottomToolStripMenuItem, "toBottomToolStripMenuItem");
            this.toBottomToolStripMenuItem.Name = "toBottomToolStripMenuItem";
            this.toBottomToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toTopToolStripMenuItem
            // 
            resources.ApplyResources(this.toTopToolStripMenuItem, "toTopToolStripMenuItem");
            this.toTopToolStripMenuItem.Name = "toTopToolStripMenuItem";
            this.toTopToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // oneDownToolStripMenuItem
            // 
            resources.ApplyResources(this.oneDownToolStripMenuItem, "oneDownToolStripMenuItem");
            this.oneDownToolStripMenuItem.Name = "oneDownToolStripMenuItem";
            this.oneDownToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // oneUpToolStripMenuItem
            // 
            resources.ApplyResources(this.oneUpToolStripMenuItem, "oneUpToolStripMenuItem");
            this.oneUpToolStripMenuItem.Name = "oneUpToolStripMenuItem";
            this.oneUpToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // cutToolStripMenuItem
            // 
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // promoteToolStripMenuItem
            // 
            resources.ApplyResources(this.promoteToolStripMenuItem, "promoteToolStripMenuItem");
            this.promoteToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.dynamicSymbolToolStripMenuItem,
            this.SlideInToolStripMenuItem,
            this.constantTextToolStripMenuItem,
            this.dynamicTextToolStripMenuItem,
            this.dynamicBooleanDigitToolStripMenuItem,
            this.dynamicNumericDigitToolStripMenuItem,
            this.dynamicBarToolStripMenuItem,
            this.toolStripMenuItem4,
            this.checkboxToolStripMenuItem,
            this.radiobuttonToolStripMenuItem,
            this.comboboxToolStripMenuItem,
            this.trackbarToolStripMenuItem});
            this.promoteToolStripMenuItem.Name = "promoteToolStripMenuItem";
            this.promoteToolStripMenuItem.DropDownOpening += new EventHandler(this.promoteToolStripMenuItem_DropDownOpening);
            // 
            // dynamicSymbolToolStripMenuItem
            // 
            resources.ApplyResources(this.dynamicSymbolToolStripMenuItem, "dynamicSymbolToolStripMenuItem");
            this.dynamicSymbolToolStripMenuItem.Name = "dynamicSymbolToolStripMenuItem";
            this.dynamicSymbolToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // SlideInToolStripMenuItem
            // 
            resources.ApplyResources(this.SlideInToolStripMenuItem, "SlideInToolStripMenuItem");
            this.SlideInToolStripMenuItem.Name = "SlideInToolStripMenuItem";
            this.SlideInToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // constantTextToolStripMenuItem
            // 
            resources.ApplyResources(this.constantTextToolStripMenuItem, "constantTextToolStripMenuItem");
            this.constantTextToolStripMenuItem.Name = "constantTextToolStripMenuItem";
            this.constantTextToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // dynamicTextToolStripMenuItem
            // 
            resources.ApplyResources(this.dynamicTextToolStripMenuItem, "dynamicTextToolStripMenuItem");
            this.dynamicTextToolStripMenuItem.Name = "dynamicTextToolStripMenuItem";
            this.dynamicTextToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // dynamicBooleanDigitToolStripMenuItem
            // 
            resources.ApplyResources(this.dynamicBooleanDigitToolStripMenuItem, "dynamicBooleanDigitToolStripMenuItem");
            this.dynamicBooleanDigitToolStripMenuItem.Name = "dynamicBooleanDigitToolStripMenuItem";
            this.dynamicBooleanDigitToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // dynamicNumericDigitToolStripMenuItem
            // 
            resources.ApplyResources(this.dynamicNumericDigitToolStripMenuItem, "dynamicNumericDigitToolStripMenuItem");
            this.dynamicNumericDigitToolStripMenuItem.Name = "dynamicNumericDigitToolStripMenuItem";
            this.dynamicNumericDigitToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // dynamicBarToolStripMenuItem
            // 
            resources.ApplyResources(this.dynamicBarToolStripMenuItem, "dynamicBarToolStripMenuItem");
            this.dynamicBarToolStripMenuItem.Name = "dynamicBarToolStripMenuItem";
            this.dynamicBarToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // checkboxToolStripMenuItem
            // 
            resources.ApplyResources(this.checkboxToolStripMenuItem, "checkboxToolStripMenuItem");
            this.checkboxToolStripMenuItem.Name = "checkboxToolStripMenuItem";
            this.checkboxToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // radiobuttonToolStripMenuItem
            // 
            resources.ApplyResources(this.radiobuttonToolStripMenuItem, "radiobuttonToolStripMenuItem");
            this.radiobuttonToolStripMenuItem.Name = "radiobuttonToolStripMenuItem";
            this.radiobuttonToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // comboboxToolStripMenuItem
            // 
            resources.ApplyResources(this.comboboxToolStripMenuItem, "comboboxToolStripMenuItem");
            this.comboboxToolStripMenuItem.Name = "comboboxToolStripMenuItem";
            this.comboboxToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // trackbarToolStripMenuItem
            // 
            resources.ApplyResources(this.trackbarToolStripMenuItem, "trackbarToolStripMenuItem");
            this.trackbarToolStripMenuItem.Name = "trackbarToolStripMenuItem";
            this.trackbarToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // layoutTypeToolStripMenuItem
            // 
            resources.ApplyResources(this.layoutTypeToolStripMenuItem, "layoutTypeToolStripMenuItem");
            this.layoutTypeToolStripMenuItem.Name = "layoutTypeToolStripMenuItem";
            this.layoutTypeToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // ungroupToolStripMenuItem
            // 
            resources.ApplyResources(this.ungroupToolStripMenuItem, "ungroupToolStripMenuItem");
            this.ungroupToolStripMenuItem.Name = "ungroupToolStripMenuItem";
            this.ungroupToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // groupToolStripMenuItem
            // 
            resources.ApplyResources(this.groupToolStripMenuItem, "groupToolStripMenuItem");
            this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
            this.groupToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // groupAsToolStripMenuItem
            // 
            resources.ApplyResources(this.groupAsToolStripMenuItem, "groupAsToolStripMenuItem");
            this.groupAsToolStripMenuItem.Name = "groupAsToolStripMenuItem";
            this.groupAsToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // elementsAsToolStripMenuItem
            // 
            resources.ApplyResources(this.elementsAsToolStripMenuItem, "elementsAsToolStripMenuItem");
            this.elementsAsToolStripMenuItem.Name = "elementsAsToolStripMenuItem";
            this.elementsAsToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            //
            // toolStripSeparator5
            //
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // layoutvariant
            // 
            resources.ApplyResources(this.layoutVariantToolStripMenuItem, "layoutVariantToolStripMenuItem");
            this.layoutVariantToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
			this.addLayoutVariantToolStripMenuItem,
			this.copyLayoutVariantToolStripMenuItem,
			this.deleteLayoutVariantToolStripMenuItem,
			this.toolStripSeparator9,
			this.addContainerToLayoutToolStripMenuItem,
			this.moveContainerToLayoutToolStripMenuItem,
			this.removeContainerFromLayoutToolStripMenuItem});
            this.layoutVariantToolStripMenuItem.Name = "layoutVariantToolStripMenuItem";
            //
            //add
            //
            resources.ApplyResources(this.addLayoutVariantToolStripMenuItem, "addLayoutVariantToolStripMenuItem");
            this.addLayoutVariantToolStripMenuItem.Name = "addLayoutVariantToolStripMenuItem";
            this.addLayoutVariantToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // copy
            // 
            resources.ApplyResources(this.copyLayoutVariantToolStripMenuItem, "copyLayoutVariantToolStripMenuItem");
            this.copyLayoutVariantToolStripMenuItem.Name = "copyLayoutVariantToolStripMenuItem";
            this.copyLayoutVariantToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // delete
            // 
            resources.ApplyResources(this.deleteLayoutVariantToolStripMenuItem, "deleteLayoutVariantToolStripMenuItem");
            this.deleteLayoutVariantToolStripMenuItem.Name = "deleteLayoutVariantToolStripMenuItem";
            this.deleteLayoutVariantToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            //
            // separator
            //
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            this.toolStripSeparator9.Name = "toolStripSeparator9";
			//
			// togglecontainer
			//
			resources.ApplyResources(this.addContainerToLayoutToolStripMenuItem, "addContainerToLayoutToolStripMenuItem");
			this.addContainerToLayoutToolStripMenuItem.Name = "addContainerToLayoutToolStripMenuItem";
			this.addContainerToLayoutToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
			// 
			// movecontainer
			// 
			resources.ApplyResources(this.moveContainerToLayoutToolStripMenuItem, "moveContainerToLayoutToolStripMenuItem");
			this.moveContainerToLayoutToolStripMenuItem.Name = "moveContainerToLayoutToolStripMenuItem";
			this.moveContainerToLayoutToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
			// 
			// removecontainer
			// 
			resources.ApplyResources(this.removeContainerFromLayoutToolStripMenuItem, "removeContainerFromLayoutToolStripMenuItem");
			this.removeContainerFromLayoutToolStripMenuItem.Name = "removeContainerFromLayoutToolStripMenuItem";
			this.removeContainerFromLayoutToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			// 
			// arrangeToolStripMenuItem
			// 
			resources.ApplyResources(this.arrangeToolStripMenuItem, "arrangeToolStripMenuItem");
            this.arrangeToolStripMenuItem.Name = "arrangeToolStripMenuItem";
            this.arrangeToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // rearrangeToolStripMenuItem
            // 
            resources.ApplyResources(this.rearrangeToolStripMenuItem, "rearrangeToolStripMenuItem");
            this.rearrangeToolStripMenuItem.Name = "rearrangeToolStripMenuItem";
            this.rearrangeToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // mirrorToolStripMenuItem
            // 
            resources.ApplyResources(this.mirrorToolStripMenuItem, "mirrorToolStripMenuItem");
            this.mirrorToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.horizontalToolStripMenuItem,
            this.verticalToolStripMenuItem});
            this.mirrorToolStripMenuItem.Name = "mirrorToolStripMenuItem";
            // 
            // horizontalToolStripMenuItem
            // 
            resources.ApplyResources(this.horizontalToolStripMenuItem, "horizontalToolStripMenuItem");
            this.horizontalToolStripMenuItem.Name = "horizontalToolStripMenuItem";
            this.horizontalToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // verticalToolStripMenuItem
            // 
            resources.ApplyResources(this.verticalToolStripMenuItem, "verticalToolStripMenuItem");
            this.verticalToolStripMenuItem.Name = "verticalToolStripMenuItem";
            this.verticalToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // showBitmapsToolStripMenuItem
            // 
            resources.ApplyResources(this.showBitmapsToolStripMenuItem, "showBitmapsToolStripMenuItem");
            this.showBitmapsToolStripMenuItem.Name = "showBitmapsToolStripMenuItem";
            this.showBitmapsToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // transparentBitmapToolStripMenuItem
            // 
            resources.ApplyResources(this.transparentBitmapToolStripMenuItem, "transparentBitmapToolStripMenuItem");
            this.transparentBitmapToolStripMenuItem.CheckOnClick = true;
            this.transparentBitmapToolStripMenuItem.Name = "transparentBitmapToolStripMenuItem";
            this.transparentBitmapToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // addToLibraryToolStripMenuItem
            // 
            resources.ApplyResources(this.addToLibraryToolStripMenuItem, "addToLibraryToolStripMenuItem");
            this.addToLibraryToolStripMenuItem.Name = "addToLibraryToolStripMenuItem";
            this.addToLibraryToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // exitToolStripMenuItem
            // 
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Click += new EventHandler(this.ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // PictureAssemblyPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.panelFrame);
            this.Name = "PictureAssemblyPanel";
            this.SizeChanged += new EventHandler(this.panelDrawing_SizeChanged);
            this.Click += new EventHandler(this.pictureBox_Click);
            this.panelFrame.ResumeLayout(false);
            this.contextMenuStripItems.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion  // Windows Form Designer generated code
	}
}
