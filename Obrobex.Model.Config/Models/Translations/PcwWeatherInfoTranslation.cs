/*
 * Provides the texts for the weather info window: a title, winter and summer section headings, and
 * labels for outside and inside temperature and humidity, all loaded by the constructor from one
 * section.
 */
using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class PcwWeatherInfoTranslation
  {
    public string PCWTitle { get; set; }

    /// <summary>
    /// Only text is held here; no temperature or humidity value is stored in this class.
    /// </summary>
    public string TextblockWinterSection { get; set; }

    public string TextblockSummerSection { get; set; }

    public string TextblockOutsideTemperature { get; set; }

    public string TextblockOutsideHumidity { get; set; }

    public string TextblockInsideTemperature { get; set; }

    public string TextblockInsideHumidity { get; set; }

    /// <summary>
    /// Seven texts from the "ObrobexVersoPcwWeatherInfoWindow" section, keyed by property name,
    /// all with a null fallback; they are read once at construction.
    /// </summary>
    public PcwWeatherInfoTranslation()
    {
      // Every call repeats the section literal; a new property must use the same literal to read
      // from this section.
      this.PCWTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof(PCWTitle));
      this.TextblockWinterSection = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof(TextblockWinterSection));
      this.TextblockSummerSection = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof(TextblockSummerSection));
      // The four labels form a two by two set, outside or inside with temperature or humidity,
      // e.g. TextblockInsideHumidity for inside humidity.
      this.TextblockOutsideTemperature = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof(TextblockOutsideTemperature));
      this.TextblockOutsideHumidity = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof(TextblockOutsideHumidity));
      this.TextblockInsideTemperature = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof(TextblockInsideTemperature));
      this.TextblockInsideHumidity = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof(TextblockInsideHumidity));
    }
  }
}
