/*
 * Describes one v01 element as a serializable tree: a type name, source ids, named
 * ObjectParameters, optional geometry, system, fill and position data, and child elements in
 * RelatedElements. Parent and RelatedParent are back-links that the serializer skips, so they are
 * unset after reading until code fills them. The nested enums give fixed names that the matching
 * string fields are expected to carry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obrobex.Model.v01
{
    public class ElementVerso
    {        
        public string ElementType { get; set; }
        public int OriginalId { get; set; }
        public string OriginalUniqueId { get; set; }
        public List<ObjectParameter> ObjectParameters { get; set; }
        public List<ElementVerso> RelatedElements { get; set; }
        public Geometry Geometry { get; set; }
        public string Name { get; set; }
        public XYZXml ElementHost { get; set; }
        public ElementSystem System { get; set; }

        public List<ElementParameterXml> ElementParameters { get; set; }
        /// <summary>
        /// Nullable, so an unknown mirror state stays distinct from false.
        /// </summary>
        public bool? Mirrored { get; set; }
        public Fill Fill { get; set; }
        /// <summary>
        /// A plain double, so an unset rotation reads and writes as 0.
        /// </summary>
        public double Rotation { get; set; }
        public Position Position { get; set; }
        
        [XmlIgnore]
        public object Parent { get; set; }
        [XmlIgnore]
        public object RelatedParent { get; set; }

        /// <summary>The names ElementType, System.Shape, Fill.Face and System.Domain take.</summary>
        public enum ElementTypeEnum { Extrusion, Revolution, ModelLine, ModelArc, ConnectorElement }
        /// <summary>
        /// Members match stored strings only by exact name, so "round" in lowercase would not equal
        /// SystemKindEnum.Round's name.
        /// </summary>
        public enum SystemKindEnum { Rectangular, Round }
        public enum FillExportKindEnum { Front, Top, Side }
        public enum SystemDomainEnum { DomainHvac, DomainPiping, DomainElectrical }

        public ObjectParameter GetObjectParameter(string name)
        {
            // Linear search returning the first exact, case-sensitive name match, or null when
            // none matches; ObjectParameters must be non-null, since it is iterated directly.
            foreach (ObjectParameter item in ObjectParameters)
            {
                if (item.Name == name)
                    return item;
            }
            return null;
        }

    }
    public class Position
    {
        /// <summary>
        /// Offset applied to the element's position, with the Alignment and Type strings saying how
        /// it is placed.
        /// </summary>
        public XYZXml PositionOffset { get; set; }
        public string Alignment { get; set; }
        public string Type { get; set; }
    }
    public class ElementSystem
    {
        public string Domain { get; set; }
        public string Shape { get; set; }
        public string Class { get; set; }
    }
    public class Fill
    {
        public bool Value { get; set; }
        public string Face { get; set; }
    }

}
