/*
 * Declares an internal class in this namespace that has no members.
 */
namespace IXVITOR.Common.Utilities.Forge
{
    class ForgeBase
    {
    }
}
