/*
 * Shows a bill-of-materials grid for the active Revit project inside the hosting MainWindow,
 * exports that grid to Excel, and starts a quote request. Project data is fetched through
 * BIMLibraryService only when the window's hubBomData is still null and is kept there, so
 * reopening the page reuses it. The constructor shows a splash screen that Page_Loaded closes once
 * the grid is bound. The quote handler builds a mail message with site coordinates and the
 * exported grid attached, stores it in the window's hubMailData and navigates to HUBSupport, which
 * reads that field on load to prefill its form.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.Xpf.Core;
using DevExpress.XtraPrinting;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Config;
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Model.Revit.HUB.Services;
using Zaltafen.Common;
using Zaltafen.Revit.DB;

namespace Obrobex.Revit.Addin.HUB
{
  /// <summary>
  /// Interaction logic for HUBBOM.xaml
  /// </summary>
  public partial class HUBBOM : System.Windows.Controls.Page, INotifyPropertyChanged
  {
    /// <summary>
    /// Backing field for Translation; the setter raises PropertyChanged so XAML bindings pick up a
    /// replaced translation object.
    /// </summary>
    private HubBomTranslation _translation;
    private MainWindow mw;
    private Config _config;

    public HubBomTranslation Translation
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
      // Copying to a local keeps the null check and the call on the same delegate, even if a
      // handler is removed in between.
      PropertyChangedEventHandler propertyChanged = PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged(this, new PropertyChangedEventArgs(name));
    }

    public HUBBOM()
    {
      // The splash stays up until Page_Loaded has bound the grid, so the first data query runs
      // behind it.
      DXSplashScreen.Show<SplashScreenView1>();
      InitializeComponent();
      Translation = new HubBomTranslation();
      // The page is its own DataContext, which is what lets the XAML bind to Translation.
      DataContext = this;
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      // The host window is looked up on load rather than in the constructor, because the page has
      // no window until it is shown.
      mw = Window.GetWindow(this) as MainWindow;
      _config = LocalApplicationDataKV.ObrobexConfig;
      if (mw.hubBomData == null)
        mw.hubBomData = BIMLibraryService.GetProjectData(mw.commandData);
      grid.ItemsSource = mw.hubBomData;
      DXSplashScreen.Close();
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      // A new GUID file name means each click writes a separate file instead of overwriting an
      // earlier export; Process.Start then opens it with the associated program.
      string exportFile = LocalApplicationDataKV.GetFilePathVersoRevit("TMP", Guid.NewGuid().ToString() + ".xlsx", true);
      gridView.ExportToXlsx(exportFile);
      System.Diagnostics.Process.Start(exportFile);
    }

    private void btFreeQuote_Click(object sender, RoutedEventArgs e)
    {
      MailMessageZaltafen messageZaltafen = new MailMessageZaltafen();
      messageZaltafen.SMTP = _config.Mail.SMTP;
      messageZaltafen.Usr = _config.Mail.Usr;
      _config.Mail.SetAddresses(ref messageZaltafen.MailMessage);
      messageZaltafen.MailMessage.Subject = "Free quote";
      Autodesk.Revit.DB.Document doc = mw.commandData.Application.ActiveUIDocument.Document;
      // Stays empty when the document has no project locations, so the mail then shows no
      // coordinates.
      string coordinates = "";
      if (doc.ProjectLocations != null)
      {
        // Only the first location is used; the loop breaks after one pass.
        foreach (ProjectLocation projectLocation in doc.ProjectLocations)
        {
          // Converts the site latitude from Revit internal units to degrees and rounds it to five
          // decimals, e.g. 52.2296756 becomes 52.22968.
          string latitude = Math.Round(UnitZaltafen.ConvertFromAPI(UnitTypeId.Degrees, projectLocation.GetSiteLocation().Latitude), 5).ToString();
          string longitude = Math.Round(UnitZaltafen.ConvertFromAPI(UnitTypeId.Degrees, projectLocation.GetSiteLocation().Longitude), 5).ToString();
          coordinates = latitude + ", " + longitude;
          break;
        }
      }
      string name = doc.ProjectInformation.Name;
      string address = doc.ProjectInformation.Address;
      messageZaltafen.MailMessage.Body = "Hello, \r\n\r\n        please provide me a free quote for project: \r\n\r\n        Project Name: " + doc.Title + "\r\n        Project Address: " + coordinates + "\r\n\r\n\r\n        ";
      // A fixed file name, unlike Button_Click, so each quote request overwrites the previous
      // attachment file.
      string exportFile = LocalApplicationDataKV.GetFilePathVersoRevit("TMP", "grid_export.xlsx", true);
      grid.View.ExportToXlsx(exportFile, new XlsxExportOptions()
      {
        ExportMode = XlsxExportMode.SingleFile,
        SheetName = "ExportData",
        TextExportMode = TextExportMode.Text
      });
      messageZaltafen.AttachedFiles = new string[] { exportFile };
      // HUBSupport reads hubMailData in its Page_Loaded, so the message must be stored before
      // navigating.
      mw.hubMailData = messageZaltafen; mw.HUBPageFrame.Navigate(new Uri( "pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBSupport.xaml", UriKind.Absolute));
    }
  }
}
