/*
 * Supplies shared icons and validating adapters that let an attribute dialog edit a picture and
 * its items. PictureAttributeAdapter and PictureItemAttributeAdapter wrap a model object. Their
 * getters read that object directly, while their setters first run a check and then route the
 * change through PictureManager or PictureItemManager instead of writing the model. The picture
 * checks live in the PictureCheck singleton, which shows a modal error or query box and returns
 * false when it refuses a value, so a refused set leaves the model unchanged. DrawingIcons is a
 * singleton holding the small drawing-item images.
 */
using GALVONIX.Controls.Dialogs;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.Resources;
using System;
using System.Drawing;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    using Picture = GALVONIX.DesignerModel.Picture;
    internal class DrawingIcons
    {
        /// <summary>
        /// Shared instance, created with the type, so the list-based icons are loaded then.
        /// </summary>
        internal static DrawingIcons Instance { get { return _Instance; } }

        private static DrawingIcons _Instance = new DrawingIcons();

        /// <summary>
        /// Each construction reads ten entries from the shared small image list by their enum
        /// index; because the constructor is public, any further instance loads them again.
        /// </summary>
        public DrawingIcons()
        {
            System.Windows.Forms.ImageList ImgList = GALVONIX.Resources.Res.ImageListDrawingItemSmall;

            this.Origin = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.Origin];
            this.Scale = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.Scale];
            this.Rotate = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.Rotate];
            this.Size = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.ItemSize];
            this.Empty = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.Empty];
            this.Selection = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.Selection];
            this.Selected = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.Selected];
            this.Move = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.Move];
            this.Context = ImgList.Images[(int) Res.IndexImageListDrawingItemSmall.Context];
            this.GridOrigin = ImgList.Images[(int)Res.IndexImageListDrawingItemSmall.GridOrigin];
        }

        /// <summary>
        /// These getters return the bitmap resource on every access instead of storing it like the
        /// list-based icons below.
        /// </summary>
        public Image Cursor { get { return GALVONIX.Ressources.Bitmaps.DrawItem_Cursor; } }
        public Image Rect { get { return GALVONIX.Ressources.Bitmaps.DrawItem_Rectangle; } }
        public Image RRect { get { return GALVONIX.Ressources.Bitmaps.DrawItem_RRectangle; } }
        public Image Ellipse { get { return GALVONIX.Ressources.Bitmaps.DrawItem_Elipse; } }
        public Image Circle { get { return GALVONIX.Ressources.Bitmaps.DrawItem_Circle; } }
        public Image EllipseArc { get { return GALVONIX.Ressources.Bitmaps.DrawItem_ElipseArc; } }
        public Image CircleArc { get { return GALVONIX.Ressources.Bitmaps.DrawItem_CircleArc; } }
        public Image Polyline { get { return GALVONIX.Ressources.Bitmaps.DrawItem_Line; } }
        public Image Polygon { get { return GALVONIX.Ressources.Bitmaps.DrawItem_Poligon; } }
        public Image Text { get { return GALVONIX.Ressources.Bitmaps.DrawItem_Text; } }
        public Image Image { get { return GALVONIX.Ressources.Bitmaps.DrawItem_Picture; } }
        public Image Simulation { get { return GALVONIX.Ressources.Bitmaps.Simulation; } }

        //! Origin icon
        public Image Origin { get; private set; }
        //! Scale icon
        public Image Scale { get; private set; }
        //! Rotate icon
        public Image Rotate { get; private set; }
        //! Resize icon
        public Image Size { get; private set; }
        //! Empty icon
        public Image Empty { get; private set; }
        //! Selection icon
        public Image Selection { get; private set; }
        //! Selected icon
        public Image Selected { get; private set; }
        //! Move icon
        public Image Move { get; private set; }
        //! Context icon
        public Image Context { get; private set; }

        /// <summary>
        /// Grid origin icon, taken from the same image list as the icons above.
        /// </summary>
        public Image GridOrigin { get; private set; }
    }

    internal class PictureCheck : ICheckPicture
    {
        /// <summary>
        /// The private constructor makes _Instance the only object, and callers reach it only
        /// through the ICheckPicture interface.
        /// </summary>
        private PictureCheck() { }
        private static PictureCheck _Instance = new PictureCheck();

        public static ICheckPicture Inst { get { return _Instance; } }

        public bool CheckPictureType(PictureTypes newtype)
        {
            // Only a type that includes the StartupPicture flag is checked, and only while a
            // startup picture already exists; any other type passes.
            if ((newtype & PictureTypes.StartupPicture) == PictureTypes.StartupPicture)
                if (PictureManager.Instance.HasStartpuPicture())
                {
                    GALVONIXMessageBox Dlg = new GALVONIXMessageBox(Res.Text("DlgStartupDef"),
                            Res.Text("DlgStartupPicture"),
                            new string[] { Res.Text("DlgYesNewStartup"), Res.Text("DlgCancelSetting") },
                            null);

                    Dlg.Text = Res.Text("DlgQuery");
                    // Result is preset to 1 before the dialog is shown, so unless the dialog
                    // changes it the check returns false and the new type is refused.
                    Dlg.Result = 1;
                    Dlg.ShowDialog();
                    if (Dlg.Result == 1)
                        return false;
                }

            return true;
        }

        public bool CheckSize(Size NewSize)
        {
            // Width and height must each lie in 1 to 65534: a size of 0x100 or 65535x10 is
            // rejected, while 65534x65534 passes.
            if (NewSize.Width <= 0 || NewSize.Height <= 0 ||
                NewSize.Width >= UInt16.MaxValue || NewSize.Height >= UInt16.MaxValue)
            {
                string text = String.Format(Res.Text("DlgInvalidValue"), NewSize.ToString());
                GALVONIXMessageBox Dlg = new GALVONIXMessageBox(Res.Text("DlgPictureSize"), text, new string[] { Res.Text("DlgClose") }, null);
                Dlg.Text = Res.Text("DlgError");
                Dlg.ShowDialog();
                return false;
            }
            return true;
        }

        public bool CheckOrigin(Point Pos)
        {
            // Unlike CheckSize, the bound here is inclusive and applies to the absolute value: X =
            // -65535 passes, and 65536 is rejected.
            if (Math.Abs(Pos.X) > UInt16.MaxValue || Math.Abs(Pos.Y) > UInt16.MaxValue)
            {
                string text = String.Format(Res.Text("DlgInvalidValue"), Pos.ToString());
                GALVONIXMessageBox Dlg = new GALVONIXMessageBox(Res.Text("DlgPictureOrigin"), text, new string[] { Res.Text("DlgClose") }, null);
                Dlg.Text = Res.Text("DlgError");
                Dlg.ShowDialog();
                return false;
            }
            return true;
        }

        public bool CheckNumber(int NewNumber)
        {
            // Whether the number is valid is decided by PictureManager; this method only adds the
            // error dialog.
            if (!PictureManager.Instance.CheckNumber(NewNumber))
            {
                string text = String.Format(Res.Text("DlgInvalidValue"), NewNumber.ToString());
                GALVONIXMessageBox Dlg = new GALVONIXMessageBox(Res.Text("DlgPictureNumber"), text, new string[] { Res.Text("DlgClose") }, null);
                Dlg.Text = Res.Text("DlgError");
                Dlg.ShowDialog();
                return false;
            }
            return true;
        }

        public bool CheckName(string NewName)
        {
            // As with CheckNumber, the rule comes from PictureManager, and the refused name itself
            // is shown in the message.
            if (!PictureManager.Instance.CheckName(NewName))
            {
                string text = String.Format(Res.Text("DlgInvalidValue"), NewName);
                GALVONIXMessageBox Dlg = new GALVONIXMessageBox(Res.Text("DlgPictureName"), text, new string[] { Res.Text("DlgClose") }, null);
                Dlg.Text = Res.Text("DlgError");
                Dlg.ShowDialog();
                return false;
            }
            return true;
        }

    }

    internal class PictureAttributeAdapter : IPicture
    {
        /// <summary>
        /// The wrapped picture; every getter reads it and every setter hands it to PictureManager.
        /// </summary>
        private DesignerModel.Picture _InUse;

        public DesignerModel.Picture Picture { get { return _InUse; } }

        protected PictureAttributeAdapter(DesignerModel.Picture InUse)
        {
            _InUse = InUse;
        }

        /// <summary>
        /// Returns null for a null picture, so callers must test the result before using it.
        /// </summary>
        public static IPicture Create(DesignerModel.Picture InUse)
        {
            if (InUse == null)
                return null;

            return new PictureAttributeAdapter(InUse);
        }

        public string ItemName
        {
            get { return _InUse.ItemName; }
            set
            {
                // When CheckName refuses the value it has already shown the error, and the picture
                // keeps its old name.
                if (PictureCheck.Inst.CheckName(value))
                    PictureManager.Instance.RenamePicture(_InUse, value);
            }
        }

        public int Number
        {
            get { return _InUse.Number; }
            set
            {
                if (PictureCheck.Inst.CheckNumber(value))
                    PictureManager.Instance.ChangeNumber(_InUse, value);
            }
        }

        public Color BackColor
        {
            get { return _InUse.BackColor; }
            set
            {
                // Back color and back image are passed on without any check.
                PictureManager.Instance.ChangeAttribute(_InUse, PictureAttribute.BackColor, value);
            }
        }

        public ImageData BackImage
        {
            get { return _InUse.BackImage; }
            set
            {
                PictureManager.Instance.ChangeAttribute(_InUse, PictureAttribute.BackImage, value);
            }
        }

        public PictureTypes PictureType
        {
            get { return _InUse.PictureType; }
            set
            {
                // If the user declines to replace the existing startup picture, the type stays as
                // it was.
                if (PictureCheck.Inst.CheckPictureType(value))
                    PictureManager.Instance.ChangeType(_InUse, value);
            }
        }

        public Point Origin
        {
            get { return _InUse.Origin; }
            set
            {
                if (PictureCheck.Inst.CheckOrigin(value))
                    PictureManager.Instance.ChangeAttribute(_InUse, PictureAttribute.Origin, value);
            }
        }

        public Size Size
        {
            get { return _InUse.Size; }
            set
            {
                if (PictureCheck.Inst.CheckSize(value))
                    PictureManager.Instance.ChangeAttribute(_InUse, PictureAttribute.Size, value);
            }
        }

    }


    internal class PictureItemAttributeAdapter : AttributeCheck, ISymbol
    {
        /// <summary>
        /// _InUse and _Parent, used below, and the Check methods come from AttributeCheck.
        /// </summary>
        protected PictureItemAttributeAdapter(PictureItem InUse, Picture Parent)
            : base(InUse, Parent)
        {
        }

        public static ISymbol Create(PictureItem InUse, Picture Parent)
        {
            // Both the item and its parent picture are required because most changes are routed
            // through the parent; either one being null gives null.
            if (InUse == null || Parent == null)
                return null;

            return new PictureItemAttributeAdapter(InUse, Parent);
        }

        public PictureItem Item { get { return _InUse; } }

        public string ItemName
        {
            get { return _InUse.ItemName; }
            set
            {
                if (CheckName(value))
                    PictureManager.Instance.RenameItemInPicture(_Parent, _InUse, value);
            }
        }

        public virtual Point Origin
        {
            get { return _InUse.Origin; }
            set
            {
                // Item values are checked by the inherited AttributeCheck methods, not by
                // PictureCheck.
                if (CheckOrigin(value))
                    PictureManager.Instance.MoveItemInPicture(_Parent, _InUse, value, false);
            }
        }

        public float ScalingX
        {
            get { return _InUse.ScalingX; }
            set
            {
                // Scale is set as an X/Y pair: the new X is combined with the current Y, so a
                // current scale of (1.5, 2.0) set to 3 gives (3, 2.0), which is checked and
                // applied as a whole.
                PointF pos = new PointF(0, _InUse.ScalingY);
                pos.X = value;
                if (CheckScale(pos))
                    PictureManager.Instance.ScaleItemInPicture(_Parent, _InUse, pos, false);
            }
        }

        public float ScalingY
        {
            get { return _InUse.ScalingY; }
            set
            {
                // Mirror of ScalingX: the current X is kept and only Y is replaced.
                PointF pos = new PointF(_InUse.ScalingX, 0);
                pos.Y = value;
                if (CheckScale(pos))
                    PictureManager.Instance.ScaleItemInPicture(_Parent, _InUse, pos, false);
            }
        }

        public float Rotation
        {
            get { return _InUse.Rotation; }
            set
            {
                if (CheckRotate(value))
                    PictureManager.Instance.RotateItemInPicture(_Parent, _InUse, value);
            }
        }

        /// <summary>
        /// Size is read-only here; resizing goes through ItemSize.
        /// </summary>
        public Size Size
        {
            get { return _InUse.Size; }
        }

        public Size ItemSize
        {
            get { return _InUse.ItemSize; }
            set
            {
                if (CheckSize(value))
                    PictureManager.Instance.SizeItemInPicture(_Parent, new PictureItem[] { _InUse }, new Size[] { value }, false);
            }
        }

        public int Layer
        {
            get { return _InUse.Layer; }
            set
            {
                if (CheckLayer(value))
                    PictureManager.Instance.SetItemLayer(_Parent, _InUse, value);
            }
        }

        public int CornerSize
        {
            get
            {
                return this._InUse.CornerSize;
            }
            set
            {
                // Corner size and pen width skip the checks and the parent picture and go straight
                // to PictureItemManager.
                PictureItemManager.Instance.SetCornerSize(this._InUse, value);
            }
        }

        public int PenWidth
        {
            get
            {
                return this._InUse.PenWidth;
            }
            set
            {
                PictureItemManager.Instance.SetPenWidth(this._InUse, value); ;
            }
        }

        public GALVONIX.GraphicEngine.VisuSymbolEx Graphic
        {
            get
            {
                return this._InUse.Graphic;
            }
        }

        public Image Image
        {
            get
            {
                return _InUse.Image;
            }
        }

        public PictureItem.ItemAction CanDo
        {
            get
            {
                return _InUse.CanDo;
            }
        }


    }
}
