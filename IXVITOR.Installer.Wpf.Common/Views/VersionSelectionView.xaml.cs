/*
 * Shows a page listing the available Revit products so the user can choose which to act on. The
 * constructor sets the instruction and title from the wizard type. It also records which available
 * products have a Version missing from the installed list. When the list box loads, every item is
 * selected, then those not-installed items are disabled and unselected. Each selection change
 * rebuilds SelectedRevitProducts from the list box's current selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Controls;
using IXVITOR.Installer.Common.Models.Checkers.Revit;
using IXVITOR.Installer.Common.Enums;

namespace IXVITOR.Installer.Wpf.Common.Views
{
    public partial class VersionSelectionView : Page, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by the Instruction setter so bindings to that property refresh.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            // invoke if handler is not null, using '?' operator
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public ObservableCollection<ProductData> RevitProducts { get; set; }
        /// <summary>
        /// Null until the first selection change; each change replaces the whole list.
        /// </summary>
        public List<ProductData> SelectedRevitProducts { get; set;}

        private string instruction;
        public string Instruction
        {
            get => instruction;
            private set
            {
                instruction = value;
                OnPropertyChanged("Instruction"); // identifier for change
            }
        }

        /// <summary>
        /// Filled once in the constructor and only read in lbPrograms_Loaded.
        /// </summary>
        List<ProductData> notInstalledProducts = new List<ProductData>();

        private string title;

        public VersionSelectionView(WizardType wizardType, List<ProductData> installedRevitProducts, List<ProductData> availableRevitProducts)
        {
            InitializeComponent();
            // Makes XAML bindings to RevitProducts and Instruction resolve against this page.
            this.DataContext = this;

            // An empty product list throws before any property or field is set.
            if (availableRevitProducts.Count == 0)
            {
                throw new Exception("No supported Revit versions were found");
            }

            if (wizardType == WizardType.Installer)
            {
                Instruction = "Choose versions to install:";
                title = "Install versions";
            }
            else if (wizardType == WizardType.Uninstaller)
            {
                Instruction = "Choose versions to uninstall:";
                title = "Uninstall versions";
            }
            // Matches by Version only: with available 2021 and 2022 and installed 2022, this gives
            // just 2021.
            notInstalledProducts = availableRevitProducts.Where(x => !installedRevitProducts.Any(y => y.Version == x.Version)).ToList();
            RevitProducts = new ObservableCollection<ProductData>(availableRevitProducts);
        }

        /// <summary>
        /// Build SelectedRevitProducts array with users' items upon SelectionChanged
        /// </summary>
        private void lbPrograms_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox != null)
            {
                // A fresh list rather than appending, so deselected items drop out.
                SelectedRevitProducts = new List<ProductData>();
                foreach (ProductData product in listBox.SelectedItems)
                    SelectedRevitProducts.Add(product);
            }
        }

        private void VersionSelectionPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Uses the title chosen in the constructor; it stays null for a wizard type that is
            // neither Installer nor Uninstaller.
            Title.Content = new TitleView(title);
        }

        /// <summary>
        /// Disable notInstalledProducts
        /// </summary>
        private void lbPrograms_Loaded(object sender, RoutedEventArgs e)
        {
            var listbox = sender as ListBox;
            if (listbox != null)
            {
                // Pre-select all items
                listbox.SelectAll();

                // Disable the Revit products that are not installed
                foreach (var product in notInstalledProducts)
                {
                    var collection = listbox.Items.Cast<ProductData>().ToList();
                    // Items are found by Version, not by reference, matching how the not-installed
                    // list was built.
                    int indexOfItem = collection.FindIndex(x => x.Version == product.Version);
                    var item = (ListBoxItem)listbox.ItemContainerGenerator.ContainerFromIndex(indexOfItem);
                    item.IsEnabled = false;
                    // Unselecting after SelectAll leaves only the installed products selected.
                    item.IsSelected = false;
                }
            }
        }
    }
}
