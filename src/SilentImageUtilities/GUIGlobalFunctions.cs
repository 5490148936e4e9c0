using System.IO;
using System.Windows.Forms;

namespace SilentImageUtilities
{
    /// <summary>
    /// Helpers for the program's windows.
    /// </summary>
    public static class GUIGlobalFunctions
    {
        /// <summary>
        /// The preference naming the camera configuration program.
        /// </summary>
        public const string ConfigAppPathPref = "CONFIGAPPPATH";

        /// <summary>
        /// The path of the camera configuration program: the <c>CONFIGAPPPATH</c> preference, or
        /// <c>CameraConfig.exe</c> beside this program when it is not set.
        /// </summary>
        public static string GetConfigAppPath()
        {
            string defaultPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "CameraConfig.exe");
            return UserPrefs.GetInstance().Get(ConfigAppPathPref, defaultPath);
        }
    }
}
