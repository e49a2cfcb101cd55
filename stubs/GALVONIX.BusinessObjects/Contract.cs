// Stand-in for the studio's business-object contracts: tag property codes and attribute indices.
namespace GALVONIX.BusinessObjects.Contract.Tag
{
    public enum eTagProps
    {
        Name, Description, Deleted, Type, Operation, ReportECode, ReportDecimalPlaces, Address, DataSource, Unit,
        DecimalPlaces, DataType, Format, MinValue, MaxValue, LowLimit, HighLimit,
        TypeUnit, TypeDecimalPlaces, TypeDataType, TypeFormat
    }
}

namespace GALVONIX.BusinessObjects
{
    public static class VALUE
    {
        public const int POINT = 2;
    }
}

namespace GALVONIX.BusinessObjects.Contract.Data.Instance.DataView
{
    public enum eDataViewType { Variable, Constant }

    public enum eDataViewProps
    {
        Name, DataBrick, Description, DataStoreID, DataType, ErrorID, FormulaCompiled, FormulaRaw, InitialValue, Quality, Type, Language
    }

    public interface IDataView : GALVONIX.Common.BusinessObjects.Interfaces.IStateBase
    {
        eDataViewType DataViewEType { get; }
    }

    public interface IDataViewElement : IDataView
    {
        GALVONIX.Data.BusinessObjects.Type.DataView.IDataViewDM GetParent();
    }
}
