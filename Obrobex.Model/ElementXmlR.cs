/*
 * Turns exported element records (ElementVerso) into ElementXml descriptions and then builds
 * matching Revit elements in a family document. Create hands each record to Convert, which picks a
 * ConvertX routine by the ElementType string. That routine fills a TypeName, a Properties list
 * that the builders read, and an ElementParameters list. CreateElement then sends the description
 * to a builder class chosen by TypeName, and each ElementParameter is applied to the new element
 * through SetRevit. Related elements are handled after their owner, once the document has been
 * regenerated, with Parent pointing at the element just built. The Get… helpers look up a named
 * entry in one of the two lists.
 */
using Autodesk.Revit.DB;
using Zaltafen.Revit.DB;
using System;
using System.Collections.Generic;

namespace Obrobex.Model
{
    public static class ElementXmlR
    {
        /// <summary>
        /// Creates the list the first time it is needed and then appends. Duplicates are not
        /// checked, so adding the same element twice makes Create build it twice.
        /// </summary>
        public static void AddRelatedElement(ref ElementXml item, ElementXml element)
        {
            if (item.RelatedElements == null)
                item.RelatedElements = new List<ElementXml>();
            item.RelatedElements.Add(element);
        }

        /// <summary>
        /// Scans Properties in order and compares names exactly and case-sensitively, so the first
        /// match wins. A null list, an empty list and a missing key all return 0, so a stored 0
        /// looks the same as an absent entry.
        /// </summary>
        public static double GetDoubleProperty(this ElementXml item, string key)
        {
            if (item.Properties != null && item.Properties.Count > 0)
            {
                foreach (var par in item.Properties)
                {
                    if (par.Name == key)
                        return par.ValueDouble;
                }
            }
            return 0;
        }

