/*
 * Name of a configured process found running.
 */
namespace IXVITOR.Installer.Common.Models.Checkers.Process
{
    public class ProcessData
    {
        public string Name { get; set; }
    }
}
