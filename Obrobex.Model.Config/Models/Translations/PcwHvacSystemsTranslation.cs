using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class PcwHvacSystemsTranslation
  {
    public string PCWTitle { get; set; }

    public string TextblockPickOutdoorAirPressure { get; set; }

    public string btPickOutdoorAirPressure { get; set; }

    public string lbPickOutdoorAirPressure { get; set; }

    public string TextblockPickSupplyAirPressure { get; set; }

    public string tbPickSupplyAirPressure { get; set; }

    public string lbPickSupplyAirPressure { get; set; }

    public string TextblockPickExtractAirPressure { get; set; }

    public string btPickExtractAirPressure { get; set; }

    public string lbPickExtractAirPressure { get; set; }

    public string TextblockPickExhaustAirPressure { get; set; }

    public string btPickExhaustAirPressure { get; set; }

    public string lbPickExhaustAirPressure { get; set; }

    public string TextBlockUseMagiCADQuestion { get; set; }

    public string btPickOutdoorAirPressureToolTip { get; set; }

    public string tbPickSupplyAirPressureToolTip { get; set; }

    public string btPickExtractAirPressureToolTip { get; set; }

    public string btPickExhaustAirPressureToolTip { get; set; }

    /// <summary>
    /// Every text is read once here from the "ObrobexVersoPcwHvacSystemsWindow" section, keyed by
    /// the property's own name through nameof; renaming a property changes the key it looks up, so
    /// the translation file must be renamed with it.
    /// </summary>
    public PcwHvacSystemsTranslation()
    {
      // The last argument is passed as null for every key, so a missing entry gives whatever
      // GetItem returns for a null fallback, and the window must cope with that.
      this.PCWTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (PCWTitle), (string) null);
      this.TextblockPickOutdoorAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (TextblockPickOutdoorAirPressure), (string) null);
      this.btPickOutdoorAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (btPickOutdoorAirPressure), (string) null);
      this.lbPickOutdoorAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (lbPickOutdoorAirPressure), (string) null);
      this.TextblockPickSupplyAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (TextblockPickSupplyAirPressure), (string) null);
      // This property and its tooltip start with "tb" while the other three pressure pickers start
      // with "bt"; since the name is the lookup key, the translation file has to use the same
      // spelling.
      this.tbPickSupplyAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (tbPickSupplyAirPressure), (string) null);
      this.lbPickSupplyAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (lbPickSupplyAirPressure), (string) null);
      this.TextblockPickExtractAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (TextblockPickExtractAirPressure), (string) null);
      this.btPickExtractAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (btPickExtractAirPressure), (string) null);
      this.lbPickExtractAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (lbPickExtractAirPressure), (string) null);
      this.TextblockPickExhaustAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (TextblockPickExhaustAirPressure), (string) null);
      this.btPickExhaustAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (btPickExhaustAirPressure), (string) null);
      this.lbPickExhaustAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (lbPickExhaustAirPressure), (string) null);
      // Only this text has no pressure pairing; it is read from the same window section as the
      // pickers.
      this.TextBlockUseMagiCADQuestion = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (TextBlockUseMagiCADQuestion), (string) null);
      this.btPickOutdoorAirPressureToolTip = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (btPickOutdoorAirPressureToolTip), (string) null);
      this.tbPickSupplyAirPressureToolTip = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (tbPickSupplyAirPressureToolTip), (string) null);
      this.btPickExtractAirPressureToolTip = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (btPickExtractAirPressureToolTip), (string) null);
      this.btPickExhaustAirPressureToolTip = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof (btPickExhaustAirPressureToolTip), (string) null);
    }
  }
}
