// Stand-in of the DevExpress namespaces that the PCW wizard window opens with `using` but takes
// no type from (DevExpress.Xpf.Navigation, DevExpress.Utils, DevExpress.Xpf.Themes): compile-only.
namespace DevExpress.Xpf.Navigation
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Utils
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Xpf.Themes
{
    internal static class NamespaceMarker { }
}
