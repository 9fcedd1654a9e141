/*
 * Page that shows a single error message, bound to itself as its DataContext.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace IXVITOR.Installer.Wpf.Common.Views
{
	/// <summary>
	/// Interaction logic for ErrorView.xaml
	/// </summary>
	public partial class ErrorView: INotifyPropertyChanged
	{
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

		public ErrorView(){
		    this.InitializeComponent();
            this.DataContext = this;
        }

        private string message;
        public string Message
        {
            get { return message; }
            // The setter raises PropertyChanged, so text assigned after the page is shown still
            // updates in the bound view.
            set { message = value; OnPropertyChanged("Message"); }
        }
    }

}
