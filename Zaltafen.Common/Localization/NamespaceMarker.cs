// The HUB window opens this namespace with `using` but takes no member from it.
namespace Zaltafen.Common.Localization
{
    internal static class NamespaceMarker { }
}
