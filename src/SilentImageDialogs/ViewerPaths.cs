using System;
using System.Globalization;
using System.IO;

namespace SilentImageDialogs
{
    /// <summary>
    /// Path helpers for the picture windows. Paths reach them with backslashes (the program's own
    /// form) or with slashes (folder listings on Linux), so both count as separators here.
    /// </summary>
    internal static class ViewerPaths
    {
        #region Methods

        /// <summary>
        /// The path with slashes only and no trailing separator, for comparing paths.
        /// </summary>
        internal static string Normalize(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            return path.Replace('\\', '/').TrimEnd('/');
        }

        /// <summary>
        /// True when both paths name the same file or folder (case ignored, as on Windows).
        /// </summary>
        internal static bool IsSame(string first, string second)
        {
            return 0 == string.Compare(Normalize(first), Normalize(second), true, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when path is folder itself or lies anywhere below it.
        /// </summary>
        internal static bool IsSameOrUnder(string path, string folder)
        {
            string normalizedFolder = Normalize(folder);
            if (normalizedFolder.Length == 0)
            {
                return false;
            }
            string normalizedPath = Normalize(path);
            return IsSame(normalizedPath, normalizedFolder)
                || normalizedPath.StartsWith(normalizedFolder + "/", true, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The last part of a path: a file's name or a folder's name.
        /// </summary>
        internal static string LastSegment(string path)
        {
            string normalized = Normalize(path);
            return normalized.Substring(normalized.LastIndexOf('/') + 1);
        }

        /// <summary>
        /// The folder that holds path, with a trailing backslash (empty when there is none).
        /// </summary>
        internal static string ParentFolder(string path)
        {
            string normalized = Normalize(path);
            int index = normalized.LastIndexOf('/');
            if (index < 0)
            {
                return string.Empty;
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}\\", path.Replace('/', '\\').TrimEnd('\\').Substring(0, index));
        }

        /// <summary>
        /// The path in the platform's own form, for calls that do not map backslashes.
        /// </summary>
        internal static string ToPlatform(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        #endregion
    }
}
