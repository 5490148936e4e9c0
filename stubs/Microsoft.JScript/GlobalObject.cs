// Stand-in for Microsoft.JScript (the JScript .NET runtime), which Mono does not ship. The program
// uses only GlobalObject.unescape to decode the values the map pages post; this class does
// JavaScript's unescape with its own code.
using System;
using System.Globalization;
using System.Text;

namespace Microsoft.JScript
{
    /// <summary>
    /// The JavaScript global functions; only unescape is here.
    /// </summary>
    public class GlobalObject
    {
        #region Global functions

        /// <summary>
        /// JavaScript's unescape: each %XX (two hex digits) and %uXXXX (four hex digits) becomes the
        /// character with that code; every other character, including a % not followed by such
        /// digits, is kept as it is.
        /// </summary>
        /// <param name="string">the value to decode, taken as its string form</param>
        /// <returns>the decoded text</returns>
        public static string unescape(object @string)
        {
            string text = Convert.ToString(@string, CultureInfo.InvariantCulture) ?? string.Empty;
            StringBuilder result = new StringBuilder(text.Length);
            int k = 0;
            while (k < text.Length)
            {
                char c = text[k];
                if (c == '%')
                {
                    int code;
                    if (k + 6 <= text.Length && text[k + 1] == 'u' && GlobalObject.TryParseHex(text, k + 2, 4, out code))
                    {
                        result.Append((char)code);
                        k += 6;
                        continue;
                    }
                    if (k + 3 <= text.Length && GlobalObject.TryParseHex(text, k + 1, 2, out code))
                    {
                        result.Append((char)code);
                        k += 3;
                        continue;
                    }
                }
                result.Append(c);
                k++;
            }
            return result.ToString();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Reads count hex digits of text from start; false when one of them is not a hex digit.
        /// </summary>
        private static bool TryParseHex(string text, int start, int count, out int value)
        {
            value = 0;
            for (int i = start; i < start + count; i++)
            {
                int digit;
                char c = text[i];
                if (c >= '0' && c <= '9')
                    digit = c - '0';
                else if (c >= 'a' && c <= 'f')
                    digit = c - 'a' + 10;
                else if (c >= 'A' && c <= 'F')
                    digit = c - 'A' + 10;
                else
                    return false;
                value = (value * 16) + digit;
            }
            return true;
        }

        #endregion
    }
}
