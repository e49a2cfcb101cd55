using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALVONIX.DesignerView.AssemblyControls;
using static GALVONIX.GraphicEngine.GraphicOperation;
using System.Drawing;
using static GALVONIX.DesignerModel.Layer;
using GALVONIX.DesignerModel.ItemEvents;
using GALVONIX.Controls.Dialogs;
using Infragistics.Win.UltraWinEditors;
using GALVONIX.DesignerView.Properties;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using GALVONIX.DesignerControler;
using ItemEvents = GALVONIX.DesignerModel.ItemEvents;
using Panel = System.Windows.Forms.Panel;

namespace GALVONIX.DesignerView.PluginForm.DesignerFormStateLine
{
    /// <summary>
    /// Class to handles the status line
    /// </summary>
    internal class StateLineHandling
    {
        /// <summary>
        /// Set/Get the referenced StatusBar control.
        /// </summary>
        public Infragistics.Win.UltraWinStatusBar.UltraStatusBar StatusBar
        {
            get { return _StatusBar; }
            set { _StatusBar = value; }
        }
        Infragistics.Win.UltraWinStatusBar.UltraStatusBar _StatusBar = null;

        #region Panel indexes
        // Index of panel containing common styles and operations (Picture size, cursor position, x/y of current element)
        private const Int32 PanelIdxPictureSize = 0, PanelIdxPosition = 1, PanelIdxLocation = 2, PanelIdxExtension = 3;
        // Index of panel containing zoom value and buttons
        private const Int32 PanelIdxZoom = 4, PanelIdxZoomButtons = 5;
        // Index of panel containing state information about showing out of symbols
        private const Int32 PanelIdxOutOfSymbol = 6;
        // Index of Spring panel
        private const Int32 PanelIdxSpring = 7;
        // Index of panel containing information about current panel state, size state and state keys
        private const Int32 PanelIdxState = 8, PanelIdxSizeState = 9, PanelIdxKeyState = 10;
        // Draw symbol panel
        private const Int32 PanelIdxDrawSymbol = 11;
        // Layer panel
        private const Int32 PanelIdxLayerState = 12;
        // Panel containg the designer Draw or Assembly mode
        private const Int32 PanelIdxDesignerState = 13;
        #endregion

        #region Methodes that handles the designer panel events
        /// <summary>
        /// Handler if the mouse moves in the assembly panel.
        /// It update the cursor position in the status bar line.
        /// </summary>
        /// <param name="sender">Assembly panel that raises the event</param>
        /// <param name="e">Eventdata about the mouse event</param>
        void panel_CursorMove(object sender, MouseEventArgs e)
        {
            // Shows the raw mouse coordinates from the event; for example X=12, Y=40 gives
            // "(12/40)".
            String str = String.Format(XYFormat, e.X, e.Y);
            _StatusBar.Panels[PanelIdxPosition].Text = str;
        }

        /// <summary>
        /// Normaly same implemenation as panel_CursorMove, but for extension informations.
        /// </summary>
        /// <param name="Location">Mouse X,Y location</param>
        /// <param name="Extension">Current Extension of assembled item.</param>
        void panel_ExtensionUpdate(Point Location, Size Extension)
        {
            // An empty point clears the panel instead of showing "(0/0)"; SetEmptyStatusBar relies
            // on this to blank the location and extension panels.
            String str = Location.IsEmpty ? String.Empty : String.Format(XYFormat, Location.X, Location.Y);
            _StatusBar.Panels[PanelIdxLocation].Text = str;
            str = Extension.IsEmpty ? String.Empty : String.Format(XYFormat, Extension.Width, Extension.Height);
            _StatusBar.Panels[PanelIdxExtension].Text = str;
        }

        /// <summary>
        /// New state information handler for the picture design area,
        /// Dependend of the selected item the status line was updated.
        /// </summary>
        /// <param name="Sender">Assembly panel that raised the event.</param>
        void panel_NewState(PictureAssemblyPanel Sender)
        {
            // The icon always comes from the state handler, while the text may be replaced by the
            // selection below.
            _StatusBar.Panels[PanelIdxState].Appearance.Image = Sender.StateHandler.Icon;
            String str = Resources.Res.Text(Sender.StateHandler.Info);
            SetStatePanelText(Sender.State.SelectedItems, str);
            SetDesignerModePanel(Sender);
        }

