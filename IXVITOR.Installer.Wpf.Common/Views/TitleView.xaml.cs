/*
 * Heading control that shows a fixed title, bound to itself as its DataContext.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace IXVITOR.Installer.Wpf.Common.Views
{
	/// <summary>
	/// Interaction logic for TitleView.xaml
	/// </summary>
	public partial class TitleView:UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }


        private string title;
        public string Title
        {
            get { return title; }
            // The setter is private, so the title can only be set once through the constructor and
            // does not change afterwards.
            private set { title = value; OnPropertyChanged("Title"); }
        }

        public TitleView(string title)
        {
            this.InitializeComponent();
            this.DataContext = this;
            this.Title = title;
        }
    }
}
