/*
 * A language known by its CultureCode; NativeName is left out of XML serialization.
 */
using System.Xml.Serialization;

namespace Obrobex.Model.Config.Models.Application
{
  public class Language
  {
    public string CultureCode { get; set; }

    [XmlIgnore]
    public string NativeName { get; set; }
  }
}
