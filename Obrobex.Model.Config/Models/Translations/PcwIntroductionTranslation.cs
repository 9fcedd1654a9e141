/*
 * Reads four texts, a description and three numbered instructions, from the
 * "ObrobexVersoPcwIntroductionWindow" section when constructed, each keyed by its property name
 * through nameof.
 */
using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class PcwIntroductionTranslation
  {
    public string TextblockDescription { get; set; }

    public string TextblockInstruction1 { get; set; }

    public string TextblockInstruction2 { get; set; }

    public string TextblockInstruction3 { get; set; }

    public PcwIntroductionTranslation()
    {
      this.TextblockDescription = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwIntroductionWindow", nameof(TextblockDescription));
      // The instructions are three separate keys, TextblockInstruction1 to TextblockInstruction3;
      // a fourth would need a new property and a new line here.
      this.TextblockInstruction1 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwIntroductionWindow", nameof(TextblockInstruction1));
      this.TextblockInstruction2 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwIntroductionWindow", nameof(TextblockInstruction2));
      this.TextblockInstruction3 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoPcwIntroductionWindow", nameof(TextblockInstruction3));
    }
  }
}
