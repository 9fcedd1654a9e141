/*
 * Lists the identifiers of built-in dockable panes as static read-only properties of a nested
 * class. Each getter builds a new DockablePaneId from a fixed string on every read; nothing is
 * cached or shared between reads.
 */
namespace Autodesk.Revit.UI
{
    public static class DockablePanes
    {
        /// <summary>
        /// A static class with get-only properties, so callers can neither extend nor change the
        /// set of ids at run time.
        /// </summary>
        public static class BuiltInDockablePanes
        {
            /// <summary>
            /// Returning a fresh object means a caller that alters a returned id cannot affect
            /// later reads.
            /// </summary>
            public static DockablePaneId ContentDelivery
            {
                // The string is passed unchanged to the DockablePaneId constructor, which alone
                // interprets it; every property below follows this form and differs only in its
                // string.
                get { return new DockablePaneId("0x8e0858a8, 0xd479, 0x4816, 0xa7, 0x13, 0xe3, 0xaf, 0x24, 0x4c, 0x3e, 0x4f"); }
            }
            public static DockablePaneId ElementView
            {
                get { return new DockablePaneId("0x5f66a42b, 0xc1d2, 0x492f, 0xb3, 0x3d, 0x18, 0x17, 0xf0, 0x5b, 0x6d, 0x6d"); }
            }
            public static DockablePaneId FabricationPartBrowser
            {
                get { return new DockablePaneId("0xd93b70b5, 0xd3e5, 0x400d, 0x99, 0x8e, 0x1, 0x27, 0x77, 0xd9, 0x32, 0x5a"); }
            }
            public static DockablePaneId HostByLinkNavigator
            {
                get { return new DockablePaneId("0x1e9103f5, 0x11, 0x48b2, 0x87, 0x11, 0x31, 0x1a, 0xea, 0x43, 0xb4, 0x9e"); }
            }
            public static DockablePaneId PnIdModelerBrowser
            {
                get { return new DockablePaneId("0x88f34112, 0xff0a, 0x4f8f, 0x81, 0x2f, 0xfd, 0xa9, 0xaa, 0xcc, 0x70, 0xd7"); }
            }
            public static DockablePaneId ProjectBrowser
            {
                get { return new DockablePaneId("0xa0e2c059, 0xd2, 0x4c76, 0x91, 0xb0, 0x3b, 0xc7, 0xc6, 0xd3, 0x40, 0xb2"); }
            }
            public static DockablePaneId PropertiesPalette
            {
                get { return new DockablePaneId("0x26adc649, 0xbac2, 0x4df6, 0x84, 0x5b, 0x8a, 0xe, 0xfc, 0xf4, 0x96, 0x70"); }
            }
            public static DockablePaneId RebarBrowser
            {
                get { return new DockablePaneId("0xfda69a57, 0x1e3f, 0x4e59, 0xb1, 0x94, 0x1, 0x39, 0xfc, 0xbb, 0xf4, 0x53"); }
            }
            public static DockablePaneId SystemNavigator
            {
                get { return new DockablePaneId("0x9ebc3585, 0x452c, 0x4e36, 0x8c, 0xdc, 0xcd, 0x61, 0xa8, 0xe, 0x6a, 0xf7"); }
            }
            public static DockablePaneId ViewBrowser
            {
                get { return new DockablePaneId("0x8a36ab57, 0xf45b, 0x4e83, 0xbf, 0xa0, 0xfb, 0xc3, 0xac, 0xf4, 0x01, 0xef"); }
            }
        }
    }
}
