/*
 * Shows the licence agreement page. It loads an RTF file, whose path is given at construction,
 * into a read-only rich text box and puts a titled header on top. It passes the acceptance
 * checkbox's checked and unchecked changes on as its own CheckboxChecked and CheckboxUnchecked
 * events. A host subscribes to those events to react to acceptance, because the page keeps no
 * acceptance state of its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.IO;
using System.ComponentModel;

using IXVITOR.Installer.Wpf.Common.Views;
using IXVITOR.Installer.Common.Config;

namespace IXVITOR.Installer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for EulaView.xaml
    /// </summary>
    public partial class EulaView : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Path of the RTF licence file; it is read only when the rich text box loads, not at
        /// construction.
        /// </summary>
        private string eulaFileLocation;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Initialisation of checkbox checker on event.
        /// </summary>
        public event EventHandler CheckboxChecked;
        /// <summary>
        /// Fires CheckboxChecked with this page as the sender; nothing is raised when no handler is
        /// attached.
        /// </summary>
        private void CheckboxEula_Checked(object sender, RoutedEventArgs e)
        {
            var handler = CheckboxChecked;
            if (CheckboxChecked != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Initialisation of checkbox checker off event.
        /// </summary>
        public event EventHandler CheckboxUnchecked;
        /// <summary>
        /// Mirrors the checked handler, so a host sees every change of acceptance in both
        /// directions.
        /// </summary>
        private void CheckboxEula_Unchecked(object sender, RoutedEventArgs e)
        {
            var handler = CheckboxUnchecked;
            if (CheckboxUnchecked != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Initialisation of eula location.
        /// </summary>
        /// <param name="eulaFileLocation"></param>
        public EulaView(string eulaFileLocation)
        {
            InitializeComponent();
            this.DataContext = this;
            this.eulaFileLocation = eulaFileLocation;
        }

        /// <summary>
        /// Load rich textbox and insert rtf into it.
        /// </summary>
        private void RichtextboxEula_Loaded(object sender, RoutedEventArgs e)
        {
            RichTextBox richTextbox = sender as RichTextBox;
            // FileMode.Open requires the file to exist and throws otherwise. The stream is closed
            // as soon as the RTF has been loaded into the box's current selection, which in a
            // fresh box is its whole content.
            using (FileStream eulaFileStream = new FileStream(eulaFileLocation, FileMode.Open, FileAccess.Read))
            {
                richTextbox.Selection.Load(eulaFileStream, DataFormats.Rtf);
            }
        }

        /// <summary>
        /// Load title.
        /// </summary>
        private void EulaPage_Loaded(object sender, RoutedEventArgs e)
        {
            Title.Content = new TitleView("EULA");
        }
    }
}
