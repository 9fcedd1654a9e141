/*
 * Settings tree: language settings plus Revit settings.
 */
namespace Obrobex.Model.Config.Models.Application
{

  public class ApplicationSettings
  {
    public LanguageSettings LanguageSettings { get; set; }

    public RevitSettings RevitSettings { get; set; }
  }
}
