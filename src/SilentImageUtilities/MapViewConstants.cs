namespace SilentImageUtilities
{
    /// <summary>
    /// The editions of the program.
    /// </summary>
    public enum MapViewVersion
    {
        /// <summary>The normal desktop edition.</summary>
        Standard,

        /// <summary>The kiosk edition: the task pane starts hidden.</summary>
        Kiosk
    }

    /// <summary>
    /// Texts shared by the program's windows.
    /// </summary>
    public static class MapViewConstants
    {
        /// <summary>
        /// The program's name, used as the caption of its windows and messages.
        /// </summary>
        public const string APPNAME = "MapView";

        /// <summary>
        /// The question asked before a running import is cancelled.
        /// </summary>
        public const string CANCEL_IMPORT_CONFIRMATION = "Are you sure you want to cancel the import?\n\nPictures and videos already copied stay in the location.";

        /// <summary>
        /// "Version: x.y.z", filled in by the main window at start.
        /// </summary>
        public static string versionInfo = string.Empty;

        /// <summary>
        /// The product description, filled in by the main window at start.
        /// </summary>
        public static string productDesc = string.Empty;

        /// <summary>
        /// The copyright line, filled in by the main window at start.
        /// </summary>
        public static string copyright = string.Empty;
    }
}
