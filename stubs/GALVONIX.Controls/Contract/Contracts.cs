// Stand-in for the studio's grid contracts: a cell, its editor and a row of cells with child rows.
using System.Collections.Generic;
namespace GALVONIX.Controls.Contract.Cell
{
    public enum eNumericEditorTypes
    {
        eNInt, eNFloat
    }
    public interface IGTICellEditor
    {
        bool IsReadonly { get; }
        string Format(object value);
        object Parse(string text);
    }
    public interface IGTICell
    {
        object Value { get; set; }
        int Index { get; }
        GALVONIX.Controls.Contract.Row.IGTIRow ParentRow { get; }
        IGTICellEditor Editor { get; }
    }
}
namespace GALVONIX.Controls.Contract.Row
{
    public interface IGTIRow
    {
        IGTIRow ParentRow { get; }
        int CellCount { get; }
        GALVONIX.Controls.Contract.Cell.IGTICell GetCell(int index);
        IList<IGTIRow> GetChildRows();
    }
}
