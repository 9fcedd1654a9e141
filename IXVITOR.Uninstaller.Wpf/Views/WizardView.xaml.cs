/*
 * Runs the uninstall wizard as a window with a navigation frame; the page shown in the frame
 * decides what the next step does. It starts on the environment check and moves to version
 * selection once the check reports Ok. It then runs the uninstall for the chosen versions, shows
 * the finish page, and closes. Reading a page property creates or reuses that page and also sets
 * the Cancel and Next buttons, so a page should be read only when navigating to it. Events from
 * the environment and uninstall pages feed the same GoToNextPage step as the Next button.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace IXVITOR.Uninstaller.Wpf.Views
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using IXVITOR.Installer.Common.Config;
    using IXVITOR.Installer.Common.Enums;
    using IXVITOR.Installer.Common.Models.Checkers.Revit;
    using IXVITOR.Installer.Wpf.Common.Enums;
    using IXVITOR.Installer.Wpf.Common.Views;

    public partial class WizardView : Window
    {
        /// <summary>
        /// Must stay above installerLocalData, because static fields are set in text order and the
        /// next line reads this one.
        /// </summary>
        private static WizardType uninstallerType = WizardType.Uninstaller;
        /// <summary>
        /// Static, so it is built once when the class is first used and shared by every wizard
        /// window.
        /// </summary>
        private static InstallerLocalData installerLocalData = new InstallerLocalData(uninstallerType);

        private List<ProductData> installedVersions;
        private WelcomeView _welcomeView;
        private VersionSelectionView _versionSelectionView;
        private FinishView _finishView;
        private UninstallProcessView _uninstallProcessView;

        public WizardView(List<string> installedVersions, string checkerSettingsLocation)
        {
            this.InitializeComponent();

            this.DataContext = this;

            this.installedVersions = new List<ProductData>();
            foreach (var version in installedVersions)
            {
                // Looked up among the configured releases, so the add-in of a Revit that has since
                // been removed can still be uninstalled; an unknown version is skipped.
                ProductData product = installerLocalData.CheckerSettings.RevitResult.AvailableProducts.Where(x => x.Version == version).SingleOrDefault();
                if (product != null)
                {
                    this.installedVersions.Add(product);
                }
            }

            // With no known version, RevitProducts stays null.
            if (this.installedVersions.Any())
            {
                this.RevitProducts = new ObservableCollection<ProductData>(this.installedVersions);
            }
        }

        /// <summary>
        /// Exposed for binding, since the window is its own DataContext.
        /// </summary>
        public ObservableCollection<ProductData> RevitProducts { get; set; }

        private WelcomeView WelcomeView
        {
            get
            {
                // Created on first read and reused after that.
                this._welcomeView = this._welcomeView ?? new WelcomeView();
                this.SetButtonVisibility(Visibility.Visible, Visibility.Visible, Visibility.Hidden);
                return this._welcomeView;
            }
        }

        private VersionSelectionView VersionSelectionView
        {
            get
            {
                // Built once from the installed products and the checker's available products;
                // later reads return the same page, so an earlier selection is kept.
                this._versionSelectionView = this._versionSelectionView ?? new VersionSelectionView(uninstallerType, this.installedVersions, installerLocalData.CheckerSettings.RevitResult.AvailableProducts);
                this.SetButtonVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible);

                return this._versionSelectionView;
            }
        }

        private FinishView FinishView
        {
            get
            {
                this._finishView = this._finishView ?? new FinishView();
                // Hides Cancel and relabels Next as FINISH; pressing it reaches the FinishView
                // case, which closes the window.
                this.SetButtonVisibility(Visibility.Hidden, "FINISH", Visibility.Hidden);

                return this._finishView;
            }
        }

        private EnvironmentView EnvironmentView
        {
            get
            {
                // Unlike the cached pages, a new page is built on every read, so a failed check
                // that navigates here again starts a fresh review.
                EnvironmentView environmentView = new EnvironmentView(installerLocalData.CheckerSettings, uninstallerType);
                environmentView.EnvironmentReviewOk -= this.EnvironmentView_EnvironmentReviewOk;
                environmentView.EnvironmentReviewOk += this.EnvironmentView_EnvironmentReviewOk;

                this.SetButtonVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible);

                return environmentView;
            }
        }

        private UninstallProcessView UninstallProcessView
        {
            get
            {
                // Hides both buttons, so nothing can be cancelled or skipped while the uninstall
                // runs; only the completion event moves the wizard on.
                this.SetButtonVisibility(Visibility.Hidden, Visibility.Hidden, Visibility.Hidden);

                return this._uninstallProcessView;
            }

            set
            {
                this._uninstallProcessView = value;
                // Removing the handler before adding it keeps a single subscription if the same
                // page is assigned twice.
                this._uninstallProcessView.UninstallComplete -= this.UninstallProcessView_UninstallComplete;
                this._uninstallProcessView.UninstallComplete += this.UninstallProcessView_UninstallComplete;
            }
        }

        private void SetButtonVisibility(Visibility cancelVisibility, Visibility nextVisibility, Visibility backVisibility)
        {
            this.CancelButton.Visibility = cancelVisibility;
            this.NextButton.Visibility = nextVisibility;
        }

        /// <summary>
        /// Like the overload above, but also sets Next's caption; an empty or null caption hides
        /// Next instead.
        /// </summary>
        private void SetButtonVisibility(Visibility cancelVisibility, string nextButtonText, Visibility backVisibility)
        {
            this.CancelButton.Visibility = cancelVisibility;
            if (!string.IsNullOrEmpty(nextButtonText))
            {
                this.NextButton.Visibility = Visibility.Visible;
                this.NextButton.Content = nextButtonText;
            }
            else
            {
                this.NextButton.Visibility = Visibility.Hidden;
            }
        }

        private void UninstallProcessView_UninstallComplete(object sender, EventArgs e)
        {
            this.GoToNextPage();
        }

        private void EnvironmentView_EnvironmentReviewOk(object sender, EventArgs e)
        {
            this.GoToNextPage();
        }

        #region EventHandlers
        private void UninstallWizardMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The wizard opens on the environment check, not on the welcome page.
            this.TitleBar.Content = new TitleBarView(this, "Obrobex Verso Revit Add-in uninstall wizard");
            this.NavigationFrame.Navigate(this.EnvironmentView);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            MessageDialogView messageDialogView = new MessageDialogView("Exiting setup", "Are you sure you want cancel uninstall process and Exit setup?", MessageDialogType.CancelExit);
            bool? controlResult = messageDialogView.ShowDialog();

            // Only a false dialog result with a Yes answer closes the window; any other outcome
            // keeps the wizard open.
            if (controlResult == false)
            {
                if (messageDialogView.MessageDialogResult == MessageDialogResult.Exit)
                {
                    this.Close();
                }
            }
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            this.GoToNextPage();
        }
        #endregion

        /// <summary>
        /// Picks the next page by matching the type of the page now in the frame.
        /// </summary>
        private void GoToNextPage()
        {
            switch (this.NavigationFrame.Content)
            {
                case WelcomeView welcomeView:
                    this.NavigationFrame.Navigate(this.EnvironmentView);
                    break;

                case EnvironmentView environmentView:
                    // Any result other than Ok navigates to a fresh environment page, so the check
                    // runs again instead of moving on.
                    if (environmentView.EnvironmentReviewResult == EnvironmentReviewResult.OK)
                    {
                        this.NavigationFrame.Navigate(this.VersionSelectionView);
                    }
                    else
                    {
                        this.NavigationFrame.Navigate(this.EnvironmentView);
                    }

                    break;

                case VersionSelectionView versionSelectionView:
                    // A null or empty selection shows an error and the wizard stays on the
                    // selection page.
                    if (versionSelectionView.SelectedRevitProducts != null && versionSelectionView.SelectedRevitProducts.Any())
                    {
                        // The setter must run before the getter here: it stores the page and hooks
                        // its completion event, and the getter then returns the page and hides the
                        // buttons.
                        this.UninstallProcessView = new UninstallProcessView(versionSelectionView.SelectedRevitProducts, this.installedVersions);
                        this.NavigationFrame.Navigate(this.UninstallProcessView);
                    }
                    else
                    {
                        MessageDialogView selectVersionError = new MessageDialogView("Selection error", "Please select atleast one Revit version to uninstall.", MessageDialogType.OK);
                        selectVersionError.ShowDialog();
                    }

                    break;

                // Reached through the completion event, because the buttons are hidden while the
                // uninstall runs.
                case UninstallProcessView uninstallProcessView:
                    this.NavigationFrame.Navigate(this.FinishView);
                    break;

                case FinishView finishView:
                    this.Close();
                    break;

                // Any other content, such as no page yet, leaves the wizard where it is.
                default:
                    break;
            }
        }
    }
}
