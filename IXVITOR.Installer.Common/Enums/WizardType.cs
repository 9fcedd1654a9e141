/*
 * Chooses whether InstallerLocalData loads settings from install media or the registry.
 */
namespace IXVITOR.Installer.Common.Enums
{
    public enum WizardType
    {
        Undefined,
        Installer,
        Uninstaller
    }
}
