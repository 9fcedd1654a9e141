using System.Windows;

namespace IXVITOR.Installer.Wpf.Common {

    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application {
    }
}
