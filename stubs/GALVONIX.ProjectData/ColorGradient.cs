// Stand-in for the studio's colour gradients: gradient objects kept in memory, their changes announced.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.GraphicEngine;
using GALVONIX.ProjectData.BusinessObjects.Resources;
namespace GALVONIX.ProjectData.BusinessObjects.ColorGradient
{
    public enum ColorGradientProperty
    {
        NAME, ORIENT, FACEANGLE, SIDEANGLE, ALPHABLENDFACTORS, COLPOS, COLBRIGNESS, STARTCOLOR, ENDCOLOR
    }
    public class ColorGradientEventArgs : EventArgs
    {
        public ColorGradientEventArgs(int property) { Property = property; }
        public int Property { get; }
    }
    public delegate void ColorGradientEventHandler(IColorGradient item, ColorGradientEventArgs args);
    public interface IColorGradient : IReferenceable
    {
        string Name { get; }
        bool IsDefault { get; }
        GradientType GradientStyle { get; }
        LinearGradientMode GradientMode { get; }
        ReferenceObject StartColor { get; }
        ReferenceObject EndColor { get; }
        Color StartColorValue { get; }
        Color EndColorValue { get; }
        float StartPos { get; }
        float EndPos { get; }
    }
    public class ProjectColorGradient : PropertyOwnerBase, IColorGradient
    {
        public GradientType GradientStyle { get => Get((int)ColorGradientProperty.ORIENT, GradientType.Linear); set => SetProperty((int)ColorGradientProperty.ORIENT, value); }
        public LinearGradientMode GradientMode { get => Get((int)ColorGradientProperty.FACEANGLE, LinearGradientMode.Horizontal); set => SetProperty((int)ColorGradientProperty.FACEANGLE, value); }
        public ReferenceObject StartColor { get => Get<ReferenceObject>((int)ColorGradientProperty.STARTCOLOR); set => SetProperty((int)ColorGradientProperty.STARTCOLOR, value); }
        public ReferenceObject EndColor { get => Get<ReferenceObject>((int)ColorGradientProperty.ENDCOLOR); set => SetProperty((int)ColorGradientProperty.ENDCOLOR, value); }
        public Color StartColorValue => (StartColor?.RealObject as Colors.ExtendedColor)?.Color ?? Color.White;
        public Color EndColorValue => (EndColor?.RealObject as Colors.ExtendedColor)?.Color ?? Color.Black;
        public float StartPos { get => Get((int)ColorGradientProperty.COLPOS, 0f); set => SetProperty((int)ColorGradientProperty.COLPOS, value); }
        public float EndPos { get => Get((int)ColorGradientProperty.COLBRIGNESS, 1f); set => SetProperty((int)ColorGradientProperty.COLBRIGNESS, value); }
    }
    public class GradientPortal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public GradientPortal()
        {
            Add(new ProjectColorGradient { ID = DefaultIDs.NoColorGradient, Name = "NoColorGradient", IsDefault = true });
        }
        public event ColorGradientEventHandler OnChangedColorGradientProperty;
        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is ProjectColorGradient g)
                g.AfterPropertyChanged += (s, e) => OnChangedColorGradientProperty?.Invoke(g, new ColorGradientEventArgs(e.Property));
        }
        public ProjectColorGradient Create(string name, Colors.ExtendedColor start, Colors.ExtendedColor end, GradientType style, LinearGradientMode mode)
        {
            var g = new ProjectColorGradient { Name = name, StartColor = start.GetReferenceObject(), EndColor = end.GetReferenceObject(), GradientStyle = style, GradientMode = mode };
            Add(g);
            return g;
        }
        public IColorGradient Get(Guid id) => GetIStateBase(id) as IColorGradient;
        public IColorGradient GetDefault() => Get(DefaultIDs.NoColorGradient);
        public int GetCount() => Items.Values.OfType<IColorGradient>().Count();
    }
}
