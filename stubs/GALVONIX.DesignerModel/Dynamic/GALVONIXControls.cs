// Stand-in for the studio's picture model: the studio's own controls (container, picture area, layout variant, wizard, help, slide switch).
using System;
using System.Collections.Generic;
using System.Drawing;
using GALVONIX.DesignerModel.DynControl;
namespace GALVONIX.DesignerModel.GALVONIXControls
{
    public class DynContainer : DynPictureArea
    {
        protected DynContainer(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Container)
        {
        }
        public static new DynContainer CreateNew(string Name, Guid ID, Point Origin) => new DynContainer(Name, ID, Origin);
        public override bool IsContainer => true;
    }
    public class DynPictureArea : DynControlBase
    {
        protected DynPictureArea(string Name, Guid ID, Point Origin, DynamicType Type = DynamicType.PictureArea) : base(Name, ID, Origin, Type)
        {
        }
        public static DynPictureArea CreateNew(string Name, Guid ID, Point Origin) => new DynPictureArea(Name, ID, Origin);
        public IPictureAccess PictureAccess { get; private set; }
        public void SetPictureAccess(IPictureAccess Access) => PictureAccess = Access;
    }
    public class DynLayoutVariant : DynControlBase
    {
        protected DynLayoutVariant(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.LayoutVariant)
        {
        }
        public static DynLayoutVariant CreateNew(string Name, Guid ID, Point Origin) => new DynLayoutVariant(Name, ID, Origin);
        public List<Guid> Containers { get; private set; } = new List<Guid>();
        public bool Visible { get; set; } = true;
        public override PictureItem Clone()
        {
            DynLayoutVariant c = (DynLayoutVariant)base.Clone();
            c.Containers = new List<Guid>(Containers);
            return c;
        }
    }
    public class DynWizard : DynControlBase
    {
        protected DynWizard(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.Wizard)
        {
        }
        public static DynWizard CreateNew(string Name, Guid ID, Point Origin) => new DynWizard(Name, ID, Origin);
    }
    public class DynHelpControl : DynControlBase
    {
        protected DynHelpControl(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.HelpControl)
        {
        }
        public static DynHelpControl CreateNew(string Name, Guid ID, Point Origin) => new DynHelpControl(Name, ID, Origin);
    }
    public class SlideSwitch : DynamicBaseButton
    {
        protected SlideSwitch(string Name, Guid ID, Point Origin) : base(Name, ID, Origin, DynamicType.SlideSwitch)
        {
        }
        public static SlideSwitch CreateNew(string Name, Guid ID, Point Origin) => new SlideSwitch(Name, ID, Origin) { Text = CreateBaseText("ON / OFF", true) };
        public static SlideSwitch CreateNew(string Name, Guid ID, Point Origin, StaticText Text) => new SlideSwitch(Name, ID, Origin) { Text = Text };
    }
}
