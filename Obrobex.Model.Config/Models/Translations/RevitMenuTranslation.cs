/*
 * Collects the menu labels from the "ObrobexVersoRevitMenu" section. There are thirteen string
 * properties, and the constructor fills each with one GetItem call whose key is the property's
 * name.
 */
using IXVITOR.Settings;

namespace Obrobex.Model.Config.Models.Translations
{
  public class RevitMenuTranslation
  {
    public string pdbObrobexSettings { get; set; }

    /// <summary>
    /// ObrobexVerso and the two VersoObrobexVerso properties have no pdb prefix; their keys are
    /// exactly these names.
    /// </summary>
    public string ObrobexVerso { get; set; }

    public string VersoObrobexVersoObrobex { get; set; }

    /// <summary>
    /// The four HUB entries differ only in their endings (bim, bom, h, s); each is its own key, so
    /// a missing one does not take another's text.
    /// </summary>
    public string pdbObrobexHUBbim { get; set; }

    public string pdbObrobexHUBbom { get; set; }

    public string pdbObrobexHUBh { get; set; }

    public string pdbObrobexHUBs { get; set; }

    /// <summary>
    /// pdbObrobexAbout and pdbAbout are separate keys, each read by its own call.
    /// </summary>
    public string pdbObrobexAbout { get; set; }

    public string VersoObrobexVersoVerso { get; set; }

    public string pdbLaunchVerso { get; set; }

    public string pdbVerso2 { get; set; }

    public string pdbAbout { get; set; }

    public string pdbSettings { get; set; }

    /// <summary>
    /// Lookups go to the "ObrobexVersoRevitMenu" section. pdbObrobexSettings is declared first
    /// but assigned near the end; the order makes no difference because each lookup stands alone.
    /// </summary>
    public RevitMenuTranslation()
    {
      this.ObrobexVerso = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(ObrobexVerso));
      this.VersoObrobexVersoObrobex = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(VersoObrobexVersoObrobex));
      // nameof(pdbObrobexHUBbim) yields the key "pdbObrobexHUBbim" with this exact casing, so the
      // file's key must match it letter for letter.
      this.pdbObrobexHUBbim = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbObrobexHUBbim));
      this.pdbObrobexHUBbom = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbObrobexHUBbom));
      this.pdbObrobexHUBh = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbObrobexHUBh));
      this.pdbObrobexHUBs = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbObrobexHUBs));
      this.pdbObrobexAbout = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbObrobexAbout));
      this.VersoObrobexVersoVerso = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(VersoObrobexVersoVerso));
      this.pdbLaunchVerso = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbLaunchVerso));
      // The digit is part of the key pdbVerso2.
      this.pdbVerso2 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbVerso2));
      this.pdbAbout = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbAbout));
      // Both pdbObrobexSettings and pdbSettings get their own key, so each needs an entry in the
      // translation file.
      this.pdbObrobexSettings = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbObrobexSettings));
      this.pdbSettings = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoRevitMenu", nameof(pdbSettings));
    }
  }
}
