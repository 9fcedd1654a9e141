/*
 * One target release: RevitVersion names folders, MajorReleaseVersion drives the registry search.
 */
namespace IXVITOR.Installer.Common.Models.Checkers.Revit
{
    public class RevitChecker
    {
        public string RevitVersion { get; set; }
        public string MajorReleaseVersion { get; set; }
    }
}
