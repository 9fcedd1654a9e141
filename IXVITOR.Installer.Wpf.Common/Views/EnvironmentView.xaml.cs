/*
 * Picks the first page the installer shows after its environment checks, from the results in
 * CheckerSettings and the wizard type. Running processes win first, then a missing Revit, and only
 * when both checks pass is the OK summary shown. EnvironmentReviewResult records which case was
 * taken. EnvironmentReviewOk is raised only for the OK case.
 */
using IXVITOR.Installer.Common.Enums;
using IXVITOR.Installer.Common.Models.Checkers;
using IXVITOR.Installer.Common.Models.Checkers.Process;
using IXVITOR.Installer.Common.Models.Checkers.Revit;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using IXVITOR.Installer.Wpf.Common.Enums;

namespace IXVITOR.Installer.Wpf.Common.Views
{
	/// <summary>
	/// Interaction logic for EnvironmentView.xaml
	/// </summary>
	public partial class EnvironmentView
    {
        public EnvironmentReviewResult EnvironmentReviewResult { get; private set; }

        private CheckerSettings checkerSettings;

        private WizardType wizardType;

        public event EventHandler EnvironmentReviewOk;

        public EnvironmentView(CheckerSettings checkerSettings, WizardType wizardType)
        {
			InitializeComponent();
            this.checkerSettings = checkerSettings;
            this.wizardType = wizardType;
		}

        private void EvironmentPage_Loaded(object sender, RoutedEventArgs e)
        {
            Title.Content = new TitleView("Environment review");

            // Processes are checked before Revit, so a machine with running processes reports
            // ProcessFound even if Revit is also missing.
            if (checkerSettings.ProcessResult != null && checkerSettings.ProcessResult.Processes.Any())
            {
                var processView = new ProcessView() { Processes = new ObservableCollection<ProcessData>(checkerSettings.ProcessResult.Processes) };
                EnvironmentReviewResult = EnvironmentReviewResult.ProcessFound;
                NavigationFrame.Navigate(processView);
            }
            else if (checkerSettings.RevitResult == null || !checkerSettings.RevitResult.InstalledProducts.Any())
            {
                // A null RevitResult is treated the same as an empty product list.
                var errorView = new ErrorView() { Message = "Revit was not found." };
                EnvironmentReviewResult = EnvironmentReviewResult.RevitNotFound;
                NavigationFrame.Navigate(errorView);
            }
            else
            {
                // The installer lists Revit products and external programs, while the uninstaller
                // passes null so OkView shows no programs.
                if (wizardType == WizardType.Installer) {
                    var okview = new OkView(checkerSettings.RevitResult.InstalledProducts, checkerSettings.ExternalResult.Programs);
                    NavigationFrame.Navigate(okview);
                }
                else if(wizardType == WizardType.Uninstaller) {
                    var okview = new OkView(checkerSettings.RevitResult.InstalledProducts, null);
                    NavigationFrame.Navigate(okview);
                }

                

                // For any other wizard type no page is shown here, but the result is still set to
                // OK and the event still fires.
                EnvironmentReviewResult = EnvironmentReviewResult.OK;
                EnvironmentReviewOk?.Invoke(this, EventArgs.Empty);
            }

        }
    }
}
