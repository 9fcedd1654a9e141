/*
 * One product entry from RevitResult: name, version, manifest and assembly names, and destination
 * settings whose directories end in the version folder.
 */
namespace IXVITOR.Installer.Common.Models.Checkers.Revit
{
    public class ProductData
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string ManifestName { get; set; }
        public string AssemblyFileName { get; set; }
        public int ManifestDestinationEnvironment { get; set; }
        public string ManifestDestinationDirectory { get; set; }
        public int AddinDestinationEnvironment { get; set; }
        public string AddinDestinationDirectory { get; set; }
    }
}