        private void SetStatePanelText(PictureItem[] SelectedItems, String Text)
        {
            // With nothing selected the caller's text is kept, so panel_NewState shows the state
            // info and panel_NewSelection clears the panel.
            if (SelectedItems.Length != 0)
            {
                if (SelectedItems.Length > 1)
                {
                    // With several items only the count is shown, for example three items give the
                    // resource text formatted with 3.
                    Text = String.Format(Properties.Resources.SelectedItemAndCount, SelectedItems.Length);
                }
                else
                {
                    Text = SelectedItems[0].ItemName;
                }
            }
            _StatusBar.Panels[PanelIdxState].Text = Text;
        }

        private void SetDesignerModePanel(PictureAssemblyPanel Sender)
        {
            // Simulation hides the out-of-picture indicator and shows the animation mode; every
            // other state turns the indicator back on and shows draw or assembly mode.
            if (Sender.StateHandler is AssemblyControls.AssemblyState.SimulationState)
            {
                DisableOutOfPictureSymbol(Sender);
                SetPanelAppearance(_StatusBar.Panels[PanelIdxDesignerState], Properties.Resources.AnimationStr, DesignState.Instance.Default.Picture.AnimationFrameBackColor, Ressources.Bitmaps.pictur_animation_small);
            }
            else
            {
                EnableOutOfPictureSymbol(Sender);
                DrawOrAssemblyMode(Sender.State);
            }
        }

        /// <summary>
        /// Disables the out of the picture state show
        /// </summary>
        /// <param name="Sender"></param>
        public void DisableOutOfPictureSymbol(PictureAssemblyPanel Sender)
        {
            // The flag on the state data is set together with the panel visibility so that the two
            // stay in step.
            Sender.State.DisableOutSymbolState = true;
            _StatusBar.Panels[PanelIdxOutOfSymbol].Visible = false;
        }
        /// <summary>
        /// Enables the out of picture state show
        /// </summary>
        /// <param name="Sender"></param>
        public void EnableOutOfPictureSymbol(PictureAssemblyPanel Sender)
        {
            Sender.State.DisableOutSymbolState = false;
            _StatusBar.Panels[PanelIdxOutOfSymbol].Visible = true;
        }

        /// <summary>
        /// Sets the Draw or Assembly Mode depending on there flags
        /// </summary>
        /// <param name="State">PictureAssmeblyStateData</param>
        private void DrawOrAssemblyMode(PictureAssemblyStateData State)
        {
            if (State.DrawMode == true)
            {
                SetPanelAppearance(_StatusBar.Panels[PanelIdxDesignerState],
                                    Properties.Resources.DrawingStr,
                                    DesignState.Instance.Default.Picture.DrawFrameBackColor,
                                    Ressources.Bitmaps.picture_drawing_small);
            }
            else
            {
                SetPanelAppearance(StatusBar.Panels[PanelIdxDesignerState],
                                    Properties.Resources.AssemblyStr,
                                    DesignState.Instance.Default.Picture.AssemblyFrameBackColor,
                                    Ressources.Bitmaps.picture_montage_small);
            }
        }

        /// <summary>
        /// Sets the panel information to Text, Image and BackColor
        /// </summary>
        /// <param name="panel">UltraStatusPanel to Use</param>
        /// <param name="Text">Text to show</param>
        /// <param name="BackColor">BackCOlor to set</param>
        private void SetPanelAppearance(Infragistics.Win.UltraWinStatusBar.UltraStatusPanel panel, String Text,
                                                                                  Color BackColor, Image Img)
        {
            panel.Text = Text;
            panel.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // Both gradient colors are set to the same value so the panel shows one flat color.
            panel.Appearance.BackColor2 = panel.Appearance.BackColor = BackColor;
            panel.Appearance.Image = Img;
            panel.Appearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
            panel.Appearance.ImageHAlign = Infragistics.Win.HAlign.Left;
        }

        /// <summary>
        /// Key information handler, update picture status bar.
        /// </summary>
        /// <param name="KeyText">Current Selected key.</param>
        private void panel_NewKey(string KeyText)
        {
            _StatusBar.Panels[PanelIdxKeyState].Text = KeyText;
        }

