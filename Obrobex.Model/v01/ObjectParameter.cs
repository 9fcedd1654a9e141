/*
 * Named parameter with double, string and nullable bool slots; nothing marks which slot is set.
 */
namespace Obrobex.Model.v01
{
    public class ObjectParameter
    {
        public string Name { get; set; }
        public double ValueDouble{ get; set; }
        public string ValueString { get; set; }
        public bool? ValueBool { get; set; }
    }
}
