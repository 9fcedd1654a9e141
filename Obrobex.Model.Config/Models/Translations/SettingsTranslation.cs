using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class SettingsTranslation
  {
    public string TextblockTitle { get; set; }

    public string TextblockLanguage { get; set; }

    public string TextblockParameters { get; set; }

    public string SettingsButtonCancel { get; set; }

    public string SettingsButtonSave { get; set; }

    /// <summary>
    /// Texts for the settings window, read from the "ObrobexVersoSettingsWindow" section by
    /// property name when the object is constructed.
    /// </summary>
    public SettingsTranslation()
    {
      this.TextblockTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof (TextblockTitle), (string) null);
      this.TextblockLanguage = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof (TextblockLanguage), (string) null);
      this.TextblockParameters = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof (TextblockParameters), (string) null);
      this.SettingsButtonCancel = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof (SettingsButtonCancel), (string) null);
      this.SettingsButtonSave = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof (SettingsButtonSave), (string) null);
    }
  }
}
