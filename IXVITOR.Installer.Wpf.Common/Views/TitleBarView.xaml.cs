/*
 * Custom title bar for a borderless window: shows a title, closes the window it was given, and
 * lets the user drag that window with the left mouse button.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IXVITOR.Installer.Wpf.Common.Views
{
	/// <summary>
	/// Interaction logic for TitleBarView.xaml
	/// </summary>
	public partial class TitleBarView: UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// The owning window, passed in so the close button and dragging act on it rather than on
        /// the control.
        /// </summary>
        Window window;
        string title;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        public TitleBarView(Window window, string title)
        {
            this.InitializeComponent();

            this.DataContext = this;

            this.window = window;
            this.Title = title;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.window.Close();
        }

        /// <summary>
        /// DragMove is called only for the left button because WPF allows it only while that button
        /// is pressed.
        /// </summary>
        private void TitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                window.DragMove();
            }
        }

    }
}
