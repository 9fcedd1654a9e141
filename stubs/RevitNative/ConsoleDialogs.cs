// Stand-in of the host's native dialog side (Autodesk.Revit.Proxy.UI): a dialog the host would show is
// printed on standard output with its choices, and the answer is read from standard input.
// No input (end of input) means the dialog was closed.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Proxy.UI
{
    public static class ConsoleDialogProxy
    {
        /// <summary>
        /// Prints title, texts and the numbered choices, then reads one line: a choice's number or label
        /// picks it, an empty line picks the default. Returns the chosen key, or null when closed.
        /// </summary>
        public static int? Ask(string title, IEnumerable<string> texts, IList<KeyValuePair<int, string>> choices, int? defaultKey)
        {
            Console.WriteLine("[" + title + "]");
            foreach (string text in texts)
                if (!string.IsNullOrEmpty(text)) Console.WriteLine(text);
            for (int i = 0; i < choices.Count; i++)
                Console.WriteLine("  " + (i + 1) + ") " + choices[i].Value + (choices[i].Key == defaultKey ? " (default)" : ""));
            while (true)
            {
                Console.Write("> ");
                string line = Console.ReadLine();
                if (line == null) { Console.WriteLine("(closed)"); return null; }
                line = line.Trim();
                if (line.Length == 0 && defaultKey.HasValue) return defaultKey;
                if (int.TryParse(line, out int n) && n >= 1 && n <= choices.Count) return choices[n - 1].Key;
                foreach (var c in choices)
                    if (string.Equals(c.Value.Split('\n')[0].Trim(), line, StringComparison.OrdinalIgnoreCase)) return c.Key;
                Console.WriteLine("Answer with a number from 1 to " + choices.Count + ".");
            }
        }
    }
}
