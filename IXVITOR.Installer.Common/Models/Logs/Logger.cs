/*
 * Collects log entries, each a version with a list of files. It writes the whole Logger, including
 * InstallTime, as text from SerializeXml to a time-stamped file in the given folder.
 */
using System.Collections.Generic;
using System.IO;
using IXVITOR.Common;

namespace IXVITOR.Installer.Common.Models.Logs
{
    public class LogData
    {
        public string Version { get; set; }

        public List<string> Files { get; set; }

        public LogData()
        {

        }
    }

    public class Logger
    {
        private List<LogData> logs;

        public string InstallTime { get; set; }

        public string Error { get; set; }

        public List<LogData> Logs
        {
            get
            {
                logs = logs ?? new List<LogData>();
                return logs;
            }
        }

        public void Log(string destinationFolder)
        {
            string sLogData = UtilitiesIXVITOR.SerializeXml(this);
            // The name has the form yyyyMMdd_HHmmss_Log with no extension. A second call within
            // the same second overwrites the earlier file, because StreamWriter truncates an
            // existing file.
            var fileName = System.DateTime.Now.ToString("yyyyMMdd_HHmmss") +  @"_Log";
            var logFile = Path.Combine(destinationFolder, fileName);
            using (var write = new StreamWriter(logFile))
            {
                write.Write(sLogData);
            }
        }
    }
}
