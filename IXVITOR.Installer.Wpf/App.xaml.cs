/*
 * Opens the wizard window on startup; App.xaml wires its Startup event here and sets no
 * StartupUri.
 */
using System.Windows;
using IXVITOR.Installer.Wpf.Views;

namespace IXVITOR.Installer.Wpf
{
    public partial class App : Application
    {
        public void App_Startup(object sender, StartupEventArgs e)
        {
            WizardView wizardView = new WizardView();
            wizardView.Show();
        }
    }
}
