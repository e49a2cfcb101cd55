// Stand-in for the control library's editors: text box, numeric box, track bar and a combo with checkable items.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        private Appearance _Appearance, _NullTextAppearance;
        private bool _Editing, _Locked;
        public Appearance Appearance { get => _Appearance ?? (Appearance = new Appearance()); set => _Appearance = value.Attach(this); }
        /// <summary>
        /// NullTextAppearance is only stored here and never drawn, while the library's editor uses
        /// it to paint the text shown for an empty value.
        /// </summary>
        public Appearance NullTextAppearance { get => _NullTextAppearance ?? (_NullTextAppearance = new Appearance()); set => _NullTextAppearance = value; }
        public object Value { get => Text; set => Text = value?.ToString() ?? string.Empty; }
        public bool IsInEditMode => _Editing;
        public event EventHandler ValueChanged;
        public event CancelEventHandler BeforeEnterEditMode;
        public event EventHandler AfterExitEditMode;
        // A text box cannot be transparent: it takes its parent's colour instead.
        public override Color BackColor
        {
            get => base.BackColor;
            set => base.BackColor = value.IsEmpty || value.A == 255 ? value : Parent?.BackColor ?? SystemColors.Control;
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
        protected override void OnEnter(EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            BeforeEnterEditMode?.Invoke(this, args);
            _Editing = !args.Cancel;
            if (args.Cancel && !ReadOnly)
                ReadOnly = _Locked = true;
            base.OnEnter(e);
        }
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (_Locked)
                ReadOnly = _Locked = false;
            if (_Editing)
            {
                _Editing = false;
                AfterExitEditMode?.Invoke(this, EventArgs.Empty);
            }
        }
        void ISupportInitialize.BeginInit()
        {
        }
        void ISupportInitialize.EndInit()
        {
        }
    }
    public class UltraNumericEditor : NumericUpDown
    {
        private Appearance _Appearance;
        public UltraNumericEditor()
        {
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
        }
        public Appearance Appearance { get => _Appearance ?? (Appearance = new Appearance()); set => _Appearance = value.Attach(this); }
        public new object Value
        {
            get => DecimalPlaces == 0 ? (object)decimal.ToInt32(base.Value) : base.Value;
            set => base.Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToDecimal(value)));
        }
        public object MinValue { get => Minimum; set => Minimum = Convert.ToDecimal(value); }
        public object MaxValue { get => Maximum; set => Maximum = Convert.ToDecimal(value); }
        /// <summary>
        /// FormatString, MaskInput and PromptChar are only stored in this stub and change neither
        /// how the value is shown nor what may be typed, unlike the library's numeric editor, which
        /// formats and masks its input by them.
        /// </summary>
        public string FormatString { get; set; }
        public string MaskInput { get; set; }
        public char PromptChar { get; set; }
    }
    public class TrackBarButtonSettings
    {
        public DefaultableBoolean ShowIncrementButtons { get; set; }
    }
    public class TrackBarTickmarkSettings
    {
        public DefaultableBoolean Visible { get; set; }
    }
    public class UltraTrackBar : TrackBar
    {
        public int MinValue { get => Minimum; set => Minimum = value; }
        public int MaxValue { get => Maximum; set => Maximum = value; }
        /// <summary>
        /// ButtonSettings, ButtonStyle and TickmarkSettingsMinor are only stored and change nothing
        /// on the plain track bar, whereas the library's track bar draws its increment buttons and
        /// minor tick marks by them.
        /// </summary>
        public TrackBarButtonSettings ButtonSettings { get; } = new TrackBarButtonSettings();
        public UIElementButtonStyle ButtonStyle { get; set; }
        public TrackBarTickmarkSettings TickmarkSettingsMinor { get; } = new TrackBarTickmarkSettings();
    }
    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        private readonly ValueList _ValueList = new ValueList();
        private Appearance _NullTextAppearance;
        private bool _Syncing;
        public UltraComboEditor()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            _ValueList.Items.Changed += (s, e) => SyncItems();
            _ValueList.CheckStateChanged += (s, e) => Invalidate();
        }
        public new ValueListItemsCollection Items => _ValueList.Items;
        public ValueList ValueList => _ValueList;
        public EditorCheckedListSettings CheckedListSettings { get; } = new EditorCheckedListSettings();
        /// <summary>
        /// As in the text editor, NullTextAppearance is only stored here and never drawn.
        /// </summary>
        public Appearance NullTextAppearance { get => _NullTextAppearance ?? (_NullTextAppearance = new Appearance()); set => _NullTextAppearance = value; }
        public new Infragistics.Win.DropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? Infragistics.Win.DropDownStyle.DropDownList : Infragistics.Win.DropDownStyle.DropDown;
            set => base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }
        public new ValueListItem SelectedItem { get => base.SelectedItem as ValueListItem; set => base.SelectedItem = value; }
        public List<ValueListItem> CheckedItems => Items.Where(i => i.CheckState == CheckState.Checked).ToList();
        public event EventHandler ValueChanged;
        public event EventHandler SelectionChanged;
        private bool CheckMode => CheckedListSettings.CheckBoxStyle == CheckStyle.CheckBox;
        private void SyncItems()
        {
            _Syncing = true;
            base.Items.Clear();
            base.Items.AddRange(Items.Cast<object>().ToArray());
            _Syncing = false;
        }
        // In check mode picking an item toggles its check box.
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (_Syncing)
                return;
            if (CheckMode && SelectedItem != null)
                SelectedItem.CheckState = SelectedItem.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            SelectionChanged?.Invoke(this, EventArgs.Empty);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            Rectangle r = e.Bounds;
            string text = string.Empty;
            if (CheckMode && (e.Index < 0 || (e.State & DrawItemState.ComboBoxEdit) != 0))
                text = string.Join(CheckedListSettings.ListSeparator, CheckedItems);
            else if (e.Index >= 0 && e.Index < Items.Count)
            {
                ValueListItem item = Items[e.Index];
                if (CheckMode)
                {
                    ControlPaint.DrawCheckBox(e.Graphics, r.X + 1, r.Y + (r.Height - 13) / 2, 13, 13, item.CheckState == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal);
                    r.X += 16;
                }
                if (item.Appearance.Image is Image img)
                {
                    e.Graphics.DrawImage(img, r.X, r.Y, r.Height, r.Height);
                    r.X += r.Height + 2;
                }
                text = item.ToString();
            }
            TextRenderer.DrawText(e.Graphics, text, e.Font, r, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }
        void ISupportInitialize.BeginInit()
        {
        }
        void ISupportInitialize.EndInit()
        {
        }
    }
}
