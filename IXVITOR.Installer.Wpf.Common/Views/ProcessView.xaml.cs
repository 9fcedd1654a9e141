/*
 * Page that lists running processes found by the environment check.
 */
using IXVITOR.Installer.Common.Models.Checkers.Process;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace IXVITOR.Installer.Wpf.Common.Views
{
	/// <summary>
	/// Interaction logic for ProcessView.xaml
	/// </summary>
	public partial class ProcessView: Page {

        public ObservableCollection<ProcessData> Processes { get; set; }

        public ProcessView()
        {
            this.InitializeComponent();

            // Bindings read Processes from this page itself.
            this.DataContext = this;
        }
	}
}
