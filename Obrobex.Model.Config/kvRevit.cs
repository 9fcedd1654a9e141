/*
 * Checks that Version.xml exists in ...\Verso\Revit and deserializes as VersoVersionControl,
 * returning null on success or an error message with needClose set to true.
 */
using Obrobex.Model.Config.Models.VersoVersionControl;
using Zaltafen.Common;
using System.IO;

namespace Obrobex.Model.Config
{
    public class kvRevit
    {
        public static string CheckProduct( out bool needClose)
        {
            needClose = false;
            // Getting the path also creates ...\Verso\Revit if it is missing, even when the file
            // then turns out absent.
            string versionFilePath = LocalApplicationDataKV.GetFilePathVersoRevit("Version.xml", false);
            if (!File.Exists(versionFilePath))
            {
                needClose = true;
                return "Correct Verso version not found.";
            }
            // Only the type of the result is checked; the version strings inside are not compared.
            if (!(UtilitiesZaltafen.DeserializeXml(versionFilePath, typeof(VersoVersionControl)) is VersoVersionControl))
            {
                needClose = true;
                return "Correct Verso version not found.";
                
            }
            return null;
        }

    }
}
