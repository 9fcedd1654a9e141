/*
 * Records one logged generation or download action with its message, time, output XML path,
 * category and family-and-type text.
 */
using System;

namespace Obrobex.Model.Log
{
        public enum ActionTypeEnum
        {
            /// <summary>
            /// Values start at 1, so an unset ActionType, which defaults to 0, matches no named
            /// member.
            /// </summary>
            Generated = 1,
            Downloaded = 2
        }
        public class History
        {
            /// <summary>
            /// Generated = 1, Downloaded = 2
            /// </summary>
            public ActionTypeEnum ActionType { get; set; }
            public string Message { get; set; }
            public DateTime Date { get; set; }
            public string OutputXMLPath { get; set; }
            public string Category { get; set; }
            public string FamilyAndType { get; set; }
        }
    
}
