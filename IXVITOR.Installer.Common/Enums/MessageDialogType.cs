/*
 * Message dialog kinds; Undefined is zero, the default for unset values.
 */
namespace IXVITOR.Installer.Common.Enums
{
    public enum MessageDialogType
    {
        Undefined, 
        CancelExit, 
        OK
    }
}
