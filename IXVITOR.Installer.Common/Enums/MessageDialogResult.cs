/*
 * Message dialog outcomes; Undefined is zero, the default for unset values.
 */
namespace IXVITOR.Installer.Common.Enums
{
    public enum MessageDialogResult
    {
        Undefined,
        Exit,
        Cancel,
        OK
    }
}
