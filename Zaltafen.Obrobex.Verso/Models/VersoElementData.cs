/*
 * Serializable records of mechanical systems. Only the Id and UniqueId of each VersoElementData
 * reach the XML, because the live Revit system and its name are marked XmlIgnore.
 * VersoMechanicalSystemData holds one record per pressure kind.
 */
using Autodesk.Revit.DB.Mechanical;
using System.Xml.Serialization;

namespace Zaltafen.Obrobex.Verso.Models
{
    public class VersoElementData
    {
        [XmlIgnoreAttribute]
        public MechanicalSystem RevitElement;

        public int Id { get; set; }

        public string UniqueId { get; set; }

        [XmlIgnoreAttribute]
        public string RevitElementName { get; set; }
        
    }

    public class VersoMechanicalSystemData
    {
        public VersoElementData ExhaustAirPressure;
        public VersoElementData ExtractAirPressure;
        public VersoElementData OutdoorAirPressure;
        public VersoElementData SupplyAirPressure;

    }


}
