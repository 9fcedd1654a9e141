/*
 * One entry of the TemperatureMEANs list in TemperatureData, joined to a Station1 only through the
 * shared Station1Id value.
 */
namespace Zaltafen.Obrobex.Verso.EF.Models
{
    /// <summary>
    /// Monthly MEAN temperatures in °C of the station with Station1Id.
    /// </summary>
    public class TemperatureMEAN
    {
        public int Station1Id { get; set; }
        /// <summary>
        /// Months are nullable, so a missing value stays null rather than zero.
        /// </summary>
        public double? Jan { get; set; }
        public double? Feb { get; set; }
        public double? Mar { get; set; }
        public double? Apr { get; set; }
        public double? May { get; set; }
        public double? Jun { get; set; }
        public double? Jul { get; set; }
        public double? Aug { get; set; }
        public double? Sep { get; set; }
        public double? Oct { get; set; }
        public double? Nov { get; set; }
        public double? Dec { get; set; }
    }
}
