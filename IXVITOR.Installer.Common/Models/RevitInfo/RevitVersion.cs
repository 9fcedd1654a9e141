/*
 * Version values, numbered 0 through 3 from Revit2011 to Revit2014.
 */
namespace IXVITOR.Installer.Common.Models.RevitInfo
{
    public enum RevitVersion
    {
        Revit2011,
        Revit2012,
        Revit2013,
        Revit2014
    }
}
