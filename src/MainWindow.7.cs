using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

using CalbemexData;
using SilentImageDialogs;
using SilentImageUtilities;

namespace SilentImage
{
    /// <summary>
    /// Menu, link and button handlers the designer wires, the memory card and autoplay entry points,
    /// and the calls into the web map pages.
    /// </summary>
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region Site menu

        private void newSiteMenu_Click(object sender, System.EventArgs e)
        {
            createSiteLink_LinkClicked(sender, null);
        }

        private void renameCurrentSiteMenu_Click(object sender, System.EventArgs e)
        {
            renameSiteLabel_LinkClicked(sender, null);
        }

        private void deleteCurrentSiteMenu_Click(object sender, System.EventArgs e)
        {
            deleteSiteLink_LinkClicked(sender, null);
        }

        /// <summary>
        /// Lists the sites under Site > Current Site; choosing one selects it in the site combo box,
        /// which loads it.
        /// </summary>
        private void currentSiteMenu_Popup(object sender, System.EventArgs e)
        {
            ListComboBoxItems(currentSiteMenu, siteComboBox, currentSite);
        }

        /// <summary>
        /// Fills a menu with the combo box's entries, the current one checked; choosing an entry
        /// selects it in the combo box, whose own handler then acts on it.
        /// </summary>
        private static void ListComboBoxItems(MenuItem menu, ComboBox comboBox, string current)
        {
            menu.MenuItems.Clear();
            foreach (object entry in comboBox.Items)
            {
                string text = entry.ToString();
                MenuItem item = new MenuItem(text, delegate { comboBox.SelectedItem = text; });
                item.RadioCheck = true;
                item.Checked = text == current;
                menu.MenuItems.Add(item);
            }
        }

        /// <summary>
        /// Tools > Settings > Image Folders: points the program at another images folder and reloads
        /// the sites from there.
        /// </summary>
        private void changeImageDirectoryMenuItem_Click(object sender, System.EventArgs e)
        {
            ChangeImageDirectory changeImages = new ChangeImageDirectory(calbemexImgPath, false);
            changeImages.ShowDialog(this);

            if (changeImages.GetLocation() != null && changeImages.GetLocation() != calbemexImgPath
                && Directory.Exists(changeImages.GetLocation()))
            {
                calbemexImgPath = changeImages.GetLocation();
                UserPrefs.GetInstance().Set("CALBEMEXIMAGESPATH", calbemexImgPath);
                UserPrefs.GetInstance().Set("CURRENTSITE", "");
                UserPrefs.GetInstance().Save();
                DatabaseSync sync = new DatabaseSync();
                sync.SyncNewSites();
                MainWindow_Load(null, null);
            }
        }

        private void loadMapMenu_Click(object sender, System.EventArgs e)
        {
            loadMap_Click(sender, e);
        }

