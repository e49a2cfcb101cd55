// Stand-in for the control library's appearance object: a bag of colours, image, alignment and font data.
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum GradientStyle { None, Vertical }
    public enum Alpha { Default, Opaque }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum UIElementBorderStyle { Default, None }
    public enum UIElementButtonStyle { Default, Button }
    public enum ToolTipDisplayStyle { Standard, Office2013 }
    public enum ToolTipImage { None, Default }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum CheckStyle { None, CheckBox }
    public enum EditorWithComboValueSource { Default, CheckedItems }
    public class FontData
    {
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
        public string BoldAsString { get; set; }
        public string ItalicAsString { get; set; }
        public string UnderlineAsString { get; set; }
        public string StrikeoutAsString { get; set; }
        internal Font ToFont(Font font)
        {
            FontStyle s = Flag(Flag(Flag(Flag(font.Style, FontStyle.Bold, BoldAsString), FontStyle.Italic, ItalicAsString), FontStyle.Underline, UnderlineAsString), FontStyle.Strikeout, StrikeoutAsString);
            if (string.IsNullOrEmpty(Name) && SizeInPoints <= 0 && s == font.Style)
                return font;
            return new Font(string.IsNullOrEmpty(Name) ? font.FontFamily.Name : Name, SizeInPoints > 0 ? SizeInPoints : font.SizeInPoints, s);
        }
        private static FontStyle Flag(FontStyle s, FontStyle f, string v) => bool.TryParse(v, out bool b) ? (b ? s | f : s & ~f) : s;
    }
    public class Appearance
    {
        private Color _BackColor, _ForeColor;
        private object _Image;
        internal event EventHandler Changed;
        public Color BackColor { get => _BackColor; set { _BackColor = value; OnChanged(); } }
        public Color ForeColor { get => _ForeColor; set { _ForeColor = value; OnChanged(); } }
        public object Image { get => _Image; set { _Image = value; OnChanged(); } }
        /// <summary>
        /// Stored only: this stub never paints gradients, disabled colours or borders from these,
        /// unlike the library, which renders with them.
        /// </summary>
        public Color BackColor2 { get; set; }
        public Color BackColorDisabled { get; set; }
        public Color BackColorDisabled2 { get; set; }
        public Color ForeColorDisabled { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderColor2 { get; set; }
        public Color BorderColor3DBase { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Alpha BorderAlpha { get; set; }
        public HAlign TextHAlign { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public FontData FontData { get; } = new FontData();
        public void ResetBackColor() => BackColor = Color.Empty;
        public void ResetBackColorDisabled() => BackColorDisabled = Color.Empty;
        public void ResetForeColorDisabled() => ForeColorDisabled = Color.Empty;
        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
        // Binds the appearance to a control: colours, image and font follow it from now on.
        internal Appearance Attach(Control c)
        {
            Changed += (s, e) => ApplyTo(c, true);
            ApplyTo(c, false);
            Font font = FontData.ToFont(c.Font);
            if (font != c.Font)
                c.Font = font;
            return this;
        }
        internal void ApplyTo(Control c, bool reset)
        {
            try
            {
                if (!_BackColor.IsEmpty) c.BackColor = _BackColor; else if (reset) c.ResetBackColor();
            }
            catch (ArgumentException)
            {
                // the control does not take transparent colours
            }
            if (!_ForeColor.IsEmpty) c.ForeColor = _ForeColor; else if (reset) c.ResetForeColor();
            if (c is ButtonBase b && (_Image != null || reset)) b.Image = _Image as Image;
            else if (c is Label l && (_Image != null || reset)) l.Image = _Image as Image;
        }
    }
}
