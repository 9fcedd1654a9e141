/*
 * Summary page for a passed environment check: lists the Revit products found and, when given, the
 * external programs with a heading that says how many are installed. Each program row has a button
 * whose handler downloads that program's installer to a temp folder, shows a loading window on its
 * own thread during the download, runs the file and waits for it to exit. A download failure ends
 * in an OK dialog instead.
 */
using IXVITOR.Common;
using IXVITOR.Installer.Common.Enums;
using IXVITOR.Installer.Common.Models.Checkers.External;
using IXVITOR.Installer.Common.Models.Checkers.Revit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace IXVITOR.Installer.Wpf.Common.Views {
    /// <summary>
    /// Interaction logic for OkView.xaml
    /// </summary>
    public partial class OkView : INotifyPropertyChanged {
        private Window parentWindow;

        private string revitProductsMessage;
        public string RevitProductsMessage { get { return this.revitProductsMessage; } }

        private string programsMessage;
        public string ProgramsMessage { get { return this.programsMessage; } }

        public ObservableCollection<ProductData> RevitProducts { get; set; }

        public ObservableCollection<ProgramData> Programs { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// The Revit list must not be null; programs may be null or empty, in which case Programs
        /// and ProgramsMessage stay null.
        /// </summary>
        public OkView(List<ProductData> revitProducts, List<ProgramData> programs) {
            this.InitializeComponent();
            this.DataContext = this;

            this.revitProductsMessage = "Revit products found:";
            this.RevitProducts = new ObservableCollection<ProductData>(revitProducts);

            if(programs != null && programs.Any()) {
                // Example: two programs with one Installed and one not fail this test, pass the
                // next one, and get the heading "Some external programs NOT found:".
                if(programs.All(x => x.Action == ExternalCheckAction.Installed)) {
                    this.programsMessage = "External programs found:";
                }
                else if(programs.Any(x => x.Action == ExternalCheckAction.Installed)) {
                    this.programsMessage = "Some external programs NOT found:";
                }
                else {
                    this.programsMessage = "External programs NOT found:";
                }

                this.Programs = new ObservableCollection<ProgramData>(programs);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            Button button = sender as Button;
            // The clicked button's DataContext is the ProgramData of its row, which supplies
            // ExeName and ActionURL.
            ProgramData data = button.DataContext as ProgramData;

            // The loading window runs on a separate STA thread with its own dispatcher loop, so it
            // keeps drawing while this UI thread is blocked in DownloadFile.
            Thread newWindowThread = new Thread(new ThreadStart(() => {
                var splashScreen = new LoadingScreenView();
                splashScreen.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => splashScreen.Show()));
                System.Windows.Threading.Dispatcher.Run();
            }));
            newWindowThread.SetApartmentState(ApartmentState.STA);
            // As a background thread it does not keep the process alive if the application exits.
            newWindowThread.IsBackground = true;
            newWindowThread.Start();

            string filePath = "";

            using(var client = new System.Net.WebClient()) {
                var tempFolder = WpfUtilities.CreateTempFolder("Installer");

                // The file is saved under its ExeName in a new temp folder, overwriting nothing
                // elsewhere.
                filePath = System.IO.Path.Combine(tempFolder, data.ExeName);
                try {
                    client.DownloadFile(data.ActionURL, filePath);
                }
                catch(System.Net.WebException) {
                    // On a failed download the loading window is stopped, the user is told, and
                    // the button stays visible so the download can be tried again.
                    newWindowThread.Abort();
                    MessageDialogView dialog = new MessageDialogView("Connection problem", $"There was a problem downloading the file. Please check your internet connection and try again.", MessageDialogType.OK);
                    dialog.ShowDialog();
                    return;
                }

            }

            if(!string.IsNullOrEmpty(filePath)) {
                newWindowThread.Abort();
                using(var process = new Process() {
                    StartInfo = new ProcessStartInfo() {
                        FileName = filePath
                    }
                }) {
                    process.Start();
                    // WaitForExit blocks this UI thread until the launched installer closes.
                    process.WaitForExit();
                }

                // The button is hidden only after the launched program has exited.
                button.Visibility = Visibility.Hidden;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Window.GetWindow needs the page to be in a window's visual tree, which is why this
            // runs on Loaded rather than in the constructor.
            this.parentWindow = Window.GetWindow(this);
        }
    }
}
