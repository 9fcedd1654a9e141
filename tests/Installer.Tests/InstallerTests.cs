/*
 * Exercises the add-in installer against the real registry and file system. The tests cover
 * loading the shipped checker settings, detecting a Revit release registered under the machine
 * uninstall key, writing and reading the per-user uninstall entry, a full install of both versions
 * followed by two partial uninstalls, and downloading the external program from a local file
 * server. The constructor gives each test fresh temporary data folders and removes any uninstall
 * entry left under the display name, so every test starts without an entry. ReadEntry reads back
 * the two values that entry carries, and AssertReferencesShipped walks the installed add-in's
 * references breadth-first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using IXVITOR.Installer.Common.Config;
using IXVITOR.Installer.Common.Config.RegistryInfo;
using IXVITOR.Installer.Common.Enums;
using IXVITOR.Installer.Common.Models.Checkers;
using IXVITOR.Installer.Common.Models.Checkers.External;
using IXVITOR.Installer.Common.Models.Logs;
using IXVITOR.Installer.Common.Utilities;
using IXVITOR.Installer.Wpf.Models.Services;
using IXVITOR.Uninstaller.Wpf.Models.Services;
using Microsoft.Win32;
using Xunit;

namespace Installer.Tests
{
    // One class: the tests share the registry and the user's folders, so they must not run in parallel.
    public class InstallerTests
    {
        /// <summary>
        /// Relative to HKEY_CURRENT_USER. The constructor creates this key if absent and clears the
        /// display-name subkey beneath it.
        /// </summary>
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        public InstallerTests()
        {
            // The install writes under the user's local and roaming application data: under Mono these are
            // XDG_DATA_HOME and XDG_CONFIG_HOME, pointed at fresh temporary folders for each test.
            foreach (var variable in new[] { "XDG_DATA_HOME", "XDG_CONFIG_HOME" })
                Environment.SetEnvironmentVariable(variable, Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
            // Windows always has the uninstall key; Mono's registry emulation starts empty.
            Registry.CurrentUser.CreateSubKey(UninstallKey).Close();
            // Passing false as the second argument makes the delete a no-op when the entry is
            // absent, so a first run and a run after a failed test start the same way.
            Registry.CurrentUser.OpenSubKey(UninstallKey, true).DeleteSubKeyTree(Constants.DisplayName, false);
        }

        /// <summary>
        /// UninstallEntryIsWrittenAndReadBack expects an empty dictionary when no entry exists, and
        /// an empty string for a named value that was never written, so these empty strings serve
        /// as the fallback for missing values.
        /// </summary>
        private static Dictionary<string, string> ReadEntry() =>
            RegistryHelper.GetUninstallKeyValues(Constants.DisplayName, new Dictionary<string, string> { { "InstalledVersions", "" }, { "CheckerSettingsLocation", "" } });

        [Fact]
        public void ShippedCheckerSettingsLoadTheExternalCheckerByReflection()
        {
            // Building the installer's local data loads the shipped checker settings; both the
            // Revit result and the external-program result come from that one object.
            var settings = new InstallerLocalData(WizardType.Installer).CheckerSettings;
            Assert.Equal(new[] { "2020", "2021" }, settings.RevitResult.AvailableProducts.Select(p => p.Version));
            ProgramData verso = settings.ExternalResult.Programs.Single();
            Assert.Equal("Verso.exe", verso.ExeName);
            // Either of the two actions passes, since the test does not fix whether the program is
            // already on the machine.
            Assert.Contains(verso.Action, new[] { ExternalCheckAction.DownloadAndInstall, ExternalCheckAction.Installed });
        }

        [Fact]
        public void ReleaseCheckerFindsARevitReleaseRegisteredOnTheMachine()
        {
            var settings = CheckerSettings.Init(Path.Combine(Constants.SourceFolder, "Data", "CheckerSettings.xml"));
            // The checker looks for a release under this local-machine uninstall key. The test
            // creates the key itself and removes it both before and after.
            string revitKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{7346B4A1-2000-0510-0409-705C0D862004}";
            // The view follows the OS bitness, so on a 64-bit system the key is written to the
            // 64-bit branch rather than the redirected 32-bit one.
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            // Clearing the key first makes the release absent, so the checker must report nothing
            // and the lookup helper must return null.
            hklm.DeleteSubKeyTree(revitKey, false);
            Assert.Empty(settings.RevitResult.InstalledProducts);
            Assert.Null(IXVITOR.Common.RegistryHelpers.GetRegistryValue(revitKey, "DisplayName"));
            // Only DisplayName is written; that single value is all the checker needs to list the
            // release.
            using (var key = hklm.CreateSubKey(revitKey)) key.SetValue("DisplayName", "Revit 2020");
            try
            {
                // The same settings object that reported nothing now reports one product, so
                // InstalledProducts reads the registry each time it is evaluated.
                var installed = settings.RevitResult.InstalledProducts.Single();
                Assert.Equal("Revit 2020", installed.Name);
                Assert.Equal("Revit 2020", IXVITOR.Common.RegistryHelpers.GetRegistryValue(revitKey, "DisplayName"));
                // The destination is relative: a product folder, then Revit\Bin, then the release
                // year.
                Assert.Equal(@"Verso\Revit\Bin\2020", installed.AddinDestinationDirectory);
            }
            finally { hklm.DeleteSubKeyTree(revitKey, false); }
        }

        [Fact]
        public void UninstallEntryIsWrittenAndReadBack()
        {
            // The constructor removed any entry, so nothing is read yet.
            Assert.Empty(ReadEntry());
            RegistryHelper.RegisterUninstallProgram(Constants.DisplayName, new Dictionary<string, string> { { "InstalledVersions", "2020" } });
            Assert.Equal("2020", ReadEntry()["InstalledVersions"]);
            // Only InstalledVersions was registered, so the other requested value falls back to
            // its empty default.
            Assert.Equal("", ReadEntry()["CheckerSettingsLocation"]);
            // a value that cannot be written fails the registration
            Assert.Throws<Exception>(() => RegistryHelper.RegisterUninstallProgram(Constants.DisplayName, new Dictionary<string, string> { { "DisplayIcon", null } }));
        }

        [Fact]
        public void InstallCopiesBothVersionsAndUninstallRemovesThemOneByOne()
        {
            // Per the settings test the available products are 2020 and 2021, so products[0] is
            // 2020 and products[1] is 2021.
            var localData = new InstallerLocalData(WizardType.Installer);
            var products = localData.CheckerSettings.RevitResult.AvailableProducts;
            var logger = new Logger();
            new InstallationProcess(localData, products, logger).InstallRevitAddins();

            // The manifest's environment number is cast to Environment.SpecialFolder, and the
            // folder and file name are joined under that special folder.
            string manifest2020 = DirectoryHelperPath(products[0].ManifestDestinationEnvironment, products[0].ManifestDestinationDirectory, products[0].ManifestName);
            string addin2020 = Path.Combine(localData.AddinDestinationFolder, "2020");
            // The manifest must name the add-in DLL by its full path inside the 2020 folder.
            Assert.Contains(Path.Combine(addin2020, "Zaltafen.Obrobex.Verso.dll"), File.ReadAllText(manifest2020));
            Assert.True(File.Exists(Path.Combine(addin2020, "Zaltafen.Obrobex.Verso.dll")));
            Assert.True(File.Exists(Path.Combine(addin2020, "Docs", "Licence", "Eula.rtf")));
            AssertReferencesShipped(addin2020);
            Assert.True(File.Exists(localData.ApplicationSettingsDestinationFile));
            Assert.Equal(2, logger.Logs.Count);
            var entry = ReadEntry();
            // Installed versions are stored as one space-separated value, in product order.
            Assert.Equal("2020 2021", entry["InstalledVersions"]);
            Assert.True(File.Exists(entry["CheckerSettingsLocation"]));
            Assert.True(File.Exists(localData.UninstallDestinationFile));

            // The first list holds the products to remove and the second those that stay, so after
            // removing 2020 the entry lists only 2021.
            new UninstallProcess(products.Take(1).ToList(), products.Skip(1).ToList()).UninstallRevitAddins();
            Assert.False(File.Exists(manifest2020));
            // The 2020 folder itself remains but is emptied, while 2021's files are untouched.
            Assert.Empty(Directory.GetFileSystemEntries(addin2020));
            Assert.True(Directory.Exists(Path.Combine(localData.AddinDestinationFolder, "2021", "Docs")));
            Assert.Equal("2021", ReadEntry()["InstalledVersions"]);

            // Removing the last version with nothing left to keep deletes the whole uninstall
            // entry.
            new UninstallProcess(products.Skip(1).ToList(), new List<IXVITOR.Installer.Common.Models.Checkers.Revit.ProductData>()).UninstallRevitAddins();
            Assert.Empty(ReadEntry());
        }

        // Each assembly the installed add-in loads, followed through the references of those it ships, lies in its folder,
        // unless it is Revit's (in Revit's folder) or the framework's.
        private static void AssertReferencesShipped(string folder)
        {
            // FrameworkFolders.txt lies beside the test assembly and lists one reference-assembly
            // folder per line.
            string[] frameworkFolders = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FrameworkFolders.txt"));
            // Revit's own assemblies are marked as seen in advance, so they are never looked up.
            var seen = new HashSet<string> { "RevitAPI", "RevitAPIUI" };
            // The walk starts at the add-in's main assembly; each queued name is loaded from the
            // folder as name + ".dll".
            var pending = new Queue<string>(new[] { "Zaltafen.Obrobex.Verso" });
            while (pending.Count > 0)
                foreach (AssemblyName reference in Assembly.ReflectionOnlyLoadFrom(Path.Combine(folder, pending.Dequeue() + ".dll")).GetReferencedAssemblies())
                {
                    // HashSet.Add returns false for a name met before, which stops repeated visits
                    // and reference cycles.
                    if (!seen.Add(reference.Name)) continue;
                    // A reference shipped beside the add-in is queued so that its own references
                    // get checked; any other reference must be found among the framework's
                    // assemblies.
                    if (File.Exists(Path.Combine(folder, reference.Name + ".dll"))) pending.Enqueue(reference.Name);
                    else Assert.True(InFramework(reference, frameworkFolders), reference.FullName + " is not shipped");
                }
        }

        // The framework's: an assembly of that name and key among net48's reference assemblies (the build lists their folders).
        private static bool InFramework(AssemblyName reference, string[] frameworkFolders) =>
            frameworkFolders.Select(folder => Path.Combine(folder, reference.Name + ".dll")).Where(File.Exists)
                .Any(file => AssemblyName.GetAssemblyName(file).GetPublicKeyToken().SequenceEqual(reference.GetPublicKeyToken() ?? new byte[0]));

        /// <summary>
        /// Builds the same path the installer uses for a manifest, from a SpecialFolder number, a
        /// folder and a file name.
        /// </summary>
        private static string DirectoryHelperPath(int environment, string folder, string file) =>
            Path.Combine(Environment.GetFolderPath((Environment.SpecialFolder)environment), folder, file);

        [Fact]
        public void VersoDownloadUsesTheConfiguredAddressAndFailsWhenTheServerIsDown()
        {
            // The port was free when checked, so once the local server stops, nothing answers on
            // it.
            int port = LocalPorts.FreePort();
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "get_Verso.php"), "verso setup");
            // DownloadProgram is a private static method of InstallViewService, so it is reached
            // by reflection.
            MethodInfo download = typeof(InstallationProcess).Assembly.GetType("IXVITOR.Installer.Wpf.Models.Services.InstallViewService")
                .GetMethod("DownloadProgram", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                // The download address comes from this variable; it points at the file the server
                // serves from the temporary folder.
                Environment.SetEnvironmentVariable("VERSO_DOWNLOAD_URL", "http://127.0.0.1:" + port + "/Update/get_Verso.php");
                using (new LocalServer.FileServer(folder, port).Start())
                    Assert.Equal("verso setup", File.ReadAllText((string)download.Invoke(null, new object[] { new ProgramData() })));
                // After the server is disposed, the same call fails. MethodInfo.Invoke wraps the
                // failure in TargetInvocationException, whose inner exception is the WebException.
                var down = Assert.Throws<TargetInvocationException>(() => download.Invoke(null, new object[] { new ProgramData() }));
                Assert.IsType<WebException>(down.InnerException);
            }
            finally { Environment.SetEnvironmentVariable("VERSO_DOWNLOAD_URL", null); }
        }
    }
}
