/*
 * Check results; Undefined is 0, OK is 1, the others fixed at 10 and 11.
 */
namespace IXVITOR.Installer.Common.Models.Checkers.External
{
    public enum ExternalCheckAction
    {
        Undefined,
        OK,
        DownloadAndInstall = 10,
        Installed = 11
    }
}
