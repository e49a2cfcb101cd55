// Stand-in for the studio's property-owner contract: numbered properties with before/after change events.
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
namespace GALVONIX.Common.BusinessObjects.Property
{
    public interface IPropertyOwner : IStateBase
    {
        bool IsType { get; }
        bool IsDefault { get; }
        event PropertyBeforeChanged BeforePropertyChanged;
        event PropertyChanged AfterPropertyChanged;
        event PropertyChanged PropertyDeleted;
    }
}
