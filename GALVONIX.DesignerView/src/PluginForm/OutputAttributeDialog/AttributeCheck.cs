/*
 * Validates edits to one picture item against its parent picture before they are applied. Each
 * Check method asks the picture manager or the layer registry whether the new value is allowed and
 * returns true when it is. Otherwise it shows a modal error dialog naming the rejected value and
 * returns false. The origin, scale and size checks first replace each unchanged component with a
 * neutral value, so only the edited component is judged.
 */
using System;
using System.Drawing;
using GALVONIX.Controls.Dialogs;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
	class AttributeCheck
	{
        protected DesignerModel.PictureItem _InUse;
        protected DesignerModel.Picture _Parent;

        public AttributeCheck(DesignerModel.PictureItem InUse, DesignerModel.Picture BasePicture)
		{
			_Parent = BasePicture;
			_InUse = InUse;
		}

        /// <summary>
        /// Fills the value into the "DlgInvalidValue" text for the message and uses InvalidTextKey
        /// for the heading text; ShowDialog blocks until the user closes the dialog.
        /// </summary>
        protected void invalidDialog(string InvalidValue, string InvalidTextKey)
        {
            string dlgMsg = string.Format(Resources.Res.Text("DlgInvalidValue"), InvalidValue);
            GALVONIXMessageBox dialog = new GALVONIXMessageBox(Resources.Res.Text(InvalidTextKey),
                dlgMsg, new string[] { Resources.Res.Text("DlgClose") });
            dialog.Text = Resources.Res.Text("DlgError");
            dialog.ShowDialog();
        }

        /// <summary>
        /// Rejects any name the picture manager reports as already present in the parent picture.
        /// </summary>
        protected bool CheckName(string NewName)
        {
            if (DesignerControler.PictureManager.Instance.HasItemInPicture(_Parent, NewName))
            {
                invalidDialog(NewName, "DlgSymbolName");
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// An unchanged position passes without a manager call. Example: old (10,20) and new
        /// (10,35) keep Y at 35 but replace X with the parent's origin X, so (parent X, 35) is
        /// checked.
        /// </summary>
        protected bool CheckOrigin(Point NewPos)
        {
            if (_InUse.Origin.Equals(NewPos))
            {
                return (true);
            }
            else
            {
                Point old = _InUse.Origin;
                Point item = NewPos;

                if (item.X == old.X ) { item.X = _Parent.Origin.X; }
                if (item.Y == old.Y ) { item.Y = _Parent.Origin.Y; }

                if (!DesignerControler.PictureManager.ValidItemMovement(_Parent, _InUse, item))
                {
                    // The dialog reports the position as entered, not the adjusted point that was
                    // checked.
                    string ValStr = NewPos.ToString();
                    invalidDialog(ValStr, "DlgSymbolOrigin");
                    return (false);
                }
            }

            return (true);
        }

        protected bool CheckRotate(float NewValue)
        {
            if (!DesignerControler.PictureManager.ValidItemRotation(_Parent, _InUse, NewValue))
            {
                string ValStr = NewValue.ToString();
                invalidDialog(ValStr, "DlgSymbolRotation");
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Unchanged axes become 1. Example: old (2,3) and new (2,4) are checked as (1,4); if both
        /// axes are unchanged, (1,1) is checked.
        /// </summary>
        protected bool CheckScale(PointF NewValue)
        {
            PointF old = _InUse.Scaling;
            PointF item = NewValue;

            if (old.X == item.X ) { item.X = 1; }
            if (old.Y == item.Y ) { item.Y = 1; }

            if (!DesignerControler.PictureManager.ValidItemScaling(_Parent, _InUse, item))
            {
                string ValStr = NewValue.ToString();
                invalidDialog(ValStr, "DlgSymbolScaling");
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Same rule as CheckScale: old 40x30 and new 40x50 are checked as 1x50.
        /// </summary>
        protected bool CheckSize(Size NewSize)
        {
            Size old = _InUse.Size;
            Size item = NewSize;

            if (old.Width == item.Width ) { item.Width = 1; }
            if (old.Height == item.Height ) { item.Height = 1; }

            if (!DesignerControler.PictureManager.ValidItemSize(_Parent, _InUse, item))
            {
                string ValStr = NewSize.ToString();
                invalidDialog(ValStr, "DlgSymbolSize");
                return (false);
            }

            return (true);
        }

		/// <summary>
		/// Layer numbers are validated only against the layer registry, without reference to the
		/// item.
		/// </summary>
		protected bool CheckLayer(int NewValue)
		{
            if (!DesignerModel.Layer.Instance.ValidLayer(NewValue))
			{
				string ValStr = NewValue.ToString();
				invalidDialog(ValStr, "DlgSymbolLayer");
				return(false);
			}
			return(true);
		}

    }
}
