/*
 * Holds the main window's texts from the "ObrobexVersoPcwMainWindow" section: a title, texts named
 * after the introduction, location, weather info and HVAC systems windows, a cancel caption, three
 * scan captions, and two notification texts. The constructor fills all eleven properties with one
 * GetItem call each, and nothing reads the store again later.
 */
using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class PcwMainTranslation
  {
    public string TextblockTitle { get; set; }

    public string PCWIntroductionText { get; set; }

    public string PCWLocationText { get; set; }

    public string PCWWeatherInfoText { get; set; }

    public string PCWHVACSystyemsText { get; set; }

    public string PCWMainButtonCancel { get; set; }

    public string PCWMainButtonScan { get; set; }

    public string PCWMainButtonScan2 { get; set; }

    /// <summary>
    /// Unlike its siblings this property is typed object and can be set only inside its own
    /// assembly; it still receives the string GetItem returns, so code that needs it as text must
    /// cast it or call ToString.
    /// </summary>
    public object PCWMainButtonScan3 { get; internal set; }

    public string NotificationTitle { get; set; }

    public string NotificationProjectAddress { get; set; }

    /// <summary>
    /// Each text is looked up in the "ObrobexVersoPcwMainWindow" section under its property name;
    /// the key for PCWHVACSystyemsText is spelled exactly as that property, so the translation file
    /// must match it.
    /// </summary>
    public PcwMainTranslation()
    {
      this.TextblockTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(TextblockTitle));
      this.PCWIntroductionText = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(PCWIntroductionText));
      this.PCWLocationText = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(PCWLocationText));
      this.PCWWeatherInfoText = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(PCWWeatherInfoText));
      this.PCWHVACSystyemsText = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(PCWHVACSystyemsText));
      this.PCWMainButtonCancel = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(PCWMainButtonCancel));
      // The three scan captions use three separate keys: PCWMainButtonScan, PCWMainButtonScan2 and
      // PCWMainButtonScan3.
      this.PCWMainButtonScan = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(PCWMainButtonScan));
      this.PCWMainButtonScan2 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(PCWMainButtonScan2));
      this.PCWMainButtonScan3 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(PCWMainButtonScan3));
      this.NotificationTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(NotificationTitle));
      this.NotificationProjectAddress = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwMainWindow", nameof(NotificationProjectAddress));
    }
  }
}
