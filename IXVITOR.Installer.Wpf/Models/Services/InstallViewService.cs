/*
 * Downloads the installer executable into a temporary "Installer" folder and returns the saved
 * file's path. The source address comes from the VERSO_DOWNLOAD_URL environment variable when it
 * is set, otherwise from a fixed address.
 */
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
            // The OR adds TLS 1.2 to the process-wide allowed protocols and keeps any protocols
            // already enabled.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            using (var webClient = new WebClient())
            {
                var tempFolder = WpfUtilities.CreateTempFolder("Installer");
                var tempFile = "Verso.exe";
                localFile = Path.Combine(tempFolder, tempFile);
                // The VERSO_DOWNLOAD_URL environment variable points the download elsewhere (e.g. the local server).
                webClient.DownloadFile(System.Environment.GetEnvironmentVariable("VERSO_DOWNLOAD_URL") ?? "https://www.obrobex.example/Update/get_Verso.php", localFile);
            }
            return localFile;
        }               
    }
}
