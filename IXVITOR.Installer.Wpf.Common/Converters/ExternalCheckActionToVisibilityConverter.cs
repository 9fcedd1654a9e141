using System;
using System.Windows;

using IXVITOR.Installer.Common.Models.Checkers.External;
using IXVITOR.Installer.Wpf.Common.Enums;

namespace IXVITOR.Installer.Wpf.Common.Converters
{
    /// <summary>
    /// Convert ExternalCheckAction to Visibilty
    /// </summary>
    public class ExternalCheckActionToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Convert
            if (value is ExternalCheckAction)
            {
                // Only DownloadAndInstall shows the control. Every other action, and any value that is
                // not an ExternalCheckAction (including null), returns Hidden, which keeps the
                // layout space reserved.
                if ((ExternalCheckAction)value == ExternalCheckAction.DownloadAndInstall)
                {
                    return Visibility.Visible;
                }
                else if ((ExternalCheckAction)value == ExternalCheckAction.Installed)
                {
                    return Visibility.Hidden;
                }
                else
                    return Visibility.Hidden;
            }
            else
                return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Convert back
            if (value is Visibility)
            {
                // Visible maps back to DownloadAndInstall and Hidden to Installed. Collapsed or a
                // non-Visibility value gives OK, so OK converted and back comes out as
                // Installed.
                if ((Visibility)value == Visibility.Visible)
                {
                    return ExternalCheckAction.DownloadAndInstall;
                }
                else if ((Visibility)value == Visibility.Hidden)
                {
                    return ExternalCheckAction.Installed;
                }
                else
                    return ExternalCheckAction.OK;
            }
            else
                return ExternalCheckAction.OK;
        }
    }
}
