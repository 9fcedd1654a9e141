/*
 * Report an external check method returns: program names, an ExternalCheckAction with its URL, and
 * a notification text.
 */
using System;
using IXVITOR.Common;

namespace IXVITOR.Installer.Common.Models.Checkers.External
{
    public class ProgramData
    {
        public string Name { get; set; }
        public string ExeName { get; set; }

        private ExternalCheckAction action;
        public ExternalCheckAction Action
        {
            get { return action; }
            set { action = value; }
        }
        public string ActionURL { get; set; }
        public string Notification { get; set; }
    }
}
