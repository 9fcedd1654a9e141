using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class PcwWeatherInfoTranslation
  {
    public string PCWTitle { get; set; }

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
      this.PCWTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof (PCWTitle), (string) null);
      this.TextblockWinterSection = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof (TextblockWinterSection), (string) null);
      this.TextblockSummerSection = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof (TextblockSummerSection), (string) null);
      this.TextblockOutsideTemperature = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof (TextblockOutsideTemperature), (string) null);
      this.TextblockOutsideHumidity = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof (TextblockOutsideHumidity), (string) null);
      this.TextblockInsideTemperature = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof (TextblockInsideTemperature), (string) null);
      this.TextblockInsideHumidity = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwWeatherInfoWindow", nameof (TextblockInsideHumidity), (string) null);
    }
  }
}