        /// <summary>
        /// Selection changed event handler.
        /// Updates the state bar.
        /// </summary>
        /// <param name="SelectedItems">Current selected items</param>
        private void panel_NewSelection(PictureItem[] SelectedItems)
        {
            SetStatePanelText(SelectedItems, String.Empty);
        }

        /// <summary>
        /// reacts on zoom requests from the panel.
        /// </summary>
        /// <param name="sender">assembly panel raised the event.</param>
        /// <param name="e">zoom information data.</param>
        void panel_ZoomRequested(object sender, ZoomRequestedEventArgs e)
        {
            // ZoomDelta may be negative; the sum is clamped to the spin box range because setting
            // Value outside Minimum and Maximum throws.
            decimal nextValue = Zoom.Value + e.ZoomDelta;
            if (nextValue < Zoom.Minimum)
            {
                nextValue = Zoom.Minimum;
            }
            if (nextValue > Zoom.Maximum)
            {
                nextValue = Zoom.Maximum;
            }
            Zoom.Value = nextValue;
        }
        #endregion

        #region Methodes that handles the designer state events

        void State_OnDrawMode(PictureAssemblyStateData Current, bool isActive)
        {
            // When draw mode ends the draw symbol panel is cleared.
            String TxT = String.Empty;
            if (isActive == true)
            {
                TxT = Current.DrawItemName;
            }
            _StatusBar.Panels[PanelIdxDrawSymbol].Text = TxT;
            DrawOrAssemblyMode(Current);
        }

        /// <summary>
        /// Event handler to handle the picture size change.
        /// So need to setting the picture size.
        /// </summary>
        void State_PictureSize(PictureAssemblyStateData Sender)
        {
            String pictureSize = String.Format(XYFormat, Sender.OriginSize.Width, Sender.OriginSize.Height);
            _StatusBar.Panels[PanelIdxPictureSize].Text = pictureSize;
        }

        /// <summary>
        /// Event handler to change the symbol for scaling and size drawing mode.
        /// </summary>
        void State_SizeModeToggle(PictureAssemblyStateData Sender)
        {
            ImagePanel(_StatusBar.Panels[PanelIdxSizeState],
                        Sender.SizeScaleModeFlag ? DrawingIcons.Instance.Size : DrawingIcons.Instance.Scale);
        }

        private void ImagePanel(Infragistics.Win.UltraWinStatusBar.UltraStatusPanel panel, Image Image)
        {
            panel.Appearance.Image = Image;
            panel.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
            panel.Appearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
        }

        /// <summary>
        /// Event handler to set depending on the flags in PictureAssemblyStateData
        /// the correct expansion images.
        /// </summary>
        void State_OutPictureSymbol(PictureAssemblyStateData Sender)
        {
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel panel = _StatusBar.Panels[PanelIdxOutOfSymbol];
            // Work with flags
            OutRect OutState = Sender.OutSymbolState;
            // Everthing is perfect
            if (OutState == OutRect.Correct)
            {
                ImagePanel(panel, Ressources.Bitmaps.PictureInAll);
            }
            else
            {
                // The indicator is built on a transparent bitmap the size of the all-inside image,
                // and each out-of-bounds side image is drawn on top at the origin. Several sides
                // can be flagged at the same time and their images then overlap.
                Size current = Ressources.Bitmaps.PictureInAll.Size;
                Bitmap result = new Bitmap(current.Width, current.Height);
                List<Image> DrawList = new List<Image>();

                if ((OutState & OutRect.Top) == OutRect.Top)
                {
                    DrawList.Add(Ressources.Bitmaps.PictureTOut);
                }
                if ((OutState & OutRect.Bottom) == OutRect.Bottom)
                {
                    DrawList.Add(Ressources.Bitmaps.PictureBOut);
                }
                if ((OutState & OutRect.Left) == OutRect.Left)
                {
                    DrawList.Add(Ressources.Bitmaps.PictureLOut);
                }
                if ((OutState & OutRect.Right) == OutRect.Right)
                {
                    DrawList.Add(Ressources.Bitmaps.PictureROut);
                }
                using (Graphics gr = Graphics.FromImage(result))
                {
                    foreach (Image I in DrawList)
                    {
                        gr.DrawImage(I, 0, 0);
                    }
                }
                // A new bitmap is made on every call and handed to the panel; the earlier image is
                // not disposed here.
                ImagePanel(panel, result);
            }
        }
        #endregion

