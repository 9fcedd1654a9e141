/*
 * Declares two classes without members; SelectedLanguage is unrelated to the Language-typed
 * property of that name.
 */
namespace Obrobex.Model.Config.Models.Application
{

  public class RevitSettings
  {
  }

  public class SelectedLanguage
  {
  }
}
