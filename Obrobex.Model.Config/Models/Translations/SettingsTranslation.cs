/*
 * Loads the five texts of the settings window with one GetItem call per property: a title,
 * headings for language and parameters, and cancel and save captions.
 */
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
      this.TextblockTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof(TextblockTitle));
      this.TextblockLanguage = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof(TextblockLanguage));
      this.TextblockParameters = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof(TextblockParameters));
      // Cancel and save use their own keys, SettingsButtonCancel and SettingsButtonSave, separate
      // from PCWMainButtonCancel in the main window's section.
      this.SettingsButtonCancel = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof(SettingsButtonCancel));
      this.SettingsButtonSave = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", nameof(SettingsButtonSave));
    }
  }
}
