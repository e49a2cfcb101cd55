using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Contract.Row;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    /// <summary>
    /// Base for numeric cells whose value can update other cells; Add records those dependent
    /// cells.
    /// </summary>
    internal abstract class ParentBaseCell : GALVONIXCellEd
    {
        #region Constructor
        public ParentBaseCell(CellEditTypes CellType,IGTIRow ParentRow,int Idx)
            :base(CellType,ParentRow,Idx)
        {
        }
        #endregion

        #region Method
        /// <summary>
        /// Toutes les cellules pour les la valeur peut mettre à jour d'autres
        /// </summary>
        public void Add(IGTICell Cell)
        {
            // Neither duplicates nor null are filtered here; the cell is appended as given.
            _DependentCells.Add(Cell);
        }
        #endregion
    }
}
