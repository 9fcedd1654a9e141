// The HUB pages open this namespace with `using` but take no member from it.
namespace Obrobex.Revit.Addin.UI.Helpers
{
    internal static class NamespaceMarker { }
}
