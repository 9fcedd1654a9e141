/*
 * Two WPF validation rules accept text that parses as an int or a double and lies between a fixed
 * minimum of 0 and a settable Max, both inclusive.
 */
using Obrobex.Model.Config.Models.Translations;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;


namespace Obrobex.RevitAddin.PCW.UI
{
    class NonNegativeIntValidationRule : ValidationRule
    {
        int min = 0;
        int max = Int32.MaxValue;
        public int Min
        {
            get { return min; }
        }

        public int Max
        {
            get { return max; }
            set { if (value != max) max = value; }
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int val;
            // A non-string value becomes null and fails parsing; "12.5" fails here but passes the
            // double rule.
            if (!Int32.TryParse(value as string, out val))
                return new ValidationResult(false, "Input value should be an integer.");
            // Bounds are inclusive: with Max 100, "0" and "100" pass while "-3" and "101" fail.
            if (val > max || val < min)
                return new ValidationResult(false, string.Format("Input value should be larger than or equals to 0 and les than or equals to {0}", max));
            return new ValidationResult(true, null);
        }
    }
    class NonNegativeDoubleValidationRule : ValidationRule
    {
        double min = 0;
        double max = Double.MaxValue;
        public double Min
        {
            get { return min; }
        }

        public double Max
        {
            get { return max; }
            set { if (value != max) max = value; }
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double val;
            // Parsing uses the current thread culture, not the cultureInfo argument, so the
            // decimal separator follows the user's regional settings.
            if (!Double.TryParse(value as string, out val) || Double.IsNaN(val))
                return new ValidationResult(false, "Input value should be a floating point number.");
            if (val > max || val < min)
                return new ValidationResult(false, string.Format("Input value should be larger than or equals to 0 and les than or equals to {0}", max));
            return new ValidationResult(true, null);
        }
    }
}