        #region Methodes to handle the layer status information
        public void LayerUpdate(VisuItem Updated, ItemEvents.SetAction Action, object Item)
        {
            // Inserts both pictuer if neccesary into the panel
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel panel = _StatusBar.Panels[PanelIdxLayerState];
            // A new host panel is built on each call. Any action other than Changed, or a payload
            // that is not a Layer.Information array, leaves it empty and so clears the indicators.
            Panel ControlPanel = new Panel();
            ControlPanel.Dock = DockStyle.Fill;
            ControlPanel.BackColor = _StatusBar.PanelAppearance.BackColor;
            if (Action == ItemEvents.SetAction.Changed)
            {
                Layer.Information[] Infos = Item as Layer.Information[];
                bool Locked = false;
                bool Invisible = false;
                if (Infos != null)
                {
                    foreach (Layer.Information info in Infos)
                    {
                        // The flags are combined over all layers: one locked or one hidden layer
                        // is enough to show its icon.
                        Locked |= info.Locked;
                        Invisible |= !info.Visible;
                    }
                }
                int width = ControlPanel.Margin.Left;
                if (Locked)
                {
                    PictureBox Lock = MakePictureBox(Ressources.Bitmaps.keylock, new Point(ControlPanel.Margin.Left, ControlPanel.Margin.Top));
                    ControlPanel.Controls.Add(Lock);
                    // The eye icon is placed after the lock icon when the lock is shown, and at
                    // the left margin otherwise.
                    width += Lock.Right + Lock.Margin.Right;
                }
                if (Invisible)
                {
                    PictureBox Invis = MakePictureBox(Ressources.Bitmaps.eye, new Point(width, ControlPanel.Margin.Top));
                    ControlPanel.Controls.Add(Invis);
                }
            }
            // Layout is suspended while the hosted control is swapped, so the bar is laid out only
            // once.
            _StatusBar.SuspendLayout();
            panel.Control = ControlPanel;
            _StatusBar.ResumeLayout();
        }

        private static PictureBox MakePictureBox(Image Img, Point Pos)
        {
            PictureBox pic = new PictureBox();
            pic.Image = Img;
            pic.Location = Pos;
            pic.SizeMode = PictureBoxSizeMode.AutoSize;
            return pic;
        }

        #endregion

        #region Methodes to setup and prepare the statusbar for further operations

        /// <summary>
        /// Initializes the StatusBar for a new Assembly Panel state
        /// </summary>
        /// <param name="StatusBar">StatusBar to handles</param>
        /// <param name="Panel">assembly panel</param>
        public void InitNewState(Infragistics.Win.UltraWinStatusBar.UltraStatusBar StatusBar,
                                 PictureAssemblyPanel Panel)
        {
            // The status bar must be set before the update calls below, because they all write to
            // its panels.
            _StatusBar = StatusBar;
            // OS themes are turned off, probably so the back colors set by SetPanelAppearance are
            // not overridden by the theme.
            _StatusBar.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            panel_NewState(Panel);
            PictureAssemblyStateData stateData = Panel.State;
            State_PictureSize(stateData);
            State_OutPictureSymbol(stateData);
            State_SizeModeToggle(stateData);
        }

