// Stand-in for the studio's style guide: named style elements (fonts, colours per state) kept in memory.
using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
namespace GALVONIX.ProjectData.BusinessObjects.StyleGuide
{
    public enum eStyleElementType
    {
        TEXTSTYLE, BUTTONSTYLE, COMBOBOXSTYLE, TICKSTYLE, MENUSTYLE, GAUGESTYLE, CHARTSTYLE, CDVSTYLE, CURVESTYLE,
        CDVCOMBINATIONSTYLE, CDVCURSORSTYLE, CDVRANGESTYLE, TAGDISPLAYSTYLE, SLIDERSTYLE, CHECKBOXSTYLE, BARSTYLE
    }
    public enum StyleProperty
    {
        NAME, ASSIGNED_ID, FONT, FORECOLOR, BACKCOLOR, BORDERCOLOR
    }
    public class StyleGuideEventArgs : EventArgs
    {
        public StyleGuideEventArgs(int property) { Property = property; }
        public int Property { get; }
    }
    public delegate void StyleGuideEventHandler(IStyleBase item, StyleGuideEventArgs args);
    public class StyleFont
    {
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Colors.ExtendedColor Color { get; set; } = new Colors.ExtendedColor(System.Drawing.Color.Black, Guid.Empty);
    }
    public class StyleProps
    {
        public StyleFont FontElement { get; set; } = new StyleFont();
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Gainsboro;
        public Color BorderColor { get; set; } = Color.Gray;
        public int BorderWidth { get; set; } = 1;
    }
    public class StylePropertyDefinition
    {
        public StyleProps DefaultProps { get; set; } = new StyleProps();
        public StyleProps InactiveProps { get; set; } = new StyleProps { ForeColor = Color.Gray };
        public StyleProps SpecialProps { get; set; } = new StyleProps();
        public StyleProps PressedProps { get; set; } = new StyleProps { BackColor = Color.DarkGray };
        public StyleProps InactiveSpecialProps { get; set; } = new StyleProps { ForeColor = Color.Gray };
    }
    public interface IStyleBase : IReferenceable
    {
        string Name { get; }
        eStyleElementType EnumType { get; }
        StylePropertyDefinition GetAllPropertyDefinition();
    }
    public interface ITagDisplayStyle : IStyleBase
    {
        StyleFont Font { get; }
    }
    public interface IButtonStyle : IStyleBase
    {
        StyleFont Font { get; }
        StyleFont FontInactive { get; }
        StyleFont FontPressed { get; }
        StyleFont FontSpecial { get; }
    }
    public interface IComboBoxStyle : IStyleBase { }
    public interface ISliderStyle : IStyleBase { }
    public interface ICheckBoxStyle : IStyleBase { }
    public interface IBarStyle : IStyleBase { }
    public class StyleElement : PropertyOwnerBase, ITagDisplayStyle, IButtonStyle, IComboBoxStyle, ISliderStyle, ICheckBoxStyle, IBarStyle
    {
        private readonly StylePropertyDefinition _Definition = new StylePropertyDefinition();
        public eStyleElementType EnumType { get; set; }
        public StyleFont Font => _Definition.DefaultProps.FontElement;
        public StyleFont FontInactive => _Definition.InactiveProps.FontElement;
        public StyleFont FontPressed => _Definition.PressedProps.FontElement;
        public StyleFont FontSpecial => _Definition.SpecialProps.FontElement;
        public StylePropertyDefinition GetAllPropertyDefinition() => _Definition;
    }
    public class StylePortal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public event StyleGuideEventHandler OnChangedStyleGuideProperty;
        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is StyleElement s)
                s.AfterPropertyChanged += (o, e) => OnChangedStyleGuideProperty?.Invoke(s, new StyleGuideEventArgs(e.Property));
        }
        public IStyleBase Get(Guid id) => GetIStateBase(id) as IStyleBase;
    }
}
