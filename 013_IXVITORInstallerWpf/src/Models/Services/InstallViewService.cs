using System.IO;
using System.Net;
using IXVITOR.Common;
using IXVITOR.Installer.Common.Models.Checkers.External;


namespace IXVITOR.Installer.Wpf.Models.Services
{
    class InstallViewService
    {
        internal static string DownloadProgram(ProgramData program)
        {
            var localFile = "";
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            using (var _webClient = new WebClient())
            {
                var tempFolder = WpfUtilities.CreateTempFolder("Installer");
                var tempFile = "Verso.exe";
                localFile = Path.Combine(tempFolder, tempFile);
                _webClient.DownloadFile("https://www.obrobex.example/Update/get_Verso.php", localFile);
            }
            return localFile;
        }               
    }
}
