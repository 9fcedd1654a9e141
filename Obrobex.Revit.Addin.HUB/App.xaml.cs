using System.Windows;

namespace Obrobex.Revit.Addin.HUB
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

    }
}
