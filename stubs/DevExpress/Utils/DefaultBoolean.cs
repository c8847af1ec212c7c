// Stand-in for DevExpress.Utils' three-state boolean.
namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.Data.Filtering
{
    /// <summary>Stand-in for DevExpress's filter criteria base class.</summary>
    public abstract class CriteriaOperator
    {
    }
}
