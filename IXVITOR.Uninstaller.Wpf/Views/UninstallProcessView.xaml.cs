/*
 * Processes the chosen versions on a background task (UninstallProcess), then updates or removes the registry
 * uninstall entry. It then raises a completion event back on the UI thread. The constructor works
 * out which installed versions remain. The uninstall entry is rewritten to list only those
 * versions, or removed when none remain. The wizard listens for the completion event to move to
 * the finish page. A failed uninstall is shown, and the wizard closes.
 */
namespace IXVITOR.Uninstaller.Wpf.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using IXVITOR.Common.Utilities;
    using IXVITOR.Installer.Common.Config.RegistryInfo;
    using IXVITOR.Installer.Common.Enums;
    using IXVITOR.Installer.Common.Models.Checkers.Revit;
    using IXVITOR.Installer.Common.Utilities;
    using IXVITOR.Installer.Wpf.Common.Views;
    using IXVITOR.Uninstaller.Wpf.Models.Services;

    /// <summary>
    /// Interaction logic for UninstallProcessView.xaml.
    /// </summary>
    public partial class UninstallProcessView : Page
    {
        /// <summary>
        /// Versions the user picked; each is handled by UninstallRevitAddin.
        /// </summary>
        private List<ProductData> selectedRevitProducts;
        private List<ProductData> installedRevitProducts;
        /// <summary>
        /// Installed versions not picked; these decide whether the uninstall entry is kept.
        /// </summary>
        private List<ProductData> leftRevitProducts;

        public UninstallProcessView(List<ProductData> selectedRevitProducts, List<ProductData> installedRevitProducts)
        {
            this.InitializeComponent();
            this.DataContext = this;
            this.selectedRevitProducts = selectedRevitProducts;
            this.installedRevitProducts = installedRevitProducts;
            // Matches on the Version value rather than on the object: installed 2019, 2020 and
            // 2021 with 2020 selected leaves 2019 and 2021.
            this.leftRevitProducts = this.installedRevitProducts.Where(x => !this.selectedRevitProducts.Any(y => y.Version == x.Version)).ToList();
        }

        public event EventHandler UninstallComplete;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on a thread-pool task so the page can show while the work runs.
            Task uninstallTask = Task.Factory.StartNew(() => this.UninstallRevitAddins());

            // The wizard's buttons are hidden on this page, so a failure is shown and ends the wizard.
            uninstallTask.ContinueWith(t => this.Dispatcher.Invoke(() =>
            {
                new MessageDialogView("Uninstall error", t.Exception.InnerException.GetBaseException().Message, MessageDialogType.OK).ShowDialog();
                Window.GetWindow(this).Close();
            }), TaskContinuationOptions.OnlyOnFaulted);
        }

        private void UninstallRevitAddins()
        {
            new UninstallProcess(this.selectedRevitProducts, this.leftRevitProducts).UninstallRevitAddins();

            // Raised through the Dispatcher because the handler navigates the wizard frame, which
            // must happen on the UI thread; Invoke waits until the handler returns.
            this.Dispatcher.Invoke(() =>
            {
                this.UninstallComplete?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
