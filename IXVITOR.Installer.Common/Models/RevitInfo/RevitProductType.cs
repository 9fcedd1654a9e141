/*
 * Product edition values; Architecture is zero, so it is the default.
 */
namespace IXVITOR.Installer.Common.Models.RevitInfo
{
    public enum RevitProductType
    {
        Architecture,
        Structure,
        MEP,
        Revit
    }
}
