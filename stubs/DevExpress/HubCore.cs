// Compile-only stand-in of DevExpress WPF core (DevExpress.Xpf.Core): the splash screen the HUB pages
// show while they load (nothing is shown) and the floating container of the grid's column chooser.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public static class DXSplashScreen
    {
        public static bool IsActive { get; private set; }

        public static void Show<T>() => IsActive = true;

        public static void Show<T>(WindowStartupLocation startupLocation) => IsActive = true;

        public static void Close() => IsActive = false;
    }

    public class FloatingContainer : Control
    {
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
    }
}
