// Stand-in of the host's Revit API (RevitAPI.dll): connector elements of a family document (duct, pipe and
// electrical) placed on a planar face of a form, with the built-in parameters of their domain, and the system
// and connector enums of DB, DB.Plumbing and DB.Electrical.
using System.Linq;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    public enum Domain { DomainUndefined = 0, DomainHvac = 1, DomainElectrical = 2, DomainPiping = 3, DomainCableTrayConduit = 4 }
    public enum ConnectorProfileType { Invalid = -1, Round = 0, Rectangular = 1, Oval = 2 }
    public enum FlowDirectionType { Bidirectional = 0, In = 1, Out = 2 }

    public partial class ConnectorElement : Element
    {
        internal ConnectorElement() { }
        public Domain Domain { get; private set; }
        public ConnectorProfileType Shape { get; private set; }
        /// <summary>The centre of the face the connector sits on.</summary>
        public XYZ Origin { get; private set; }

        /// <summary>
        /// The duct system type is ignored in this stub, so the connector gets no system
        /// classification, unlike Revit, which sets it from this argument.
        /// </summary>
        public static ConnectorElement CreateDuctConnector(Document document, DuctSystemType ductSystemType, ConnectorProfileType profileType, Reference planarFace)
        {
            var c = Create(document, planarFace, Domain.DomainHvac, profileType);
            if (profileType == ConnectorProfileType.Round) c.AddParameter(BuiltInParameter.CONNECTOR_RADIUS);
            else { c.AddParameter(BuiltInParameter.CONNECTOR_WIDTH); c.AddParameter(BuiltInParameter.CONNECTOR_HEIGHT); }
            c.AddParameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM);
            c.AddParameter(BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM, (int)FlowDirectionType.Bidirectional);
            return c;
        }

        /// <summary>
        /// The pipe system type is ignored in this stub, so the connector gets no system
        /// classification, unlike Revit, which sets it from this argument.
        /// </summary>
        public static ConnectorElement CreatePipeConnector(Document document, PipeSystemType pipeSystemType, Reference planarFace)
        {
            var c = Create(document, planarFace, Domain.DomainPiping, ConnectorProfileType.Round);
            c.AddParameter(BuiltInParameter.CONNECTOR_RADIUS);
            c.AddParameter(BuiltInParameter.RBS_PIPE_FLOW_PARAM);
            c.AddParameter(BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM, (int)FlowDirectionType.Bidirectional);
            return c;
        }

        /// <summary>
        /// The electrical system type is ignored in this stub, so the connector gets no system
        /// classification, unlike Revit, which sets it from this argument.
        /// </summary>
        public static ConnectorElement CreateElectricalConnector(Document document, ElectricalSystemType electricalSystemType, Reference planarFace)
        {
            var c = Create(document, planarFace, Domain.DomainElectrical, ConnectorProfileType.Invalid);
            foreach (var b in new[] { BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES, BuiltInParameter.RBS_ELEC_VOLTAGE, BuiltInParameter.RBS_ELEC_APPARENT_LOAD,
                BuiltInParameter.RBS_ELEC_POWER_FACTOR_STATE, BuiltInParameter.RBS_CONNECTOR_DESCRIPTION, BuiltInParameter.CONNECTOR_UTILITY_PARAM })
                c.AddParameter(b);
            return c;
        }

        static ConnectorElement Create(Document document, Reference planarFace, Domain domain, ConnectorProfileType shape)
        {
            if (document == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("document");
            if (planarFace == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("planarFace");
            document.CheckModifiable();
            if (!document.IsFamilyDocument) throw new Autodesk.Revit.Exceptions.ArgumentException("Connectors are created in family documents only.", "document");
            if (!(planarFace.Target is PlanarFace face)) throw new Autodesk.Revit.Exceptions.ArgumentException("The reference is not a planar face.", "planarFace");
            var points = face.EdgeLoops.Cast<EdgeArray>().SelectMany(l => l.Cast<Edge>()).Select(e => e.AsCurve().GetEndPoint(0)).ToList();
            XYZ centre = points.Aggregate(XYZ.Zero, (s, p) => s + p) / points.Count;
            var c = new ConnectorElement { Domain = domain, Shape = shape, Origin = centre, Category = Category.GetCategory(document, BuiltInCategory.OST_ConnectorElem) };
            return document.AddNew(c);
        }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType
    {
        UndefinedSystemType = 0, SupplyHydronic = 7, ReturnHydronic = 8, DomesticHotWater = 16, DomesticColdWater = 17, Sanitary = 18,
        Vent = 19, Storm = 20, FireProtectWet = 23, FireProtectDry = 24, FireProtectPreaction = 25, FireProtectOther = 26, OtherPipe = 27, Fitting = 28, Global = 29,
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    public enum ElectricalSystemType
    {
        UndefinedSystemType = 0, Data = 1, PowerCircuit = 2, Telephone = 3, Security = 4, FireAlarm = 5, NurseCall = 6, Controls = 7,
        Communication = 8, PowerBalanced = 9, PowerUnBalanced = 10,
    }

    public enum PowerFactorStateType { LaggingPowerFactor = 0, LeadingPowerFactor = 1 }
}
