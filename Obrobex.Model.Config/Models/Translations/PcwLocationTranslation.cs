using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class PcwLocationTranslation
  {
    public string PCWTitle { get; set; }

    /// <summary>
    /// One title from the "ObrobexVersoPcwLocationWindow" section, looked up by the property name.
    /// </summary>
    public PcwLocationTranslation()
    {
      this.PCWTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwLocationWindow", nameof(PCWTitle));
    }
  }
}
