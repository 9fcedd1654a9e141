using System;

namespace IXVITOR.Installer.Wpf.Common.Enums
{
    /// <summary>
    /// Environment check result codes
    /// </summary>
    public enum EnvironmentReviewResult
    {
        /// <summary>Succeeded</summary>
        OK = 1,
        /// <summary>Revit_Process is running</summary>
        ProcessFound = 10,
        /// <summary>
        /// Follows ProcessFound as 11. The codes are not contiguous with OK = 1.
        /// </summary>
        RevitNotFound = 11,
    }
}
