/*
 * Runs the installation on a background task and reports progress through bound properties. The
 * Loaded handler starts InstallRevitAddins, which runs InstallationProcess: it copies the shared settings file and then
 * installs each selected product in turn by copying and filling in its manifest and copying its
 * runtime tree. It then writes the uninstall registry entry and raises InstallComplete on the UI
 * thread. Each product's copied file names are gathered into one shared Logger, and a continuation
 * writes that log once the install task ends. A failed install is logged and shown, and the wizard closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.IO;

using IXVITOR.Common.Utilities;
using IXVITOR.Installer.Common.Config;
using RegistryInfo = IXVITOR.Installer.Common.Config.RegistryInfo;
using IXVITOR.Installer.Common.Enums;
using IXVITOR.Installer.Common.Models.Checkers.Revit;
using IXVITOR.Installer.Common.Models.Logs;
using IXVITOR.Installer.Common.Utilities;
using IXVITOR.Installer.Wpf.Common.Views;
using IXVITOR.Installer.Wpf.Models.Services;

namespace IXVITOR.Installer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for InstallationProcessView.xaml
    /// </summary>
    public partial class InstallationProcessView : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the bound properties below; each setter raises PropertyChanged so the
        /// text block and progress bar in the XAML refresh.
        /// </summary>
        private int _progressBarValue;
        private int _progressBarMaximum;
        private string _currentProcess;
        private string _processDone;

        private InstallerLocalData installerLocalData;
        private List<ProductData> selectedRevitProducts;
        private Logger logger;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public int ProgressBarValue
        {
            get { return _progressBarValue; }
            set { _progressBarValue = value; OnPropertyChanged("ProgressBarValue"); }
        }
        public int ProgressBarMaximum
        {
            get { return _progressBarMaximum; }
            set { _progressBarMaximum = value; OnPropertyChanged("ProgressBarMaximum"); }
        }
        public string CurrentProcess 
        { 
            get { return _currentProcess; } 
            set { _currentProcess = value; OnPropertyChanged("CurrentProcess"); } 
        }
        public string ProcessDone 
        { 
            get { return _processDone; } 
            set { _processDone = value; OnPropertyChanged("ProcessDone"); } 
        }
        /// <summary>
        /// Created on first use and then reused, so every product's log entry and the final Log
        /// call share one instance.
        /// </summary>
        public Logger Logger { get { logger = logger ?? new Logger(); return logger; } }

        /// <summary>
        /// Raised after all products and the uninstall entry are done, and marshalled to the UI
        /// thread in InstallRevitAddins.
        /// </summary>
        public event EventHandler InstallComplete;
        public InstallationProcessView(InstallerLocalData installerLocalData, List<ProductData> selectedRevitProducts)
        {
            InitializeComponent();
            // Binding to itself lets the XAML bind CurrentProcess, ProgressBarMaximum and
            // ProgressBarValue directly.
            this.DataContext = this;

            this.installerLocalData = installerLocalData;
            this.selectedRevitProducts = selectedRevitProducts;
        }

        public void InstallRevitAddins()
        {
            var installationProcess = new InstallationProcess(installerLocalData, selectedRevitProducts, Logger);
            installationProcess.ProductStarted += (name, fileCount) => Dispatcher.Invoke(new Action(() =>
                {
                    CurrentProcess = name;
                    ProgressBarMaximum = fileCount;
                    ProgressBarValue = 0;
                }));
            // Each copied file advances the bar by one on the UI thread.
            installationProcess.FileCopied += () => Dispatcher.Invoke(new Action(() =>
                {
                    ProgressBarValue++;
                }));
            installationProcess.InstallRevitAddins();

            // Invoke runs the handler on the thread that owns the page and waits for it, since
            // this method runs on a background task.
            Dispatcher.Invoke(new Action(() => 
            {
                InstallComplete?.Invoke(this, EventArgs.Empty);
            }));
        }

        /// <summary>
        /// Load title and start installation task.
        /// </summary>
        private void InstallationProcessPage_Loaded(object sender, RoutedEventArgs e)
        {
            Title.Content = new TitleView("Installation process");

            // The install runs off the UI thread so the page keeps updating. The continuation
            // writes the log to the logger folder when that task ends, whether the task finished
            // or threw.
            Task installTask = Task.Factory.StartNew(() => InstallRevitAddins());
            Task writeLogTask = installTask.ContinueWith(t =>
            {
                Logger.Error = t.Exception?.InnerException.ToString();
                Logger.Log(installerLocalData.LoggerDestinationFolder);
            });
            // The wizard's buttons are hidden on this page, so a failure is shown and ends the wizard.
            writeLogTask.ContinueWith(t => Dispatcher.Invoke(new Action(() =>
            {
                if (!installTask.IsFaulted) return;
                new MessageDialogView("Installation error", installTask.Exception.InnerException.Message, MessageDialogType.OK).ShowDialog();
                Window.GetWindow(this).Close();
            })));
        }
    }
}
