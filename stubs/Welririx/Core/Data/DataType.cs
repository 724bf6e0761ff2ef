// Stand-in for the platform's column data types (Welririx.Core.Data.BusinessObjectData).
namespace Welririx.Core.Data.BusinessObjectData
{
    public enum DataType
    {
        Text,
        Integer,
        Decimal,
        Date,
        Boolean
    }
}
