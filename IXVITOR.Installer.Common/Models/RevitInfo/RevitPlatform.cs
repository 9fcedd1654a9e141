/*
 * Platform bitness values; OS32bit is zero, so it is the default.
 */
namespace IXVITOR.Installer.Common.Models.RevitInfo
{
    public enum RevitPlatform
    {
        OS32bit,
        OS64bit
    }
}
