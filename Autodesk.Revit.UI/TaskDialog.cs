/*
 * Holds the settings of a message dialog (title, texts, icon, common buttons, command links,
 * checkboxes and a default button) and checks them as they are set. Setters keep two pairs from
 * coexisting: verification text with do-not-show-again, and extra checkbox text with the marquee
 * progress bar. The default button is checked against CommonButtons and the command links already
 * added, so those must be set first. Checkbox states start unset and are read back through
 * WasVerificationChecked and WasExtraCheckBoxChecked, which refuse to answer while they are unset.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
    public partial class TaskDialog : APIObject
    {
        private string m_title;
        private string m_mainInstruction;
        /// <summary>
        /// Also written by EnableDoNotShowAgain, which stores its dialogId here.
        /// </summary>
        private string m_id;
        private TaskDialogIcon m_mainIcon;
        private string m_mainContent;
        private string m_expandedContent;
        private string m_verificationText;
        private string m_extraCheckBoxText;
        /// <summary>
        /// Null means no state has been recorded; the Was...Checked methods report that as the
        /// dialog not having been shown yet.
        /// </summary>
        private bool? m_verificationChecked;
        private bool? m_extraCheckBoxChecked;
        private string m_footerText;
        /// <summary>
        /// A flag set; DefaultButton and autoSetDefaultButton test single bits of it with a mask.
        /// </summary>
        private TaskDialogCommonButtons m_commonButtons;
        /// <summary>
        /// The constructor leaves this at the enum's default value; only the DefaultButton setter
        /// and autoSetDefaultButton change it.
        /// </summary>
        private TaskDialogResult m_defaultButton;
        private bool m_allowCancellation;
        private bool m_titleAutoPrefix;
        private bool m_enableMarqueeProgressBar;
        private bool m_enableDoNotShowAgain;
        /// <summary>
        /// Keyed by the int value of the command link id, so keys stay in ascending id order and
        /// re-adding an id replaces its text. Each value is the main content and the supporting
        /// content joined by a newline.
        /// </summary>
        private SortedDictionary<int, string> m_commandLinks;

        /// <summary>
        /// Stores the title before validating it, then sets the defaults: cancellation allowed,
        /// title prefix on, progress bar and do-not-show-again off, no command links. If validation
        /// throws, the finally block calls base.Dispose(true) so the partly built object is
        /// disposed before the exception leaves. The flag is needed because finally also runs on
        /// success.
        /// </summary>
        public TaskDialog(string title)
        {
            // Create the task dialog with the given title
            m_title = title;
            
            bool exceptionOccurred = false;
            try
            {
                Argument.CheckStringForNull(title, "title");

                m_allowCancellation = true;
                m_titleAutoPrefix = true;
                m_enableMarqueeProgressBar = false;
                m_enableDoNotShowAgain = false;
                m_commandLinks = new SortedDictionary<int, string>();
            }
            catch
            {
                exceptionOccurred = true;
                throw;
            }
            finally
            {
                if (exceptionOccurred)
                {
                    base.Dispose(true);
                }
            }
        }

        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                // Null is rejected first, so the Contains calls cannot throw; a title holding CR
                // or LF throws an ArgumentException naming title.
                Argument.CheckStringForNull(value, "title");

                if (!value.Contains("\n") && !value.Contains("\r"))
                {
                    m_title = value;
                }
                else
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Title cannot contain newline characters.", "title");
                }
            }
        }

        public string MainInstruction
        {
            get
            {
                return m_mainInstruction;
            }

            set
            {
                m_mainInstruction = value;
            }
        }

        public string Id
        {
            get
            {
                return m_id;
            }

            set
            {
                m_id = value;
            }
        }

        public string MainContent
        {
            get
            {
                return m_mainContent;
            }

            set
            {
                m_mainContent = value;
            }
        }

        public string ExpandedContent
        {
            get
            {
                return m_expandedContent;
            }

            set
            {
                m_expandedContent = value;
            }
        }

        public string VerificationText
        {
            get
            {
                return m_verificationText;
            }

            set
            {
                // Null or empty text is always accepted, which is how this side of the pair is
                // cleared before the other side is enabled.
                if (!string.IsNullOrEmpty(value) && m_enableDoNotShowAgain)
                {
                    throw new InvalidOperationException("VerificationText is not supported in TaskDialogs that have EnableDoNotShowAgain set, clear one or both properties.");
                }

                m_verificationText = value;
            }
        }

        public string ExtraCheckBoxText
        {
            get
            {
                return m_extraCheckBoxText;
            }

            set
            {
                // Same rule as VerificationText, paired with the progress bar instead.
                if (!string.IsNullOrEmpty(value) && m_enableMarqueeProgressBar)
                {
                    throw new InvalidOperationException("ExtraCheckboxText is not supported in TaskDialogs that have EnableMarqueeProgressBar set, clear one or both properties.");
                }

                m_extraCheckBoxText = value;
            }
        }

        public string FooterText
        {
            get
            {
                return m_footerText;
            }

            set
            {
                m_footerText = value;
            }
        }

        public bool AllowCancellation
        {
            get
            {
                return m_allowCancellation;
            }

            set
            {
                m_allowCancellation = value;
            }
        }

        public TaskDialogResult DefaultButton
        {
            get
            {
                return m_defaultButton;
            }

            // Each common result must have its bit in CommonButtons, so set CommonButtons first.
            // For example, with CommonButtons = Yes | No, setting Cancel throws while No is
            // accepted. Changing CommonButtons later does not recheck the stored default.
            set
            {
                // Somehow check for the existence of the button, otherwise throw exception
                switch (value)
                {
                    case TaskDialogResult.Ok:
                    {
                        if ((m_commonButtons & TaskDialogCommonButtons.Ok) != TaskDialogCommonButtons.Ok)
                        {
                            throw new Autodesk.Revit.Exceptions.ArgumentException("Corresponding button not found.", "defaultButton");
                        }

                        break;
                    }
                    case TaskDialogResult.Cancel:
                    {
                        if ((m_commonButtons & TaskDialogCommonButtons.Cancel) != TaskDialogCommonButtons.Cancel)
                        {
                            throw new Autodesk.Revit.Exceptions.ArgumentException("Corresponding button not found.", "defaultButton");
                        }

                        break;
                    }
                    case TaskDialogResult.Retry:
                    {
                        if ((m_commonButtons & TaskDialogCommonButtons.Retry) != TaskDialogCommonButtons.Retry)
                        {
                            throw new Autodesk.Revit.Exceptions.ArgumentException("Corresponding button not found.", "defaultButton");
                        }

                        break;
                    }
                    case TaskDialogResult.Yes:
                    {
                        if ((m_commonButtons & TaskDialogCommonButtons.Yes) != TaskDialogCommonButtons.Yes)
                        {
                            throw new Autodesk.Revit.Exceptions.ArgumentException("Corresponding button not found.", "defaultButton");
                        }

                        break;
                    }
                    case TaskDialogResult.No:
                    {
                        if ((m_commonButtons & TaskDialogCommonButtons.No) != TaskDialogCommonButtons.No)
                        {
                            throw new Autodesk.Revit.Exceptions.ArgumentException("Corresponding button not found.", "defaultButton");
                        }

                        break;
                    }
                    case TaskDialogResult.Close:
                    {
                        if ((m_commonButtons & TaskDialogCommonButtons.Close) != TaskDialogCommonButtons.Close)
                        {
                            throw new Autodesk.Revit.Exceptions.ArgumentException("Corresponding button not found.", "defaultButton");
                        }

                        break;
                    }
                    default:
                    {
                        // Values below 0 or above Close are treated as command link ids and must
                        // already be keys added by AddCommandLink.
                        if (((int)value < 0 || value > TaskDialogResult.Close) && !m_commandLinks.ContainsKey((int) value))
                        {
                            throw new Autodesk.Revit.Exceptions.ArgumentException("Corresponding button not found.", "defaultButton");
                        }

                        break;
                    }
                }

                m_defaultButton = value;
            }
        }

        public TaskDialogIcon MainIcon
        {
            get
            {
                return m_mainIcon;
            }
            set
            {
                m_mainIcon = value;
            }
        }

        public TaskDialogCommonButtons CommonButtons
        {
            get
            {
                return m_commonButtons;
            }
            set
            {
                m_commonButtons = value;
            }
        }

        public bool TitleAutoPrefix
        {
            get
            {
                return m_titleAutoPrefix;
            }
            set
            {
                m_titleAutoPrefix = value;
            }
        }

        public bool EnableMarqueeProgressBar
        {
            get
            {
                return m_enableMarqueeProgressBar;
            }
            set
            {
                // Turning the bar off is always allowed; turning it on throws while extra checkbox
                // text is set.
                if (!string.IsNullOrEmpty(m_extraCheckBoxText) && value)
                {
                    throw new InvalidOperationException("EnableMarqueeProgressBar is not supported in TaskDialogs that contain ExtraCheckoxText, clear one or both properties.");
                }

                m_enableMarqueeProgressBar = value;
            }
        }
        
        /// <summary>
        /// The supporting content is null here, so the stored text ends in a lone newline.
        /// </summary>
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent)
        {
            AddCommandLink(id, mainContent, null);
        }

        /// <summary>
        /// Stores mainContent and supportingContent joined by a newline under the id's int value,
        /// replacing any link with the same id. Because that newline is the separator, mainContent
        /// may not contain CR or LF. supportingContent is not checked and may be null, which
        /// concatenates as empty.
        /// </summary>
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent, string supportingContent)
        {
            Argument.CheckStringForNull(mainContent, "mainContent");

            if (!mainContent.Contains("\n") && !mainContent.Contains("\r"))
            {
                m_commandLinks[(int)id] = mainContent + "\n" + supportingContent;
            }
            else
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("CommandLink MainContent cannot contain newline characters.", "mainContent");
            }
        }

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons, TaskDialogResult defaultButton)
        {
            TaskDialog dialog = new TaskDialog(title);

            dialog.MainInstruction = mainInstruction;
            // CommonButtons must come before DefaultButton because the DefaultButton setter
            // validates against the buttons; swapping the two lines would make that check run
            // against a fresh dialog's buttons.
            dialog.CommonButtons = buttons;
            dialog.DefaultButton = defaultButton;

            return dialog.Show();
        }

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons)
        {
            TaskDialog dialog = new TaskDialog(title);

            dialog.MainInstruction = mainInstruction;
            // DefaultButton stays at the fresh dialog's default value.
            dialog.CommonButtons = buttons;

            return dialog.Show();
        }

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            TaskDialog dialog = new TaskDialog(title);

            // CommonButtons and DefaultButton stay at the fresh dialog's defaults.
            dialog.MainInstruction = mainInstruction;

            return dialog.Show();
        }

        /// <summary>
        /// Throws unless a verification text is set, and throws again while the checked state is
        /// still null; only then is the recorded state returned.
        /// </summary>
        public bool WasVerificationChecked()
        {
            if (string.IsNullOrEmpty(m_verificationText))
            {
                throw new InvalidOperationException("This TaskDialog does not show a verification checkbox.");
            }

            if (!m_verificationChecked.HasValue)
            {
                throw new InvalidOperationException("The TaskDialog has not yet been shown.");
            }

            return m_verificationChecked.Value;
        }

        /// <summary>
        /// The same two checks as WasVerificationChecked, applied to the extra checkbox.
        /// </summary>
        public bool WasExtraCheckBoxChecked()
        {
            if (string.IsNullOrEmpty(m_extraCheckBoxText))
            {
                throw new InvalidOperationException("This TaskDialog does not show an extra checkbox.");
            }

            if (!m_extraCheckBoxChecked.HasValue)
            {
                throw new InvalidOperationException("The TaskDialog has not yet been shown.");
            }

            return m_extraCheckBoxChecked.Value;
        }

        /// <summary>
        /// Writes dialogId, the flag and doNotShowText straight to the fields, so the
        /// VerificationText setter's check is bypassed and doNotShowText becomes the verification
        /// text. The guard reads the current verification text, so after a call that set non-empty
        /// text, another call with true throws until VerificationText is cleared. A call with false
        /// always passes.
        /// </summary>
        public void EnableDoNotShowAgain(string dialogId, bool enableDoNotShow, string doNotShowText)
        {
            if (!string.IsNullOrEmpty(m_verificationText) && enableDoNotShow)
            {
                throw new InvalidOperationException("EnableDoNotShowAgain is not supported in TaskDialogs that contain VerificationText, clear one or both properties.");
            }

            m_id = dialogId;
            m_enableDoNotShowAgain = enableDoNotShow;
            m_verificationText = doNotShowText;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by the caller alter the
        /// dialog's links.
        /// </summary>
        internal SortedDictionary<int, string> getCommandLinks()
        {
            return m_commandLinks;
        }

        /// <summary>
        /// Picks a default: the lowest command link id when any link exists, else the first common
        /// button present in the order Ok, Yes, No, Retry, Cancel, Close. For CommonButtons = No |
        /// Cancel it picks No; with links keyed 7 and 4 it picks 4. With no links and no matching
        /// bit, the current default stays.
        /// </summary>
        private void autoSetDefaultButton()
        {
            if (m_commandLinks.Count > 0)
            {
                // Get the first command link button in the list and select that as the default in the
                // event that no other common button is set.
                SortedDictionary<int, string>.Enumerator enumerator = m_commandLinks.GetEnumerator();
                // Count > 0 guarantees this MoveNext succeeds, and it must run before Current
                // holds an entry.
                enumerator.MoveNext();
                KeyValuePair<int, string> commandLink = enumerator.Current;

                m_defaultButton = (TaskDialogResult) commandLink.Key;
            }
            else
            {
                TaskDialogCommonButtons buttons = m_commonButtons;
                if ((buttons & TaskDialogCommonButtons.Ok) == TaskDialogCommonButtons.Ok)
                {
                    m_defaultButton = TaskDialogResult.Ok;
                }
                else if ((buttons & TaskDialogCommonButtons.Yes) == TaskDialogCommonButtons.Yes)
                {
                    m_defaultButton = TaskDialogResult.Yes;
                }
                else if ((buttons & TaskDialogCommonButtons.No) == TaskDialogCommonButtons.No)
                {
                    m_defaultButton = TaskDialogResult.No;
                }
                else if ((buttons & TaskDialogCommonButtons.Retry) == TaskDialogCommonButtons.Retry)
                {
                    m_defaultButton = TaskDialogResult.Retry;
                }
                else if ((buttons & TaskDialogCommonButtons.Cancel) == TaskDialogCommonButtons.Cancel)
                {
                    m_defaultButton = TaskDialogResult.Cancel;
                }
                else if ((buttons & TaskDialogCommonButtons.Close) == TaskDialogCommonButtons.Close)
                {
                    m_defaultButton = TaskDialogResult.Close;
                }
            }
        }
    }
}
