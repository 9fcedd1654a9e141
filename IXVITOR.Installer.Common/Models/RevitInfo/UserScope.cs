/*
 * Install scope values; AllUsers is zero, so it is the default.
 */
namespace IXVITOR.Installer.Common.Models.RevitInfo
{
    public enum UserScope
    {
        AllUsers,
        CurrentUser
    }
}
