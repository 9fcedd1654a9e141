/*
 * Flat geometry record for a v01 element: a Type string plus every dimension and point field;
 * unused numbers serialize as 0 and unset points are left out.
 */
using System;

namespace Obrobex.Model.v01
{
    public class Geometry
    {
        public string Type { get; set; }
        public string ZDirection { get; set; }
        public double Diameter { get; set; }
        public double Width { get; set; }
        /// <summary>
        /// Spelled Heigth, which is also the serialized element name.
        /// </summary>
        public double Heigth { get; set; }
        public double Depth { get; set; }
        public bool Solid { get; set; }
        public XYZXml Origin { get; set; }
        public XYZXml Normal { get; set; }
        public XYZXml Start { get; set; }
        public XYZXml End { get; set; }
    }
}
