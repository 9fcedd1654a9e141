/*
 * Registers a DevExpress theme loaded from the Data folder beside this assembly, makes it the
 * application theme, and can later remove it and restore the earlier theme name. Both methods
 * share the static _applicationThemeName: RegisterTheme saves the current name only when it
 * actually registers the theme. RemoveAllCustomThemes restores and clears that saved name, so the
 * restore happens only after such a registration.
 */
using DevExpress.Xpf.Core;
using System.IO;
using System.Reflection;

namespace Obrobex.Model
{
    public class UtilitiesModel
    {

        /// <summary>
        /// Static initializers run once for the type, so the folder is fixed to wherever this
        /// assembly was loaded from.
        /// </summary>
        static string ExecutingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
        static string _applicationThemeName = null;
        public static string ExecutingAssemblyFolder = Path.GetDirectoryName(ExecutingAssemblyPath);

        public static void RegisterTheme()
        {

            // Check if the custom theme is already registered
            Theme theme = Theme.FindTheme("KVDXTheme");
            // When the theme is already registered, the whole block is skipped, so a repeated call
            // neither reloads the assembly nor overwrites the saved theme name.
            if (theme == null)
            {

                // Load required assembly in memory
                var customThemeAssemblyPath = Path.Combine(ExecutingAssemblyFolder, @"Data\DevExpress.Xpf.Themes.KVDXTheme.v17.2.dll");
                // The assembly is loaded first, so the theme registered next can resolve its
                // resources by the same assembly name.
                Assembly assembly = Assembly.LoadFrom(customThemeAssemblyPath);

                // Register Custom theme                
                Theme customTheme = new Theme("KVDXTheme", "DevExpress.Xpf.Themes.KVDXTheme.v17.2", "Custom Themes");

                customTheme.AssemblyName = "DevExpress.Xpf.Themes.KVDXTheme.v17.2";

                Theme.RegisterTheme(customTheme);

                // A null or empty current name is not saved, and a later removal then leaves the
                // application theme name unchanged.
                if (!string.IsNullOrEmpty(DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName))
                {
                    _applicationThemeName = DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName;
                }

                DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName = "KVDXTheme";

            }

        }


        public static void RemoveAllCustomThemes()
        {
            Theme.RemoveTheme("KVDXTheme");

            if (!string.IsNullOrEmpty(_applicationThemeName))
            {
                DevExpress.Xpf.Core.ApplicationThemeHelper.ApplicationThemeName = _applicationThemeName;

            }
            // Clearing the saved name stops a second removal from restoring a stale theme.
            _applicationThemeName = null;
        }
    }
}
