/*
 * Declares an empty internal class with no members or behavior.
 */
namespace IXVITOR.Settings.Models.Translations
{
    class DefaultTranslation
    {
    }
}
