namespace IXVITOR.Installer.Wpf.Common.Views {


    /// <summary>
    /// Interaction logic for LoadingScreenView.xaml
    /// </summary>
    public partial class LoadingScreenView : System.Windows.Window {
        


        public LoadingScreenView() {
            this.InitializeComponent();
        }
    }
}
