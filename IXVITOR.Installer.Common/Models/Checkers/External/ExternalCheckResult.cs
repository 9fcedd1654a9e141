/*
 * Output of ExternalResult: one entry per checker whose type and method were found.
 */
using System.Collections.Generic;

namespace IXVITOR.Installer.Common.Models.Checkers.External
{
    public class ExternalCheckResult
    {
        public List<ProgramData> Programs { get; set; }
    }
}
