/*
 * Records history entries as XML files in the Log folder of the local application data, optionally
 * copying an output file into the History folder. The FamilySymbol overloads build the category
 * text and the "Family - Type" text, pass "Success" as the message and delegate to the main Write.
 * The parameterless Write serializes a fixed record with a preset message and path. Log names use
 * a yyMMdd_HHmmss timestamp plus the action, and GetFreePath makes them unique by numbering.
 */
using Autodesk.Revit.DB;
using Obrobex.Model.Config;
using Obrobex.Model.Log;
using Zaltafen.Common;
using System;
using System.IO;

namespace Obrobex.Model.Revit.Services
{
    public class kvLogService
    {
        public static void Write()
        {
            string msg = "testas";
            // This path is only stored in the record; no file is copied.
            string outputFileName = @"C:\Users\Example User\AppData\Local\Verso\Revit\Catalog\Domekt\00.rfa";
            string actionType = "down";

            DateTime now = DateTime.Now;
            // The name carries the "down" label, while ActionType in the record is Downloaded.
            string logFileName = now.ToString("yyMMdd_HHmmss") + "_log_" + actionType + ".xml";
            string fullLogPath = LocalApplicationDataKV.GetFilePathVersoRevit("Log", logFileName);
            ActionTypeEnum type = ActionTypeEnum.Downloaded;
            var history = new History()
            {
                ActionType = type,
                Date = now,
                Message = msg,
                OutputXMLPath = outputFileName
            };
            Zaltafen.Common.UtilitiesZaltafen.SerializeXml(history, fullLogPath);

        }
        public static void Write(FamilySymbol familySymbol, ActionTypeEnum actionType)
        {


            // The log entry uses the current time, and no output file is copied.
            Write(
                familySymbol.Category.Name,
                familySymbol.FamilyName + " - " + familySymbol.Name,
                actionType,
                DateTime.Now,
                "Success");
        }

        /// <summary>
        /// An XML output file is copied under a timestamped name, and an rfa file keeps its own
        /// name. The log file name carries the second and action; a timestamped name that is
        /// already taken gets a number.
        /// </summary>
        public static void Write(string category, string familyAndType, ActionTypeEnum actionType, DateTime dt, string msg, string outputFileName=null)
        {
            string ofn=null;
            string fullOutputPath=null;

            // Without an output file, OutputXMLPath stays null in the record.
            if (outputFileName != null)
            {
                string ext=Path.GetExtension(outputFileName);
                // The extension check is case-sensitive, so ".XML" matches neither branch, nothing
                // is copied and the path stays null.
                if(ext ==".xml")
                {
                    ofn = dt.ToString("yyMMdd_HHmmss") + "_output.xml";
                    fullOutputPath = GetFreePath("History", ofn);
                    // GetFreePath guarantees the target name is not taken, so the copy does not
                    // collide with an earlier output saved in the same second.
                    File.Copy(outputFileName,fullOutputPath);
                }
                else if (ext==".rfa")
                {
                    ofn = Path.GetFileName(outputFileName);
                    fullOutputPath = LocalApplicationDataKV.GetFilePathVersoRevit("History", ofn, true);
                    File.Copy(outputFileName, fullOutputPath);
                }
            }
            // The history keeps the copied file's path, not the source path.
            var history = new History()
            {
                ActionType = actionType,
                Date = dt,
                Message = msg,
                Category = category,
                FamilyAndType = familyAndType,
                OutputXMLPath = fullOutputPath
            };

            // ofn and fullOutputPath are reused for the log file itself; the record already holds
            // the output path.
            ofn = dt.ToString("yyMMdd_HHmmss") + "_log_" + actionType.ToString() + ".xml";
            fullOutputPath = GetFreePath("Log", ofn);
            Zaltafen.Common.UtilitiesZaltafen.SerializeXml(history, fullOutputPath);
        }

        public static void Write(string fnOutput, FamilySymbol familySymbol, ActionTypeEnum actionType)
        {
            // Same as the symbol overload, but also copies fnOutput into History.
            Write(
                familySymbol.Category.Name,
                familySymbol.FamilyName + " - " + familySymbol.Name,
                actionType,
                DateTime.Now,
                "Success",
                fnOutput);
        }

        /// <summary>
        /// Returns the plain name if it is free. Otherwise it tries numbered names starting at 2:
        /// if "a_log_Created.xml" exists it tries "a_log_Created_002.xml", then "_003", and so on.
        /// </summary>
        private static string GetFreePath(string folder, string fileName)
        {
            string path = LocalApplicationDataKV.GetFilePathVersoRevit(folder, fileName);
            for (int i = 2; File.Exists(path); i++)
            {
                path = LocalApplicationDataKV.GetFilePathVersoRevit(folder, Path.GetFileNameWithoutExtension(fileName) + "_" + i.ToString("000") + Path.GetExtension(fileName));
            }
            return path;
        }
    }
}
