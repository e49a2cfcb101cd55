// Stand-in for the studio's help-control layouts: layout records kept in memory, their changes announced.
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;

namespace GALVONIX.SystemControls.BusinessObjects.HelpControl
{
    public delegate void HelpControlLayoutEventHandler(HelpControlLayout item, HelpControlLayoutPortalEventArgs args);

    public class HelpControlLayoutPortalEventArgs : System.EventArgs
    {
        public HelpControlLayoutPortalEventArgs(int property) { Property = property; }
        public int Property { get; }
    }

    public class HelpControlLayout : PropertyOwnerBase
    {
        public int NumberOfColumns { get; set; } = 1;
        public bool PictureActive { get; set; } = true;
        public bool CauseActive { get; set; } = true;
        public bool ImpactActive { get; set; } = true;
        public int PictureFillSide { get; set; }
        public int PictureOrientation { get; set; }
        public int HorizontalSplitterOrientation { get; set; }
        public int VerticalSplitterPos { get; set; } = 50;
        public int HorizontalSplitter1Pos { get; set; } = 25;
        public int HorizontalSplitter2Pos { get; set; } = 50;
        public int HorizontalSplitter3Pos { get; set; } = 75;
    }

    public class HelpControlLayoutPortal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public event HelpControlLayoutEventHandler OnChangedInstanceProperty;

        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is HelpControlLayout layout)
                layout.AfterPropertyChanged += (s, e) => OnChangedInstanceProperty?.Invoke(layout, new HelpControlLayoutPortalEventArgs(e.Property));
        }
    }
}
