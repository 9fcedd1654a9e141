/*
 * Version gate shared by the ribbon commands. CheckVersion compares the add-in version required by
 * the Version.xml in local application data with the one shipped beside this assembly. It returns
 * true only when nothing newer is required, and otherwise hands off to one of two dialogs that
 * offer a download. Both dialogs return false on every path, so a command calling CheckVersion is
 * cancelled whenever a dialog is shown, even after a download.
 */
using Autodesk.Revit.UI;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Model.Config.Models.VersoVersionControl;
using IXVITOR.Common;
using Zaltafen.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Addin.Tests")]

namespace Zaltafen.Obrobex.Verso
{
    class UtilitiesVerso
    {
        /// <summary>
        /// Created once, when the class is first used, and supply the notification titles and texts
        /// for both dialogs.
        /// </summary>
        static NoInternetConnectionTranslation noInternetTranslation = new NoInternetConnectionTranslation();
        static CommonTranslation commonTranslation = new CommonTranslation();

        // Download addresses; the VERSO_DOWNLOAD_URL and VERSO_ADDIN_DOWNLOAD_URL environment variables point them
        // elsewhere (e.g. the local server).
        static string VersoDownloadUrl => Environment.GetEnvironmentVariable("VERSO_DOWNLOAD_URL") ?? "https://updates.example/Update/get_Verso.php";
        static string AddinDownloadUrl => Environment.GetEnvironmentVariable("VERSO_ADDIN_DOWNLOAD_URL") ?? "https://updates.example/Update/get_Revit_add_on.php";

