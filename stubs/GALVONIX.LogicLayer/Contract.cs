// Stand-in for the studio's logic-layer contracts: the type persister contract and shared number formats.
namespace GALVONIX.LogicLayer.Contract
{
    public interface ITypePersist { }
}
namespace GALVONIX.LogicLayer.Contract.Base
{
    public enum eNumberSystem { Metric, Binary, Hex, Octal, Scientific, Time, TimeSubsecond }
}
