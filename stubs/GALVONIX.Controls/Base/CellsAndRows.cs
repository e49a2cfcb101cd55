// Stand-in for the studio's grid building blocks: cells holding values, their string/numeric/button editors and rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Contract.Row;
namespace GALVONIX.Controls.Base.Cell
{
    public class GALVONIXCellConfig
    {
    }
    public class GALVONIXCellStringEditor : IGTICellEditor
    {
        public bool IsReadonly { get; set; }
        public virtual string Format(object value) => Convert.ToString(value, CultureInfo.CurrentCulture);
        public virtual object Parse(string text) => text;
    }
    public class GALVONIXCellNumericEditor : IGTICellEditor
    {
        public GALVONIXCellNumericEditor(eNumericEditorTypes type)
        {
            Type = type;
        }
        public eNumericEditorTypes Type { get; }
        public bool IsReadonly { get; set; }
        public double Num_Min { get; set; } = double.MinValue;
        public double Num_Max { get; set; } = double.MaxValue;
        public string InputMask { get; set; }
        public string Format(object value) => Convert.ToDouble(value ?? 0).ToString(Type == eNumericEditorTypes.eNInt ? "0" : "0.####", CultureInfo.CurrentCulture);
        public object Parse(string text)
        {
            double v = Math.Max(Num_Min, Math.Min(Num_Max, double.Parse(text, CultureInfo.CurrentCulture)));
            return Type == eNumericEditorTypes.eNInt ? (object)(int)Math.Round(v) : v;
        }
    }
    public class GALVONIXCellButtonEditor : IGTICellEditor
    {
        public bool CellButtonEnabled { get; set; } = true;
        public bool IsReadonly => true;
        public string Format(object value) => value is System.Drawing.Color c ? c.Name : Convert.ToString(value);
        public object Parse(string text) => text;
        public virtual void Clicked(IGTICell cellsource)
        {
        }
        protected virtual GALVONIXCellButtonEditor DoCloneCellButtonEditor() => (GALVONIXCellButtonEditor)MemberwiseClone();
    }
    public class GALVONIXCell : IGTICell
    {
        protected IGTICellEditor _Editor = new GALVONIXCellStringEditor();
        protected GALVONIXCellConfig _Config;
        protected List<IGTICell> _DependentCells = new List<IGTICell>();
        private object _Value;
        public GALVONIXCell(IGTIRow parentRow, int idx)
        {
            ParentRow = parentRow;
            Index = idx;
        }
        public virtual object Value { get => _Value; set => _Value = value; }
        public int Index { get; }
        public IGTIRow ParentRow { get; }
        public IGTICellEditor Editor => _Editor;
        public GALVONIXCellConfig Config => _Config;
        public IList<IGTICell> DependentCells => _DependentCells;
    }
}
namespace GALVONIX.Controls.Base.Row
{
    public class GALVONIXRow : IGTIRow
    {
        protected IGTIRow _ParentRow;
        protected List<IGTICell> _Cells = new List<IGTICell>();
        public GALVONIXRow()
        {
        }
        public GALVONIXRow(IGTIRow parentRow)
        {
            _ParentRow = parentRow;
        }
        public IGTIRow ParentRow => _ParentRow;
        public IList<IGTICell> Cells => _Cells;
        public List<IGTIRow> ChildRows { get; } = new List<IGTIRow>();
        public int CellCount => _Cells.Count;
        public IGTICell GetCell(int index) => index >= 0 && index < _Cells.Count ? _Cells[index] : null;
        public virtual IList<IGTIRow> GetChildRows() => ChildRows;
    }
}
