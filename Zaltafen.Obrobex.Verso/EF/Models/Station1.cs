namespace Zaltafen.Obrobex.Verso.EF.Models
{
    /// <summary>
    /// Weather station of Data\TemperatureData.xml; Latitude and Longitude are in decimal degrees.
    /// </summary>
    public class Station1
    {
        public int Station1Id { get; set; }
        public string StationCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
