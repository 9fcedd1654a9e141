// The HUB window names this namespace (`using E = Zaltafen.Common.Localization;`) but takes no member from it.
namespace Zaltafen.Common.Localization
{
    internal static class NamespaceMarker { }
}
