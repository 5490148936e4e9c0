using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SilentImageDialogs
{
    /// <summary>
    /// The open picture viewers and search windows: opening a viewer, and telling them when a site
    /// or location changes.
    /// </summary>
    public partial class SiteController
    {
        #region Fields
        private static readonly List<ImageViewer> openViewers = new List<ImageViewer>();
        private static readonly List<ImageSearchWindow> openSearchWindows = new List<ImageSearchWindow>();
        #endregion

        #region Viewer Windows

        /// <summary>
        /// Opens the picture viewer on a location folder, or brings forward the one already open
        /// on it. For the memory card, folder is "NULL", sitePath is the card's pictures folder and
        /// isCard is true.
        /// </summary>
        public static void AttachViewer(string sitePath, string folder, bool isCard)
        {
            foreach (ImageViewer viewer in openViewers)
            {
                if (viewer.Folder != null
                    && viewer.IsCard == isCard
                    && ViewerPaths.IsSame(viewer.SitePath, sitePath)
                    && ViewerPaths.IsSame(viewer.Folder, folder))
                {
                    // Pictures may have come in since it was opened.
                    viewer.RefreshFiles();
                    if (viewer.WindowState == FormWindowState.Minimized)
                    {
                        viewer.WindowState = FormWindowState.Normal;
                    }
                    viewer.Activate();
                    return;
                }
            }

            ImageViewer newViewer = new ImageViewer(sitePath, folder, isCard);
            newViewer.Show();
        }

        /// <summary>
        /// Called before a site (locationPath empty) or a location is renamed, moved or deleted:
        /// the viewers and search windows showing it close, so none of its files stay in use.
        /// Returns true when the operation may go on.
        /// </summary>
        public static bool NotifyWindows(string sitePath, string locationPath)
        {
            string path = string.IsNullOrEmpty(locationPath) ? sitePath : locationPath;

            // Closing a window takes it off the list, so the lists are copied first.
            foreach (ImageViewer viewer in openViewers.ToArray())
            {
                if (viewer.Shows(path))
                {
                    viewer.Close();
                }
            }
            foreach (ImageSearchWindow searchWindow in openSearchWindows.ToArray())
            {
                if (searchWindow.Searches(path))
                {
                    searchWindow.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Tells the search windows open on the site that a location was added, so their location
        /// lists include it.
        /// </summary>
        public static void NotifySearchWindowOfNewLocation(string sitePath)
        {
            foreach (ImageSearchWindow searchWindow in openSearchWindows.ToArray())
            {
                if (ViewerPaths.IsSame(searchWindow.SitePath, sitePath))
                {
                    searchWindow.RefreshLocations();
                }
            }
        }

        internal static void AddViewerWindow(ImageViewer viewer)
        {
            if (!openViewers.Contains(viewer))
            {
                openViewers.Add(viewer);
            }
        }

        internal static void RemoveViewerWindow(ImageViewer viewer)
        {
            openViewers.Remove(viewer);
        }

        internal static void AddSearchWindow(ImageSearchWindow searchWindow)
        {
            if (!openSearchWindows.Contains(searchWindow))
            {
                openSearchWindows.Add(searchWindow);
            }
        }

        internal static void RemoveSearchWindow(ImageSearchWindow searchWindow)
        {
            openSearchWindows.Remove(searchWindow);
        }

        #endregion
    }
}
