/*
 * Assembly file beside this library, full type name and public parameterless method that
 * ExternalResult calls.
 */
namespace IXVITOR.Installer.Common.Models.Checkers.External
{
    public class ExternalChecker
    {
        public string ApplicationName { get; set; }
        public string AssemblyFile { get; set; }
        public string Class { get; set; }
        public string Method { get; set; }
    }
}
