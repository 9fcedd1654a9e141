using Autodesk.Revit.DB;

namespace Zaltafen.Revit.DB
{
    public static class FamilyZaltafen
    {
        /// <summary>
        /// Loads a family file in a transaction of its own, or with familyType only that type of it. family is
        /// null when nothing was loaded (e.g. a family of that name is already in the document).
        /// </summary>
        public static bool LoadWithTransaction(Document document, string fileName, ref Family family, string familyType = null)
        {
            using (Transaction transaction = new Transaction(document, "Load family"))
            {
                transaction.Start();
                bool loaded;
                if (string.IsNullOrEmpty(familyType))
                {
                    loaded = document.LoadFamily(fileName, out family);
                }
                else
                {
                    loaded = document.LoadFamilySymbol(fileName, familyType, out FamilySymbol symbol);
                    family = symbol?.Family;
                }
                transaction.Commit();
                return loaded;
            }
        }
    }
}
