using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Zaltafen.Obrobex.Verso.Common.Models;

namespace Zaltafen.Revit.DB.Mechanical
{
    public static class MechanicalSystemZaltafen
    {
        /// <summary>The system's flow (internal units); 0 and a Flow error in errors when it has none.</summary>
        public static double GetFlow(MechanicalSystem system, ref List<MechanicalSystemExtractionError> errors)
            => Read(system, BuiltInParameter.RBS_DUCT_FLOW_PARAM, ExtractionErrorType.Flow, errors);

        /// <summary>The system's static pressure (internal units); 0 and a Pressure error in errors when it has none.</summary>
        public static double GetStaticPressure(MechanicalSystem system, ref List<MechanicalSystemExtractionError> errors)
            => Read(system, BuiltInParameter.RBS_DUCT_STATIC_PRESSURE, ExtractionErrorType.Pressure, errors);

        static double Read(MechanicalSystem system, BuiltInParameter builtInParameter, ExtractionErrorType errorType, List<MechanicalSystemExtractionError> errors)
        {
            Parameter p = system.get_Parameter(builtInParameter);
            if (p != null && p.HasValue) return p.AsDouble();
            errors.Add(new MechanicalSystemExtractionError { MechanicalSystemName = system.Name, ErrorType = errorType });
            return 0;
        }
    }
}
