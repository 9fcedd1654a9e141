using System.Windows;

namespace Obrobex.RevitAddin.PCW.UI
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
    }
}
