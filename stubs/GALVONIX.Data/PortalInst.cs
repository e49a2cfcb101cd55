// Stand-in for the studio's data-view store: data views kept in memory, their changes announced.
using GALVONIX.BusinessObjects.Contract.Data.Instance.DataView;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;

namespace GALVONIX.Data.BusinessObjects.Type.DataView
{
    public interface IDataViewDM : IStateBase
    {
    }
}

namespace GALVONIX.Data.BusinessObjects.DataView
{
    public delegate void DataViewEventHandler(IDataView item, PortalEventArgs args);

    public class PortalEventArgs : System.EventArgs
    {
        public PortalEventArgs(int property) { Property = property; }
        public int Property { get; }
    }

    public class PortalInst : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public event DataViewEventHandler OnChangedInstanceProperty;

        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is PropertyOwnerBase bo && item is IDataView view)
                bo.AfterPropertyChanged += (s, e) => OnChangedInstanceProperty?.Invoke(view, new PortalEventArgs(e.Property));
        }
    }
}
