// Stand-in of the host's Revit UI API (RevitAPIUI.dll): the TaskDialog enums and the part of TaskDialog
// that Autodesk.Revit.UI/TaskDialog.cs leaves to the native side (Show), answered on the console through stubs/RevitNative.
using System.Collections.Generic;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    [System.Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    public enum TaskDialogIcon { TaskDialogIconNone = 0, TaskDialogIconWarning = 1, TaskDialogIconError = 2, TaskDialogIconInformation = 3, TaskDialogIconShield = 4 }

    public partial class TaskDialog
    {
        static readonly KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>[] buttonOrder =
        {
            new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Ok, TaskDialogResult.Ok),
            new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Yes, TaskDialogResult.Yes),
            new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.No, TaskDialogResult.No),
            new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Retry, TaskDialogResult.Retry),
            new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Cancel, TaskDialogResult.Cancel),
            new KeyValuePair<TaskDialogCommonButtons, TaskDialogResult>(TaskDialogCommonButtons.Close, TaskDialogResult.Close),
        };

        /// <summary>
        /// Shows the dialog: command links first, then the common buttons (a Close button when there are
        /// none). With no default chosen the first one is picked. Closing it gives Cancel, or Close when
        /// cancellation is not allowed.
        /// </summary>
        public TaskDialogResult Show()
        {
            var choices = new List<KeyValuePair<int, string>>();
            foreach (var link in getCommandLinks()) choices.Add(new KeyValuePair<int, string>(link.Key, link.Value.TrimEnd('\n').Replace("\n", " - ")));
            TaskDialogCommonButtons buttons = CommonButtons == TaskDialogCommonButtons.None && choices.Count == 0 ? TaskDialogCommonButtons.Close : CommonButtons;
            foreach (var b in buttonOrder)
                if ((buttons & b.Key) == b.Key) choices.Add(new KeyValuePair<int, string>((int)b.Value, b.Key.ToString()));
            if (m_defaultButton == TaskDialogResult.None)
            {
                autoSetDefaultButton();
                if (m_defaultButton == TaskDialogResult.None) m_defaultButton = TaskDialogResult.Close;
            }
            if (!string.IsNullOrEmpty(m_verificationText)) m_verificationChecked = false;
            if (!string.IsNullOrEmpty(m_extraCheckBoxText)) m_extraCheckBoxChecked = false;
            int? answer = ConsoleDialogProxy.Ask(Title, new[] { MainInstruction, MainContent, ExpandedContent, FooterText }, choices, (int)m_defaultButton);
            if (answer == null) return AllowCancellation ? TaskDialogResult.Cancel : TaskDialogResult.Close;
            return (TaskDialogResult)answer.Value;
        }
    }
}
