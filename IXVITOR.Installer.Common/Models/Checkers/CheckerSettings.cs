/*
 * Holds prerequisite checks loaded from an XML settings file and runs them on demand. Init
 * deserializes the settings, and each result property reruns its check on every read.
 * ProcessResult lists configured processes that are currently running. RevitResult lists every
 * configured release as available, plus matching installations found in the registry.
 * ExternalResult loads assemblies beside this one and calls configured methods that report on
 * other programs. Each check needs its checker list set, and RevitResult also needs
 * RevitCheckerMetaData set, or the code throws on null.
 */
using IXVITOR.Common;
using IXVITOR.Installer.Common.Models.Checkers.External;
using IXVITOR.Installer.Common.Models.Checkers.Process;
using IXVITOR.Installer.Common.Models.Checkers.Revit;
using IXVITOR.Installer.Common.Models.RevitInfo;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace IXVITOR.Installer.Common.Models.Checkers
{
    public class CheckerSettings
    {
        [XmlIgnore]
        private ProcessCheckResult processResult;

        [XmlIgnore]
        private RevitCheckResult revitResult;

        [XmlIgnore]
        private ExternalCheckResult externalResult;

        public List<ProcessChecker> ProcessCheckers { get; set; }
        public RevitCheckerMetaData RevitCheckerMetaData { get; set; }
        public List<RevitChecker> RevitCheckers { get; set; }
        public List<ExternalChecker> ExternalCheckers { get; set; }

        [XmlIgnore]
        public ProcessCheckResult ProcessResult
        {
            get
            {
                processResult = SetProcessResult();
                return processResult;
            }
        }

        [XmlIgnore]
        public RevitCheckResult RevitResult
        {
            get
            {
                revitResult = SetRevitResult();
                return revitResult;
            }
        }
        
        
        public ExternalCheckResult ExternalResult
        {
            get
            {
                externalResult = SetExternalResult();
                return externalResult;
            }
        }

        /// <summary>
        /// Returns null for a null or empty path. Otherwise it returns the result of DeserializeXml
        /// cast to CheckerSettings, which is null if that object is of another type.
        /// </summary>
        public static CheckerSettings Init(string xmlLocation)
        {
            if (!string.IsNullOrEmpty(xmlLocation))
            {
                return UtilitiesIXVITOR.DeserializeXml(xmlLocation, typeof(CheckerSettings))
                    as CheckerSettings;
            }    
            else
                return null;
        }

        private ProcessCheckResult SetProcessResult()
        {
            var result = new ProcessCheckResult()
            {
                Processes = new List<ProcessData>()
            };

            foreach (var checker in ProcessCheckers)
            {
                // GetProcessesByName matches names without the .exe extension. One ProcessData is
                // added per checker with at least one running instance, however many instances
                // there are, so a process listed twice is reported twice.
                var processes = System.Diagnostics.Process.GetProcessesByName(checker.ProcessName);
                if (processes.Length > 0)
                {
                    result.Processes.Add(new ProcessData()
                    {
                        Name = checker.ProcessName
                    });
                }
            }

            return result;
        }

        private RevitCheckResult SetRevitResult()
        {
            var result = new RevitCheckResult()
            {
                InstalledProducts = new List<ProductData>(),
                AvailableProducts = new List<ProductData>()
            };

            // Every configured release goes into AvailableProducts whether or not it is installed.
            // InstalledProducts gets one entry per registry match, named from DisplayName but
            // versioned with the checker's RevitVersion.
            foreach (var checker in RevitCheckers)
            {
                // Both destination directories get the version appended, so "Addins" with
                // RevitVersion "2014" gives "Addins\2014".
                result.AvailableProducts.Add(new ProductData()
                {
                    Name = "Revit " + checker.RevitVersion,
                    Version = checker.RevitVersion,
                    ManifestName = this.RevitCheckerMetaData.ManifestName,
                    AssemblyFileName = this.RevitCheckerMetaData.AssemblyFileName,
                    ManifestDestinationEnvironment = this.RevitCheckerMetaData.ManifestDestinationEnvironment,
                    ManifestDestinationDirectory = this.RevitCheckerMetaData.ManifestDestinationDirectory + @"\" + checker.RevitVersion,
                    AddinDestinationEnvironment = this.RevitCheckerMetaData.AddinDestinationEnvironment,
                    AddinDestinationDirectory = this.RevitCheckerMetaData.AddinDestinationDirectory + @"\" + checker.RevitVersion
                });

                // Each checker builds its own manager, so every checker reruns the full candidate
                // lookup for its MajorReleaseVersion.
                var manager = new RevitProductsManager(checker.MajorReleaseVersion);
                var products = manager.GetAllInstalledRevitProducts();
                if (products.Count > 0)
                {
                
                    foreach (var product in products)
                    {
                        result.InstalledProducts.Add(new ProductData()
                        {
                            Name = product.Name,
                            Version = checker.RevitVersion,
                            ManifestName = this.RevitCheckerMetaData.ManifestName,
                            AssemblyFileName = this.RevitCheckerMetaData.AssemblyFileName,
                            ManifestDestinationEnvironment = this.RevitCheckerMetaData.ManifestDestinationEnvironment,
                            ManifestDestinationDirectory = this.RevitCheckerMetaData.ManifestDestinationDirectory + @"\" + checker.RevitVersion,
                            AddinDestinationEnvironment = this.RevitCheckerMetaData.AddinDestinationEnvironment,
                            AddinDestinationDirectory = this.RevitCheckerMetaData.AddinDestinationDirectory + @"\" + checker.RevitVersion
                        });
                    }
                }
            }

            return result;
        }

        private ExternalCheckResult SetExternalResult()
        {
            var result = new ExternalCheckResult()
            {
                Programs = new List<ProgramData>()
            };

            
            foreach (var checker in ExternalCheckers)
            {
                //Getting runtime executing assembly location to base all operations on
                var runtimeAssemblyLocation = Assembly.GetExecutingAssembly().Location;
                var outputDir = Path.GetDirectoryName(runtimeAssemblyLocation);
                // AssemblyFile is resolved against the folder of the assembly holding this code,
                // giving Assembly.LoadFile the absolute path it requires.
                var checkerAssemblyLocation = Path.Combine(outputDir, checker.AssemblyFile);
                //Load assembly
                var checkerAssembly = Assembly.LoadFile(checkerAssemblyLocation);
                //Get class of the assembly
                var checkerClass = checkerAssembly.GetType(checker.Class);

                // Class must be the namespace-qualified type name. GetType returns null when the
                // type is not found, and GetMethod returns null when there is no public method of
                // that name; either way the checker adds nothing.
                if (checkerClass != null)
                {
                    //get method of the class
                    var checkerMethod = checkerClass.GetMethod(checker.Method);
                    // CreateInstance needs a public parameterless constructor, and the method is
                    // invoked with an empty argument array, so it must take no parameters.
                    // Exceptions from loading, creating or invoking are not caught and reach the
                    // reader of ExternalResult.
                    if (checkerMethod != null)
                    {
                        //Instance of referenced class
                        object instance = System.Activator.CreateInstance(checkerClass);

                        //Invoking (to execute) method
                        object returnValue = checkerMethod.Invoke(instance, new object[] { });

                        //Return value of method
                        var returnResult = returnValue as ProgramData;

                        // A return value that is not a ProgramData becomes null through the as
                        // cast and is still added to the list.
                        result.Programs.Add(returnResult);
                    }
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Shared settings; the first six members are copied into every ProductData that RevitResult
    /// builds.
    /// </summary>
    public class RevitCheckerMetaData
    {
        public string ManifestName { get; set; }
        public string AssemblyFileName { get; set; }
        public int ManifestDestinationEnvironment { get; set; }
        public string ManifestDestinationDirectory { get; set; }
        public int AddinDestinationEnvironment { get; set; }
        public string AddinDestinationDirectory { get; set; }
        public string AddinDestinationRootDirectory { get; set; }
        public string InstallerDestinationDirectory { get; set; }
        public string UninstallerDestinationDirectory { get; set; }
        public string UninstallerFileName { get; set; }
    }
}
