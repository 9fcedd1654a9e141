/*
 * Symbol record with description, model and name, all as plain strings.
 */
namespace Obrobex.Model.Config
{
    public class kvSymbol
    {
        public string Description;
        public string Model;
        public string Name;
    }
}
