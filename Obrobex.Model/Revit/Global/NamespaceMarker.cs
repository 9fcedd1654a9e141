// The HUB window opens these namespaces with `using` but takes no member from them.
namespace Obrobex.Model.Revit.Global
{
    internal static class NamespaceMarker { }
}

namespace Obrobex.Model.Revit.Global.ViewModels.HUB
{
    internal static class NamespaceMarker { }
}
