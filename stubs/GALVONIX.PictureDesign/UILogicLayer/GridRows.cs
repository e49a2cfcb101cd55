// Stand-in helpers of the studio's UI logic layer: grid rows whose value cells read and write a model through getters and setters.
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using GALVONIX.Controls.Base.Cell;
using GALVONIX.Controls.Base.Row;
using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Contract.Row;
namespace GALVONIX.PictureDesign.UILogicLayer
{
    internal class DelegateCell : GALVONIXCell
    {
        private readonly Func<object> _Get;
        private readonly Action<object> _Set;
        public DelegateCell(IGTIRow row, int idx, Func<object> get, Action<object> set, IGTICellEditor editor = null) : base(row, idx)
        {
            _Get = get;
            _Set = set;
            _Editor = editor ?? new GALVONIXCellStringEditor { IsReadonly = set == null };
        }
        public override object Value { get => _Get(); set => _Set?.Invoke(value); }
    }
    internal static class GridRows
    {
        public static GALVONIXRow Row(GALVONIXRow parent, params object[] texts)
        {
            var row = new GALVONIXRow(parent);
            for (int i = 0; i < texts.Length; i++)
            {
                object text = texts[i];
                row.Cells.Add(new DelegateCell(row, i, () => text, null));
            }
            parent?.ChildRows.Add(row);
            return row;
        }
        public static GALVONIXRow ValueRow(GALVONIXRow parent, string name, Func<object> get, Action<object> set, IGTICellEditor editor = null)
        {
            GALVONIXRow row = Row(parent, name);
            row.Cells.Add(new DelegateCell(row, 1, get, set, editor));
            return row;
        }
        public static bool IsSimple(Type t) => t == typeof(string) || t == typeof(bool) || t == typeof(int) || t == typeof(long) || t == typeof(float) || t == typeof(double) || t == typeof(Color) || t.IsEnum;
        public static GALVONIXRow PropertyRow(GALVONIXRow parent, object target, PropertyInfo property, Action changed = null, string name = null)
        {
            Type t = property.PropertyType;
            bool writable = property.GetSetMethod() != null && t != typeof(Color);
            IGTICellEditor editor = t == typeof(int) || t == typeof(long) || t == typeof(float) || t == typeof(double) ? new GALVONIXCellNumericEditor(t == typeof(int) || t == typeof(long) ? eNumericEditorTypes.eNInt : eNumericEditorTypes.eNFloat) { IsReadonly = !writable } : null;
            Action<object> set = null;
            if (writable)
                set = v =>
                {
                    property.SetValue(target, t.IsEnum ? Enum.Parse(t, Convert.ToString(v)) : Convert.ChangeType(v, t, CultureInfo.CurrentCulture));
                    changed?.Invoke();
                };
            return ValueRow(parent, name ?? property.Name, () => property.GetValue(target), set, editor);
        }
    }
}
