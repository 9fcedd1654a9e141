/*
 * Steps a text box's numeric text by a whole-number amount.
 */
using System;
using System.Windows.Controls;



namespace Obrobex.RevitAddin.PCW.UI
{
    public class UtilitiesZaltafenWPF
    {
        public static void Increase(ref TextBox textBox, int step)
        {
            try
            {
                // Rounds to the nearest integer (21.5 gives 22) before adding; if parsing throws,
                // commas become dots and parsing is retried.
                textBox.Text = (Convert.ToInt32(Convert.ToDouble(textBox.Text)) + step).ToString();
            }
            catch
            {
                string val = textBox.Text.Replace(",", ".");
                textBox.Text = (Convert.ToInt32(Convert.ToDouble(val)) + step).ToString();
            }
        }        
    }
}
