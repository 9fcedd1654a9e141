/*
 * Tests UtilitiesVerso.CheckVersion and the Verso download dialog it opens, each run in a fresh
 * user data folder from UserData.Install. The console is redirected: its output is searched for
 * the dialog's text, and its input is the user's answer, empty for none and "1" for Download. The
 * second test fetches the download from a local file server on a free port, whose address reaches
 * the code through VERSO_DOWNLOAD_URL.
 */
using System;
using System.IO;
using IXVITOR.Common;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.VersoVersionControl;
using Xunit;
using Zaltafen.Obrobex.Verso;

namespace Addin.Tests
{
    /// <summary>
    /// All "user data" tests sit in one xUnit collection, so they run one after another instead of
    /// in parallel while each rewrites the shared folder.
    /// </summary>
    [Collection("user data")]
    public class CheckVersionTests
    {
        [Theory]
        [InlineData(null, false)]       // no Verso installed: the download is offered
        [InlineData("1.0.0.0", true)]   // the add-in's own Data\Version.xml holds 1.0.0.0
        [InlineData("2.0.0.0", false)]  // a newer major, minor, release or build number asks for the add-in's update
        [InlineData("1.1.0.0", false)]
        [InlineData("1.0.1.0", false)]
        [InlineData("1.0.0.1", false)]
        public void CheckVersion_PassesUnlessVersoIsMissingOrNeedsANewerAddin(string installed, bool expected)
        {
            UserData.Install();
            // With null the fresh folder keeps no Version.xml at all; otherwise the Verso version
            // and the compatible add-in version both get the given value.
            if (installed != null)
                File.WriteAllText(LocalApplicationDataKV.GetFilePathVersoRevit("Version.xml"),
                    UtilitiesIXVITOR.SerializeXml(new VersoVersionControl { ObrobexVersoVersion = installed, CompatibleRevitAddinVersion = installed }));
            // The offered download's dialog is closed (no answer on the console).
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new StringReader(""));

            Assert.Equal(expected, UtilitiesVerso.CheckVersion());
            // The dialog's Download text must appear exactly when the check fails, so a passing
            // check shows no dialog.
            Assert.Equal(!expected, output.ToString().Contains("Download"));
        }

        [Fact]
        public void WithoutVersoTheDownloadIsFetchedFromTheConfiguredAddress_OrTheUserIsToldThereIsNoConnection()
        {
            UserData.Install();
            int port = LocalPorts.FreePort();
            string served = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(served, "get_Verso.php"), "verso setup " + port);
            // The served text holds the port, so the downloaded copy can be matched to this
            // server; the variable is cleared in finally so it does not reach later tests.
            Environment.SetEnvironmentVariable("VERSO_DOWNLOAD_URL", "http://127.0.0.1:" + port + "/Update/get_Verso.php");
            string downloaded = Path.Combine(Path.GetTempPath(), @"IXVITOR\Installer", "VersoAddIn.exe");
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // the user picks Download; the setup is then started (here it cannot be, and the check fails)
                Console.SetIn(new StringReader("1\n"));
                using (new LocalServer.FileServer(served, port).Start())
                    Assert.False(UtilitiesVerso.CheckVersion());
                // Read after the server is disposed: the file was saved to the temporary
                // IXVITOR\Installer folder before the check returned false.
                Assert.Equal("verso setup " + port, File.ReadAllText(downloaded));

                Console.SetIn(new StringReader("1\n"));
                // Called again with the server stopped, Download can fetch nothing, and the output
                // must then hold the translated no-internet notice.
                Assert.False(UtilitiesVerso.DownloadVersoDialog("Verso", "Verso was not found"));
                Assert.Contains(new Obrobex.Model.Config.Models.Translations.NoInternetConnectionTranslation().NotificationNoInternet, output.ToString());
            }
            finally
            {
                Environment.SetEnvironmentVariable("VERSO_DOWNLOAD_URL", null);
            }
        }
    }
}
