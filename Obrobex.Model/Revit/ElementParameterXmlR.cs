/*
 * Writes one XML parameter value onto a Revit element. SetRevit finds the target parameter either
 * by built-in id or by name, converts the stored value according to the parameter's storage type,
 * and passes it to ParameterZaltafen.Set.
 */
using Autodesk.Revit.DB;
using Zaltafen.Revit.DB;
using System;
using System.Linq;

namespace Obrobex.Model.Revit
{
    public class ElementParameterXmlR
    {
		public static void SetRevit(ElementParameterXml item, Element element)
        {
            // BuiltInParameter must be an exact enum member name; INVALID selects lookup by name.
            BuiltInParameter builtInParameter = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), item.BuiltInParameter);

            Parameter parameter = null;
            if (builtInParameter == BuiltInParameter.INVALID)
            {
                var parameters = element.GetParameters(item.Name).ToList();
                // The first parameter with that name whose definition is an InternalDefinition
                // with no built-in id is used.
                foreach (Parameter p in parameters)
                {
                    InternalDefinition id = p.Definition as InternalDefinition;
                    if (id != null)
                    {
                        BuiltInParameter bip = id.BuiltInParameter;
                        if (bip == BuiltInParameter.INVALID)
                        {
                            parameter = p;
                            break;
                        }
                    }
                }
            }
            else
            {
                parameter = element.get_Parameter(builtInParameter);
            }
            // When no parameter matches, nothing is written.
            if (parameter == null) return;

            object value = null;
            switch (parameter.StorageType)
            {
                case StorageType.Double:
                    var displayUnitType = parameter.GetUnitTypeId();
                    // A DisplayUnitType from the XML, read as a ForgeTypeId string, overrides the
                    // parameter's own unit for the conversion.
                    if (!string.IsNullOrEmpty(item.DisplayUnitType)) displayUnitType = new ForgeTypeId(item.DisplayUnitType);
                    value = UnitZaltafen.ConvertToAPI(item.ValueDouble, displayUnitType);
                    break;
                case StorageType.Integer:
                    value = item.ValueInteger;
                    break;
                case StorageType.String:
                    value = item.ValueString;
                    break;

                case StorageType.ElementId:
                    // The referenced element is matched by name and type, and it is used only when
                    // exactly one match is found. Otherwise the value stays null.
                    var list = FilteredElementCollectorZaltafen.GetElementsAndTypes(element.Document, item.ValueElement.Name, item.ValueElement.Type);
                    if (list.Count == 1) value = list[0];
                    break;

            }
            ParameterZaltafen.Set(parameter, value);
        }
    }
}
