/*
 * Declares a public class in this namespace that has no members.
 */
namespace IXVITOR.Common.Utilities
{
    public class DynamicTypeHelper
    {
    }
}