        private void loadMapSiteLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            loadMap_Click(sender, null);
        }

        private void dlg_TerraServerHelpRequested(object sender, EventArgs e)
        {
            MessageBox.Show("A site map can be any picture of your property: an aerial photograph saved from a mapping web site, " +
                "a scanned topographic map or a hand-drawn sketch. Save it as a BMP, JPG, GIF, PNG or TIF file, then load it here.",
                MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Keeps the Map Cursor items in step with the palette's select and place buttons.
        /// </summary>
        private void mapCursorMenu_Popup(object sender, System.EventArgs e)
        {
            selectMarkerMenu.Checked = !addCamTag;
            placeCameraMenu.Checked = addCamTag;
        }

        private void selectMarkerMenu_Click(object sender, System.EventArgs e)
        {
            handlePaletteChange(SelectBtn);
        }

        private void placeCameraMenu_Click(object sender, System.EventArgs e)
        {
            handlePaletteChange(CameraLocation);
        }

        private void placeCameraMarkerMenuItem_Click(object sender, System.EventArgs e)
        {
            handlePaletteChange(placeCameraMarkerButton);
        }

        private void mapPicBox_Click(object sender, System.EventArgs e)
        {
            // The map takes the focus so the scroll wheel scrolls it.
            scrollingMapPanel.Focus();
        }

        #endregion

        #region Location menu and list

        /// <summary>
        /// Lists the locations under Location > Current Location; choosing one selects it.
        /// </summary>
        private void currentLocationMenu_Popup(object sender, System.EventArgs e)
        {
            ListComboBoxItems(currentLocationMenu, locationComboBox, selectedLocation);
        }

        private void menuItem13_Popup(object sender, System.EventArgs e)
        {
            EnableDisableLocationControls();
            addLocationMenu.Enabled = siteComboBox.SelectedIndex != -1;
            menuItem14.Enabled = removePin.Enabled;
        }

        private void cameraLocationContextMenu_Popup(object sender, System.EventArgs e)
        {
            if (cameraLocationList.SelectedItems.Count > 0)
            {
                EnableRemovePinMenuItem(CurrentSite.IsLocation(cameraLocationList.SelectedItems[0].Text));
            }
        }

        /// <summary>
        /// Remove Camera Marker is offered only for a location whose pin is on the map.
        /// </summary>
        private void EnableRemovePinMenuItem(int index)
        {
            bool placed = false;
            if (index >= 0 && index < CurrentSite.NumberOfLocations())
            {
                placed = CurrentSite.GetLocation(index).res > 0;
            }
            removePin.Enabled = placed;
            menuItem14.Enabled = placed;
        }

        /// <summary>
        /// Sorts the location list by name, turning the order round on each click.
        /// </summary>
        private void cameraLocationList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            cameraLocationList.Sorting = cameraLocationList.Sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
        }

        /// <summary>
        /// Delete removes the selected location; Enter opens its pictures.
        /// </summary>
        private void cameraLocationList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                deleteLocationButton_Click(sender, e);
            }
            else if (e.KeyCode == Keys.Enter)
            {
                OnCameraLocationListDblClk(sender, e);
            }
        }

        private void otherLocationTasksButton_Click(object sender, System.EventArgs e)
        {
            cameraLocationContextMenu_Popup(sender, e);
            cameraLocationContextMenu.Show(otherLocationTasksButton, new Point(otherLocationTasksButton.Width, 0));
        }

        private void viewImagesButton_Click(object sender, System.EventArgs e)
        {
            locationViewImagesMenu_Click(sender, e);
        }

        private void viewLocationImagesLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            locationViewImagesMenu_Click(sender, e);
        }

        /// <summary>
        /// Deletes the selected location after asking: its folder with its pictures and, through the
        /// sync that follows, its database rows.
        /// </summary>
        private void DeleteCameraLocation()
        {
            if (0 == cameraLocationList.SelectedItems.Count)
            {
                MessageBox.Show("Please select a location", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int index = CurrentSite.IsLocation(cameraLocationList.SelectedItems[0].Text);
            string locationPath = CurrentSite.LocationPaths()[index];
            string locationName = CurrentSite.GetLocation(index).name;

            if (DialogResult.Yes != MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                "All images and videos at {0} will be deleted.\n\nDo you want to continue?", locationName),
                MapViewConstants.APPNAME, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                return;
            }

            // Open viewers let go of the location's files before its folder goes.
            if (false == SiteController.NotifyWindows(CurrentSite.SitePath, locationPath))
            {
                return;
            }

            try
            {
                GlobalFunctions.DeleteFile(locationPath, true, true);
            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message, MapViewConstants.APPNAME);
                return;
            }

            DatabaseSync sync = new DatabaseSync();
            sync.SyncSite(currentSiteId, false);

            selectedLocation = string.Empty;
            RetrieveSiteSpecificWindowPreferences();
            CurrentSite.WriteSiteInformation();
            RefreshLocations();
            mapPicBox.Refresh();
        }

        #endregion

        #region Search, viewer and favorites

        private void SearchMenuItem_Click(object sender, System.EventArgs e)
        {
            mainTabControl.SelectedIndex = 0;
            if (-1 == siteComboBox.SelectedIndex)
            {
                MessageBox.Show("Please select a site", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ImageSearchWindow searchWindow = new ImageSearchWindow(CurrentSite.SitePath, string.Empty);
            searchWindow.Show();
        }

        private void searchSiteMenu_Click(object sender, System.EventArgs e)
        {
            SearchMenuItem_Click(sender, e);
        }

        private void SearchImagesMenuItem_Click(object sender, System.EventArgs e)
        {
            mainTabControl.SelectedIndex = 0;
            if (0 == cameraLocationList.SelectedItems.Count)
            {
                MessageBox.Show("Please select a location", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            int index = CurrentSite.IsLocation(cameraLocationList.SelectedItems[0].Text);
            ImageSearchWindow searchWindow = new ImageSearchWindow(CurrentSite.SitePath, CurrentSite.LocationPaths()[index]);
            searchWindow.Show();
        }

        private void searchLocationImagesLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SearchImagesMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Opens the viewer on the favorites folder under the images folder.
        /// </summary>
        private void viewFavorites()
        {
            string favoritesPath = string.Format(CultureInfo.InvariantCulture, "{0}My Favorite CALBEMEX Images", calbemexImgPath);
            if (Directory.Exists(favoritesPath) && GlobalFunctions.GetImageAndVideoFiles(favoritesPath, false).Length > 0)
            {
                SiteController.AttachViewer(favoritesPath, favoritesPath, false);
            }
            else
            {
                MessageBox.Show("No Images or Videos Found!", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void viewFavoritesMenuItem_Click(object sender, System.EventArgs e)
        {
            viewFavorites();
        }

        /// <summary>
        /// Hands the favorites folder to the desktop's file browser.
        /// </summary>
        private void openFavoritesMenuItem_Click(object sender, System.EventArgs e)
        {
            string favoritesPath = string.Format(CultureInfo.InvariantCulture, "{0}My Favorite CALBEMEX Images", calbemexImgPath);
            Directory.CreateDirectory(favoritesPath);
            try
            {
                Process.Start(favoritesPath);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show(ex.Message, MapViewConstants.APPNAME);
            }
        }

        private void setupKeywordMenu_Click(object sender, System.EventArgs e)
        {
            SetupKeywordsDialog dialog = new SetupKeywordsDialog();
            dialog.ShowDialog(this);
        }

        #endregion

        #region Memory card

        private void importCfCardImagesMenu_Click(object sender, System.EventArgs e)
        {
            importImagesLink_LinkClicked(sender, null);
        }

        private void previewCfCardImagesMenu_Click(object sender, System.EventArgs e)
        {
            previewImagesLink_LinkClicked(sender, null);
        }

        private void eraseCardLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string cfPath;
            string cfImagesPath;
            if (GlobalFunctions.DetectCFCard(out cfPath, out cfImagesPath, false, false))
            {
                CFCard.Path = cfPath;
                CFCard.ImagePath = cfImagesPath;
                this.Cursor = Cursors.WaitCursor;
                CFCard.EraseCFCard();
                this.Cursor = Cursors.Default;
            }
        }

        private void eraseCfCardMenu_Click(object sender, System.EventArgs e)
        {
            eraseCardLink_LinkClicked(sender, null);
        }

        /// <summary>
        /// Format (Repair) erases the whole card after asking.
        /// </summary>
        private void formatCFCardMenu_Click(object sender, System.EventArgs e)
        {
            string cfPath;
            string cfImagesPath;
            if (GlobalFunctions.DetectCFCard(out cfPath, out cfImagesPath, true, false))
            {
                if (DialogResult.Yes == MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                    "WARNING: Formatting your memory card will remove ALL data from the card.\n\nDrive: {0}\nVolume Label: {1}\n\nDo you want to continue?",
                    cfPath, GlobalFunctions.GetVolumeLabel(cfPath)), MapViewConstants.APPNAME, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
                {
                    this.Cursor = Cursors.WaitCursor;
                    GlobalFunctions.FormatDrive(cfPath);
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("The memory card was formatted.", MapViewConstants.APPNAME);
                }
            }
        }

        /// <summary>
        /// Tells how much room is left on the memory card.
        /// </summary>
        private void checkFreeSpaceLink_Click(object sender, System.EventArgs e)
        {
            string cfPath;
            string cfImagesPath;
            if (GlobalFunctions.DetectCFCard(out cfPath, out cfImagesPath, true, false))
            {
                DriveInfo drive = new DriveInfo(Path.GetFullPath(cfPath));
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, "Free space on the memory card: {0:N1} MB of {1:N1} MB",
                    drive.AvailableFreeSpace / 1048576.0, drive.TotalSize / 1048576.0), MapViewConstants.APPNAME);
            }
        }

        private void configureCameraMenuItem_Click(object sender, System.EventArgs e)
        {
            configureCameraLink_LinkClicked(sender, null);
        }

        /// <summary>
        /// Starts the memory card import for a drive that autoplay handed over.
        /// </summary>
        private void importDrive(string drivePath)
        {
            string imagesPath = Path.Combine(drivePath, "DCIM");
            if (!Directory.Exists(imagesPath))
            {
                imagesPath = drivePath;
            }
            importImages(drivePath, imagesPath);
        }

        /// <summary>
        /// Autoplay hands a drive path over in WM_COPYDATA; before Load it is kept for Load to import.
        /// START_LOAD brings the running window forward.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                COPYDATASTRUCT data = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
                if (mbLoaded)
                {
                    importDrive(data.lpData);
                }
                else
                {
                    mbImportDrivePath = data.lpData;
                }
                m.Result = new IntPtr(1);
                return;
            }
            if (START_LOAD != 0 && m.Msg == START_LOAD)
            {
                Activate();
                return;
            }
            base.WndProc(ref m);
        }

        #endregion

        #region View and help menus

        private void taskPaneMenuItem_Click(object sender, System.EventArgs e)
        {
            taskPane.Visible = !taskPane.Visible;
        }

        private void taskPane_VisibleChanged(object sender, System.EventArgs e)
        {
            taskPaneMenuItem.Checked = taskPane.Visible;
        }

        private void aboutMenu_Click(object sender, System.EventArgs e)
        {
            amv.ShowDialog(this);
        }

        /// <summary>
        /// Opens the user guide shipped beside the program with the desktop's handler.
        /// </summary>
        private void userGuideMenu_Click(object sender, System.EventArgs e)
        {
            string guide = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Help", "UserGuide.html");
            try
            {
                // Mono 6.6 and later no longer hand a document to the desktop's handler on Linux
                // (mono/mono#19836), so there the guide goes to xdg-open itself.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    Process.Start("xdg-open", "\"" + guide + "\"");
                }
                else
                {
                    Process.Start(guide);
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show(string.Format(CultureInfo.CurrentCulture, "The user guide could not be opened.\n\n{0}\n{1}", guide, ex.Message), MapViewConstants.APPNAME);
            }
        }

        #endregion

        #region Web map pages

        /// <summary>
        /// A page message is "type|action|value": the first two '|' split it, so the value may hold
        /// any text, '|' included. Missing parts come back empty.
        /// </summary>
        private static Tuple<string, string, string> GetActionValues(string message)
        {
            string[] parts = message.Split(new char[] { '|' }, 3);
            return new Tuple<string, string, string>(parts[0], parts.Length > 1 ? parts[1] : string.Empty, parts.Length > 2 ? parts[2] : string.Empty);
        }

        /// <summary>
        /// Runs a script in the online map page; nothing runs while the page has not been set up.
        /// </summary>
        private async Task ExecuteScript(string script)
        {
            if (webView21.CoreWebView2 != null)
            {
                await webView21.ExecuteScriptAsync(script);
            }
        }

        /// <summary>
        /// Runs a script in the online map page and returns the page's JSON answer ("" when the page
        /// is not set up).
        /// </summary>
        private async Task<string> ExecuteScriptForValue(string script)
        {
            if (webView21.CoreWebView2 == null)
            {
                return string.Empty;
            }
            return await webView21.ExecuteScriptAsync(script);
        }

        private async Task ExecuteBuckPatternScript(string script)
        {
            if (buckPatternWebView2.CoreWebView2 != null)
            {
                await buckPatternWebView2.ExecuteScriptAsync(script);
            }
        }

        /// <summary>
        /// Calls the online map page's runMapAction(action, value).
        /// </summary>
        private Task runMapAction(string action, string value)
        {
            return ExecuteScript("runMapAction(\"" + EncodeJsString(action) + "\", \"" + EncodeJsString(value) + "\");");
        }

        private void runActionButton_Click(object sender, System.EventArgs e)
        {
            runMapAction("getMapCollection", string.Empty);
        }

        private void webView21_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            textStatusBarPanel.Text = e.IsSuccess ? "Ready" : "The online map could not be loaded.";
        }

        #endregion
    }
}