        /// <summary>
        /// Does the same scan as GetDoubleProperty, but over ElementParameters, the list later
        /// applied to the created element. It is not an extension method, so it is called as
        /// ElementXmlR.GetDouble(item, key).
        /// </summary>
        public static double GetDouble(ElementXml item, string key)
        {
            if (item.ElementParameters != null && item.ElementParameters.Count > 0)
            {
                foreach (var par in item.ElementParameters)
                {
                    if (par.Name == key)
                        return par.ValueDouble;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns the first matching entry's ValueString. That value may itself be null, so a null
        /// result can mean either an absent key or an empty value.
        /// </summary>
        public static string GetStringProperty(this ElementXml item, string key)
        {
            if (item.Properties != null && item.Properties.Count > 0)
            {
                foreach (var par in item.Properties)
                {
                    if (par.Name == key)
                        return par.ValueString;
                }
            }

            return null;
        }

        /// <summary>
        /// Works like GetStringProperty but reads ElementParameters, returning null when nothing
        /// matches.
        /// </summary>
        public static string GetString(ElementXml item, string key)
        {
            if (item.ElementParameters != null && item.ElementParameters.Count > 0)
            {
                foreach (var par in item.ElementParameters)
                {
                    if (par.Name == key)
                        return par.ValueString;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the element-valued payload of the first ElementParameters entry with this name.
        /// ConvertExtrusion copies only entries of this kind from the source.
        /// </summary>
        public static ElementXmlParameterValue GetElement(ElementXml item, string key)
        {
            if (item.ElementParameters != null && item.ElementParameters.Count > 0)
            {
                foreach (var par in item.ElementParameters)
                {
                    if (par.Name == key)
                        return par.ValueElement;
                }
            }

            return null;
        }
        /// <summary>
        /// Looks in ElementParameters, not Properties. Points such as Origin or LocationPoint are
        /// written to Properties, so those need GetXyzProperty.
        /// </summary>
        public static XYZXml GetXyz(ElementXml item, string key)
        {
            if (item.ElementParameters != null && item.ElementParameters.Count > 0)
            {
                foreach (var par in item.ElementParameters)
                {
                    if (par.Name == key)
                        return par.ValueXyz;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up a point in Properties; connector conversions store Origin there, and family
        /// instances store LocationPoint and HandOrientation there.
        /// </summary>
        public static XYZXml GetXyzProperty(ElementXml item, string key)
        {
            if (item.Properties != null && item.Properties.Count > 0)
            {
                foreach (var par in item.Properties)
                {
                    if (par.Name == key)
                        return par.ValueXyz;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the point list stored on the first matching Properties entry. For a ModelLine
        /// conversion the key "Points" yields exactly two entries: Start, then End.
        /// </summary>
        public static List<XYZXml> GetXyzsProperty(this ElementXml item, string key)
        {
            if (item.Properties != null && item.Properties.Count > 0)
            {
                foreach (var par in item.Properties)
                {
                    if (par.Name == key)
                        return par.ValuesXyz;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false both for a missing key and for a stored false.
        /// </summary>
        public static bool GetBoolean(ElementXml item, string key)
        {
            if (item.ElementParameters != null && item.ElementParameters.Count > 0)
            {
                foreach (var par in item.ElementParameters)
                {
                    if (par.Name == key)
                        return par.ValueBoolean;
                }
            }
            return false;
        }
        /// <summary>
        /// A Mirrored property is added only when the source is mirrored, so a missing entry reads
        /// as false here, which matches the unmirrored case.
        /// </summary>
        public static bool GetBooleanProperty(this ElementXml item, string key)
        {
            if (item.Properties != null && item.Properties.Count > 0)
            {
                foreach (var par in item.Properties)
                {
                    if (par.Name == key)
                        return par.ValueBoolean;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns null when the name is absent. The converters in this class put the extrusion
        /// profile in the Profile field instead of under a property name.
        /// </summary>
        public static CurveArrArrayXml GetCurveArrArrayProperty(this ElementXml item, string key)
        {
            if (item.Properties != null && item.Properties.Count > 0)
            {
                foreach (var par in item.Properties)
                {
                    if (par.Name == key)
                        return par.ValueCurveArrArray;
                }
            }

            return null;
        }
        /// <summary>
        /// Combines GetXyzProperty with XYZXmlR.ToXyz against the given document. It returns null
        /// before any conversion when the key is missing, so callers must check the result.
        /// </summary>
        public static XYZ GetXyzPropertyR(this ElementXml e, string key, Autodesk.Revit.DB.Document document)
        {
            var xyzXml = GetXyzProperty(e, key);

            if (xyzXml == null)
                return null;

            return XYZXmlR.ToXyz(xyzXml, document);
        }
        /// <summary>
        /// Returns null when no profile can be read, and Create then builds nothing for this
        /// record. Otherwise it carries the original ids, the profile, the plane, an IsSolid flag
        /// and the extrusion range.
        /// </summary>
        private static ElementXml ConvertExtrusion(Model.v01.ElementVerso e, Document document)
        {
            var elem = new ElementXml();
            elem.OriginalId = e.OriginalId;
            elem.OriginalUniqueId = e.OriginalUniqueId;
            var profile = CurveArrArrayXmlR.GetCurves(e, document);
            if (profile == null)
                return null;
            var plane = PlaneXmlR.ToXml(e, document);
            elem.Profile = profile;
            elem.Plane = plane;
            elem.TypeName = "Extrusion";
            elem.Properties = new List<ElementParameterXml>();
            elem.Properties.Add(new ElementParameterXml() { Name = "IsSolid", ValueBoolean = e.Geometry.Solid });

            elem.ElementParameters = new List<ElementParameterXml>();
            // The range is fixed to start at 0 and end at the source depth. For example, a Depth
            // of 0.3 gives Extrusion Start 0 and Extrusion End 0.3.
            elem.ElementParameters.Add(new ElementParameterXml()
            {
                Name = "Extrusion Start",
                BuiltInParameter = nameof(BuiltInParameter.EXTRUSION_START_PARAM),
                ValueDouble = 0
            });

            elem.ElementParameters.Add(new ElementParameterXml()
            {
                Name = "Extrusion End",
                BuiltInParameter = nameof(BuiltInParameter.EXTRUSION_END_PARAM),
                ValueDouble = e.Geometry.Depth
            });

            // Only source parameters that carry an element value are copied; numeric, string and
            // other entries from the source are not carried over here.
            if (e.ElementParameters != null && e.ElementParameters.Count > 0)
            {
                foreach (var par in e.ElementParameters)
                {
                    if (par.ValueElement != null)
                    {
                        elem.ElementParameters.Add(new ElementParameterXml()
                        {
                            Name = par.Name,
                            BuiltInParameter = par.BuiltInParameter,
                            ValueElement = par.ValueElement
                        });
                    }
                }
            }

            return elem;
        }

        /// <summary>
        /// The elem created below is never returned; every case returns the result of a dedicated
        /// converter or null.
        /// </summary>
        private static ElementXml Convert(Obrobex.Model.v01.ElementVerso e, Document document)
        {
            var elem = new ElementXml();
            // ElementType strings are matched exactly. An unknown type returns null, and Create
            // then skips the element.
            switch (e.ElementType)
            {
                case nameof(Model.v01.ElementVerso.ElementTypeEnum.Extrusion):
                    return ConvertExtrusion(e, document);
                case nameof(Model.v01.ElementVerso.ElementTypeEnum.ModelLine):
                    return ConvertModelLine(e, document);
                // The dotted names are literal strings, while the plain ConnectorElement case
                // matches the enum name and dispatches again on shape. The two routes must stay
                // distinct strings.
                case "FamilyInstance.Symbol":
                    return ConvertFamilyInstanceSymbol(e, document);
                case "ConnectorElement.Duct.Rectangular":
                    return ConvertConnectorElementDuctRectangular(e, document);
                case "ConnectorElement.Electrical":
                    return ConvertConnectorElementElectrical(e, document);
                case nameof(Model.v01.ElementVerso.ElementTypeEnum.ConnectorElement):
                    return ConvertConnectorElement(e, document);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the Rectangular and Round shape names are handled; any other shape returns null, so
        /// Create skips the record.
        /// </summary>
        private static ElementXml ConvertConnectorElement(Model.v01.ElementVerso e, Document document)
        {
            switch (e.System.Shape)
            {
                case nameof(Model.v01.ElementVerso.SystemKindEnum.Rectangular):
                    return ConvertConnectorElementRectangle(e, document);
                case nameof(Model.v01.ElementVerso.SystemKindEnum.Round):
                    return ConvertConnectorElementRound(e, document);
            }
            return null;
        }

        /// <summary>
        /// Reads System and Geometry without null checks, so the record must have both. Original
        /// ids are not copied in this variant.
        /// </summary>
        private static ElementXml ConvertConnectorElementRound(Model.v01.ElementVerso e, Document document)
        {
            var elem = new ElementXml();
            elem.TypeName = "ConnectorElement";
            elem.Properties = new List<ElementParameterXml>();
            elem.Properties.Add(new ElementParameterXml() { Name = "SystemClassification", ValueString = e.System.Class });
            elem.Properties.Add(new ElementParameterXml() { Name = "Shape", ValueString = e.System.Shape });
            // Origin comes from Geometry.Origin here, while the electrical and duct variants take
            // it from ElementHost.
            elem.Properties.Add(new ElementParameterXml() { Name = "Origin", ValueXyz = e.Geometry.Origin });
            // The domain string is passed through unchanged. CreateElement builds a connector only
            // for DomainHvac, DomainPiping or DomainElectrical and returns null for any other
            // domain.
            elem.Properties.Add(new ElementParameterXml() { Name = "Domain", ValueString = e.System.Domain });

            elem.ElementParameters = new List<ElementParameterXml>();

            // The radius is half the stored diameter; for example, a Diameter of 0.2 gives
            // CONNECTOR_RADIUS 0.1.
            elem.ElementParameters.Add(new ElementParameterXml() { Name = "Radius", BuiltInParameter = BuiltInParameter.CONNECTOR_RADIUS.ToString(), ValueDouble = e.Geometry.Diameter / 2 });
            // AddMEPparam appends to ElementParameters, so it has to run after the list is created
            // above. It adds Flow entries only for the piping domain.
            AddMEPparam(e, ref elem);
            return elem;
        }

        /// <summary>
        /// Fills the same four properties as the round variant, but sizes the connector by Width
        /// and Height instead of Radius.
        /// </summary>
        private static ElementXml ConvertConnectorElementRectangle(Model.v01.ElementVerso e, Document document)
        {
            var elem = new ElementXml();
            elem.TypeName = "ConnectorElement";
            elem.Properties = new List<ElementParameterXml>();
            elem.Properties.Add(new ElementParameterXml() { Name = "SystemClassification", ValueString = e.System.Class });
            elem.Properties.Add(new ElementParameterXml() { Name = "Shape", ValueString = e.System.Shape });
            elem.Properties.Add(new ElementParameterXml() { Name = "Origin", ValueXyz = e.Geometry.Origin });
            elem.Properties.Add(new ElementParameterXml() { Name = "Domain", ValueString = e.System.Domain });

            elem.ElementParameters = new List<ElementParameterXml>();
            elem.ElementParameters.Add(new ElementParameterXml() { Name = "Width", BuiltInParameter = BuiltInParameter.CONNECTOR_WIDTH.ToString(), ValueDouble = e.Geometry.Width });
            elem.ElementParameters.Add(new ElementParameterXml() { Name = "Height", BuiltInParameter = BuiltInParameter.CONNECTOR_HEIGHT.ToString(), ValueDouble = e.Geometry.Heigth });

            return elem;
        }

        /// <summary>
        /// Places a family symbol on a face of the parent element. Because ElementReferenceType is
        /// set to REFERENCE_TYPE_SURFACE, CreateElement routes it to
        /// FamilyInstanceR.CreateOnSurface.
        /// </summary>
        private static ElementXml ConvertFamilyInstanceSymbol(Model.v01.ElementVerso e, Document document)
        {
            var elem = new ElementXml();
            elem.OriginalId = e.OriginalId;
            elem.OriginalUniqueId = e.OriginalUniqueId;
            elem.TypeName = "FamilyInstance";
            elem.Properties = new List<ElementParameterXml>();
            elem.Properties.Add(new ElementParameterXml() { Name = "Symbol", ValueString = e.Name });
            elem.Properties.Add(new ElementParameterXml() { Name = "Location", ValueString = "Autodesk.Revit.DB.LocationPoint" });

            var hostPoint = XYZXmlR.ToXyz(e.ElementHost, document);

            // Create sets Parent to the Revit element built for the owning record before it
            // recurses, so the cast yields that element; the as operator gives null for any other
            // type.
            var element = e.Parent as Element;

            var nearestFace = FaceZaltafen.GetNearest(element, hostPoint);

            // The hand orientation is the reverse of the nearest face's XVector, for the face
            // closest to the host point.
            elem.Properties.Add(new ElementParameterXml() { Name = "HandOrientation", ValueXyz = XYZXmlR.ToXml(nearestFace.XVector.Negate(), document) });
            elem.Properties.Add(new ElementParameterXml() { Name = "LocationPoint", ValueXyz = XYZXmlR.ToXml(hostPoint, document) });
            elem.Properties.Add(new ElementParameterXml() { Name = "ElementReferenceType", ValueString = "REFERENCE_TYPE_SURFACE" });
            elem.Properties.Add(new ElementParameterXml() { Name = "Rotation", ValueDouble = e.Rotation });

            // Offset and Mirrored are written only when present or true, so a reader gets the
            // default value (null or false) otherwise.
            if (e.Position != null && e.Position.PositionOffset != null)
            {
                elem.Properties.Add(new ElementParameterXml() { Name = "PositionOffset", ValueXyz = e.Position.PositionOffset });
            }

            if (e.Mirrored == true)
            {
                elem.Properties.Add(new ElementParameterXml() { Name = "Mirrored", ValueBoolean = true });
            }
            elem.Parent = e.Parent;

            // Create sets RelatedParent to the record whose RelatedElements list held this one;
            // SetFill reads that parent's Geometry for its sizes.
            var relatedParent = e.RelatedParent as Obrobex.Model.v01.ElementVerso;
            // The list has to exist before SetFill runs, because SetFill appends to it. It stays
            // empty when there is no Fill.
            elem.ElementParameters = new List<ElementParameterXml>();

            if (e.Fill != null)
            {
                SetFill(e, ref elem, relatedParent);
            }

            return elem;
        }

        /// <summary>
        /// Picks which two of the parent's Width, Heigth and Depth become this instance's Width and
        /// Height, based on the fill face and on whether the rotation is a quarter turn.
        /// </summary>
        private static void SetFill(Model.v01.ElementVerso e, ref ElementXml elemXml, Model.v01.ElementVerso re)
        {
            //rotation is 90 or 270
            if (Math.Abs(e.Rotation - 90) < 0.01 || Math.Abs(e.Rotation - 270) < 0.01)
            {
                // Example with a parent of Width 2, Heigth 1 and Depth 0.5 at rotation 90: the
                // Front face gives Width 1 and Height 2, the Top face gives Width 2 and Height
                // 0.5, and the Side face gives Width 1 and Height 0.5.
                if (e.Fill.Face == nameof(Model.v01.ElementVerso.FillExportKindEnum.Front))
                {
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Width", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Heigth });
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Height", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Width });
                }
                else if (e.Fill.Face == nameof(Model.v01.ElementVerso.FillExportKindEnum.Top))
                {
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Width", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Width });
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Height", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Depth });
                }
                else if (e.Fill.Face == nameof(Model.v01.ElementVerso.FillExportKindEnum.Side))
                {
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Width", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Heigth });
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Height", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Depth });
                }
            }
            else //rotation is 0 or 180
            {
                if (e.Fill.Face == nameof(Model.v01.ElementVerso.FillExportKindEnum.Front))
                {
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Width", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Width });
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Height", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Heigth });
                }
                else if (e.Fill.Face == nameof(Model.v01.ElementVerso.FillExportKindEnum.Top))
                {
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Width", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Depth });
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Height", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Width });
                }
                else if (e.Fill.Face == nameof(Model.v01.ElementVerso.FillExportKindEnum.Side))
                {
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Width", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Depth });
                    elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Height", BuiltInParameter = "INVALID", ValueDouble = re.Geometry.Heigth });
                }
            }
        }

        /// <summary>
        /// Stores only the two endpoints, under Points. ModelCurveR.CreateModelLine builds the line
        /// from this description.
        /// </summary>
        private static ElementXml ConvertModelLine(Model.v01.ElementVerso e, Document document)
        {
            var elem = new ElementXml();

            elem.OriginalId = e.OriginalId;
            elem.OriginalUniqueId = e.OriginalUniqueId;
            elem.TypeName = nameof(Model.v01.ElementVerso.ElementTypeEnum.ModelLine);

            elem.Properties = new List<ElementParameterXml>();
            var points = new List<XYZXml>()
            {
                e.Geometry.Start,
                e.Geometry.End
            };

            elem.Properties.Add(new ElementParameterXml() { Name = "Points", ValuesXyz = points });

            return elem;
        }
        /// <summary>
        /// Order matters here: convert, create, apply parameters, then handle the related records.
        /// A null from Convert or from CreateElement ends the call, and the record's related
        /// elements are then not created either.
        /// </summary>
        public static void Create(Autodesk.Revit.UI.ExternalCommandData commandData, Document familyDocument, Model.v01.ElementVerso e)
        {
            var elemXml = Convert(e, familyDocument);
            if (elemXml == null)
                return;

            // This overwrites whatever Parent the converter set, so the builder and any
            // nearest-face lookup both see the caller's parent.
            elemXml.Parent = e.Parent;

            var element = CreateElement(commandData, familyDocument, elemXml);

            if (element == null)
                return;

            // Parameters can only be written onto an element that already exists, which is why
            // this step comes after CreateElement.
            if (elemXml.ElementParameters != null)
            {
                foreach (var elemPar in elemXml.ElementParameters)
                {
                    Model.Revit.ElementParameterXmlR.SetRevit(elemPar, element);
                }
            }

            if (e.RelatedElements != null && e.RelatedElements.Count > 0)
            {
                foreach (var related in e.RelatedElements)
                {
                    // The family document is regenerated before each related record, so geometry
                    // from the elements just built is current when the next record is converted.
                    // This matters for family symbols, which look up the nearest face of their
                    // parent.
                    familyDocument.Regenerate();

                    // Both links must be set before the recursive call.
                    // ConvertFamilyInstanceSymbol reads Parent for the face lookup, and SetFill
                    // reads RelatedParent for its sizes.
                    related.Parent = element;
                    related.RelatedParent = e;

                    Create(commandData, familyDocument, related);
                }
            }
        }

        /// <summary>
        /// This is the ElementXml variant. Unlike the other overload, it does not set RelatedParent.
        /// </summary>
        public static void Create(Autodesk.Revit.UI.ExternalCommandData commandData, Document familyDocument, ElementXml e)
        {
            // There is no conversion step here, so the item must already carry a TypeName and the
            // properties that CreateElement and the builders expect.
            var element = CreateElement(commandData, familyDocument, e);
            if (element == null)
                return;

            if (e.ElementParameters != null)
            {
                foreach (var elemPar in e.ElementParameters)
                {
                    Model.Revit.ElementParameterXmlR.SetRevit(elemPar, element);
                }
            }

            if (e.RelatedElements != null && e.RelatedElements.Count > 0)
            {
                foreach (var related in e.RelatedElements)
                {
                    familyDocument.Regenerate();

                    related.Parent = element;

                    Create(commandData, familyDocument, related);
                }
            }
        }

        /// <summary>
        /// Chooses a builder by exact TypeName and returns null for any name it does not know.
        /// </summary>
        private static Element CreateElement(Autodesk.Revit.UI.ExternalCommandData commandData, Document familyDocument, ElementXml e)
        {
            switch (e.TypeName)
            {
                case nameof(Model.v01.ElementVerso.ElementTypeEnum.Extrusion):
                    return Model.Revit.DB.ExtrusionR.CreateExtrusion(commandData, familyDocument, e);
                case nameof(Model.v01.ElementVerso.ElementTypeEnum.ModelLine):
                    return Model.Revit.DB.ModelCurveR.CreateModelLine(familyDocument, e);
                // Convert never produces ModelArc or Revolution, so these two cases are reached
                // only through the ElementXml overload of Create.
                case nameof(Model.v01.ElementVerso.ElementTypeEnum.ModelArc):
                    return Model.Revit.DB.ModelCurveR.CreateModelArc(familyDocument, e);
                case nameof(Model.v01.ElementVerso.ElementTypeEnum.Revolution):
                    return Obrobex.Model.Revit.DB.RevolutionR.Create(commandData, familyDocument, e);
                case "FamilyInstance":
                    // REFERENCE_TYPE_SURFACE selects face-based placement; a missing property
                    // (null) or any other value falls back to FamilyInstanceR.Create.
                    var type = GetStringProperty(e, "ElementReferenceType");

                    if (type == "REFERENCE_TYPE_SURFACE")
                    {
                        return Model.Revit.DB.FamilyInstanceR.CreateOnSurface(commandData, familyDocument, e);
                    }
                    return Model.Revit.DB.FamilyInstanceR.Create(commandData, familyDocument, e);
                case nameof(Model.v01.ElementVerso.ElementTypeEnum.ConnectorElement):
                    // The Domain property decides which connector builder is used. The converters
                    // write one of the three names checked below.
                    var domain = GetStringProperty(e, "Domain");
                    switch (domain)
                    {
                        case "DomainHvac":
                            return Obrobex.Model.Revit.DB.ConnectorElementR.CreateHvacConnector(commandData, familyDocument, e);
                        case "DomainPiping":
                            return Obrobex.Model.Revit.DB.ConnectorElementR.CreatePipingConnector(commandData, familyDocument, e);
                        case "DomainElectrical":
                            return Obrobex.Model.Revit.DB.ConnectorElementR.CreateElectricalConnector(commandData, familyDocument, e);
                    }
                    // An unknown or missing domain breaks out to the final return null, so no
                    // connector is created and Create stops for this item.
                    break;
            }
            return null;
        }

        /// <summary>
        /// Adds flow data only for the piping domain, and returns without doing anything when e,
        /// System or Domain is null. The caller must have created ElementParameters already.
        /// </summary>
        private static void AddMEPparam(Model.v01.ElementVerso e, ref ElementXml elemXml)
        {
            if (e != null && e.System != null && e.System.Domain != null)
            {
                switch (e.System.Domain)
                {
                    //pipe
                    case nameof(Obrobex.Model.v01.ElementVerso.SystemDomainEnum.DomainPiping):
                        // The flow value is copied unchanged and tagged with a
                        // cubic-meters-per-hour display unit.
                        var flow = e.GetObjectParameter("Flow");
                        if (flow != null)
                        {
                            elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Flow", BuiltInParameter = BuiltInParameter.RBS_PIPE_FLOW_PARAM.ToString(), ValueDouble = flow.ValueDouble, DisplayUnitType = UnitTypeId.CubicMetersPerHour.TypeId });
                        }
                        var flowDirection = e.GetObjectParameter("FlowDirection");
                        if (flowDirection != null)
                        {
                            // Enum.Parse needs the stored string to exactly match a
                            // FlowDirectionType member name, and it throws ArgumentException
                            // otherwise. The parsed member is stored as its integer value.
                            elemXml.ElementParameters.Add(new ElementParameterXml() { Name = "Flow Direction", BuiltInParameter = BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM.ToString(), ValueInteger = (int)(FlowDirectionType)Enum.Parse(typeof(FlowDirectionType), flowDirection.ValueString) });
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds an electrical connector description. Each optional electrical value becomes an
        /// ElementParameter only when the source has a parameter of that name.
        /// </summary>
        private static ElementXml ConvertConnectorElementElectrical(Model.v01.ElementVerso e, Document document)
        {
            var elem = new ElementXml();

            elem.TypeName = nameof(Model.v01.ElementVerso.ElementTypeEnum.ConnectorElement);
            elem.OriginalId = e.OriginalId;
            elem.OriginalUniqueId = e.OriginalUniqueId;
            elem.Properties = new List<ElementParameterXml>();

            var systemClass = e.GetObjectParameter("System Type");

            // Because the domain is fixed to DomainElectrical, CreateElement always routes this
            // description to CreateElectricalConnector.
            elem.Properties.Add(new ElementParameterXml() { Name = "Domain", ValueString = nameof(Model.v01.ElementVerso.SystemDomainEnum.DomainElectrical) });
            elem.Properties.Add(new ElementParameterXml() { Name = "SystemClassification", ValueString = systemClass.ValueString });
            // The origin is the host point, not Geometry.Origin.
            elem.Properties.Add(new ElementParameterXml() { Name = "Origin", ValueXyz = e.ElementHost });

            elem.ElementParameters = new List<ElementParameterXml>();
            var pole = e.GetObjectParameter("Number of Poles");
            if (pole != null)
            {
                // Casting the double to int drops the fraction toward zero; for example, 3.0 gives
                // 3 poles and 2.9 gives 2.
                elem.ElementParameters.Add(new ElementParameterXml() { Name = "Number of Poles", BuiltInParameter = "RBS_ELEC_NUMBER_OF_POLES", ValueInteger = (int)pole.ValueDouble });
            }
            var voltage = e.GetObjectParameter("Voltage");
            if (voltage != null)
            {
                elem.ElementParameters.Add(new ElementParameterXml() { Name = "Voltage", BuiltInParameter = "RBS_ELEC_VOLTAGE", ValueDouble = voltage.ValueDouble, DisplayUnitType = UnitTypeId.Volts.TypeId });
            }
            var apparentLoad = e.GetObjectParameter("Apparent Load");
            if (apparentLoad != null)
            {
                elem.ElementParameters.Add(new ElementParameterXml() { Name = "Apparent Load", BuiltInParameter = "RBS_ELEC_APPARENT_LOAD", ValueDouble = apparentLoad.ValueDouble, DisplayUnitType = UnitTypeId.VoltAmperes.TypeId });
            }
            var powerFactor = e.GetObjectParameter("Power Factor State");
            if (powerFactor != null)
            {
                // The string must name a PowerFactorStateType member exactly, or Enum.Parse throws
                // ArgumentException. The member is stored as its integer value.
                elem.ElementParameters.Add(new ElementParameterXml() { Name = "Power Factor State", BuiltInParameter = "RBS_ELEC_POWER_FACTOR_STATE", ValueInteger = (int)(Autodesk.Revit.DB.Electrical.PowerFactorStateType)Enum.Parse(typeof(Autodesk.Revit.DB.Electrical.PowerFactorStateType), powerFactor.ValueString) });
            }
            var connectionDescription = e.GetObjectParameter("Connector Description");
            if (connectionDescription != null)
            {
                elem.ElementParameters.Add(new ElementParameterXml() { Name = "Connector Description", BuiltInParameter = "RBS_CONNECTOR_DESCRIPTION", ValueString = connectionDescription.ValueString });
            }
            var utility = e.GetObjectParameter("Utility");
            if (utility != null)
            {
                // The boolean is stored as an integer flag, 1 for true and 0 for false or null.
                elem.ElementParameters.Add(new ElementParameterXml() { Name = "Utility", BuiltInParameter = "CONNECTOR_UTILITY_PARAM", ValueInteger = (utility.ValueBool == true ? 1 : 0) });
            }

            elem.Parent = e.Parent;

            return elem;
        }

        /// <summary>
        /// Builds a rectangular HVAC duct connector. The shape and domain are fixed rather than
        /// read from System, so CreateElement always routes it to CreateHvacConnector.
        /// </summary>
        private static ElementXml ConvertConnectorElementDuctRectangular(Model.v01.ElementVerso e, Document document)
        {
            var elem = new ElementXml();

            elem.TypeName = nameof(Model.v01.ElementVerso.ElementTypeEnum.ConnectorElement);
            elem.OriginalId = e.OriginalId;
            elem.OriginalUniqueId = e.OriginalUniqueId;
            elem.Properties = new List<ElementParameterXml>();

            var systemClass = e.GetObjectParameter("SystemClassification");
            elem.Properties.Add(new ElementParameterXml() { Name = "SystemClassification", ValueString = systemClass.ValueString });
            elem.Properties.Add(new ElementParameterXml() { Name = "Shape", ValueString = nameof(Model.v01.ElementVerso.SystemKindEnum.Rectangular) });
            elem.Properties.Add(new ElementParameterXml() { Name = "Origin", ValueXyz = e.ElementHost });
            elem.Properties.Add(new ElementParameterXml() { Name = "Domain", ValueString = nameof(Model.v01.ElementVerso.SystemDomainEnum.DomainHvac) });

            elem.ElementParameters = new List<ElementParameterXml>();
            // Width and height come straight from Geometry, in the same units the source stores.
            var width = e.Geometry.Width;
            var height = e.Geometry.Heigth;
            elem.ElementParameters.Add(new ElementParameterXml() { Name = "Width", BuiltInParameter = BuiltInParameter.CONNECTOR_WIDTH.ToString(), ValueDouble = width });
            elem.ElementParameters.Add(new ElementParameterXml() { Name = "Height", BuiltInParameter = BuiltInParameter.CONNECTOR_HEIGHT.ToString(), ValueDouble = height });

            var flow = e.GetObjectParameter("Flow");
            if (flow != null)
            {
                // This mirrors the piping flow entry in AddMEPparam but uses the duct built-in
                // parameters.
                elem.ElementParameters.Add(new ElementParameterXml() { Name = "Flow", BuiltInParameter = BuiltInParameter.RBS_DUCT_FLOW_PARAM.ToString(), ValueDouble = flow.ValueDouble, DisplayUnitType = UnitTypeId.CubicMetersPerHour.TypeId });
            }
            var flowDirection = e.GetObjectParameter("FlowDirection");
            if (flowDirection != null)
            {
                // Parsing follows the same rule as in AddMEPparam: the string must exactly name a
                // FlowDirectionType member.
                elem.ElementParameters.Add(new ElementParameterXml() { Name = "Flow Direction", BuiltInParameter = BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM.ToString(), ValueInteger = (int)(FlowDirectionType)Enum.Parse(typeof(FlowDirectionType), flowDirection.ValueString) });
            }

            // Create overwrites this Parent with the same source value before the element is
            // built.
            elem.Parent = e.Parent;

            return elem;
        }
    }
}
