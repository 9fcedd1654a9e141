// Stand-in of the host's Revit API (RevitAPI.dll): Document.LoadFamilySymbol, loading one type of a family file.
// As with LoadFamily(string, out Family), the file is not read: the family is named after the file.
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>Loads the type named name of a family file inside an open transaction; false (and no symbol) when it is loaded already.</summary>
        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol)
        {
            CheckModifiable();
            if (string.IsNullOrEmpty(filename)) throw new Autodesk.Revit.Exceptions.ArgumentException("The file name is empty.", "filename");
            if (string.IsNullOrEmpty(name)) throw new Autodesk.Revit.Exceptions.ArgumentException("The type name is empty.", "name");
            string familyName = Path.GetFileNameWithoutExtension(filename);
            symbol = null;
            Family family = elements.OfType<Family>().FirstOrDefault(f => f.Name == familyName);
            if (family != null && elements.OfType<FamilySymbol>().Any(s => s.Family == family && s.Name == name)) return false;
            if (family == null)
            {
                family = new Family();
                family.SetNameInternal(familyName);
                AddNew(family);
            }
            symbol = new FamilySymbol(family);
            symbol.SetNameInternal(name);
            AddNew(symbol);
            return true;
        }
    }
}
