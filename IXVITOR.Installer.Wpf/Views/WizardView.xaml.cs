/*
 * Runs a WPF install wizard in which a frame shows one page at a time. The Next, Back and Cancel
 * buttons move between pages by testing the type of the frame's current content. The page order is
 * welcome, environment check, agreement, version selection, installation, finish, then optionally
 * release notes. Each page property's getter also sets up the button bar for that page, so reading
 * a property changes the buttons. Some pages are cached in fields, while the environment and
 * agreement pages are built anew on every read.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IXVITOR.Common;
using IXVITOR.Installer.Common.Config;
using IXVITOR.Installer.Common.Enums;
using IXVITOR.Installer.Wpf.Common.Enums;
using IXVITOR.Installer.Wpf.Common.Views;

namespace IXVITOR.Installer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for WizardView.xaml
    /// </summary>
    public partial class WizardView
    {
        #region Fields

        private static WizardType installerType = WizardType.Installer;
        /// <summary>
        /// Static, so every WizardView instance shares it. It is built once for the installer
        /// wizard type and supplies the checker results to the environment and version pages.
        /// </summary>
        private static InstallerLocalData installerLocalData = new InstallerLocalData(installerType);
        private WelcomeView _welcomeView;
        private VersionSelectionView _versionSelectionView;
        private FinishView _finishView;
        private ReleaseNotesView _releaseNotesView;
        private EulaView _eulaView;
        private InstallationProcessView _installationProcessView;

        #endregion

        #region Properties

        private WelcomeView WelcomeView
        {
            get
            {
                // Created on first read and reused afterwards. Back is hidden because this is the
                // first page.
                _welcomeView = _welcomeView ?? new WelcomeView();
                SetButtonVisibility(Visibility.Visible, Visibility.Visible, Visibility.Collapsed);
                return _welcomeView;
            }
        }

        private VersionSelectionView VersionSelectionView
        {
            get
            {
                // Built once from the installed and available product lists in the checker
                // results, so later visits show the same instance with its state.
                _versionSelectionView = _versionSelectionView ?? 
                    new VersionSelectionView(installerType, 
                        installerLocalData.CheckerSettings.RevitResult.InstalledProducts,
                    installerLocalData.CheckerSettings.RevitResult.AvailableProducts);
                SetButtonVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                return _versionSelectionView;
            }
        }

        private FinishView FinishView
        {
            get
            {
                _finishView = _finishView ?? new FinishView();
                // Uses the text overload, which makes Next visible and relabels it, while Cancel
                // and Back are hidden.
                SetButtonVisibility(Visibility.Collapsed, "FINISH", Visibility.Collapsed);
                return _finishView;
            }
        }

        private ReleaseNotesView ReleaseNotesView
        {
            get
            {
                _releaseNotesView = _releaseNotesView ?? 
                    new ReleaseNotesView(InstallerLocalData.ReleaseNotesSourceFile);
                // Next is relabelled so that pressing it on the release notes page closes the
                // window in GoToNextPage.
                SetButtonVisibility(Visibility.Collapsed, "CLOSE", Visibility.Collapsed);
                return _releaseNotesView;
            }
        }

        private EnvironmentView EnvironmentView
        {
            get
            {
                // Each read returns a new instance, so every navigation to this page shows a fresh
                // view.
                SetButtonVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible);                
                return new EnvironmentView(installerLocalData.CheckerSettings, installerType);
            }
        }

        private EulaView EulaView
        {
            get
            {
                // Rebuilt on every read, so returning to this page gives a new agreement view.
                // Handlers are removed before they are added so this instance holds one
                // subscription to each event.
                _eulaView = new EulaView(InstallerLocalData.EulaSourceFile);
                _eulaView.CheckboxChecked -= EulaView_CheckboxChecked;
                _eulaView.CheckboxChecked += EulaView_CheckboxChecked;
                _eulaView.CheckboxUnchecked -= EulaView_CheckboxUnchecked;
                _eulaView.CheckboxUnchecked += EulaView_CheckboxUnchecked;
                // Next starts disabled and is enabled only when the checkbox raises its checked
                // event.
                SetButtonVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible, false);
                return _eulaView;
            }
        }

        private InstallationProcessView InstallationProcessView
        {
            get
            {
                // All buttons are hidden while installing. The getter returns whatever the setter
                // last stored, so the setter must run before the first read.
                SetButtonVisibility(Visibility.Collapsed, Visibility.Collapsed, Visibility.Collapsed);
                return _installationProcessView;
            }
            set
            {
                _installationProcessView = value;
                _installationProcessView.InstallComplete -= InstallationProcessView_InstallComplete;
                // This subscription lets a finished installation advance the wizard without a
                // button press.
                _installationProcessView.InstallComplete += InstallationProcessView_InstallComplete;
            }
        }

        #endregion Properties

        #region Constructor

        public WizardView()
        {
            InitializeComponent();
            // Makes XAML bindings on this window resolve against the window's own members.
            this.DataContext = this;
        }

        #endregion Constructor

        #region Methods

        //Name of this function is missleading. Be careful when make name changes.
        private void SetButtonVisibility(Visibility cancelVisibility, Visibility nextVisibility, Visibility backVisibility, bool nextButtonEnabled = true)
        {
            CancelButton.Visibility = cancelVisibility;
            NextButton.Visibility = nextVisibility;
            // Every call resets Next's enabled state, so any page that does not pass false gets an
            // enabled Next.
            NextButton.IsEnabled = nextButtonEnabled;
            BackButton.Visibility = backVisibility;
        }

        private void SetButtonVisibility(Visibility cancelVisibility, string nextButtonText, Visibility backVisibility)
        {
            CancelButton.Visibility = cancelVisibility;
            // A null or empty text hides Next. This overload never changes IsEnabled, so Next
            // keeps the state the previous page left.
            if (!String.IsNullOrEmpty(nextButtonText))
            {
                NextButton.Visibility = Visibility.Visible;
                NextButton.Content = nextButtonText;
            }
            else
            {
                NextButton.Visibility = Visibility.Collapsed;
            }            
            BackButton.Visibility = backVisibility;
        }

        #endregion Methods

        #region Event Handlers

        private void EulaView_CheckboxUnchecked(object sender, EventArgs e)
        {
            NextButton.IsEnabled = false;
        }

        private void EulaView_CheckboxChecked(object sender, EventArgs e)
        {
            NextButton.IsEnabled = true;
        }

        private void InstallationProcessView_InstallComplete(object sender, EventArgs e)
        {            
            // The frame is showing the installation page at this point, so GoToNextPage moves on
            // to the finish page.
            GoToNextPage();
        }

        private void InstallWizardMainWindow_Loaded(object sender, RoutedEventArgs e)
        {            
            TitleBar.Content = new TitleBarView(this, "Obrobex Verso Revit Add-in installation wizard");
            // Reading WelcomeView here also sets its button layout before the first page appears.
            NavigationFrame.Navigate(this.WelcomeView);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            var messageDialog = new MessageDialogView("Exiting setup", "Are you sure you want cancel installation and Exit setup?", MessageDialogType.CancelExit);
            // ShowDialog returns false when the dialog closes without a positive result. The
            // window then closes only if the dialog reports Exit.
            if (messageDialog.ShowDialog() == false)
            {
                if (messageDialog.MessageDialogResult == MessageDialogResult.Exit)
                {
                    Close();
                }
            }
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            GoToNextPage();
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            GoToPreviousPage();
        }

        private void GoToNextPage()
        {
            // Chooses the next step by pattern matching on the type of the current page. Any other
            // content does nothing.
            switch (NavigationFrame.Content)
            {
                case WelcomeView v:
                    NavigationFrame.Navigate(EnvironmentView);
                    break;
                case EnvironmentView v:
                    // If the review result is not OK, a new environment page is shown, so Next
                    // repeats the check instead of advancing.
                    if (v.EnvironmentReviewResult == EnvironmentReviewResult.OK)
                    {
                        NavigationFrame.Navigate(this.EulaView);
                    }
                    else
                    {
                        NavigationFrame.Navigate(EnvironmentView);
                    }                    
                    break;
                case EulaView v:
                    NavigationFrame.Navigate(VersionSelectionView);
                    break;
                case VersionSelectionView v:
                    // With a null or empty selection, the wizard shows a message and stays on the
                    // version page.
                    if (v.SelectedRevitProducts != null && v.SelectedRevitProducts.Any())
                    {
                        // Assigning through the property subscribes InstallComplete before the
                        // page is shown.
                        InstallationProcessView = new InstallationProcessView(
                            installerLocalData, v.SelectedRevitProducts);
                        NavigationFrame.Navigate(InstallationProcessView);
                    }
                    else
                    {
                        var messageDialog = new MessageDialogView(
                            "Selection error",
                            "Please select atleast one Revit version to install.",
                            MessageDialogType.OK);
                        messageDialog.ShowDialog();
                    }
                    break;
                case InstallationProcessView v:
                    NavigationFrame.Navigate(this.FinishView);
                    break;
                case FinishView v:
                    // The two finish flags choose among four outcomes. Neither flag closes the
                    // window. Notes only shows the release notes. Help only opens the help file
                    // and closes. Both open help and then show the notes. For example, ShowHelp
                    // true and ShowNotes false starts the help file and closes the window.
                    if (!v.ShowHelp && !v.ShowNotes)
                    {
                        Close();
                    }
                    else if (!v.ShowHelp && v.ShowNotes)
                    {
                        NavigationFrame.Navigate(this.ReleaseNotesView);
                    }
                    else if (v.ShowHelp && !v.ShowNotes)
                    {
                        // Process.Start with a file path opens the file with the application
                        // associated with it.
                        Process.Start(InstallerLocalData.HelpSourceFile);
                        Close();
                    }
                    else if (v.ShowHelp && v.ShowNotes)
                    {
                        Process.Start(InstallerLocalData.HelpSourceFile);
                        NavigationFrame.Navigate(this.ReleaseNotesView);
                    }
                    break;
                case ReleaseNotesView v:
                    // Reached when Next, labelled as a close button on this page, is pressed.
                    Close();
                    break;
                default:
                    break;
            }
        }

        private void GoToPreviousPage()
        {
            // Back is handled only from the environment, agreement and version pages. The other
            // pages hide Back or fall through to default.
            switch (NavigationFrame.Content)
            {
                case EnvironmentView v:
                    NavigationFrame.Navigate(this.WelcomeView);
                    break;
                case EulaView v:
                    NavigationFrame.Navigate(EnvironmentView);
                    break;
                case VersionSelectionView v:
                    // Going back builds a new agreement view, so its checkbox must raise the
                    // checked event again before Next is enabled.
                    NavigationFrame.Navigate(this.EulaView);
                    break;
                default:
                    break;
            }
        }

        #endregion Event Handlers
    }
}
