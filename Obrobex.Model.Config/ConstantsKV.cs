/*
 * Holds shared constants: the config folder and file names with their format version, plus fixed
 * strings for ventilation static and total pressure, flow and ducting values.
 */
namespace Obrobex.Model.Config
{
    public class ConstantsKV
    {
        public const string AppConfigFolder = "Config";
        public const string AppConfigFile = "Config.xml";
        public const int AppConfigVersion = 0; // change on update.

        public const string MCVentilationStaticPressure = "MC Ventilation Static Pressure";
        public const string MCVentilationTotalPressure = "MC Ventilation Total Pressure";
        public const string MCVentilationFlow = "MC Ventilation Flow";

        public const string MagiDuctingQV = "magi_ducting_qv";
    }
}