        /// <summary>
        /// Set all needed locations and extensions to an empty value.
        /// </summary>
        public void SetEmptyStatusBar()
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0);
            panel_CursorMove(this, e);
            panel_ExtensionUpdate(new Point(), new Size());
        }
        #endregion

        #region Methodes handles and prepares the zoom buttons and zooming

        private const int MinZoom = 1, MaxZoom = 500, DefaultZoom = 100, LargeZoom = 400;
        NumericUpDown _Zoom = null;
        Button _FitToPage = null;
        Button _Unscaled = null;
        Button _LargeScale = null;
        /// <summary>
        /// Current Zoom value.
        /// </summary>
        public NumericUpDown Zoom { get { return _Zoom; } }

        /// <summary>
        /// Here we going to add all needed zoom controls.
        /// </summary>
        /// <param name="Zoom_ValueChanged"></param>
        /// <param name="Zoom_ButtonClicked"></param>
        public void addZoomControls(EventHandler Zoom_ValueChanged, EventHandler Zoom_ButtonClicked, ContextMenuStrip StripZoom,
                                    FitScaling Current)
        {
            _CurrentFitScaling = Current;
            ZoomButtonClicked += Zoom_ButtonClicked;

            _Zoom = new NumericUpDown();
            // The minimum is the literal 1, which equals MinZoom; the two values must be kept
            // equal.
            _Zoom.Minimum = 1;
            _Zoom.Maximum = MaxZoom;
            _Zoom.Increment = 1;
            _Zoom.Value = DefaultZoom;
            _Zoom.DecimalPlaces = 0;
            _Zoom.TextAlign = HorizontalAlignment.Right;

            _Zoom.Dock = DockStyle.Fill;
            _Zoom.ValueChanged += Zoom_ValueChanged;
            _Zoom.ContextMenuStrip = StripZoom;            // used context menu for zooming factor

            // All menu items share one handler, which reads the zoom percentage from each item's
            // Tag.
            EventHandler click = new EventHandler(toolStripMenuItem_Click);
            foreach (ToolStripItem itm in StripZoom.Items)
            {
                itm.Click += click;
            }

            ToolTip tip = new ToolTip();
            // The zoom box and all three buttons get the zoom panel's tooltip text.
            string tiptext = _StatusBar.Panels[PanelIdxZoom].ToolTipText;
            tip.SetToolTip(_Zoom, tiptext);
            _StatusBar.Panels[PanelIdxZoom].Control = _Zoom;

            Size BtnSize = new Size(_StatusBar.Panels[PanelIdxZoomButtons].Width, _StatusBar.Height);
            int WidthFit = 85, WidthZoomOut = 65;
            // The buttons are 2 pixels shorter than the bar, so they fit inside the panel.
            int Height = BtnSize.Height - 2;
            Point Pos = new Point(0, 0);
            // First fitting button
            Size SetSize = new Size(WidthFit, Height);
            _FitToPage = CreateZoomButton(tip, tiptext, SetSize, Properties.Resources.FitPicture,
                                                   Ressources.Bitmaps.Zoom, new EventHandler(FitBtn_Click), Pos);
            // Each button starts after the previous one's width plus its right margin; for example
            // 85 plus a margin of 3 places the second button at X=88.
            Pos.X += _FitToPage.Margin.Right + _FitToPage.Width;
            // Second zoom out button
            SetSize.Width = WidthZoomOut;
            _Unscaled = CreateZoomButton(tip, tiptext, SetSize, Properties.Resources.OriginalSize,
                                         Ressources.Bitmaps.ZoomOut, new EventHandler(_Unscaled_Click), Pos);
            Pos.X += _Unscaled.Margin.Right + _Unscaled.Width;
            // zoom in button
            _LargeScale = CreateZoomButton(tip, tiptext, SetSize, Properties.Resources.ZoomSize,
                                                         Ressources.Bitmaps.ZoomIn, new EventHandler(_LargeScale_Click), Pos);

            Panel paneControls = new Panel();
            paneControls.AutoSize = true;
            paneControls.AutoSizeMode = AutoSizeMode.GrowOnly;
            paneControls.Controls.Add(_FitToPage);
            paneControls.Controls.Add(_Unscaled);
            paneControls.Controls.Add(_LargeScale);
            // The panel width is taken from the preferred size of the auto-sized container, so all
            // three buttons are visible.
            _StatusBar.Panels[PanelIdxZoomButtons].Width = paneControls.PreferredSize.Width;
            _StatusBar.Panels[PanelIdxZoomButtons].Control = paneControls;
        }

        /// <summary>
        /// Helper methode to create buttons for the three zoom operation (2).
        /// </summary>
        /// <returns>New Button control.</returns>
        private Button CreateZoomButton(ToolTip tip, String tiptext, Size BtnSize, String Text, Image Image,
                                        EventHandler OnClick, Point Pos)
        {
            Button ret = new Button();
            ret.Text = Text;
            ret.Location = Pos;
            ret.Size = BtnSize;
            ret.Image = Image;
            ret.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ret.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            ret.Size = BtnSize;
            ret.Click += OnClick;
            tip.SetToolTip(ret, tiptext);
            return ret;
        }

        internal event EventHandler ZoomButtonClicked;
        void OnZoomButtonClicked()
        {
            // Raised only by the three buttons. The context menu and ZoomRequested change the
            // value without raising this event.
            if (ZoomButtonClicked != null)
            {
                ZoomButtonClicked(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Handles the maximum zoom button.
        /// </summary>
        void _LargeScale_Click(object sender, EventArgs e)
        {
            _Zoom.Value = LargeZoom;
            OnZoomButtonClicked();
        }

        /// <summary>
        /// Handles the default scaling button.
        /// </summary>
        void _Unscaled_Click(object sender, EventArgs e)
        {
            _Zoom.Value = DefaultZoom;
            OnZoomButtonClicked();
        }

        /// <summary>
        /// Handles the fit button. Hereby the fit scaling factor is calculated.
        /// </summary>
        void FitBtn_Click(object sender, EventArgs e)
        {
            // The fit value from the delegate is clamped into the spin box range. addZoomControls
            // must have run first, because it sets the delegate.
            _Zoom.Value = Math.Min(Math.Max(_Zoom.Minimum, _CurrentFitScaling()), _Zoom.Maximum);
            OnZoomButtonClicked();
        }

        /// <summary>
        /// Handles the zoom dropdown menu inheritates a set percentage value.
        /// </summary>
        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null)
            {
                string text = item.Tag as string;
                if (text != null)
                {
                    try
                    {
                        // The Tag must hold an integer inside the range; if parsing fails, or the
                        // value is outside the range and Value throws, the exception is caught and
                        // the zoom stays as it was.
                        _Zoom.Value = Int32.Parse(text);
                    }
                    catch
                    {
                        // wrong format => value stays unchanged
                    }
                }
            }
        }

        private const string XYFormat = "({0}/{1})";

        public float Scaling
        {
            get
            {
                return (float)(float)_Zoom.Value;
            }
            set
            {
                // Values outside Minimum to Maximum throw; fractional values are accepted even
                // though DecimalPlaces is 0.
                _Zoom.Value = (Decimal)value;
            }
        }

        public delegate int FitScaling();

        FitScaling _CurrentFitScaling = null;
        #endregion

        #region Methodes to Add and Remove Panel handling

        public void addPanelHandler(PictureAssemblyPanel panel)
        {
            panel.CursorMove += panel_CursorMove;
            panel.ExtensionUpdate += panel_ExtensionUpdate;
            panel.NewStatePanel += panel_NewState;
            panel.NewKey += new PictureAssemblyPanel.NewKeyState(panel_NewKey);
            panel.NewSelection += new PictureAssemblyPanel.NewSelectionHandler(panel_NewSelection);
            panel.ZoomRequested += new EventHandler<ZoomRequestedEventArgs>(panel_ZoomRequested);

            // Adds all needed handler to update the environment depending no panel state changes            
            PictureAssemblyStateData stateData = panel.State;
            stateData.OnDrawMode += State_OnDrawMode;
            stateData.PictureSize += State_PictureSize;
            stateData.SizeModeToggle += State_SizeModeToggle;
            stateData.OutPictureSymbol += State_OutPictureSymbol;
            // Called after the OutPictureSymbol subscription, so the indicator for the current
            // state is shown straight away.
            panel.State.CheckPictureOutState();
        }

        public void removePanelHandler(PictureAssemblyPanel panel)
        {
            PictureAssemblyStateData stateData = panel.State;
            // Must mirror addPanelHandler. A handler left subscribed keeps this instance alive and
            // keeps it writing to the status bar.
            stateData.PictureSize -= State_PictureSize;
            stateData.OnDrawMode -= State_OnDrawMode;
            stateData.SizeModeToggle -= State_SizeModeToggle;
            stateData.OutPictureSymbol -= State_OutPictureSymbol;

            panel.CursorMove -= panel_CursorMove;
            panel.ExtensionUpdate -= panel_ExtensionUpdate;
            panel.NewStatePanel -= panel_NewState;
            panel.NewKey -= panel_NewKey;
            panel.NewSelection -= panel_NewSelection;
            panel.ZoomRequested -= panel_ZoomRequested;
        }
        #endregion
    }
}
