/*
 * Finds installations of the design program for one major release. RevitProductsManager generates
 * candidate Guid codes from fixed and enumerated string parts. Each code becomes a
 * RevitProductDefinition carrying its id, a RevitProductIdent (version plus product type), a
 * platform and a display name. Each definition is looked up under the Uninstall registry path, and
 * every hit is wrapped in a RevitProduct. Definitions compare by Guid and idents by version and
 * product type. The list classes add filtering, ident extraction and brace-delimited text output,
 * and GetRevitAddInFolder builds the per-version add-in folder path for a user scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using IXVITOR.Common;
using Microsoft.Win32;

namespace IXVITOR.Installer.Common.Models.RevitInfo
{
    /// <summary>
    /// One found installation. Definition is the generated definition whose registry entry was
    /// found; Name, Build and InstallLocation are filled from the DisplayName, DisplayVersion and
    /// InstallLocation values of that entry.
    /// </summary>
    public class RevitProduct
    {
        public RevitProductDefinition Definition;
        public string Name;
        public string Build;
        public string InstallLocation;

        public string RevitIniLocation
        {
            get
            {
                // Path.Combine adds a separator only when InstallLocation lacks one, so "C:\R\"
                // gives "C:\R\Program/Revit.ini". A null InstallLocation makes Path.Combine throw
                // ArgumentNullException.
                return Path.Combine(InstallLocation, "Program/Revit.ini");
            }
        }

        /// <summary>
        /// This contructor used for Xml serialization only.
        /// </summary>
        [Obsolete("This contructor used for Xml serialization only.")]
        public RevitProduct()
        { }

        public RevitProduct(RevitProductDefinition definition, string name, string build, string installLocation)
        {
            this.Definition = definition;
            this.Name = name;
            this.Build = build;
            this.InstallLocation = installLocation;
        }
    }

    /// <summary>
    /// Equality and the hash code both use only Id, so two definitions with the same Guid but
    /// different names or idents are equal and collapse into one entry in hashed collections.
    /// </summary>
    public class RevitProductDefinition
    {
        public Guid Id;
        public RevitProductIdent Ident;
        public RevitPlatform Platform;
        public string Name;



        /// <summary>
        /// This contructor used for Xml serialization only.
        /// </summary>
        [Obsolete("This contructor used for Xml serialization only.")]
        public RevitProductDefinition()
        { }
        public RevitProductDefinition(Guid id, RevitProductIdent ident,
            RevitPlatform platform, string name)
        {
            this.Ident = ident;
            this.Id = id;
            this.Platform = platform;
            this.Name = name;
        }
        public override bool Equals(Object obj)
        {
            if (obj is RevitProductDefinition)
            {
                var o = obj as RevitProductDefinition;
                return o.Id == this.Id;
            }
            return false;
        }

        /// <summary>
        /// o1 must not be null because Equals is called on it; a null o2 gives false since the is
        /// test fails.
        /// </summary>
        public static bool operator ==(RevitProductDefinition o1, RevitProductDefinition o2)
        {
            return (o1.Equals(o2));
        }
        public static bool operator !=(RevitProductDefinition o1, RevitProductDefinition o2)
        {
            return (!(o1 == o2));
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    public class RevitProductDefinitions : List<RevitProductDefinition>
    {
        public RevitProductDefinitions()
        { }
        public RevitProductDefinitions(IEnumerable<RevitProductDefinition> ie)
            : base()
        {
            foreach (var p in ie)
            {
                this.Add(p);
            }
        }
        /// <summary>
        /// Keeps the definitions whose ident matches on both Version and ProductType; Id and
        /// Platform are not compared, so one ident can match several definitions. The query is
        /// deferred and runs inside the constructor call, so an exception raised while comparing,
        /// for example from a null ident, is caught here and null is returned instead of a list.
        /// </summary>
        public RevitProductDefinitions FilterByIdent(RevitProductIdent ident)
        {
            try
            {
                var products = from d in this where
                                   (d.Ident.Version == ident.Version 
                                   && d.Ident.ProductType == ident.ProductType)
                               select d;
                
                return new RevitProductDefinitions(products);
            }
            catch
            { }
            return null;
        }
        /// <summary>
        /// Produces text such as "RevitProductDefinitions{a, b}", each element written with its own
        /// ToString; an empty list gives "RevitProductDefinitions{}".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("RevitProductDefinitions{");
            bool isFirst = true;
            foreach (var definition in this)
            {
                if (!isFirst) sb.Append(", ");
                sb.Append(definition);
                isFirst = false;
            }
            sb.Append("}");
            return sb.ToString();
        }
    }
    /// <summary>
    /// Identifies a product by release version and product type. Both fields are written as XML
    /// attributes, and the hash code joins the two enum names so that it agrees with Equals.
    /// </summary>
    public class RevitProductIdent
    {
        /// <summary>
        /// This contructor used for Xml serialization only.
        /// </summary>
        [Obsolete("This contructor used for Xml serialization only.")]
        public RevitProductIdent()
        { }
        public RevitProductIdent(
            RevitVersion version,
            RevitProductType productType)
        {
            this.Version = version;
            this.ProductType = productType;
        }

        [XmlAttribute]
        public RevitVersion Version;

        [XmlAttribute]
        public RevitProductType ProductType;


        public override bool Equals(Object obj)
        {
            if (obj is RevitProductIdent)
            {
                var o = obj as RevitProductIdent;
                return o.Version == this.Version
                    && o.ProductType == this.ProductType;

            }
            return false;
        }

        public static bool operator ==(RevitProductIdent o1, RevitProductIdent o2)
        {
            return (o1.Equals(o2));
        }
        public static bool operator !=(RevitProductIdent o1, RevitProductIdent o2)
        {
            return (!(o1 == o2));
        }

        public override int GetHashCode()
        {
            // Revit2014 with MEP hashes the string "Revit2014MEP".
            return (this.Version.ToString() + this.ProductType.ToString()).GetHashCode();
        }

    }

    public class RevitProductIdents : List<RevitProductIdent>
    {
        public RevitProductIdents()
        { }
        public RevitProductIdents(IEnumerable<RevitProductIdent> idents)
            : base(idents)
        { }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("RevitProductIdents{");
            bool isFirst = true;
            foreach (var revitproductIdent in this)
            {
                if (!isFirst) sb.Append(", ");
                sb.Append(revitproductIdent);
                isFirst = false;
            }
            sb.Append("}");
            return sb.ToString();
        }

    }

    public class RevitProducts : List<RevitProduct>
    {
        public RevitProductIdents GetProductIdents()
        {
            // Takes each product's definition and then its ident, so every product needs a
            // non-null Definition. Duplicate idents are kept, one per product.
            var results = from p in this select p.Definition into d select d.Ident;
            return new RevitProductIdents(results);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("RevitProducts{");
            bool isFirst = true;
            foreach (var revitproduct in this)
            {
                if (!isFirst) sb.Append(", ");
                sb.Append(revitproduct);
                isFirst = false;
            }
            sb.Append("}");
            return sb.ToString();
        }
    }

    /// <summary>
    /// Holds the major release string, for example "14", which is placed into every generated code.
    /// </summary>
    public class RevitProductsManager
    {
        private string _majorReleaseVersion;
        public RevitProductsManager(string majorReleaseVersion)
        {
            this._majorReleaseVersion = majorReleaseVersion;
        }
        /// <summary>
        /// Picks the common application data folder for AllUsers or the roaming ApplicationData
        /// folder for CurrentUser. It then appends Autodesk\Revit\AddIns and a year folder for 2011
        /// through 2014. Any other scope leaves the base empty, giving a relative path, and any
        /// other version gets no year folder.
        /// </summary>
        public static string GetRevitAddInFolder(UserScope scope, RevitVersion version)
        {
            var addinDir = "";
            switch (scope)
            {
                case UserScope.AllUsers:
                    addinDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    break;
                case UserScope.CurrentUser:
                    addinDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    break;
            }
            addinDir = Path.Combine(addinDir, @"Autodesk\Revit\AddIns");

            switch (version)
            {
                case RevitVersion.Revit2011:
                    addinDir = Path.Combine(addinDir, "2011");
                    break;
                case RevitVersion.Revit2012:
                    addinDir = Path.Combine(addinDir, "2012");
                    break;
                case RevitVersion.Revit2013:
                    addinDir = Path.Combine(addinDir, "2013");
                    break;
                case RevitVersion.Revit2014:
                    addinDir = Path.Combine(addinDir, "2014");
                    break;
            }

            return addinDir;
        }




        public RevitProductDefinitions GetRevitProductDefinitions()
        {
            var definitions = new RevitProductDefinitions();
            GetRevitProductDefinitions(ref definitions);
            return definitions;
        }

        /// <summary>
        /// Fills the supplied list in place, so definitions already in it are kept and the new ones
        /// are appended after them.
        /// </summary>
        public void GetRevitProductDefinitions(ref RevitProductDefinitions definitions)
        {
           // Each array holds the choices for one segment of the code, and the nested loops take
           // every combination. One major release yields 2 × 1 × 3 × 4 × 2 × 2 × 15 = 1440
           // candidate strings.
           var revitBits = new string[]{ "0","1"};
           var releaseVersion = new string[] { _majorReleaseVersion };
           var buildYear = new string[] { "00", "01", "02" };
           var revitProduct = new string[] { "01", "02", "03", "05"};
           var platform = new string[] { "0", "1"};
           var unk1 = new string[] { "0", "1"};
           var lcid = new string[] {"0000","0419","0416","0415","0412","0411","0410","040E",
                        "040C","040A","0409","0407","0405","0404","0804"};

            foreach (var bits in revitBits)
            {
                try
                {
                    var prefix = "7346B4A";
                    prefix += bits;
                    foreach (var version in releaseVersion)
                    {
                        var versionString = prefix + "-" + version;
                        var versionInt = GetRevitVersionFromString(version);
                        foreach (var year in buildYear)
                        {
                            var yearString = versionString + year;
                            foreach (var product in revitProduct)
                            {
                                var productString = yearString + "-" + product;
                                var productTypeInt = GetRevitProductTypeFromString(product);
                                foreach (var platformBits in platform)
                                {
                                    var platformString = productString + platformBits;
                                    var platformInt = GetRevitPlatformFromString(platformBits);
                                    foreach (var unk in unk1)
                                    {
                                        var unkString = platformString + unk;
                                        foreach (var lang in lcid)
                                        {
                                            // Traced for bits "0", version "14", year "00",
                                            // product "01", platform "0", unk "0" and lang "0409":
                                            // "7346B4A0" + "-14" + "00" + "-01" + "0" + "0" +
                                            // "-0409-705C0D862004" gives
                                            // "7346B4A0-1400-0100-0409-705C0D862004". That is the
                                            // 8-4-4-4-12 hex layout the Guid constructor parses.
                                            var langString = unkString + "-" + lang + "-705C0D862004";
                                            try
                                            {
                                                // If the major release is not two hex digits, the
                                                // second group is not four hex characters. The Guid
                                                // constructor then throws FormatException, the catch
                                                // below skips the candidate, and no definitions are
                                                // added for that release.
                                                var id = new Guid(langString);
                                                var name = GetNameFromVersionAndProductType(version, product);
                                                definitions.Add(new RevitProductDefinition(id,
                                                    new RevitProductIdent(versionInt, productTypeInt),
                                                    platformInt,
                                                    name));

                                            }
                                            catch (Exception)
                                            {
                                                // Some of the hacked GUIDs are mal-formed; totally OK
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Some of the hacked GUIDs are mal-formed; totally OK
                }
            }
        }

        /// <summary>
        /// Any code other than the four listed falls back to Architecture.
        /// </summary>
        private static RevitProductType GetRevitProductTypeFromString(string revitProduct)
        {
            switch (revitProduct)
            {
                case "01": return RevitProductType.Architecture;
                case "02": return RevitProductType.Structure;
                case "03": return RevitProductType.MEP;
                case "05": return RevitProductType.Revit;
            }
            return RevitProductType.Architecture;
        }
        private static RevitVersion GetRevitVersionFromString(string releaseVersion)
        {
            // Any string other than "11" to "14" falls back to Revit2014, while the generated Guid
            // still contains the original string.
            if (releaseVersion == "14")
                return RevitVersion.Revit2014;
            else if (releaseVersion == "13")
                return RevitVersion.Revit2013;
            else if (releaseVersion == "12")
                return RevitVersion.Revit2012;
            else if (releaseVersion == "11")
                return RevitVersion.Revit2011;
            return RevitVersion.Revit2014;
        }


        /// <summary>
        /// Looks up every generated definition, 1440 for one release, and keeps only those with a
        /// registry entry, so the result can be empty but is never null.
        /// </summary>
        public RevitProducts GetAllInstalledRevitProducts()
        {
            var products = new RevitProducts();
            var definitions = GetRevitProductDefinitions();
            foreach (var definition in definitions)
            {
                var product = ReadRevitProductFromRegistry(definition);

                if (product != null)
                {
                    products.Add(product);
                }

            }
            return products;
        }
        private static RevitProduct ReadRevitProductFromRegistry(RevitProductDefinition definition)
        {
            RevitProduct product = null;

            // Guid.ToString gives the 8-4-4-4-12 form in lowercase, so ToUpper and the braces
            // produce a key name such as {7346B4A0-1400-0100-0409-705C0D862004}.
            var path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{" + definition.Id.ToString().ToUpper() + "}";

            var regkey = RegistryHelpers.GetRegistryKey(path);
            if (regkey != null)
            {
                // Missing values come back as empty strings, and a value of non-string kind
                // becomes null through the as cast. A found key therefore always yields a product.
                var name = regkey.GetValue("DisplayName", "") as string;
                var version = regkey.GetValue("DisplayVersion", "") as string;
                var installLocation = regkey.GetValue("InstallLocation", "") as string;

                product = new RevitProduct(definition, name, version, installLocation);
            }

            return product;
        }


        /// <summary>
        /// Prefixes "20" to the release, so "14" with "01" gives "Revit Architecture 2014". Codes
        /// other than the four listed fall back to the Architecture name.
        /// </summary>
        private static string GetNameFromVersionAndProductType(string releaseVersion, string revitProduct)
        {
            switch (revitProduct)
            {
                case "01": return "Revit Architecture 20" + releaseVersion;
                case "02": return "Revit Structure 20" + releaseVersion;
                case "03": return "Revit MEP 20" + releaseVersion;
                case "05": return "Revit 20" + releaseVersion;
            }
            return "Revit Architecture 20" + releaseVersion;
        }

        /// <summary>
        /// "0" maps to 32-bit, and "1" or any other string maps to 64-bit.
        /// </summary>
        private static RevitPlatform GetRevitPlatformFromString(string revitBits)
        {
            if (revitBits == "0")
                return RevitPlatform.OS32bit;
            else if (revitBits == "1")
                return RevitPlatform.OS64bit;
            return RevitPlatform.OS64bit;
        }
    }
}
