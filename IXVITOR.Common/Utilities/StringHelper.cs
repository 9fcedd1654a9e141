/*
 * Static string helpers: cutting text at a marker, Base64 of UTF-8 bytes, URL encoding, and taking
 * the part after the last slash.
 */
using System;
using System.Net;
using System.Text;

namespace IXVITOR.Common.Utilities
{
    public static class StringHelper
    {
        public static string GetUntilOrEmpty(string text, string stopAt)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                int charLocation = text.IndexOf(stopAt, StringComparison.Ordinal);

                // A match at index 0 returns empty, the same as no match (-1). For "abc-def" with
                // "-", the result is "abc".
                if (charLocation > 0)
                {
                    return text.Substring(0, charLocation);
                }
            }
            return String.Empty;
        }
        public static string Base64Encode(string plainText)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        public static string UrlEncode(string plainText)
        {
            return WebUtility.UrlEncode(plainText);
        }

        public static string GetUrnFileName(string urn)
        {
            // With no slash, LastIndexOf gives -1, so the whole string is returned; "a/b/c.txt"
            // gives "c.txt".
            return urn.Substring(urn.LastIndexOf("/") + 1);
        }
    }
}
