/*
 * Runs a map-search window: the search button clears the result box and passes the typed text to
 * searchProvider. When a successful, uncancelled result arrives, the code writes the result code,
 * fault reason, keyword, estimated match count and a numbered list of locations into
 * tbSearchResult. Validation errors raised by bound inputs are shown in a message box. Two
 * ValidationRule classes accept text only if it parses as a number within an inclusive range that
 * starts at 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Map;
using DevExpress.Xpf.Map;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using DevExpress.Xpf.Map.Native;
using DevExpress.Map.Native;

namespace MapControl_SearchPanel {
    /// <summary>
    /// Interaction logic for Maps.xaml
    /// </summary>
    public partial class MainWindow : Window {
        public MainWindow() {
            InitializeComponent();
        }
        void bSearch_Click(object sender, RoutedEventArgs e) {
            // Clearing the box first matters because the completion handler returns without
            // writing anything for cancelled or failed searches, so old results would otherwise
            // stay on screen.
            tbSearchResult.Text = "";
            searchProvider.Search(tbLocation.Text);
        }
        void ValidationError(object sender, ValidationErrorEventArgs e) {
            // Only newly added errors produce a message box; removing an error, when the input
            // becomes valid again, shows nothing.
            if (e.Action == ValidationErrorEventAction.Added)
                MessageBox.Show(e.Error.ErrorContent.ToString());
        }
        void searchProvider_SearchCompleted(object sender, BingSearchCompletedEventArgs e) {
            if (e.Cancelled)
                return;
            if (e.RequestResult.ResultCode != RequestResultCode.Success)
                return;
            StringBuilder sb = new StringBuilder();
            SearchRequestResult result = e.RequestResult;
            sb.Append(string.Format("Result Code: {0}\n", result.ResultCode));
            // An empty or null FaultReason is printed as "(none)"; the argument passed to that
            // format call is not used.
            if (string.IsNullOrEmpty(result.FaultReason))
                sb.Append(string.Format("Fault Reason: (none)\n", result.FaultReason));
            else
                sb.Append(string.Format("Fault Reason: {0}\n", result.FaultReason));
            sb.Append(string.Format("Search Location: {0}\n", result.Keyword));
            sb.Append(string.Format("Estimated Matches: {0}\n", result.EstimatedMatches));
            sb.Append(string.Format("SearchResults:\n{0}", ProcessLocationList(result.SearchResults)));
            tbSearchResult.Text = sb.ToString();
        }
        /// <summary>
        /// Numbers entries starting at 1. For two results the output is "1) name", then indented
        /// address and location lines, followed by "2) …". A null list yields an empty string.
        /// </summary>
        string ProcessLocationList(List<LocationInformation> results) {
            if (results == null)
                return "";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < results.Count; i++) {
                sb.Append(string.Format("{0}) {1}", i + 1, ProcessLocationInformation(results[i])));
            }
            return sb.ToString();
        }
        string ProcessLocationInformation(LocationInformation info) {
            if (info == null)
                return "";
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("{0}\n", info.DisplayName));
            sb.Append(string.Format("\tAdress: {0}\n", info.Address));
            sb.Append(string.Format("\tLocation: {0}\n", info.Location));
            return sb.ToString();
        }
    }


    /// <summary>
    /// Min is fixed at 0 with no setter, and Max defaults to Int32.MaxValue. Non-string input
    /// becomes null and fails parsing. Bounds are inclusive: with Max 100, "100" passes, while
    /// "101" and "-1" fail. The cultureInfo argument is ignored.
    /// </summary>
    internal class NonNegativeIntValidationRule : ValidationRule {
        public int Min { get { return min; } }
        public int Max { get { return max; } set { if (value == max) return; max = value; } }
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo) {
            int intValue;
            if (!int.TryParse(value as string, out intValue))
                return new ValidationResult(false, "Input value should be an integer.");
            else if (intValue > max || intValue < min)
                return new ValidationResult(false, string.Format("Input value should be larger than or equals to 0 and les than or equals to {0}", max));
            return new ValidationResult(true, null);
        }
        int min = 0;
        int max = Int32.MaxValue;
    }
    /// <summary>
    /// The floating-point counterpart of the integer rule, with a range of 0 to Double.MaxValue.
    /// </summary>
    internal class NonNegativeDoubleValidationRule : ValidationRule {
        public double Min { get { return min; } }
        public double Max { get { return max; } set { if (value == max) return; max = value; } }
        /// <summary>
        /// NaN is rejected explicitly because every comparison with NaN is false, so it would
        /// otherwise slip past the range check. The parse uses the current culture, not the
        /// cultureInfo argument.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo) {
            double doubleValue;
            if (!double.TryParse(value as string, out doubleValue) || double.IsNaN(doubleValue))
                return new ValidationResult(false, "Input value should be a floating point number.");
            else if (doubleValue > max || doubleValue < min)
                return new ValidationResult(false, string.Format("Input value should be larger than or equals to 0 and les than or equals to {0}", max));
            return new ValidationResult(true, null);
        }
        double min = 0.0;
        double max = Double.MaxValue;
    }
}
