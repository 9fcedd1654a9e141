// Stand-in of the host's Revit API (RevitAPI.dll): Autodesk.Revit.ApplicationServices. The application (language,
// new family documents, opening documents) and the controlled application handed to add-ins at startup.
// Documents are made from the template or file name only: the stand-in reads no file content (a template must exist).
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType
    {
        Unknown = -1, English_USA = 0, German = 1, Spanish = 2, French = 3, Italian = 4, Dutch = 5, Chinese_Simplified = 6,
        Chinese_Traditional = 7, Japanese = 8, Korean = 9, Russian = 10, Czech = 11, Polish = 12, Hungarian = 13,
        Brazilian_Portuguese = 14, English_GB = 15,
    }

    public partial class Application : APIObject
    {
        int familyCount;

        /// <summary>Stand-in plumbing (not Revit API): the host's application in a language.</summary>
        public Application(LanguageType language = LanguageType.English_USA) { Language = language; }

        public LanguageType Language { get; }

        /// <summary>A new, unsaved family document titled Family1, Family2, ... as the host names them.</summary>
        public Document NewFamilyDocument(string templateFileName)
        {
            if (templateFileName == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("templateFileName");
            if (!templateFileName.EndsWith(".rft", StringComparison.OrdinalIgnoreCase))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The file is not a family template (.rft).", "templateFileName");
            if (!File.Exists(templateFileName)) throw new Autodesk.Revit.Exceptions.FileNotFoundException("The family template file does not exist: " + templateFileName);
            var document = new Document("Family" + ++familyCount, true, this);
            // the template sets the family's category: "Metric Mechanical Equipment.rft" makes mechanical equipment
            string template = Path.GetFileNameWithoutExtension(templateFileName.Replace('\\', '/'));
            Category category = Category.All.Where(c => template.EndsWith(c.Name, StringComparison.OrdinalIgnoreCase)).OrderByDescending(c => c.Name.Length).FirstOrDefault();
            if (category != null) document.OwnerFamily.SetCategoryInternal(category);
            return document;
        }

        /// <summary>Opens a project, or a family document for a .rfa file, titled after the file.</summary>
        public Document OpenDocumentFile(string modelPathName)
        {
            if (string.IsNullOrEmpty(modelPathName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The path is empty.", "modelPathName");
            bool family = Path.GetExtension(modelPathName).Equals(".rfa", StringComparison.OrdinalIgnoreCase);
            return new Document(Path.GetFileNameWithoutExtension(modelPathName), family, this) { PathName = modelPathName };
        }
    }

    public partial class ControlledApplication : APIObject
    {
        readonly Application application;
        /// <summary>Stand-in plumbing (not Revit API): the startup view of the application.</summary>
        public ControlledApplication(Application application) { this.application = application ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("application"); }
        public LanguageType Language => application.Language;
    }
}
