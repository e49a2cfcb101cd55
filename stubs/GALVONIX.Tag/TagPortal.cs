// Stand-in for the studio's tag store: tags, tag types and units kept in memory, their changes announced.
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Unit;

namespace GALVONIX.Tag.BusinessObjects
{
    public delegate void TagEventHandler(PropertyOwnerBase item, TagEventArgs args);

    public class TagEventArgs : System.EventArgs
    {
        public TagEventArgs(int property) { Property = property; }
        public int Property { get; }
    }

    public class TagPortalBase : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public event TagEventHandler TagPropertyChanged;

        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is PropertyOwnerBase bo)
                bo.AfterPropertyChanged += (s, e) => TagPropertyChanged?.Invoke(bo, new TagEventArgs(e.Property));
        }
    }
}

namespace GALVONIX.Tag.BusinessObjects.Type
{
    public enum eTypes { BIN, NUM, STR }

    public class Portal : TagPortalBase
    {
    }
}

namespace GALVONIX.Tag.BusinessObjects.Portal
{
    public class TagPortal : TagPortalBase
    {
        public GALVONIX.Tag.BusinessObjects.Type.Portal TagTypePortal { get; set; } = new GALVONIX.Tag.BusinessObjects.Type.Portal();
        public UnitPortal UnitPortal { get; set; } = new UnitPortal();
    }
}
