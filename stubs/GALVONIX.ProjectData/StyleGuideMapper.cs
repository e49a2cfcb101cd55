// Stand-in for the studio's style guide mapping: style guide elements turned into the drawing styles of designer items.
using System.Drawing;
using GALVONIX.ProjectData.BusinessObjects.StyleGuide;
namespace GALVONIX.ProjectData.LogicLayer.StyleGuide
{
    public class StyleFontElement
    {
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Color FontColor { get; set; } = Color.Black;
    }
    public class StyleData
    {
        public StyleFontElement FontElement { get; set; } = new StyleFontElement();
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Gainsboro;
        public Color BorderColor { get; set; } = Color.Gray;
        public int BorderWidth { get; set; } = 1;
    }
    public class TagDisplayStyle : StyleData { }
    public class ComboboxStyle : StyleData { }
    public class BarDisplayStyle : StyleData { }
    public class CheckboxStyle : StyleData { }
    public class ButtonStyle : StyleData { }
    public class SliderStyle : StyleData
    {
        public ButtonStyle DefaultButton { get; set; } = new ButtonStyle();
    }
    public class ButtonFullStyle
    {
        public ButtonStyle DefaultButton { get; set; } = new ButtonStyle();
        public ButtonStyle InactiveButton { get; set; } = new ButtonStyle();
        public ButtonStyle SpecialButton { get; set; } = new ButtonStyle();
        public ButtonStyle PressedButton { get; set; } = new ButtonStyle();
        public ButtonStyle InactiveSpecialButton { get; set; } = new ButtonStyle();
    }
    public static class StyleGuideMapper
    {
        private static T Map<T>(StyleProps props) where T : StyleData, new()
        {
            return new T
            {
                FontElement = new StyleFontElement { Font = props.FontElement.Font, FontColor = props.FontElement.Color.Color },
                ForeColor = props.ForeColor, BackColor = props.BackColor, BorderColor = props.BorderColor, BorderWidth = props.BorderWidth
            };
        }
        public static TagDisplayStyle MapTagDisplayStyle(IStyleBase style, StyleProps props) => Map<TagDisplayStyle>(props);
        public static ComboboxStyle MapComboBoxStyle(IStyleBase style, StyleProps props) => Map<ComboboxStyle>(props);
        public static BarDisplayStyle MapBarDisplayStyle(IStyleBase style, StyleProps props) => Map<BarDisplayStyle>(props);
        public static CheckboxStyle MapCheckBoxStyle(IStyleBase style, StyleProps props) => Map<CheckboxStyle>(props);
        public static ButtonStyle MapButtonStyle(IStyleBase style, StyleProps props) => Map<ButtonStyle>(props);
        public static SliderStyle MapSliderStyle(IStyleBase style, StyleProps props)
        {
            SliderStyle s = Map<SliderStyle>(props);
            s.DefaultButton = Map<ButtonStyle>(props);
            return s;
        }
    }
}
