using System;
using System.Globalization;
using System.Windows.Forms;

namespace SilentImageDialogs
{
    /// <summary>
    /// Checks a name the user typed for a site or camera location, because each becomes a folder
    /// name. The characters refused are those a Windows folder name cannot hold.
    /// </summary>
    internal static class FolderNameCheck
    {
        private static readonly char[] invalidChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        /// <summary>
        /// Returns true when the name can be a folder name. Otherwise it tells the user why (with
        /// what as "site" or "location") and returns false.
        /// </summary>
        internal static bool IsValid(IWin32Window owner, string name, string what)
        {
            string message = null;
            if (name.IndexOfAny(invalidChars) >= 0 || HasControlChar(name))
            {
                message = string.Format(CultureInfo.CurrentCulture,
                    "A {0} name cannot contain any of these characters:\n\n\\ / : * ? \" < > |", what);
            }
            else if (name.EndsWith(".", StringComparison.Ordinal))
            {
                // Windows drops a trailing dot from a folder name, so the folder would not match
                // the name.
                message = string.Format(CultureInfo.CurrentCulture, "A {0} name cannot end with a period.", what);
            }

            if (message != null)
            {
                MessageBox.Show(owner, message, SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private static bool HasControlChar(string name)
        {
            foreach (char c in name)
            {
                if (char.IsControl(c))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
