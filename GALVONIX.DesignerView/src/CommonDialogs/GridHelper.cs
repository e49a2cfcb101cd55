/*
 * Configures the first band of an Infragistics grid from a list of column keys. Each column gets a
 * caption looked up by its key in the resource strings, columns of non-comparable types lose row
 * filtering, and read-only columns are disabled. Columns named in Order are then placed in that
 * order and auto-sized, and all other columns are hidden. Finally row selectors show row indices,
 * and the first row is activated if the grid has any rows.
 */
using System.Collections.Generic;
using GALVONIX.DesignerView.Properties;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace GALVONIX.DesignerView.CommonDialogs
{
    using Resources = GALVONIX.DesignerView.Properties.Resources;
    class GridHelper
    {
        public static void SetGridDisplayLayout(UltraGrid Grid, string[] Order, int SortIndex)
        {
            // Captions and filters are set for every column before ordering, so columns that get
            // hidden below still receive a caption.
            SetHeaderCaptionAndFilter(Grid.DisplayLayout.Bands[0].Columns);
            SetHeaderOrderAndMainSort(Grid.DisplayLayout.Bands[0].Columns, Order, SortIndex);
            Grid.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ExtendFirstColumn;
            Grid.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.RowIndex;
            Grid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            Grid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;

            if (Grid.DisplayLayout.Rows.Count > 0)
                Grid.DisplayLayout.Rows[0].Activated = true;
        }

        private static void SetHeaderOrderAndMainSort(ColumnsCollection columnsCollection, string[] Order, int SortIndex)
        {
            // With no Order, no column is moved, hidden, sorted or resized, and only the caption,
            // filter and row selector settings apply.
            if (Order == null)
                return;

            List<string> ColumnsName = new List<string>(Order);

            for (int i = 0; i < columnsCollection.Count; i++)
            {
                // The visible position is the key's index in Order, and for a duplicated key the
                // first index wins. For example, Order {"Name","Type"} with SortIndex 1 puts
                // "Type" second and gives it an ascending sort indicator. A key missing from Order
                // gives -1, which hides that column.
                int Index = ColumnsName.IndexOf(columnsCollection[i].Key);

                if (Index >= 0)
                {
                    columnsCollection[i].Header.VisiblePosition = Index;
                    if (SortIndex == Index)
                        columnsCollection[i].SortIndicator = SortIndicator.Ascending;
                    columnsCollection[i].PerformAutoResize(PerformAutoSizeType.VisibleRows);
                }
                else
                {
                    columnsCollection[i].Hidden = true;
                }
            }
        }

        /// ----------------------------------------------------------
        /// <summary>
        ///     Sets Column header and filters
        /// </summary>
        /// <remarks>
        /// no filters for columns whose type is not comparable
        /// read-only columns are disabled
        /// </remarks>
        /// ----------------------------------------------------------
        private static void SetHeaderCaptionAndFilter(ColumnsCollection Columns)
        {
            foreach (UltraGridColumn Col in Columns)
            {
                string Caption = Resources.ResourceManager.GetString(Col.Key);

                Col.Header.Caption = Caption;

                //no filtering for columns whose type is not comparable
                if (Col.DataType.GetInterface(typeof(System.IComparable).Name) == null)
                {
                    // The interface lookup uses the simple name "IComparable", so a type that
                    // implements only the generic IComparable<T> also counts as not comparable
                    // here.
                    Col.AllowRowFiltering = DefaultableBoolean.False;
                }

                if(Col.IsReadOnly)
                {
                    Col.CellActivation = Activation.Disabled;
                }
            }
        }
    }
}
