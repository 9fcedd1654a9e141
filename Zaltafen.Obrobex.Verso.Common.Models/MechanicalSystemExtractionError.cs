using System.Linq;

namespace Zaltafen.Obrobex.Verso.Common.Models
{
    /// <summary>
    /// Model that will hold information about one mechanical system for which extraction was not successful proderly or completely.
    /// </summary>
    public class MechanicalSystemExtractionError
    {
        /// <summary>
        /// Mechanical system name that had extraction error
        /// </summary>
        public string MechanicalSystemName { get; set; }
        /// <summary>
        /// Dificulty level for this extraction error for mechanical system
        /// </summary>
        public ExtractionErrorType ErrorType { get; set; }

    }
    /// <summary>
    /// Dificulty level for extraction error on the mechanical systems
    /// </summary>
    public enum ExtractionErrorType
    {
        /// <summary>
        /// Default error type
        /// </summary>
        undefined,
        /// <summary>
        /// Critical error type that cant be ignored like wrong pressure values that make unit to run away from static pressure
        /// </summary>
        Pressure,
        /// <summary>
        /// Hight level error type, that cause wrong flow values on the mehcanical system, but still can be taken to income in the token after some corectives steps are made.
        /// </summary>
        Flow
    }
}
