/*
 * Reads a text box's numeric text and steps it by a whole-number amount.
 */
using System;
using System.Globalization;
using System.Windows.Controls;



namespace Obrobex.RevitAddin.PCW.UI
{
    public class UtilitiesZaltafenWPF
    {
        public static void Increase(ref TextBox textBox, int step)
        {
            if (TryGetValue(textBox, out double val))
            {
                // Rounds to the nearest integer (21.5 gives 22) before adding.
                textBox.Text = (Convert.ToInt32(val) + step).ToString();
            }
        }        

        /// <summary>
        /// Takes a comma or a dot as the decimal separator in every culture; false when the box
        /// holds no number.
        /// </summary>
        public static bool TryGetValue(TextBox textBox, out double value)
        {
            string val = textBox.Text.Replace(",", ".");
            return double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && !double.IsNaN(value);
        }
    }
}
