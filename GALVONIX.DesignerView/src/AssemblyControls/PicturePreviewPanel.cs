/*
 * Read-only preview panel that shows a single symbol, type or bitmap, or a whole picture, taken
 * either from the library or from the current project. Scrolling, mouse editing and the context
 * menu are switched off, and single and double clicks are forwarded through PreviewClicked
 * together with the current scale. SetPicture decides the source for later ShowPreview and
 * ShowPicturePreview calls. Loading and painting are each wrapped in SaveSetEngineState and
 * RestoreEngineState, so the engine uses library colors, images and gradients only while those
 * calls run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GALVONIX.Ressources;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerControler;

using GALVONIX.ProjectData.BusinessObjects;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;

using GALVONIX.DynamicEngine;

using GALVONIX.Controls.Dialogs.Interfaces;

using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Symbol.ISymbol;

namespace GALVONIX.DesignerView.AssemblyControls
{
    public class PicturePreviewPanel : PictureAssemblyPanel, IPreviewPanel
    {
        #region Class constructor(s)
        public PicturePreviewPanel()
        {
            InitializeComponent();

            // Scrolling is off; FitPreviewSize scales a large picture down instead.
            AutoScroll = false;
            HorizontalScroll.Enabled = false;
            VerticalScroll.Enabled = false;
            _ShowLibElement = false;

            PictureBox.Cursor = Cursors.Default;

            this.contextMenuStripItems.Items.Clear();

            StateHandler = PictureAssemblyState.State(PictureAssemblyState.AssemblyStates.PreviewSelection, this);

            // One static symbol, created once and reused as the wrapper for every bitmap preview.
            _PreviewStatSymbol = DesignerModel.StaticSymbol.CreateNew("PreviewSymbol", Guid.NewGuid(), new Point(0, 0));

            // save engine state to restore after use
            _EngineState = Engine.SaveEngineState();           
        }
        #endregion

        #region Class fields
        bool _ShowLibElement;

        StaticSymbol _PreviewStatSymbol;
        /// <summary>
        /// Single slot for the saved engine state; each SaveSetEngineState call overwrites it, so
        /// saves and restores must be paired and not nested.
        /// </summary>
        Engine.EngineState _EngineState;

        private System.ComponentModel.IContainer components;

        #endregion

        #region Class event(s)
        public event PreviewClickHandler PreviewClicked;
        #endregion

        #region Reaction methods to user input
        /// <summary>
        /// Only clicks that carry MouseEventArgs are forwarded; the false flag marks a single
        /// click, and the button, location, picture and current X and Y scale are passed along.
        /// </summary>
        protected override void pictureBox_Click(object sender, EventArgs e)
        {
            if (PreviewClicked != null)
            {
                MouseEventArgs me = e as MouseEventArgs;
                if (me != null)
                {
                    PreviewClickArgs pce = new PreviewClickArgs(false, me.Button, me.Location, this.Picture, new PointF(State.SX, State.SY));
                    PreviewClicked(sender, pce);
                }
            }
        }
        /// <summary>
        /// Same as a click, but flagged as a double click.
        /// </summary>
        protected override void pictureBox_DoubleClick(object sender, EventArgs e)
        {
            if (PreviewClicked != null)
            {
                MouseEventArgs me = e as MouseEventArgs;
                if (me != null)
                {
                    PreviewClickArgs pce = new PreviewClickArgs(true, me.Button, me.Location, this.Picture, new PointF(State.SX, State.SY));
                    PreviewClicked(sender, pce);
                }
            }
        }
        /// <summary>
        /// Empty overrides replace the base mouse handling for down, move and up.
        /// </summary>
        protected override void pictureBox_MouseDown(object sender, MouseEventArgs e) { }
        protected override void pictureBox_MouseMove(object sender, MouseEventArgs e) { }
        protected override void pictureBox_MouseUp(object sender, MouseEventArgs e) { }
        #endregion

        #region Overriden Methods
        protected override void contextMenuStripItems_Opening(object sender, CancelEventArgs e) { }
        #endregion

        #region Operation functions

        /// <summary>
        /// Creates an empty white picture of the given size and makes it the State picture, which
        /// resizes the display through OriginSize; the background colors are then taken from that
        /// picture.
        /// </summary>
        private DesignerModel.Picture MakePreviewPicture(Size panelSize)
        {
            DesignerModel.Picture pict = DesignerModel.Picture.CreateNew("LibraryPreview", Guid.NewGuid(), 0,
                                                              new Point(0, 0), panelSize, Color.White, PictureTypes.SelectionMonitor);
            State.Picture = pict;

            // ensure NO border on thumb preview: use "BorderStyle=None"
            this.PictureBox.BorderStyle = BorderStyle.None;

            SetBackgroundColor(pict.BackColor);

            return pict;
        }

        // Anonym selected item in preview region
        public void SetPicture(String pictureName, bool showLibElement)
        {
            // Store locations where current, selected element's preview are stored;
            // this comes in handy when IN DESIGNER we've some designated 'shared-elements' with local location that should be previewed differently.
            _ShowLibElement = showLibElement;
        }

        /// <summary>
        /// The picture's own color goes to the picture area, while the frame around it uses the
        /// configured display back color when enabled and white otherwise.
        /// </summary>
        private void SetBackgroundColor(Color pictureBackColor)
        {
            // Read back color
            Color background = DesignState.Instance.Default.Drawing.UseDisplayBackColor
                                   ? DesignState.Instance.Default.Drawing.DisplayBackColor
                                   : Color.White;

            PictureBackColor(pictureBackColor);

            // Set framecolor between border and picture
            SetFrameColor(background);
        }

        #endregion

        #region show preview functions

        /// <summary>
        /// Shows one element, and null clears the preview. Library elements are looked up by the
        /// symbol's ID for static symbols and by the element's ID otherwise. Project elements come
        /// from the symbol or type managers, and bitmaps are wrapped in the shared preview symbol.
        /// If nothing is found, the previous preview stays.
        /// </summary>
        public void ShowPreview(PropertyOwnerBase bo)
        {
            if (bo == null)
            {
                ResetAll();
                return;
            }

            // save prior engine state, set proper engine state
            SaveSetEngineState();

            PictureItem pictItem = null;

            // check whether to get picture from library or library
            if (_ShowLibElement && !(bo is IBitmap)) // bitmap is different
            {
                if (bo is IStaticSymbol)
                {
                    pictItem = LibraryManager.Instance.GetItem(((IStaticSymbol)bo).Symbol.ID);   // Contained in packages
                }
                else
                {
                    pictItem = LibraryManager.Instance.GetItem(bo.ID);                           // (Multistate-) Types
                }
            }
            else
            {
                // NOT library 
                if (bo is ISymbol)
                {
                    pictItem = SymbolManager.Instance.GetItem(bo.ID);
                }
                else if (bo is IPictureElement && bo.IsType)
                {
                    pictItem = DynamicTypeManager.Instance.GetItem(bo.ID);
                }
                else if (bo is IBitmap)
                {
                    // for bitmap with SelectionMonitor, we wrap bitmap in  PictureItem
                    BitmapItem bi = new BitmapItem(bo.ID, new Point(0, 0));
                    VisuSymbolEx vs = new VisuSymbolEx();
                    vs.Add(bi);
                    // Each bitmap replaces the graphic of the shared preview symbol.
                    _PreviewStatSymbol.Graphic = vs;
                    pictItem = _PreviewStatSymbol;
                }
            }

            if (pictItem != null)
            {
                // The clone is moved to (5, 5) in a picture 10 pixels larger each way, leaving a 5
                // pixel margin: a 40x20 item gets a 50x30 picture.
                PictureItem clone = pictItem.Clone();
                clone.Origin = new Point(5, 5);

                // Create picture in prepared prevbox

                State.Picture = MakePreviewPicture(new Size(clone.Size.Width + 10, clone.Size.Height + 10));
                this.Picture.AddItem(clone);
            }

            // restore prior engine state
            RestoreEngineState();
        }
        
        /// <summary>
        /// Shows a whole picture from the library or the project. The clone gets a new Guid and
        /// sets the background from its own back color. Null clears the preview; if no picture is
        /// found, the previous one stays.
        /// </summary>
        public void ShowPicturePreview(PropertyOwnerBase bo)
        {
            if (bo == null)
            {
                ResetAll();
                return;
            }

            // save prior engine state, set proper engine state
            SaveSetEngineState();

            DesignerModel.Picture pict = null;

            // check whether to get picture from library or library
            if (_ShowLibElement)
            {
                pict = LibraryManager.Instance.GetPicture(bo.ID);
            }
            else
            {
                pict = PictureManager.Instance.GetPicture(bo.ID, true);
            }

            if (pict != null)
            {
                DesignerModel.Picture clone = pict.Clone(pict.ItemName, Guid.NewGuid(), 0);
                State.Picture = clone;
                // update background to fit current picture
                SetBackgroundColor(clone.BackColor);
            }

            // restore prior engine state
            RestoreEngineState();
        }

        public void ResetAll()
        {
            // Create dummy picture; on this the background is changed
            State.Picture = MakePreviewPicture(new Size());
        }

        /// <summary>
        /// Draws all layers with the reverse scale applied, inside an engine state swap so library
        /// resources are used when library elements are shown.
        /// </summary>
        protected override void PaintPicture(PaintEventArgs pea)
        {
            // save engine state, set self engine state
            SaveSetEngineState();

            pea.Graphics.Transform = State.ScaleReverse;
            Rectangle clip = PictureClipRectangle(pea.ClipRectangle);

            DynEngine.Instance.DrawPicture(pea.Graphics, this.State.Picture, clip, Layer.Instance.AllLayers);

            // restore prior engine state
            RestoreEngineState();
        }

        // preserve current engine state
        // set new engine state
        void SaveSetEngineState()
        {
            //  Keep current state on the storage
            _EngineState = Engine.SaveEngineState();
            // Notify Engine about current device
            if (_ShowLibElement)
            {
                // Only library previews switch resources; otherwise the restore afterwards puts
                // back the same state that was saved.
                Engine.SetEngineState(LibraryManager.Instance.Colors, LibraryManager.Instance.Images, LibraryManager.Instance.Gradients);
            }
        }

        void RestoreEngineState()
        {
            Engine.RestoreEngineState(_EngineState);
        }

        #endregion

        #region Resizing functions

        /// <summary>
        /// Computes a shrink factor for each side that overflows the panel minus scrollbar room and
        /// passes the larger one to LayoutPicture. Factors below 1 become 1, so small pictures are
        /// never enlarged.
        /// </summary>
        public void FitPreviewSize()
        {
            float scaleWidth = 1;
            float scaleHeight = 1;
            if (this.Picture != null && this.Picture.IsDisposed == false)
            {
                if (this.Picture.Size.Width > this.Size.Width - SystemInformation.VerticalScrollBarWidth)
                {
                    scaleWidth = GetScalingFactor(Picture.Size.Width, this.Width, SystemInformation.VerticalScrollBarWidth);
                }
                if (this.Picture.Size.Height > this.Size.Height - SystemInformation.HorizontalScrollBarHeight)
                {
                    scaleHeight = GetScalingFactor(Picture.Size.Height, this.Height, SystemInformation.HorizontalScrollBarHeight);
                }
            }
            float SizeFactor = Math.Max(scaleWidth, scaleHeight);
            if (SizeFactor < 1)
            {
                this.LayoutPicture(1);
            }
            else
            {
                this.LayoutPicture(SizeFactor);
            }
        }

        /// <summary>
        /// Picture size divided by the panel size minus the scrollbar and 2 pixels, rounded to 5
        /// decimals: 1000 in a 520 panel with a 17 pixel scrollbar gives 1000 / 501 = 1.99601.
        /// </summary>
        float GetScalingFactor(int panelSize, int panelDrawingSize, int scrollBarSize)
        {
            float sPanelSize = panelSize;
            float sPanelDrawingSize = panelDrawingSize - scrollBarSize - 2;

            float factor = (float)Math.Round(sPanelSize / sPanelDrawingSize, 5);
            return factor;
        }

        // Changes the new dimension of preview size
        internal void SetNewPreviewSize(Size newPanelSize)
        {
            // update the width to match the height 
            // (while re-sizing the preview window)
            if (Picture != null)
            {
                this.Picture.Size = newPanelSize;

                // sonst wird die Picture.Size nicht aktualisiert, 
                // wenn die PreviewPictureSize kleiner als das DesignPicture ist (nach Resize)
                //  PicturePreviewPanel.SetNewPreviewSize wird von Dialog::SetPreviewSize aufgerufen
            }
            // Setting OriginSize runs the size callback and raises PictureSize even when no
            // picture is set.
            State.OriginSize = newPanelSize;
        }

        #endregion

        #region Miscellaneous

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PicturePreviewPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PicturePreviewPanel";
            this.Size = new System.Drawing.Size(500, 349);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
