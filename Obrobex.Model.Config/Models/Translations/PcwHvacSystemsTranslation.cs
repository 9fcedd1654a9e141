/*
 * Supplies the texts for the window whose translation section is
 * "ObrobexVersoPcwHvacSystemsWindow". The constructor fetches eighteen strings from
 * LocalApplicationDataKV.Translation and stores them in settable properties. Each of the four air
 * pressures (outdoor, supply, extract, exhaust) has a Textblock, a pick, an lb and a tooltip
 * property, and there is also one title and one MagiCAD question. Nothing is fetched after
 * construction, so the object keeps what GetItem returned at that moment.
 */
using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class PcwHvacSystemsTranslation
  {
    /// <summary>
    /// Other translation classes also have a PCWTitle; the section argument, not the key, keeps
    /// them apart.
    /// </summary>
    public string PCWTitle { get; set; }

    public string TextblockPickOutdoorAirPressure { get; set; }

    public string btPickOutdoorAirPressure { get; set; }

    public string lbPickOutdoorAirPressure { get; set; }

    public string TextblockPickSupplyAirPressure { get; set; }

    /// <summary>
    /// Unlike the other three pick properties this one starts with tb, and since the key is the
    /// property name, the translation file must use tbPickSupplyAirPressure.
    /// </summary>
    public string tbPickSupplyAirPressure { get; set; }

    public string lbPickSupplyAirPressure { get; set; }

    public string TextblockPickExtractAirPressure { get; set; }

    public string btPickExtractAirPressure { get; set; }

    public string lbPickExtractAirPressure { get; set; }

    public string TextblockPickExhaustAirPressure { get; set; }

    public string btPickExhaustAirPressure { get; set; }

    public string lbPickExhaustAirPressure { get; set; }

    public string TextBlockUseMagiCADQuestion { get; set; }

    /// <summary>
    /// The four tooltip properties reuse their pick property's prefix, so the supply one is also
    /// keyed with tb.
    /// </summary>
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
      // No key has a fallback text, so a missing entry gives null, and the window must cope with that.
      this.PCWTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(PCWTitle));
      // The key is the property name, e.g. nameof(btPickOutdoorAirPressure) passes the string
      // "btPickOutdoorAirPressure".
      this.TextblockPickOutdoorAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(TextblockPickOutdoorAirPressure));
      this.btPickOutdoorAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(btPickOutdoorAirPressure));
      this.lbPickOutdoorAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(lbPickOutdoorAirPressure));
      this.TextblockPickSupplyAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(TextblockPickSupplyAirPressure));
      // The key here is "tbPickSupplyAirPressure"; an entry spelled with bt would be a different
      // key.
      this.tbPickSupplyAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(tbPickSupplyAirPressure));
      this.lbPickSupplyAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(lbPickSupplyAirPressure));
      this.TextblockPickExtractAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(TextblockPickExtractAirPressure));
      this.btPickExtractAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(btPickExtractAirPressure));
      this.lbPickExtractAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(lbPickExtractAirPressure));
      this.TextblockPickExhaustAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(TextblockPickExhaustAirPressure));
      this.btPickExhaustAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(btPickExhaustAirPressure));
      this.lbPickExhaustAirPressure = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(lbPickExhaustAirPressure));
      // The question is read between the pressure texts and the tooltips; its key keeps the
      // capital B of TextBlockUseMagiCADQuestion, unlike the Textblock keys.
      this.TextBlockUseMagiCADQuestion = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(TextBlockUseMagiCADQuestion));
      this.btPickOutdoorAirPressureToolTip = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(btPickOutdoorAirPressureToolTip));
      this.tbPickSupplyAirPressureToolTip = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(tbPickSupplyAirPressureToolTip));
      this.btPickExtractAirPressureToolTip = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(btPickExtractAirPressureToolTip));
      // This is the last of the eighteen assignments; a new property needs its own line here, or
      // it stays null.
      this.btPickExhaustAirPressureToolTip = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwHvacSystemsWindow", nameof(btPickExhaustAirPressureToolTip));
    }
  }
}
