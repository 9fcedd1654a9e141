/*
 * Deserialized shape of Version.xml, holding the Verso version and compatible add-in version as
 * strings.
 */
namespace Obrobex.Model.Config.Models.VersoVersionControl
{
    public class VersoVersionControl
    {
        public string ObrobexVersoVersion { get; set; }
        public string CompatibleRevitAddinVersion { get; set; }
    }
}
