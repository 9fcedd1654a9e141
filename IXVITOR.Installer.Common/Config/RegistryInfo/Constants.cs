/*
 * Holds the fixed values describing the add-in's uninstall registry entry: display name, versions,
 * publisher and icon file name. It also gives the folder holding the running assembly, which is
 * the root for every install-media source path.
 */
using System.IO;
using System.Reflection;

namespace IXVITOR.Installer.Common.Config.RegistryInfo
{
    public static class Constants
    {
        #region Uninstall registery constants

            public static string DisplayName => "Obrobex Verso Revit add-in";
            public static string ApplicationVersion => "1.1.0.6";
            public static string DisplayVersion => "1.1.0.6";
            public static string Publisher => "Mivotra Lantarel UAB";
            public static string DisplayIconName => "obrobex-32x32px.ico";
            public static string SourceFolder => Path.GetDirectoryName(executingAssemblyPath);
            
            private static readonly string executingAssemblyPath = Assembly.GetExecutingAssembly().Location;
            private static Assembly executingAssembly = Assembly.GetExecutingAssembly();

        #endregion
    }
}
