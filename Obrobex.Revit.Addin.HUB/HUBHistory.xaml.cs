/*
 * Lists earlier add-in runs for the active project and lets the user reopen one by returning its
 * saved output XML path to the calling command. History is fetched through BIMLibraryService only
 * when the window's hubHistoryData is null, then kept there for later visits. Picking an entry
 * sets RevitOutputXml and RevitResult on the MainWindow and closes it, so the caller reads those
 * fields after the window returns. A missing file or any exception shows a translated TaskDialog
 * instead.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using DevExpress.Xpf.Core;
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Model.Revit.HUB.Services;
using Obrobex.Model.Revit.HUB.ViewData;

namespace Obrobex.Revit.Addin.HUB
{
  /// <summary>
  /// Interaction logic for HUBHistory.xaml
  /// </summary>
  public partial class HUBHistory : Page, INotifyPropertyChanged
  {
    private HubHistoryTranslation _translation;
    private MainWindow mw;

    public HubHistoryTranslation Translation
    {
      get => _translation;
      set
      {
        _translation = value;
        OnPropertyChanged("Translation");
      }
    }

    public new event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler propertyChanged = PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged(this, new PropertyChangedEventArgs(name));
    }

    public HUBHistory()
    {
      DXSplashScreen.Show<SplashScreenView1>();
      InitializeComponent();
      Translation = new HubHistoryTranslation();
      DataContext = this;
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      mw = Window.GetWindow(this) as MainWindow;
      if (mw.hubHistoryData == null)
        mw.hubHistoryData = BIMLibraryService.GetHistoryData(mw.commandData);
      grid.ItemsSource = mw.hubHistoryData;
      DXSplashScreen.Close();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // With nothing selected, SelectedItems[0] throws and the catch below shows ErrorHistory;
        // only the first selected row is used.
        if (grid.SelectedItems[0] is HUBHistoryData selectedItem && selectedItem.LogHistory != null)
        {
          if (System.IO.File.Exists(selectedItem.LogHistory.OutputXMLPath))
          {
            mw.RevitOutputXml = selectedItem.LogHistory.OutputXMLPath;
            // The result is set before Close so it is already in place when the window's caller
            // resumes.
            mw.RevitResult = Result.Succeeded;
            mw.Close();
          }
          else
            TaskDialog.Show(Translation.NotificationTitle, string.Format("{0} '{1}' {2}", Translation.ErrorNoHistoryItem1, selectedItem.LogHistory.OutputXMLPath, Translation.ErrorNoHistoryItem2));
        }
      }
      catch (Exception)
      {
        TaskDialog.Show(Translation.NotificationTitle, Translation.ErrorHistory);
      }
    }
  }
}
