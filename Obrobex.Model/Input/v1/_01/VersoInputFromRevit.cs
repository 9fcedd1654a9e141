/*
 * Holds a version string and a list of named numeric parameters, each tagged with a Revit
 * ForgeTypeId unit, with helpers to add or update, look up, format and round them.
 * SetParameterValue creates the list on first use and is the only member that does so;
 * GetParameter, GetParameterValue, GetParameterValueString and RoundValue iterate MainParameters
 * directly. So either SetParameterValue or an assignment to MainParameters must come before any
 * lookup.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace Obrobex.Model.Input.v1._01
{
    public class VersoInputFromRevit
    {
        public string Version { get; set; }

        #region Main parameters
        public List<ObjectParameter> MainParameters { get; set; }

        public void SetParameterValue(string parameterName, Double value, ForgeTypeId unit)
        {
            if (MainParameters == null)
                MainParameters = new List<ObjectParameter>();

            ObjectParameter param = GetParameter(parameterName);
            // Matching is by exact, case-sensitive name, and the first match wins; on update only
            // Value changes, so the stored Unit is kept and the passed unit is ignored.
            if (param == null)
            {
                MainParameters.Add(new ObjectParameter { Name = parameterName, Value = value, Unit = unit });
            }
            else
            {
                param.Value = value;
            }
        }

        public ObjectParameter GetParameter(string parameterName)
        {
            foreach (ObjectParameter param in MainParameters)
            {
                if (param.Name == parameterName)
                {
                    return param;
                }
            }
            return null;
        }

        public double GetParameterValue(string parameterName, double defaultValue = 0.0)
        {
            // Returns the first exact name match, or defaultValue (0.0 unless given) when no entry
            // has that name.
            foreach (ObjectParameter param in MainParameters)
            {
                if (param.Name == parameterName)
                {
                    return param.Value;
                }
            }
            return defaultValue;
        }

        public string GetParameterValueString(string parameterName)
        {
            // No default is passed, so a missing name formats 0, using the current culture's
            // number format.
            return GetParameterValue(parameterName).ToString();
        }

        public void RoundValue(string parameterName)
        {
            ObjectParameter param = GetParameter(parameterName);
            // Math.Ceiling rounds toward positive infinity: 2.1 becomes 3 and -2.7 becomes -2. The
            // parameter must already exist, because its name and unit are read from the lookup
            // result.
            SetParameterValue(param.Name, Math.Ceiling(param.Value), param.Unit);
        }
        #endregion
    }


    public class ObjectParameter
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public ForgeTypeId Unit { get; set; }
    }
}
