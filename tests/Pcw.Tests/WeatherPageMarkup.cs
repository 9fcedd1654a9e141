// Stand-ins of WPF, the wizard's window and the weather page's markup, for the page's code as this project compiles it.
using System.Windows.Controls;

namespace System.Windows
{
    public class RoutedEventArgs { }
    /// <summary>
    /// GetWindow returns the page's Host field, so a test sets Host to a MainWindow that carries
    /// the wizard data the page reads.
    /// </summary>
    public class Window { public static Window GetWindow(Page page) => page.Host; }
}

namespace System.Windows.Controls
{
    public class Page { public Window Host; public object DataContext; }
    public class TextBox { public string Text = ""; }
}

namespace Obrobex.RevitAddin.PCW.UI
{
    public class MainWindow : System.Windows.Window { public PCWViewModel VersoData; }
    public class PcwWeatherInfoTranslation { }

    public partial class PCWWeatherInfo
    {
        /// <summary>
        /// Each box starts with empty text. The page's load handler fills the boxes, and its unload
        /// handler reads them back.
        /// </summary>
        public TextBox PCWOutsideAirTempWin_Text = new(), PCWOutsideAirTemSum_Text = new(), PCWOutsideHumWin_Text = new(), PCWOutsideHumSum_Text = new(),
            PCWInsideAirTempWin_Text = new(), PCWInsideAirTempSum_Text = new(), PCWInsideAirHumWin_Text = new(), PCWInsideAirHumSum_Text = new();

        /// <summary>
        /// Doing nothing here keeps the boxes created by the field initializers.
        /// </summary>
        void InitializeComponent() { }
        /// <summary>
        /// Load and Unload run the page's handlers with a null event argument.
        /// </summary>
        public void Load() => Page_Loaded(this, null);
        public void Unload() => Page_Unloaded(this, null);
    }
}
