/*
 * Parameter choices; Undefined comes first, so it is the enum's default value.
 */
namespace Obrobex.Model.Config.Models.Application
{
  public enum MagiCadParameter
  {
    Undefined,
    UseNativeParameters,
    UseMagiCADParameter,
    AlwaysAsk,
  }
}
