// Compile-only stand-in of DevExpress WPF themes (DevExpress.Xpf.Core): the theme registry and application
// theme that UtilitiesModel names. Registered themes are kept by name; nothing is drawn with them.
using System.Collections.Generic;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        private static readonly Dictionary<string, Theme> themes = new Dictionary<string, Theme>();

        public Theme(string name, string fullName, string category)
        {
            Name = name;
            FullName = fullName;
            Category = category;
        }

        public string Name { get; }
        public string FullName { get; }
        public string Category { get; }
        public string AssemblyName { get; set; }

        public static Theme FindTheme(string name) => themes.TryGetValue(name, out Theme theme) ? theme : null;

        public static void RegisterTheme(Theme theme) => themes[theme.Name] = theme;

        public static void RemoveTheme(string name) => themes.Remove(name);
    }

    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
    }
}
