/*
 * Modal dialog with its own title bar that shows a title and body and offers either Cancel and
 * Exit or a single OK button. The dialog type chosen in the constructor decides which buttons are
 * visible once the window loads. Each button stores its answer in MessageDialogResult and closes
 * the window, so callers read it after ShowDialog returns.
 */
using IXVITOR.Installer.Common.Enums;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace IXVITOR.Installer.Wpf.Common.Views
{
    /// <summary>
    /// Interaction logic for MessageDialogView.xaml
    /// </summary>
    public partial class MessageDialogView : Window, INotifyPropertyChanged
    {
        string title;
        string body;

        /// <summary>
        /// Read only in the Loaded handler, so setting it after the window has loaded has no
        /// effect.
        /// </summary>
        MessageDialogType messageDialogType;

        /// <summary>
        /// Stays at its default value if the window is closed without a button click, for example
        /// through the title bar.
        /// </summary>
        public MessageDialogResult MessageDialogResult { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public string Body
        {
            get { return body; }
            set { body = value; OnPropertyChanged("Body"); }
        }

        public MessageDialogView(string title, string body, MessageDialogType messageDialogType)
        {
            InitializeComponent();
            DataContext = this;

            this.title = title;
            this.body = body;
            this.messageDialogType = messageDialogType;
        }

        private void MessageDialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The title is used only here, to build the draggable title bar; it is not raised
            // through PropertyChanged.
            this.TitleBar.Content = new TitleBarView(this, this.title);

            switch (this.messageDialogType)
            {
                // An Undefined type fails while the window loads rather than showing a dialog with
                // no usable buttons.
                case MessageDialogType.Undefined:
                    throw new Exception("Message type is undefined");
                // Hidden rather than Collapsed keeps the layout space of the unused buttons.
                case MessageDialogType.CancelExit:
                    this.CancelButton.Visibility = Visibility.Visible;
                    this.ExitButton.Visibility = Visibility.Visible;
                    this.OkButton.Visibility = Visibility.Hidden;
                    break;
                case MessageDialogType.OK:
                    this.CancelButton.Visibility = Visibility.Hidden;
                    this.ExitButton.Visibility = Visibility.Hidden;
                    this.OkButton.Visibility = Visibility.Visible;
                    break;

            }
        }

        /// <summary>
        /// Each button handler sets the result before Close, so the value is in place when
        /// ShowDialog returns.
        /// </summary>
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            this.MessageDialogResult = MessageDialogResult.Exit;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.MessageDialogResult = MessageDialogResult.Cancel;
            this.Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.MessageDialogResult = MessageDialogResult.OK;
            this.Close();
        }
    }
}
