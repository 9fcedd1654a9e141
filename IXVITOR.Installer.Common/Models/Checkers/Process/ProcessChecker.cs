/*
 * A process name, without .exe, that ProcessResult looks for.
 */
namespace IXVITOR.Installer.Common.Models.Checkers.Process
{
    public class ProcessChecker
    {
        public string ProcessName { get; set; }
    }
}
