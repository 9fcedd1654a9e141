/*
 * Checks what the two WPF windows need before they show a page: the theme registered from the
 * add-in's data folder, and every page named in the source by a pack address being compiled into
 * the built assembly's resources.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using DevExpress.Xpf.Core;
using Obrobex.Model;
using Xunit;

namespace Addin.Tests
{
    // What the wizard's and the HUB's MainWindow need before they show a page.
    public class WindowResourcesTests
    {
        [Fact]
        public void RegisterTheme_LoadsTheThemeShippedInTheAddinsDataFolder()
        {
            UtilitiesModel.RegisterTheme();

            Assert.Equal("DevExpress.Xpf.Themes.KVDXTheme.v17.2", Theme.FindTheme("KVDXTheme").AssemblyName);
            Assert.Equal("KVDXTheme", ApplicationThemeHelper.ApplicationThemeName);
            UtilitiesModel.RemoveAllCustomThemes();
        }

        [Theory]
        [InlineData("Obrobex.RevitAddin.PCW.UI")]
        [InlineData("Obrobex.Revit.Addin.HUB")]
        public void EveryPageTheCodeNavigatesTo_IsInTheBuiltResources(string assemblyName)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Obrobex.slnx"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            var addresses = Directory.GetFiles(Path.Combine(root, assemblyName), "*.cs")
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), assemblyName + @";component/([\w/]+)\.xaml").Cast<Match>())
                .Select(match => match.Groups[1].Value.ToLowerInvariant() + ".baml").Distinct().ToList();
            Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName + ".dll"));
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream(assemblyName + ".g.resources")))
            {
                var keys = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();
                // Guards against a pattern that matches nothing, which would let Assert.All pass
                // on an empty list.
                Assert.NotEmpty(addresses);
                Assert.All(addresses, address => Assert.Contains(address, keys));
            }
        }
    }
}
