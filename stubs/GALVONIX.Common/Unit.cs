// Stand-in for the studio's engineering units: units kept in memory, their changes announced.
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
namespace GALVONIX.Common.BusinessObjects.Unit
{
    public delegate void BaseUnitEventHandler(BaseUnit item, UnitEventArgs args);
    public class UnitEventArgs : System.EventArgs
    {
        public UnitEventArgs(int property) { Property = property; }
        public int Property { get; }
    }
    public interface IBaseUnit
    {
        string DisplayUnitForCurrentLanguage { get; }
    }
    public class BaseUnit : PropertyOwnerBase, IBaseUnit
    {
        public string DisplayUnitForCurrentLanguage { get; set; } = string.Empty;
    }
    public class UnitPortal : GALVONIX.Common.BusinessObjects.Portal.PortalBase
    {
        public event BaseUnitEventHandler OnChangedBaseUnitProperty;
        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is BaseUnit unit)
                unit.AfterPropertyChanged += (s, e) => OnChangedBaseUnitProperty?.Invoke(unit, new UnitEventArgs(e.Property));
        }
    }
}
