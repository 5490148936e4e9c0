/*
 * Connects the main window to the map page, the site's data store and its folders on disk. Map
 * callbacks arrive as strings: key=value pairs joined by '&' for map settings and markers, or an
 * id and name joined by '~' for a rename. Each callback is parsed, then written through a new
 * CalbemexMapViewDataSet that first loads the current site's rows. Where the page must follow the
 * result, a script built with toJsString is sent back. Most handlers then refresh the location
 * list or reload the site. The remaining handlers switch tabs and save splitter preferences, run
 * the census export on a BackgroundWorker, move the site folder, copy another site's map and
 * markers, and clean up the database.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using CalbemexData;
using SilentImageDialogs;
using SilentImageUtilities;
using CollapsibleSplitter = SilentImageUtilities.CollapsibleSplitter;


namespace SilentImage
{
	/// <summary>
	/// Summary description for MainWindow.
	/// </summary>
	public partial class MainWindow : System.Windows.Forms.Form
	{
        /// <summary>
        /// Registers a window message under this string with Windows when the class is first used.
        /// Every process that registers the same string gets the same message number, so another
        /// process can use it to signal this window.
        /// </summary>
        public static int START_LOAD = (int)RegisterWindowMessage("CALBEMEX_AUTOPLAY_MSG_D7B81CC3-7E79-4b71-8834-E46324B8C274");

        /// <summary>
        /// Lays out its fields in the same order as the Win32 COPYDATASTRUCT that a WM_COPYDATA
        /// message carries, so the struct can be marshalled from the message's data pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            /// <summary>
            /// Size in bytes of the data that lpData points to, as the sender sets it.
            /// </summary>
            public int cbData;
            /// <summary>
            /// Marshals the data pointer as a null-terminated ANSI string.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        /// <summary>
        /// Saves the map's centre, zoom and map type for the current site from a query-style string
        /// such as "latitude=41.5&amp;longitude=-90.2&amp;zoom=8&amp;maptype=Roadmap".
        /// </summary>
        private void updateMap(string mapValues)
        {

            // Defaults that are saved for any key missing from the string.
            string mapType = "Hybrid";
            double currLatitude = 38.000;
            double currLongitude = -92.000;
            short currZoom = 5;

            string valueString = String.Empty;
            // Each piece must contain '=', because GetValue(1) throws IndexOutOfRangeException on
            // a piece without one.
            string[] paramPair = mapValues.Split('&');
            foreach (string param in paramPair)
            {
                // JScript unescape decodes %XX and %uXXXX sequences; here every value is decoded
                // before its key is looked at, ID included.
                valueString = Microsoft.JScript.GlobalObject.unescape(param.Split('=').GetValue(1)).ToString();

                // Keys are upper-cased with the invariant culture, so "Zoom" and "ZOOM" match
                // alike; ID and unknown keys are read and dropped.
                switch (param.Split('=').GetValue(0).ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                {
                    case "ID":
                        break;

                    case "ZOOM":
                        // Parsed as a 16-bit integer with the invariant culture, so a value above
                        // 32767 or with a decimal point throws instead of being saved.
                        currZoom = Convert.ToInt16(valueString, System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case "LATITUDE":
                        currLatitude = Convert.ToDouble(valueString, System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case "LONGITUDE":
                        currLongitude = Convert.ToDouble(valueString, System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case "MAPTYPE":
                        mapType = valueString;
                        break;

                    default:
                        break;

                }
            }

            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            // The site row is loaded into the new data set before UpdateMapSettings writes to it.
            ds.LoadSiteBySiteId(currentSiteId);
            ds.UpdateMapSettings(currentSiteId, currLatitude, currLongitude, currZoom, mapType);
        }

        /// <summary>
        /// Adds or updates one map marker from a string of key=value pairs sent by the page, then
        /// refreshes the location list. A non-empty tempMarkerID replaces the page's ID value, but
        /// only when the string has an ID key.
        /// </summary>
        private async void insertMarker(string markerValues, string tempMarkerID = "")
        {
            string locationName = String.Empty;
            // "-1" means the page has no stored location for this marker yet, and it selects the
            // insert branch below.
            string locationId = "-1";
            double latitude = 0.000;
            double longitude = 0.000;
            int markerType = 1;
            // The marker size defaults to the user's saved MarkerSize preference, and to "32" if
            // none is saved.
            string size = UserPrefs.GetInstance().Get("MarkerSize", "32");
            string markerTypeName = String.Empty;
            byte lockInd = 0;

            string[] paramPair = markerValues.Split('&');
            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            foreach (string param in paramPair)
            {
                switch (param.Split('=').GetValue(0).ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                {
                    case "NAME":
                        locationName = Microsoft.JScript.GlobalObject.unescape(param.Split('=').GetValue(1)).ToString();
                        break;

                    case "ID":
                        locationId = (string.IsNullOrEmpty(tempMarkerID)) ? Microsoft.JScript.GlobalObject.unescape(param.Split('=').GetValue(1)) : tempMarkerID;
                        break;

                    case "LATITUDE":
                        latitude = Convert.ToDouble(Microsoft.JScript.GlobalObject.unescape(param.Split('=').GetValue(1)), System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case "LONGITUDE":
                        longitude = Convert.ToDouble(Microsoft.JScript.GlobalObject.unescape(param.Split('=').GetValue(1)), System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case "MARKERTYPE":
                        markerTypeName = Microsoft.JScript.GlobalObject.unescape(param.Split('=').GetValue(1));
                        // Keeps the text after the first '/': "icons/buck.png" becomes "buck.png".
                        // With no '/', IndexOf returns -1, so the start is 0 and the length is the
                        // whole string.
                        markerTypeName = markerTypeName.Substring(markerTypeName.IndexOf("/", StringComparison.InvariantCultureIgnoreCase) + 1, markerTypeName.Length - markerTypeName.IndexOf("/", StringComparison.InvariantCultureIgnoreCase) - 1);

                        // Looks up the marker type by that name; if no row matches, markerType
                        // stays at 1.
                        ds.loadMarkerTypeByMarkerName(markerTypeName);

                        if (ds.Marker_Type.Rows.Count > 0)
                        {
                            markerType = ds.Marker_Type[0].marker_type_id;
                        }

                        break;

                    case "MARKERSIZE":
                        size = Microsoft.JScript.GlobalObject.unescape(param.Split('=').GetValue(1).ToString());
                        // Keeps the text between the first '(' and the first ',': "(32, 32)"
                        // becomes "32". A value without both characters makes Substring throw.
                        size = size.Substring(size.IndexOf("(", StringComparison.InvariantCultureIgnoreCase) + 1, size.IndexOf(",", StringComparison.InvariantCultureIgnoreCase) - size.IndexOf("(", StringComparison.InvariantCultureIgnoreCase) - 1);
                        break;

                    case "LOCKIND":
                        // Only the exact lowercase text "true" locks the marker; any other value
                        // leaves lockInd at 0.
                        if (Microsoft.JScript.GlobalObject.unescape(param.Split('=').GetValue(1)).ToString() == "true")
                        {
                            lockInd = 1;
                        }
                        break;

                    default:
                        break;
                }
            }

            if (locationId == "-1")
            {
                // The site's location rows are loaded first, because both branches below write
                // into that table.
                ds.LoadLocationBySiteId(currentSiteId);
                // InsertMarker returns the id it stored for the new marker, and that id is then
                // sent to the page.
                string templocationId = ds.InsertMarker(locationId, currentSiteId, locationName,
                    latitude, longitude, Convert.ToInt16(markerType), Convert.ToInt32(size, System.Globalization.CultureInfo.InvariantCulture), lockInd);

                // Tells the page to replace the marker's temporary id with the stored one, so
                // later callbacks for this marker reach the update branch.
                var script = "changeId(" + toJsString(locationId) + ", " + toJsString(templocationId) + ");";
                await ExecuteScript(script);
            }
            else
            {
                ds.LoadLocationBySiteId(currentSiteId);
                ds.UpdateLocationOnlineDetails(locationId, locationName, latitude, longitude,
                    Convert.ToInt16(markerType, System.Globalization.CultureInfo.InvariantCulture), Convert.ToInt16(size, System.Globalization.CultureInfo.InvariantCulture), lockInd);
            }

            // Runs after both branches, so the list shows the inserted or updated location.
            RefreshLocations();
        }

        /// <summary>
        /// Renames a location from a page callback shaped "id~new name". The folder is moved first,
        /// then the database row, the page marker and the in-memory site entry follow. If the name
        /// is unchanged or the rename succeeds, site preferences are reloaded and the site file is
        /// rewritten. The early returns skip that step.
        /// </summary>
        private async void renameLocation(string locationIdName)
        {
            string newLocationName = string.Empty;
            string locationId = string.Empty;

            // A string without '~' makes GetValue(1) on the next line throw
            // IndexOutOfRangeException.
            locationId = locationIdName.Split('~').GetValue(0).ToString();
            newLocationName = locationIdName.Split('~').GetValue(1).ToString();

            // The old location is found through the first selected row of the location list, so a
            // row must be selected when this runs.
            int index = CurrentSite.IsLocation(cameraLocationList.SelectedItems[0].Text);
            string oldLocationPath = CurrentSite.LocationPaths()[index];
            Location loc = CurrentSite.GetLocation(index);
            string oldLocationName = loc.name;
            // CompareTo is culture-sensitive; when the names compare equal, only the preference
            // reload and refresh at the end run.
            if (newLocationName.CompareTo(oldLocationName) != 0)
            {
                // notify windows we are about to be inconsistent
                string msg = oldLocationPath;

                // Other windows showing this site are told its location path is about to change. A
                // false result stops the rename before anything is touched.
                if (!SiteController.NotifyWindows(CurrentSite.SitePath, msg))
                {
                    // the user canceled the rename operation
                    return;
                }

                string enteredLocationName = newLocationName;
                newLocationName = newLocationName.Trim();
                bool isValidPath = false;
                try
                {
                    // The FileInfo constructor throws on characters Windows refuses in a path. The
                    // three catches below turn that into isValidPath staying false.
                    new System.IO.FileInfo(enteredLocationName);
                    // The name becomes one folder inside the site, so separators and a name of
                    // dots alone (a parent or the site itself) are refused.
                    isValidPath = newLocationName.IndexOfAny(new char[] { '\\', '/' }) < 0 && newLocationName.Trim('.').Length > 0;
                }
                catch (ArgumentException) { }
                catch (System.IO.PathTooLongException) { }
                catch (NotSupportedException) { }
                // The message is shown with isValidPath false, whether the name failed the check
                // or the constructor threw.
                if (!isValidPath)
                {
                    MessageBox.Show(this, "Please enter a valid location name \n A location name cannot contain: \n \\ / : '' * - < > | ?", "Rename Location");
                    return;
                }

                // IsLocation returns a negative index when no location has that name, so only a
                // unique name goes ahead.
                if (CurrentSite.IsLocation(newLocationName) < 0)
                {
                    // Rename the subdirectory first, so a folder that cannot be moved leaves the
                    // database and the marker as they were.
                    System.IO.DirectoryInfo subdir = new System.IO.DirectoryInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}\\{2}", calbemexImgPath, currentSite, oldLocationName));
                    try
                    {
                        // The path is built by plain concatenation, e.g. "C:\Images\" + "Farm" +
                        // "\" + "Old Stand", so calbemexImgPath is expected to end with a
                        // separator.
                        subdir.MoveTo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}\\{2}", calbemexImgPath, currentSite, newLocationName));
                    }
                    catch (System.IO.IOException ex)
                    {
                        // After a failed move the page marker is set back to the old name, so the
                        // map matches the unchanged folder and database.
                        await ExecuteScript("renameMarker(" + toJsString(locationId) + ", " + toJsString(oldLocationName) + ");");
                        MessageBox.Show(ex.Message, SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    Location location = CurrentSite.GetLocation(index);

                    CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
                    ds.LoadLocationBySiteId(currentSiteId);
                    // Renames the row by the id of the location held at the list index, not by the
                    // id taken from the callback string.
                    ds.RenameLocation(location.id, newLocationName);

                    // Confirms the new name to the page, using the same stored id.
                    var script = "renameMarker(" + toJsString(location.id) + ", " + toJsString(newLocationName) + ");";
                    await ExecuteScript(script);

                mapPicBox.Refresh();

                // Updates the in-memory location that was read before the rename and puts it back
                // at the same index.
                loc.name = newLocationName;
                CurrentSite.SetLocation(loc, index);

                selectedLocation = newLocationName;
            }
                else
                {
                    // For a duplicate name the page marker gets its old name back before the
                    // warning is shown.
                    var script = "renameMarker(" + toJsString(locationId) + ", " + toJsString(oldLocationName) + ");";
                    await ExecuteScript(script);

                    MessageBox.Show("You must enter a unique location name!", SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Reached when the name is unchanged or the rename succeeded; the site information is
            // written out after the preferences are reloaded.
            RetrieveSiteSpecificWindowPreferences();
            CurrentSite.WriteSiteInformation();

            RefreshLocations();
        }


        private static string toJsString(object value)
        {
            // Convert.ToString returns an empty string for null. The ?? covers a value whose
            // ToString returns null.
            string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\'' || c == '\\' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.Append('"').ToString();
        }

        /// <summary>
        /// Deletes one online location row for the current site, then refreshes the location list.
        /// </summary>
        private void deleteOnlineLocation(string locationID, bool refereshMap)
        {
            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            ds.LoadLocationBySiteId(currentSiteId);
            ds.DeleteOnlineLocation(locationID);

            RefreshLocations();
        }

        /// <summary>
        /// Loads the site's drawing rows, deletes the shape with this id, and refreshes the
        /// location list.
        /// </summary>
        private void deletePoly(string locationID)
        {
            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            ds.LoadDrawingBySiteId(currentSiteId);
            ds.DeletePoly(locationID);

            RefreshLocations();
        }

        /// <summary>
        /// Returns a location name not yet in the list by adding " (n)". If "Stand" and "Stand (1)"
        /// exist, the first free name is "Stand (2)". A free name comes back as given.
        /// </summary>
        string getValidNewLocationName(string locationName)
        {
            string newLocationName = locationName;
            bool found = false;
            int counter = 1;

            if (locationNameExists(locationName))
            {
                while (!found)
                {
                    newLocationName = locationName + " (" + counter.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";

                    found = !locationNameExists(newLocationName);
                    // Counting starts again from 1 on each call, so gaps such as a free "(1)"
                    // beside a taken "(2)" are reused.
                    counter++;
                }
            }

            return newLocationName;
        }

        /// <summary>
        /// Reports whether any row of the location list has this text, ignoring case with the
        /// invariant culture.
        /// </summary>
        bool locationNameExists(string locationName)
        {
            bool nameExists = false;

            foreach (ListViewItem item in cameraLocationList.Items)
            {
                if (string.Compare(item.Text, locationName, true, CultureInfo.InvariantCulture) == 0)
                {
                    nameExists = true;
                    break;
                }
            }

            return nameExists;
        }

        public void testClick()
        {
            MessageBox.Show("testing");
        }

        private void toggleOnlineLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // When the label mentions "online" in any case, the site is switched to online mode
            // with the online icon set. Any other text switches it back to offline mode. loadSite
            // then rebuilds the view for the new mode.
            if (toggleOnlineLinkLabel.Text.ToLower(CultureInfo.InvariantCulture).Contains("online"))
            {
                CurrentSite.IsOnlineSite = true;
                cameraLocationList.SmallImageList = locListViewOnlineImgList;
            }
            else
            {
                CurrentSite.IsOnlineSite = false;
                cameraLocationList.SmallImageList = locListViewImgList;
            }

            loadSite();
        }

        private void cameraLocationList_Click(object sender, System.EventArgs e)
        {
            // Highlights the clicked location on the map only for an online site with a web
            // connection, matching the marker by the list row's text.
            if (CurrentSite.IsOnlineSite)
            {
                if (isWebConnected)
                {
                    runMapAction("highlightMarker", cameraLocationList.SelectedItems[0].Text);
                }
            }
        }

        /// <summary>
        /// Saves the position and collapsed state of both splitters to user preferences, but only
        /// while the map tab (index 0) is showing, where the splitters are on screen.
        /// </summary>
        private void writeSplitterPrefsForDependingOnCurrentTab()
        {
            // Only need to do all this if the splitters were viewable before switching tabs.
            if (mainTabControl.SelectedIndex == 0)
            {
                UserPrefs.GetInstance().Set("HORIZONTALSPLITTERLOC", horizontalSplitter.SplitPosition.ToString(CultureInfo.InvariantCulture));
                UserPrefs.GetInstance().Set("VERTICALSPLITTERLOC", verticalSplitter.SplitPosition.ToString(CultureInfo.InvariantCulture));
                UserPrefs.GetInstance().Set("HORIZONTALSPLITTERISCOLLAPSED", horizontalSplitter.IsCollapsed.ToString());
                UserPrefs.GetInstance().Set("VERTICALSPLITTERISCOLLAPSED", verticalSplitter.IsCollapsed.ToString());
            }
        }

        /// <summary>
        /// Each tab link saves the splitters, shows a wait cursor and switches tab. Clicking the
        /// link of the tab already shown does nothing. The cursor goes back to default in
        /// mainTabControl_SelectedIndexChanged.
        /// </summary>
        private void mapLinkButton_LinkButtonClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (mainTabControl.SelectedIndex != 0)
            {
                writeSplitterPrefsForDependingOnCurrentTab();

                this.Cursor = Cursors.WaitCursor;
                mainTabControl.SelectedIndex = 0;
            }
        }

        private void quickSearchLinkButton_LinkButtonClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (mainTabControl.SelectedIndex != 1)
            {
                writeSplitterPrefsForDependingOnCurrentTab();

                this.Cursor = Cursors.WaitCursor;
                mainTabControl.SelectedIndex = 1;
            }
        }

        private void calbemexNewsLinkButton_LinkButtonClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (mainTabControl.SelectedIndex != 2)
            {
                writeSplitterPrefsForDependingOnCurrentTab();

                this.Cursor = Cursors.WaitCursor;
                mainTabControl.SelectedIndex = 2;
            }
        }

        private void buckPatternLinkButton_LinkButtonClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (mainTabControl.SelectedIndex != 3)
            {
                writeSplitterPrefsForDependingOnCurrentTab();

                this.Cursor = Cursors.WaitCursor;
                mainTabControl.SelectedIndex = 3;
            }
        }


        /// <summary>
        /// Runs after any tab switch. It resets the cursor set by the link handlers, marks the
        /// matching link as selected and enables the View menu only on the map tab. It also does
        /// each tab's own loading: tab 1 refreshes quick search and tab 3 opens the buck pattern
        /// page.
        /// </summary>
        private async void mainTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;

            if (mainTabControl.SelectedIndex == 0)
            {
                viewMenuItem.Enabled = true;

                mapLinkButton.Selected = true;
                quickSearchLinkButton.Selected = false;
                calbemexNewsLinkButton.Selected = false;
                buckPatternLinkButton.Selected = false;
            }
            else if (mainTabControl.SelectedIndex == 1)
            {
                viewMenuItem.Enabled = false;

                mapLinkButton.Selected = false;
                quickSearchLinkButton.Selected = true;
                calbemexNewsLinkButton.Selected = false;
                buckPatternLinkButton.Selected = false;

                refreshQuickSearch();
            }
            else if (mainTabControl.SelectedIndex == 2)
            {
                viewMenuItem.Enabled = false;

                mapLinkButton.Selected = false;
                quickSearchLinkButton.Selected = false;
                calbemexNewsLinkButton.Selected = true;
                buckPatternLinkButton.Selected = false;
            }
            else if (mainTabControl.SelectedIndex == 3)
            {
                mapLinkButton.Selected = false;
                quickSearchLinkButton.Selected = false;
                calbemexNewsLinkButton.Selected = false;
                buckPatternLinkButton.Selected = true;

                string url = string.Empty;

                if (isWebConnected)
                {
                    url = "http://maps.example/BuckPattern.htm";

                    try
                    {
                        // Adds the application name, version, OS version and a new GUID to the
                        // query string, so each load asks for a URL not seen before.
                        url = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}?app={1}&appVersion={2}&os={3}&guid={4}", url, GlobalFunctions.GetAppName(), Application.ProductVersion, System.Environment.OSVersion.VersionString, System.Guid.NewGuid());

                        // CoreWebView2 is null until this initialisation finishes, so Navigate has
                        // to wait for it. Errors from either call are shown in a message box.
                        await buckPatternWebView2.EnsureCoreWebView2Async();

                        buckPatternWebView2.CoreWebView2.Navigate(url);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    MessageBox.Show("Unable to find an internet connection. The map could not be updated.",
                        GlobalFunctions.GetAppName(), MessageBoxButtons.OK);
                }
            }
            else
            {
                viewMenuItem.Enabled = false;

                mapLinkButton.Selected = false;
                quickSearchLinkButton.Selected = false;
                calbemexNewsLinkButton.Selected = false;
            }
        }

        /// <summary>
        /// The two temperature menu items act as a pair: clicking the unchecked one saves its unit
        /// and swaps the checks, while clicking the checked one changes nothing.
        /// </summary>
        private void preferredTempFahrenheitMenuItem_Click(object sender, EventArgs e)
        {
            if (!preferredTempFahrenheitMenuItem.Checked)
            {
                UserPrefs.GetInstance().Set("PREFERREDTEMPUNIT", "F");
                preferredTempCelciusMenuItem.Checked = false;
                preferredTempFahrenheitMenuItem.Checked = true;
            }
        }

        private void preferredTempCelciusMenuItem_Click(object sender, EventArgs e)
        {
            if (!preferredTempCelciusMenuItem.Checked)
            {
                UserPrefs.GetInstance().Set("PREFERREDTEMPUNIT", "C");
                preferredTempFahrenheitMenuItem.Checked = false;
                preferredTempCelciusMenuItem.Checked = true;
            }
        }

        private void welcomeGuideMenuItem_Click(object sender, EventArgs e)
        {
            HelpDialog helpDialog = new HelpDialog();
            helpDialog.ShowDialog(this);
        }

        /// <summary>
        /// Asks for a CSV file name and runs the census export on a BackgroundWorker. The menu item
        /// is disabled until the worker completes, whether it succeeds or fails.
        /// </summary>
        private void exportCensusDataMenuItem_Click(object sender, EventArgs e)
        {
            // Reset before each export; the ProgressChanged handler counts it up.
            exportCensusDataImageCount = 0;
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "csv";
            saveDialog.Filter = "CSV Files|*.csv";
            saveDialog.Title = "Save Exported Image Data As...";

            if (DialogResult.OK == saveDialog.ShowDialog())
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.DoWork += new DoWorkEventHandler(censusExportBackgroundWorker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(censusExportBackgroundWorker_RunWorkerCompleted);
                worker.ProgressChanged += new ProgressChangedEventHandler(censusExportBackgroundWorker_ProgressChanged);


                MessageBox.Show("The export may take a few minutes. You may continue using " + GlobalFunctions.GetAppName() + " in the meantime. You will be notified when the export is complete.", GlobalFunctions.GetAppName() + " Census Data Export");

                exportCensusDataMenuItem.Enabled = false;

                // Stored in a field because the completion handler opens this same file.
                exportCensusDataFileName = saveDialog.FileName;

                worker.RunWorkerAsync(exportCensusDataFileName);
            }
        }

        /// <summary>
        /// Runs on a worker thread. The worker is passed to ExportCensusData so the export can
        /// report its stage through ReportProgress.
        /// </summary>
        private void censusExportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = CalbemexData.CalbemexMapViewDataSet.ExportCensusData(e.Argument.ToString(), (sender as System.ComponentModel.BackgroundWorker));
        }

        /// <summary>
        /// Re-enables the menu item first, so a new export is possible even when this one failed.
        /// </summary>
        private void censusExportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            exportCensusDataMenuItem.Enabled = true;

            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                textStatusBarPanel.Text = "Ready";
                return;
            }

            textStatusBarPanel.Text = "Census Data Export is complete";

            // Yes is the default button. The file name is then handed to Process.Start.
            if (DialogResult.Yes == MessageBox.Show("The Census Data Export is complete. Would you like to open the CSV file now?", GlobalFunctions.GetAppName() + " Census Data Export", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1))
            {
                System.Diagnostics.Process.Start(exportCensusDataFileName);
            }

            textStatusBarPanel.Text = "Ready";
        }

        /// <summary>
        /// The progress value is a stage code, not a percentage: 1 is preparing, 2 is one step of
        /// gathering, 3 is saving, and anything else shows a general message.
        /// </summary>
        private void censusExportBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            int perc = e.ProgressPercentage;
            switch (perc)
            {
                case 1:
                    textStatusBarPanel.Text = "Census Data Export: Preparing data...";
                    break;
                case 2:
                    // The post-increment shows the count from before this call, so the first
                    // report reads 0.
                    textStatusBarPanel.Text = string.Format("Export Census Data: Gathering data from {0} images.", exportCensusDataImageCount++.ToString());
                    break;
                case 3:
                    textStatusBarPanel.Text = "Census Data Export: Saving to file...";
                    break;
                default:
                    textStatusBarPanel.Text = "Exporting Census Data...";
                    break;
            }
        }

        private void checkForUpdatesMenu_Click(object sender, EventArgs e)
        {
            SilentImageUtilities.GlobalFunctions.CheckForUpdates();
        }

        private void exportTagDataMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Moves the whole current site folder to a folder the user picks, then reloads the window
        /// from the saved preferences.
        /// </summary>
        private void changeSiteFolderMenuItem_Click(object sender, System.EventArgs e)
        {
            ChangeImageDirectory directory = new ChangeImageDirectory(calbemexImgPath, true);
            directory.ShowDialog(this);

            // Nothing happens when the dialog returns no folder or the current one.
            if ((directory.GetLocation() != null) && (directory.GetLocation() != calbemexImgPath)) //if a new directory was chosen
            {
                if (Directory.Exists(directory.GetLocation())) //if the new directory specified exists
                {
                    string newPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", directory.GetLocation());
                    // Built by direct concatenation, so the chosen folder is expected to end with
                    // a separator, e.g. "D:\Photos\" + "Farm".
                    string newSitePath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", newPath, CurrentSite.SiteName);
                    string oldSitePath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", CurrentSite.SitePath);
                    // An existing site folder of the same name is not overwritten or merged; the
                    // user gets a warning instead.
                    if (!Directory.Exists(newSitePath)) //if the site doesn't already exist in the new directory
                    {
                        // notify users of the windows to avoid inconsistency
                        if (!SiteController.NotifyWindows(CurrentSite.SitePath, string.Empty))
                        {
                            // the user canceled the change site folder operation
                            return;
                        }

                        {
                            DirectoryInfo directoryInfo = new DirectoryInfo(oldSitePath);
                            FileInfo fileInfo = new FileInfo(oldSitePath);

                            // The map image is disposed and cleared before the move, so the
                            // picture box no longer holds it.
                            if (mapPicBox.Image != null)
                            {
                                mapPicBox.Image.Dispose();
                                mapPicBox.Image = null;
                            }

                            try
                            {
                                Cursor.Current = Cursors.WaitCursor;

                                SilentImageUtilities.GlobalFunctions.DirectoryMove(oldSitePath, newSitePath);

                                // The site paths are updated in memory and written out only after
                                // the folder move returned without an exception.
                                CurrentSite.RenameSitePaths(newPath, CurrentSite.SiteName);
                                CurrentSite.WriteSiteInformation();

                                // The new folder and site name are saved before MainWindow_Load
                                // runs, so the reload reads the new location.
                                UserPrefs.GetInstance().Set("CALBEMEXIMAGESPATH", newPath);

                                UserPrefs.GetInstance().Set("CURRENTSITE", CurrentSite.SiteName);
                                UserPrefs.GetInstance().Save();
                                MainWindow_Load(null, null);
                                return; //housekeeping...
                            }
                            catch (IOException exception)
                            {
                                MessageBox.Show(exception.Message, SilentImageUtilities.MapViewConstants.APPNAME);
                                return; //housekeeping...
                            }
                            finally
                            {
                                // Resets the cursor after both the success return and the
                                // IOException return.
                                Cursor.Current = Cursors.Default;
                            }
                        }
                    }
                    else //the site already exists in the new directory; user should try to merge them
                    {
                        MessageBox.Show("A site already exists with that name in the new folder.", SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else //the new directory doesn't exist
                {
                    MessageBox.Show("Please select a site", SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
        }

        /// <summary>
        /// Copies the map of the site chosen in the dialog into the current site.
        /// </summary>
        private void importSiteMapMenuItem_Click(object sender, System.EventArgs e)
        {
            CopySiteDialog dialog = new CopySiteDialog(currentSiteId);

            if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog())
            {
                copySiteMap(dialog.SiteId);
            }
        }

        private void forceSiteSyncMenuItem_Click(object sender, System.EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show(string.Format("This process will re-synchronize all of your image files with the {0} database. {0} typically takes care of this process automatically in the background as you are working. You should only use this option if you are certain you want to re-load all image data. This process could take a while.\r\n\r\nAre you sure you want to continue?", GlobalFunctions.GetAppName(), GlobalFunctions.GetAppName()), GlobalFunctions.GetFullAppName(), MessageBoxButtons.YesNo))
            {
                DatabaseSync databaseSync = new DatabaseSync();
                // A full re-sync of the current site runs first, then the database cleanup.
                databaseSync.ReSyncSite(currentSiteId);

                cleanupDataFile();
            }

        }

        private void cleanupDataMenuItem_Click(object sender, System.EventArgs e)
        {
            cleanupDataFile();
        }

        private void cleanupDataFile()
        {
            MessageBox.Show("Cleaning up data file");

            // Cleanup is refused while a database sync is in progress, so the two do not run at
            // the same time.
            if (!DatabaseSync.IsSyncInProgress)
            {
                // The progress dialog is shown around CleanupDatabase and stopped after the result
                // message.
                ProgressDialog.Instance().ShowTaskLabel("Cleaning Up Data File");
                ProgressDialog.Instance().Start("Please Wait", true);


                if (!DatabaseManager.Instance.CleanupDatabase())
                {
                    MessageBox.Show("The cleanup process could not be completed. Please try again later.", GlobalFunctions.GetFullAppName());
                }
                else
                {
                    MessageBox.Show("The cleanup process is complete.", GlobalFunctions.GetFullAppName());
                }

                ProgressDialog.Instance().Stop();
            }
            else
            {
                MessageBox.Show("The data file is busy right now. Please try again in a few minutes.", GlobalFunctions.GetFullAppName());
            }
        }

        /// <summary>
        /// Copies another site's map settings and its marker locations into the current site. Each
        /// copied location gets a folder, a new id and the current site id, and then the site is
        /// reloaded.
        /// </summary>
        private void copySiteMap(string sourceSiteId)
        {
            CopySiteDialog dialog = new CopySiteDialog(currentSiteId);

            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            // Copies the map settings from the source site to the current one.
            ds.CopySiteMap(sourceSiteId, currentSiteId);

            ds.LoadLocationBySiteId(sourceSiteId);

            // Single quotes are doubled for the DataTable filter, so "Bob's Farm" becomes 'Bob''s
            // Farm'. Select returns an array, so adding rows inside the loop does not change what
            // is iterated.
            foreach (CalbemexMapViewDataSet.LocationRow rRow in ds.Location.Select("site_id = '" + (sourceSiteId ?? string.Empty).Replace("'", "''") + "'"))
            {
                // Only rows with a marker type are copied.
                if (!rRow.Ismarker_type_idNull())
                {

                    string name = rRow.location_name;

                    // A location whose name already exists in the current site is skipped, with no
                    // folder and no row.
                    if (CurrentSite.IsLocation(name) < 0)
                    {
                        // The new folder goes under the directory of the site selected in the site
                        // combo box.
                        DirectoryInfo dataDir = new DirectoryInfo(sites[siteComboBox.SelectedIndex]);
                        dataDir.CreateSubdirectory(name);

                        // it is copied directly from source site,
                        // so the structure should be exactly same
                        // we just need change site_id to currentSiteId
                        CalbemexMapViewDataSet.LocationRow newRow = ds.Location.NewLocationRow();
                        // All columns are copied first; then the key and site id are replaced so
                        // the new row does not collide with its source.
                        newRow.ItemArray = rRow.ItemArray;
                        newRow.location_id = Guid.NewGuid().ToString();
                        newRow.site_id = currentSiteId;
                        ds.Location.AddLocationRow(newRow);
                    }
                }
            }
            // Saves every added row in one call, after the loop.
            ds.SaveLocation();

            // Rebuilds the view so the copied locations appear.
            loadSite();
        }

        private void xpNoticeButton_Click(object sender, EventArgs e)
        {
            this.xpNoticePanel.Hide();
        }

        private void xpNoticePanel_Resize(object sender, EventArgs e)
        {
            // Limits the label's width so its text wraps clear of the button, with 24 pixels to
            // spare. For example, a 400-pixel panel and a 75-pixel button give 301. A height of 0
            // sets no height limit.
            this.xpNoticeLabel.MaximumSize = new Size(xpNoticePanel.Width - this.xpNoticeButton.Width - 24, 0);
        }

        private void buckPatternWebView2_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            string locationName = CurrentSite.SiteName;
            // Lets the buck pattern page load files from the site folder under the host name
            // "images." plus the site name. The mapping is set once the WebView2 core is ready.
            buckPatternWebView2.CoreWebView2.SetVirtualHostNameToFolderMapping("images." +  locationName, CurrentSite.SitePath, Microsoft.Web.WebView2.Core.CoreWebView2HostResourceAccessKind.Allow);
        }
    }
}
