/*
 * Plain property classes that describe families, elements, parameters and geometry in a shape
 * XmlSerializer can write and read, with each public read-write property becoming a child element.
 * A FamilyXml groups type names, parameter definitions, per-type values and two element lists: one
 * of this namespace's ElementXml and one of the v01 ElementVerso. Elements nest through
 * RelatedElements and carry parameter lists, a plane and a profile of nested curve lists. Points
 * are XYZXml triples throughout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obrobex.Model
{
    public class ElementXml
    {        
        public string TypeName { get; set; }
        public List<ElementParameterXml> ElementParameters { get; set; }
        public List<ElementParameterXml> Properties { get; set; }
        public PlaneXml Plane { get; set; }
        public CurveArrArrayXml Profile { get; set; }
        public int OriginalId { get; set; }
        public string OriginalUniqueId { get; set; }
        public List<ElementXml> RelatedElements { get; set; }
        /// <summary>
        /// Excluded from XML, so Parent is null after reading until code sets it, and a child
        /// pointing back at its parent cannot form a cycle the serializer would reject.
        /// </summary>
        [XmlIgnore]
        public object Parent { get; set; }
    }
    /// <summary>
    /// One value stored in several typed slots, with nothing marking which slot is in use;
    /// value-type slots such as ValueDouble still serialize as 0 or false when unused, while null
    /// reference slots are left out.
    /// </summary>
    public class ElementParameterXml
    {
        public string Name { get; set; }
        public string BuiltInParameter { get; set; }
        public double ValueDouble { get; set; }
        public int ValueInteger { get; set; }
        public string ValueString { get; set; }
        public XYZXml ValueXyz { get; set; }
        public List<XYZXml> ValuesXyz { get; set; }
        public bool ValueBoolean { get; set; }
        public ElementXmlParameterValue ValueElement { get; set; }
        public CurveArrArrayXml ValueCurveArrArray { get; set; }
        public string DisplayUnitType { get; set; }
    }
    
    public class ElementXmlParameterValue
    {
        public string Name { get; set; }
        public string Type { get; set; }
    }
    public class FamilyXml
    {
        public string Template { get; set; }
        public string Name { get; set; }
        public List<FamilyTypeXml> Types { get; set; }
        public List<FamilyParameterXml> FamilyParameters { get; set; }
        public List<FamilyTypeParameterValueXml> FamilyTypeParameterValues { get; set; }
        public List<ElementXml> Elements { get; set; }
        /// <summary>
        /// Uses the v01 element model, whose ObjectParameter has separate double, string and bool
        /// slots, unlike the single-double ObjectParameter of the Revit input class.
        /// </summary>
        public List<v01.ElementVerso> ElementsV01 { get; set; }
        public string FamilyTypeName { get; set; }
        public List<v01.ObjectParameter> ObjectParameters { get; set; }
    }

    public class FamilyParameterXml
    {
        public string Name { get; set; }
        public string BuiltInParameterGroup { get; set; }
        public string ParameterType { get; set; }
        /// <summary>
        /// The lowercase spelling is also the XML element name, so renaming it changes the format.
        /// </summary>
        public bool isInstance { get; set; }
    }

    public class FamilyTypeParameterValueXml
    {
        public string ParameterName { get; set; }
        public string Type { get; set; }
        public string StorageType { get; set; }
        public double ValueDouble { get; set; }


    }


    public class FamilyTypeXml
    {        

        public string Name { get; set; }
    }
    public class CurveArrArrayXml
    {
        /// <summary>
        /// Each inner list is one group of curves and the outer list holds the groups;
        /// XmlSerializer writes each inner list as an ArrayOfCurveXml element inside Curves.
        /// </summary>
        public List<List<CurveXml>> Curves { get; set; }
    }
    public class PlaneXml
    {
        public XYZXml Normal { get; set; }
        public XYZXml Origin { get; set; }
        public XYZXml XVec { get; set; }
        public XYZXml YVec { get; set; }
    }
    public class XYZXml
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
    /// <summary>
    /// Type decides which fields a curve needs; the rest keep their defaults, and the double fields
    /// still serialize as 0.
    /// </summary>
    public class CurveXml
    {
        public string Type { get; set; }
        public XYZXml Point0 { get; set; }
        public XYZXml Point1 { get; set; }
        public XYZXml Center { get; set; }
        public XYZXml Normal { get; set; }
        public double Radius { get; set; }
        public double EndParameter0 { get; set; }
        public double EndParameter1 { get; set; }

    }



   
}
