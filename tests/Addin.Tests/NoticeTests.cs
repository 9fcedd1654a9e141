using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using Zaltafen.Obrobex.Verso.ExternalCommand;

namespace Addin.Tests
{
    [Collection("user data")]
    public class NoticeTests
    {
        // BillMaterialsCost, History, Check4Updates, LoadXML and CheckProjectParameters each show one notice through
        // Autodesk.Revit.UI's TaskDialog, which the host shows and the user closes.
        [Fact]
        public void ANoticeCommandShowsItsNoticeAndSucceeds()
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new StringReader(""));
            string message = "";

            Result result = new BillMaterialsCost().Execute(null, ref message, new ElementSet());

            Assert.Equal(Result.Succeeded, result);
            Assert.Contains("[Verso Test]", output.ToString());
            Assert.Contains("Under Construction - Obrobex Schedule and Bill of Materials", output.ToString());
        }
    }
}
