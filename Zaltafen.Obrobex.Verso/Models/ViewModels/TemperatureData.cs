using System.Collections.Generic;
using Zaltafen.Obrobex.Verso.EF.Models;

namespace Zaltafen.Obrobex.Verso.Models.ViewModels
{
    /// <summary>
    /// Root of Data\TemperatureData.xml: the stations and their monthly temperatures.
    /// </summary>
    public class TemperatureData
    {
        public List<Station1> Station1s { get; set; }
        public List<TemperatureCLINO> TemperatureCLINOs { get; set; }
        public List<TemperatureMEAN> TemperatureMEANs { get; set; }
    }
}
