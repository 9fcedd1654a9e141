/*
 * Splash screen control that only builds its XAML-defined content in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Obrobex.Revit.Addin.HUB
{
    public partial class SplashScreenView1 : UserControl
    {
        public SplashScreenView1()
        {
            InitializeComponent();
        }
    }
}
