using System;
using System.IO;
using IXVITOR.Common;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.VersoVersionControl;
using Xunit;
using Zaltafen.Obrobex.Verso;

namespace Addin.Tests
{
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
            if (installed != null)
                File.WriteAllText(LocalApplicationDataKV.GetFilePathVersoRevit("Version.xml"),
                    UtilitiesIXVITOR.SerializeXml(new VersoVersionControl { ObrobexVersoVersion = installed, CompatibleRevitAddinVersion = installed }));
            // The offered download's dialog is closed (no answer on the console).
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new StringReader(""));

            Assert.Equal(expected, UtilitiesVerso.CheckVersion());
            Assert.Equal(!expected, output.ToString().Contains("Download"));
        }
    }
}
