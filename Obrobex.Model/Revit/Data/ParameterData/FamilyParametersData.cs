/*
 * Describes family parameters (group, instance or type, name, parameter type, storage type) as a
 * serializable list. A list lookup finds a parameter by name, and a sample routine writes three
 * example entries to an XML file beside the running assembly.
 */
#region Using Directives 

using System.Collections.Generic;
using System.IO;

using Autodesk.Revit.DB;

using Zaltafen.Common;

#endregion 

namespace Obrobex.Model.Revit.Data.ParameterData
{
    public class FamilyParameter
    {
        public BuiltInParameterGroup BuiltInParameterGroup { get; set; }
        public bool IsInstance { get; set; }
        public string Name { get; set; }
        public ParameterType ParameterType { get; set; }
        public StorageType StorageType { get; set; }
    }
    /// <summary>
    /// FamilyParameters starts out null. It must be assigned before GetFamilyParameter is called,
    /// because a foreach over null throws.
    /// </summary>
    public class FamilyParametersData
    {
        public List<FamilyParameter> FamilyParameters { get; set; }

        /// <summary>
        /// A linear scan that returns the first entry whose Name equals the argument exactly, with
        /// ordinal and case-sensitive comparison. With duplicate names, later entries are never
        /// returned. When nothing matches, it returns null.
        /// </summary>
        public FamilyParameter GetFamilyParameter(string name)
        {
            foreach (FamilyParameter item in FamilyParameters)
            {
                if (item.Name == name) return item;
            }
            return null;
        }

        /// <summary>
        /// Writes a sample file to vz.xml in the executing assembly's directory, replacing the list
        /// with three fixed entries: one instance Double parameter, one type Double parameter and
        /// one type String parameter.
        /// </summary>
        public static void vzGenerateSample()
        {
            FamilyParametersData data = new FamilyParametersData();
            data.FamilyParameters = new List<FamilyParameter>();

            data.FamilyParameters.Add(new FamilyParameter()
            {
                Name = "Voltage",
                BuiltInParameterGroup = BuiltInParameterGroup.PG_ELECTRICAL,
                ParameterType = ParameterType.ElectricalPotential,
                IsInstance = true,
                StorageType = StorageType.Double,
            });
            data.FamilyParameters.Add(new FamilyParameter()
            {
                Name = "Flow",
                BuiltInParameterGroup = BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW,
                ParameterType = ParameterType.PipingFlow,
                IsInstance = false,
                StorageType = StorageType.Double,
            });
            // This entry has no built-in group (INVALID) and stores text as a String.
            data.FamilyParameters.Add(new FamilyParameter()
            {
                Name = "URL",
                BuiltInParameterGroup = BuiltInParameterGroup.INVALID,
                ParameterType = ParameterType.Text,
                IsInstance = false,
                StorageType = StorageType.String,
            });

            // The path is built from Assembly.Location, so the file lands next to the loaded DLL
            // rather than the working directory.
            string directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string file = System.IO.Path.Combine(directory, "vz.xml");
            UtilitiesZaltafen.SerializeXml(data, file, false);
        }
    }
}
