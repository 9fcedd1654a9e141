/*
 * Output of ProcessResult: one entry per configured process found running.
 */
using System.Collections.Generic;

namespace IXVITOR.Installer.Common.Models.Checkers.Process
{
    public class ProcessCheckResult
    {
        public List<ProcessData> Processes { get; set; }
    }
}