        public static bool CheckVersion()
        {
            try
            {
                // A missing Version.xml in local application data leads to the installer download
                // dialog instead of a comparison.
                string commonAppDataVersion = LocalApplicationDataKV.GetFilePathVersoRevit("Version.xml", false);
                if (!File.Exists(commonAppDataVersion))
                {
                    return DownloadVersoDialog(commonTranslation.NotificationVersoNotFoundTitle, commonTranslation.NotificationVersoNotFound);
                }

                VersoVersionControl versionCommonAppData = UtilitiesZaltafen.DeserializeXml(commonAppDataVersion, typeof(VersoVersionControl)) as VersoVersionControl;
                VersoVersionControl versionExecuting = UtilitiesZaltafen.DeserializeXml(Path.Combine(StartUp.ExecutingAssemblyFolder, "Data\\Version.xml"), typeof(VersoVersionControl)) as VersoVersionControl;

                // Thanks to short-circuit &&, later parts are read only when all earlier parts are
                // equal. A string with fewer than four parts throws only once its parts so far
                // match, e.g. 2.1 against 2.1 throws at the third index and lands in the catch.
                string[] requiredVersion = versionCommonAppData.CompatibleRevitAddinVersion.Split('.');
                string[] addinVersion = versionExecuting.CompatibleRevitAddinVersion.Split('.');

                //Release must be updated
                if (Convert.ToInt16(requiredVersion[0]) > Convert.ToInt16(addinVersion[0]))
                {
                    return DownloadVersoUpdateDialog(commonTranslation.NotificationIncompatibleVersionTitle, commonTranslation.NotificationIncompatibleVersion);
                }

                //Release mid release number can must be updated
                if (Convert.ToInt16(requiredVersion[0]) == Convert.ToInt16(addinVersion[0]) && Convert.ToInt16(requiredVersion[1]) > Convert.ToInt16(addinVersion[1]))
                {
                    return DownloadVersoUpdateDialog(commonTranslation.NotificationIncompatibleVersionTitle, commonTranslation.NotificationIncompatibleVersion);
                }

                //Only relese minor release number released
                if (Convert.ToInt16(requiredVersion[0]) == Convert.ToInt16(addinVersion[0]) && Convert.ToInt16(requiredVersion[1]) == Convert.ToInt16(addinVersion[1]) && Convert.ToInt16(requiredVersion[2]) > Convert.ToInt16(addinVersion[2]))
                {
                    return DownloadVersoUpdateDialog(commonTranslation.NotificationIncompatibleVersionTitle, commonTranslation.NotificationIncompatibleVersion);
                }

                //Build number released
                if (Convert.ToInt16(requiredVersion[0]) == Convert.ToInt16(addinVersion[0]) && Convert.ToInt16(requiredVersion[1]) == Convert.ToInt16(addinVersion[1]) && Convert.ToInt16(requiredVersion[2]) == Convert.ToInt16(addinVersion[2]) && Convert.ToInt16(requiredVersion[3]) > Convert.ToInt16(addinVersion[3]))
                {
                    return DownloadVersoUpdateDialog(commonTranslation.NotificationIncompatibleVersionTitle, commonTranslation.NotificationIncompatibleVersion);
                }
            }
            catch
            {
                // Any exception is swallowed and reported as false, which cancels the calling
                // command without a message. Examples are a part that is not a number or exceeds
                // Int16's 32767, or an exception escaping a dialog.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Offers the installer download. Choosing the Download link fetches the installer into a
        /// temporary Installer folder, starts it and blocks until that process exits. A
        /// WebException shows the no-internet message, while other exceptions propagate to the
        /// caller. The result is false whether the user downloads, cancels or the download fails.
        /// </summary>
        public static bool DownloadVersoDialog(string dialogMessage, string mainInstructionMessage)
        {


            TaskDialog td1 = new TaskDialog(dialogMessage);
            td1.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "Download");
            td1.AllowCancellation = true;
            td1.CommonButtons = TaskDialogCommonButtons.Cancel;
            td1.MainInstruction = mainInstructionMessage;
            TaskDialogResult tResult = td1.Show();


            string verso = null;
            if (tResult == TaskDialogResult.CommandLink1)
            {
                verso = "VersoAddIn.exe";
                string fileVerso = "";
                using (var client = new WebClient())
                {
                    string installerDirectory = WpfUtilities.CreateTempFolder("Installer");
                    fileVerso = Path.Combine(installerDirectory, verso);
                    try
                    {

                        client.DownloadFile(VersoDownloadUrl, fileVerso);
                    }
                    catch (WebException)
                    {
                        TaskDialog.Show(noInternetTranslation.NotificationNoInternetTitle, noInternetTranslation.NotificationNoInternet);
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(fileVerso))
                {
                    using (Process p = new Process())
                    {
                        p.StartInfo = new ProcessStartInfo(fileVerso) { };
                        p.Start();
                        // WaitForExit keeps Revit's UI thread waiting for the installer, and the
                        // downloaded file is not deleted here.
                        p.WaitForExit();
                    }
                }


            }
            return false;
        }

        /// <summary>
        /// Offers the add-in update. The user picks a save path, the file is downloaded there and a
        /// success dialog follows, but the file is not started. Cancelling the save dialog leaves
        /// revitAddin null, so neither the download nor the success dialog happens. Any download
        /// exception shows the no-internet message.
        /// </summary>
        static bool DownloadVersoUpdateDialog(string dialogMessage, string mainInstructionMessage)
        {
            TaskDialog td1 = new TaskDialog(dialogMessage);
            td1.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "Download");
            td1.AllowCancellation = true;
            td1.CommonButtons = TaskDialogCommonButtons.Cancel;
            td1.MainInstruction = mainInstructionMessage;
            TaskDialogResult tResult = td1.Show();


            string revitAddin = null;
            if (tResult == TaskDialogResult.CommandLink1)
            {

                SaveFileDialog saveRevitAddin = new SaveFileDialog();
                saveRevitAddin.Filter = "Application Files|*.exe";
                saveRevitAddin.Title = "Download Verso Add-in File";
                saveRevitAddin.FileName = "VersoAddIn.exe";
                DialogResult result = saveRevitAddin.ShowDialog();
                if (result == DialogResult.OK)
                {
                    revitAddin = saveRevitAddin.FileName;
                    try
                    {
                        using (var client = new WebClient())
                        {
                            client.DownloadFile(AddinDownloadUrl, revitAddin);
                        }
                    }
                    catch (Exception)
                    {
                        TaskDialog.Show(noInternetTranslation.NotificationNoInternetTitle, noInternetTranslation.NotificationNoInternet);
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(revitAddin))
                {
                    td1 = new TaskDialog(commonTranslation.NotificationOperationSuccessfulTitle);
                    td1.AllowCancellation = true;
                    td1.CommonButtons = TaskDialogCommonButtons.Close;
                    td1.MainInstruction = commonTranslation.NotificationOperationSuccessful;
                    td1.Show();
                }
            }
            return false;
        }
    }
}
