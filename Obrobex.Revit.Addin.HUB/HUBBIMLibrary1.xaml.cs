/*
 * Presents the BIM library as a master grid of models with detail grids, and turns one selected
 * detail row into a family choice for Revit. Data is loaded once through
 * BIMLibraryService.GetLibraryDataVM and cached on the hosting MainWindow. It is then copied into
 * the static ViewModel list that every instance of this page shares. The splash screen opened by
 * the constructor is closed in Page_Loaded. Button_Click reads the selection through
 * GetSelectedRow, stores the family and an optional type on the window, and lets the service check
 * decide whether the window closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;

using Obrobex.Model.Config.Models.Translations;
using Obrobex.Revit.Addin.UI.Common;
using Obrobex.Revit.Addin.UI.Helpers;
using Obrobex.Revit.Addin.UI.Services;

using Obrobex.Model.Revit;
using Obrobex.Model.Revit.HUB.Models;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm.UI.Interactivity;
using Obrobex.Model.Revit.HUB.Services;

namespace Obrobex.Revit.Addin.HUB
{
    public partial class HUBBIMLibrary1 : Page
    {
        /// <summary>
        /// Holds the localized strings that the XAML binds through Translation.TextblockTitle and
        /// Translation.ButtonAdd.
        /// </summary>
        private HubBimLibraryTranslation _translation;

        MainWindow mw;
        /// <summary>
        /// Static, so the last loaded list is visible to all instances of the page and outlives any
        /// one of them; it is null when the service returned null.
        /// </summary>
        public static List<CategoryFVM> ViewModel { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        public HubBimLibraryTranslation Translation
        {
            get { return _translation; }
            set
            {
                _translation = value;
                OnPropertyChanged("Translation");
            }
        }

        public HUBBIMLibrary1()
        {
            DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreenView1>(WindowStartupLocation.CenterScreen);

            InitializeComponent();
            Translation = new HubBimLibraryTranslation();
            DataContext = this;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            mw = Window.GetWindow(this) as MainWindow;

            // The list is fetched only while the window has none cached. A non-empty error message
            // closes the splash and shows a dialog, yet the returned value is still cached.
            if (mw.hubBIMLibraryDataVM == null)
            {
                string errorMessage;
                var result = BIMLibraryService.GetLibraryDataVM(mw.commandData, out errorMessage);
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                    Autodesk.Revit.UI.TaskDialog.Show(Translation.NotificationTitle, errorMessage);
                }
                mw.hubBIMLibraryDataVM = result;
            }

            ViewModel = mw.hubBIMLibraryDataVM;

            // The master grid's rows are the models (with their category); the detail grids bind the
            // current model's ...Data members.
            grid.ItemsSource = ViewModel?.SelectMany(c => c.Models).ToList();
            
            // Exceptions from Close are ignored, which covers a splash already closed on the error
            // path.
            try
            {
                DevExpress.Xpf.Core.DXSplashScreen.Close();
            }
            catch
            { }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first so a type from an earlier pick does not survive when the new row has
            // no _FamilyType column.
            mw.SelectedFamilyType = null;
            mw.SelectedRow = GetSelectedRow();
            if (mw.SelectedRow != null)
            {
                // The as cast yields null when the _Family cell holds anything other than a
                // Family.
                mw.SelectedItem = mw.SelectedRow["_Family"] as Family;

                string familyType = null;
                // Not every detail table carries _FamilyType; without it, familyType stays null
                // and the service gets only the family.
                if (mw.SelectedRow.DataView.Table.Columns.Contains("_FamilyType"))
                {
                    familyType = mw.SelectedRow["_FamilyType"].ToString();
                    mw.SelectedFamilyType = familyType;
                }

                // Closes the window only when the service reports the family as absent from the
                // document.
                if (!BIMLibraryService.FamilyIsInDocument(mw.commandData, mw.SelectedItem, familyType))
                {
                    mw.Close();
                }
            }
            else
                Autodesk.Revit.UI.TaskDialog.Show(Translation.NotificationTitle, Translation.ErrorItemSelection);
        }

        /// <summary>
        /// Checks the detail grids in a fixed order and returns the row from the first grid with
        /// exactly one selected item. For example, two rows selected in gridDefault and one in
        /// gridA yield gridA's row. Returns null when no grid has exactly one selection or when
        /// that item is not a DataRowView.
        /// </summary>
        private DataRowView GetSelectedRow()
        {
            if (gridDefault.SelectedItems.Count == 1)
            {
                return gridDefault.SelectedItems[0] as DataRowView;
            }
            else if (gridA.SelectedItems.Count == 1)
            {
                return gridA.SelectedItems[0] as DataRowView;
            }
            else if (gridA1.SelectedItems.Count == 1)
            {
                return gridA1.SelectedItems[0] as DataRowView;
            }
            else if (gridS.SelectedItems.Count == 1)
            {
                return gridS.SelectedItems[0] as DataRowView;
            }
            else if (gridD.SelectedItems.Count == 1)
            {
                return gridD.SelectedItems[0] as DataRowView;
            }
            else
                return null;
        }

        private void TableView_ShownColumnChooser(object sender, RoutedEventArgs e)
        {
            var tableView = sender as TableView;
        }

        private void GridControl_AutoGeneratedColumns(object sender, RoutedEventArgs e)
        {
        }

        private void GridControl_Loaded(object sender, RoutedEventArgs e)
        {
            var grid = sender as GridControl;

            var items = grid.ItemsSource;
        }
    }

   
}
