namespace Zaltafen.Obrobex.Verso.Models.ViewModels
{
    /// <summary>
    /// One grid row of the ShowTemperature form: the kind of record (MEAN or CLINO) and its twelve months.
    /// </summary>
    public class TemperatureVM
    {
        public string Type { get; set; }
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
