/*
 * Holds the selected and default language, the list of supported languages, and a flag named
 * UpdateSelectedLanguage.
 */
using System.Collections.Generic;

namespace Obrobex.Model.Config.Models.Application
{
  public class LanguageSettings
  {
    public bool UpdateSelectedLanguage { get; set; }

    public Language SelectedLanguage { get; set; }

    public Language DefaultLanguage { get; set; }

    public List<Language> SupportedLanguages { get; set; }
  }
}
