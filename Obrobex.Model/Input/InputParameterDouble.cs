/*
 * Pairs a numeric value with a units label for XML: the number is the element's text content and
 * the units are an attribute on the same element, so the units are read and written alongside the
 * value.
 */
using System;
using System.ComponentModel;

namespace Obrobex.Model.Input
{
    /// <summary>
    /// Serializable for runtime serialization, while the XmlType setting lets the class back an
    /// element declared inline rather than as a named schema type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class InputParameterDouble
    {
        private string unitsField;

        private double valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string units
        {
            get
            {
                return this.unitsField;
            }
            set
            {
                this.unitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public double Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
