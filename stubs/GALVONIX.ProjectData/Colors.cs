// Stand-in for the studio's project colours: palette, colour groups and referenceable colours kept in memory.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.ProjectData.BusinessObjects.Resources;
namespace GALVONIX.ProjectData.BusinessObjects.Colors
{
    public class ColorPaletteEventArgs : EventArgs
    {
        public ColorPaletteEventArgs(int property) { Property = property; }
        public int Property { get; }
    }
    public delegate void ColorPaletteEventHandler(IColorPalette item, ColorPaletteEventArgs args);
    public class ExtendedColor : PropertyOwnerBase
    {
        public ExtendedColor(Color color, Guid groupID)
        {
            Color = color;
            GroupID = groupID;
            Name = color.IsNamedColor ? color.Name : ToFormattedArgbString();
        }
        public Color Color { get; set; }
        public Guid GroupID { get; set; }
        public string ToFormattedArgbString() => $"{Color.A:X2}{Color.R:X2}{Color.G:X2}{Color.B:X2}";
        public ReferenceObject GetReferenceObject() => new ReferenceObject(this, "ProjectData_Color");
        public override string ToString() => Name;
    }
    public class ColorGroup : PropertyOwnerBase
    {
        public Guid ParentID { get; set; }
    }
    public interface IColorPalette
    {
        int Count { get; }
        Color this[int index] { get; }
        int TransparentColorIndex { get; }
        int GetColorIndex(Color color);
        int GetColorIndex(Guid colorID);
        ExtendedColor GetOrCreateColor(Color color);
        ExtendedColor GetPW5ExtendedColor(int index);
    }
    public class ProjectColorPalette : IColorPalette
    {
        private readonly ColorPortal _Portal;
        public ProjectColorPalette(ColorPortal portal) { _Portal = portal; }
        private List<ExtendedColor> Colors => _Portal.AllColors;
        public int Count => Colors.Count;
        public Color this[int index] => Colors[index].Color;
        public int TransparentColorIndex => Colors.FindIndex(c => c.Color.A == 0);
        public int GetColorIndex(Color color) => Math.Max(0, Colors.FindIndex(c => c.Color.ToArgb() == color.ToArgb()));
        public int GetColorIndex(Guid colorID) => Math.Max(0, Colors.FindIndex(c => c.ID == colorID));
        public ExtendedColor GetPW5ExtendedColor(int index) => Colors[Math.Min(Math.Max(index, 0), Colors.Count - 1)];
        public ExtendedColor GetOrCreateColor(Color color)
        {
            return Colors.FirstOrDefault(c => c.Color.ToArgb() == color.ToArgb()) ?? _Portal.CreateColor(color, DefaultIDs.UserRootGroup);
        }
    }
    public class ColorPortal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        // The system group fills the palette's 10 x 6 system cells.
        private static readonly Color[] _SystemColors =
        {
            Color.White, Color.Black, Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta,
            Color.Gray, Color.Silver, Color.Maroon, Color.Green, Color.Navy, Color.Olive, Color.Teal, Color.Purple,
            Color.Orange, Color.Brown, Color.Pink, Color.LightGray, Color.DarkGray, Color.LightBlue, Color.LightGreen, Color.LightYellow,
            Color.DarkRed, Color.DarkGreen, Color.DarkBlue, Color.Gold, Color.SkyBlue, Color.Transparent,
            Color.Coral, Color.Salmon, Color.Crimson, Color.Tomato, Color.OrangeRed, Color.DarkOrange,
            Color.Khaki, Color.Beige, Color.Tan, Color.Chocolate, Color.Sienna, Color.SeaGreen,
            Color.ForestGreen, Color.YellowGreen, Color.Aquamarine, Color.Turquoise, Color.SteelBlue, Color.RoyalBlue,
            Color.MidnightBlue, Color.SlateBlue, Color.Indigo, Color.Violet, Color.Orchid, Color.Plum,
            Color.HotPink, Color.DeepPink, Color.Lavender, Color.WhiteSmoke, Color.DimGray, Color.DarkSlateGray
        };
        public static ColorPortal Current { get; set; }
        public ColorPortal()
        {
            Current = this;
            Add(new ColorGroup { ID = DefaultIDs.SystemRootGroup, Name = "System" });
            Add(new ColorGroup { ID = DefaultIDs.UserRootGroup, Name = "User" });
            for (int i = 0; i < _SystemColors.Length; i++)
                CreateColor(_SystemColors[i], DefaultIDs.SystemRootGroup, new Guid($"00000001-0000-0000-0011-{i + 1:D12}"));
            CurrentPalette = new ProjectColorPalette(this);
        }
        public event ColorPaletteEventHandler OnChangedColorPalette;
        public event EventHandler BeforePortalClosed;
        public IColorPalette CurrentPalette { get; }
        public Color[] OldColorPalette => _SystemColors;
        public List<ExtendedColor> AllColors => Items.Values.OfType<ExtendedColor>().ToList();
        public IColorPalette GetCurrentColorPalette() => CurrentPalette;
        public ExtendedColor CreateColor(Color color, Guid groupID, Guid? id = null)
        {
            var xc = new ExtendedColor(color, groupID);
            if (id.HasValue)
                xc.ID = id.Value;
            Add(xc);
            // A colour added to the palette changes no colour in use: the event carries no property (-1).
            OnChangedColorPalette?.Invoke(CurrentPalette, new ColorPaletteEventArgs(-1));
            return xc;
        }
        public ExtendedColor GetColor(Guid id) => GetIStateBase(id) as ExtendedColor;
        public ColorGroup GetGroup(Guid id) => GetIStateBase(id) as ColorGroup;
        public List<ExtendedColor> GetColorsWithChilds(ColorGroup group)
        {
            if (group == null)
                return new List<ExtendedColor>();
            var result = AllColors.Where(c => c.GroupID == group.ID).ToList();
            foreach (ColorGroup child in Items.Values.OfType<ColorGroup>().Where(g => g.ParentID == group.ID && g.ID != group.ID))
                result.AddRange(GetColorsWithChilds(child));
            return result;
        }
        public void Close()
        {
            BeforePortalClosed?.Invoke(this, EventArgs.Empty);
        }
    }
    public static class ColorExtensions
    {
        public static ReferenceObject CreateReferenceObject(this Color color)
        {
            return (ColorPortal.Current ?? new ColorPortal()).CurrentPalette.GetOrCreateColor(color).GetReferenceObject();
        }
    }
}
