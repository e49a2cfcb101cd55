/*
 * Button-driven editor for colour cells. The constructor flag decides whether the cell button is
 * enabled. Clicked opens the picture manager's colour dialog, seeds it with the cell's current
 * colour, and writes the chosen colour back only when the dialog returns OK.
 */
using GALVONIX.Controls.Dialogs.Interfaces;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal abstract class ColorEditor : GALVONIX.Controls.Base.Cell.GALVONIXCellButtonEditor, ICellEditorConfig 
    {
        #region Constructor
        public ColorEditor(bool editable)
        {
            _Config = null;
            CellButtonEnabled = editable;
        }
        #endregion

        #region Properties

        #region Config
        protected GALVONIX.Controls.Base.Cell.GALVONIXCellConfig _Config;
        public GALVONIX.Controls.Base.Cell.GALVONIXCellConfig Config
        {
            get
            {
                return _Config;
            }
        }
        #endregion
        #endregion

        #region Public overriden functions

        /// <summary>
        /// Edite la couleur
        /// </summary>
        /// <param name="cellsource"></param>
        public override void Clicked(Controls.Contract.Cell.IGTICell cellsource)
        {
            IColorSelectDialog Dialog = DesignerControler.PictureManager.Instance.ColorDialog;

            // When no dialog is available, the click does nothing and the cell keeps its value.
            if (Dialog == null)
                return;

            // The cell value must be a boxed System.Drawing.Color. Anything else throws
            // InvalidCastException, and null throws NullReferenceException from this unboxing
            // cast.
            System.Drawing.Color Color = (System.Drawing.Color)cellsource.Value;

            Dialog.SelectedColorValue = Color;

            if (Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                cellsource.Value = Dialog.SelectedColor.Color;
            }

        }

        #endregion
    }
}
