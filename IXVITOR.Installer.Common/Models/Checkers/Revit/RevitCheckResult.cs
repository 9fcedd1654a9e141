/*
 * Output of RevitResult: configured releases as available, plus installations found in the
 * registry.
 */
using System.Collections.Generic;

namespace IXVITOR.Installer.Common.Models.Checkers.Revit
{
    public class RevitCheckResult
    {
        public List<ProductData> InstalledProducts { get; set; }
        public List<ProductData> AvailableProducts { get; set; }
    }
}
