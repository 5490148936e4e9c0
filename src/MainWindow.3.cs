/*
 * Handles the main window's site, camera-location and map work. A site is a folder under
 * calbemexImgPath that holds an .ini file, a copied map image and one subfolder for each camera
 * location. Most handlers follow one pattern: change CurrentSite in memory, call
 * RetrieveSiteSpecificWindowPreferences, call CurrentSite.WriteSiteInformation, then refresh the
 * location list, the combo boxes or the map. The handlers share several fields: currentSite (the
 * site name), selectedLocation (the highlighted location name), addCamTag (whether a left click
 * places a marker) and the sites array, which is indexed by the site combo box's position. Map
 * clicks are turned into points, hit-tested through CurrentSite.IsLocation, and then lead to
 * selecting, viewing or pinning a location.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

using SilentImageDialogs;
using SilentImageUtilities;
using CalbemexData;

namespace SilentImage
{
    /// <summary>
    /// Main Window
    /// </summary>
    
     public partial class MainWindow : System.Windows.Forms.Form
    {
        
        #region Site

        /// <summary>
        /// Creates a new site when the dialog returns OK and the name is not already a folder. The
        /// site gets a folder, a first location folder, an empty .ini file and the default map, and
        /// the location buttons are left disabled until something is selected.
        /// </summary>
        private void createSiteLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {         
            // The second argument is false here and true in the rename handler.
            newSiteDlg dlg = new newSiteDlg(isWebConnected, false);

            if (DialogResult.OK == dlg.ShowDialog())
            {
                // A site is one folder under calbemexImgPath, so an existing folder with that name
                // means the name is taken. The path is a plain concatenation, so calbemexImgPath
                // must end with a separator.
                if (false == Directory.Exists(string.Format(CultureInfo.InvariantCulture, "{0}{1}", calbemexImgPath, dlg.SiteName)))
                {
                    // Update the Current Site
                    //
                    currentSite = dlg.SiteName;                                        
                    
                    // Make the Directory for the New Site
                    //
                    string newSiteName = string.Format(CultureInfo.InvariantCulture, "{0}{1}", calbemexImgPath, dlg.SiteName);
                    
                    // The new site folder is made first, so the location subfolder and the .ini
                    // file below have a place to go.
                    DirectoryInfo di = Directory.CreateDirectory(newSiteName);               
                    // This folder name has to match the one setupDefaultMap looks for, or the
                    // default marker is never placed.
                    di.CreateSubdirectory("Camera Location 1");
                    
                    // Create an Empty .ini file for the Site 
                    //
                    newSiteName = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}.ini", newSiteName, di.Name);
                    // The .ini path is the site folder plus a file named after the folder. For a
                    // site "North", that gives "North\North.ini".
                    FileInfo fi = new FileInfo(newSiteName);
                    // Create returns an open stream, and closing it at once leaves an empty file
                    // with no handle held for the later write.
                    fi.Create().Close();
                    
                    // SetSite and Add a Location to the new site         
                    //            
                    CurrentSite.SetupSite(calbemexImgPath, dlg.SiteName, dlg.OnlineSite);
                    // AddLocation is called only after SetupSite, so it works on the site that was
                    // just set up.
                    CurrentSite.AddLocation();
                    
                    // Window preferences are gathered before each WriteSiteInformation call in
                    // this file, so the written .ini carries them along with the site data.
                    RetrieveSiteSpecificWindowPreferences();
                    CurrentSite.WriteSiteInformation();

                    // The map box is hidden and the background picture shown until setupDefaultMap
                    // loads the copied map.
                    ResetPictureArea();
                    
                    // This depends on currentSite having been set above, because both the map copy
                    // and the folder check build their paths from it.
                    setupDefaultMap();

                    // No location is selected in a brand-new site, so the location commands start
                    // disabled.
                    addLocationButton.Enabled = false;
                    deleteLocationButton.Enabled = false;
                    viewImagesButton.Enabled = false;
                    otherLocationTasksButton.Enabled = false;

                    // RefreshSites runs after the .ini is written, so the new site's data is
                    // already on disk when the list is rebuilt.
                    RefreshSites();                    

                    // Only a created site takes the copied map; after a rejected name currentSite
                    // still names the previously loaded site.
                    if (dlg.CopySiteMap)
                    {
                        // The map chosen by default above is then replaced with the map of the
                        // site picked in the dialog.
                        copySiteMap(dlg.SiteIdToCopyFrom);
                    }
                }
                else
                {
                    // The name matches an existing folder, so nothing is created and the current
                    // site stays loaded.
                    MessageBox.Show("You must enter a unique site name.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }            
        }

        /// <summary>
        /// Gives a new site its first map and places "Camera Location 1" on it. setupMap clears
        /// every marker point, so the association has to come after it.
        /// </summary>
        private void setupDefaultMap()
        {
            // The default map is read from an Images folder next to the running executable.
            string startupPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            string initialMapFile = startupPath + @"\Images\DefaultMap.jpg";

            // setupMap copies the image into currentSite's folder, so currentSite must already
            // name the new site.
            setupMap(initialMapFile);
            // The marker is placed only if the first location folder exists. For a site made by
            // createSiteLink_LinkClicked, it does.
            if (Directory.Exists(calbemexImgPath + currentSite + "\\Camera Location 1"))
            {
                // The point (300, 200) is a fixed spot in picture-box pixels. It gives the
                // location res 2 and a valid position, so it shows as a placed pin.
                AssociateLocation("Camera Location 1", new System.Drawing.Point(300, 200));
            }
        }

        /// <summary>
        /// This copies the chosen image into the site folder and makes it the site map. All
        /// existing marker points are cleared, because they were placed relative to the old
        /// picture. If the copy fails, the site keeps its map and its points.
        /// </summary>
        private void setupMap(string filename)
        {
            // The placeholder picture is hidden while the map is replaced.
            BackgroundImagePictureBox.Hide();
            
            // The copied file keeps the name that GlobalFunctions.FormatName returns for the
            // source path.
            string name = GlobalFunctions.FormatName(filename);

            // Ensure disposal of an existing image in the PictureBox.
            if (mapPicBox.Image != null)
            {
                // The current image is disposed before the copy, so a map file it was loaded from
                // can be overwritten.
                mapPicBox.Image.Dispose();
                mapPicBox.Image = null;
            }

            // The target is the site folder plus the formatted name. For example, calbemexImgPath
            // "C:\Img\" with site "North" and name "map.jpg" gives "C:\Img\North\map.jpg".
            string mapPath = string.Format(CultureInfo.InvariantCulture, "{0}{1}\\{2}", calbemexImgPath, currentSite, name);

            // Overwrite is true, so a file of the same name already in the site folder is replaced
            // without asking.
            try
            {
                // The same file as source and target, a read-only target or a refused access
                // fails here, before the site is changed.
                File.Copy(filename, mapPath, true);
            }            
            catch (Exception ex) when (ex is IOException || ex is System.UnauthorizedAccessException)
            {
                // Only IO and access errors are caught here. Any other exception from the copy
                // goes to the caller.
                MessageBox.Show(
                    string.Format(CultureInfo.CurrentCulture, "Error loading map\n\nCause:\n{0}", ex.Message),
                    MapViewConstants.APPNAME
                    );
                // The old image was disposed above, so the old map is loaded again to avoid
                // leaving the box empty.
                LoadMapPictureBox(CurrentSite.MapPath);
                return;
            }

            // MapPath is changed only after the copy has worked, and points are voided in the same
            // step, because marker positions refer to the old picture.
            CurrentSite.MapPath = mapPath;
            CurrentSite.VoidPointData();

            // The new MapPath and the cleared points are saved before the map is shown, and
            // RefreshLocations then reads them back.
            RetrieveSiteSpecificWindowPreferences();

            CurrentSite.WriteSiteInformation();

            // The map is loaded from the path now stored on the site, which is the copied file and
            // not the source.
            LoadMapPictureBox(CurrentSite.MapPath);

            // RefreshLocations reads the site back from disk and re-selects selectedLocation, so
            // the list matches what was just written.
            RefreshLocations();
        }       

        /// <summary>
        /// Renames the selected site. It moves the folder, updates the paths held by CurrentSite,
        /// replaces the .ini files and refreshes the site list. Other viewer windows are asked
        /// first, and a refusal stops the rename before anything changes.
        /// </summary>
        private void renameSiteLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            if (-1 != siteComboBox.SelectedIndex)
            {
                // The second argument is true for a rename. The create handler passes false.
                newSiteDlg dlg = new newSiteDlg(isWebConnected, true);
                
                siteComboBox.SelectedItem.ToString();

                // The dialog opens showing the current name of the selected site.
                dlg.SiteName = siteComboBox.SelectedItem.ToString();
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    // A new name that already exists as a folder is rejected, as in site creation.
                    // MoveTo could not use it as a target in any case.
                    if (false == Directory.Exists(string.Format(CultureInfo.InvariantCulture, "{0}{1}", calbemexImgPath, dlg.SiteName)))                    
                    {
                        // Notifiy all other Image viewer windows that this site is ABOUT TO BE deleted 
                        // so any open files in that site can be closed
                        //                        
                        if (false == SiteController.NotifyWindows(CurrentSite.SitePath, string.Empty))
                        {
                            // A window that refused the notice leaves the folder, the files and
                            // the map untouched.
                            return;
                        }
                        
                        // Rename the Site Folder
                        //
                        DirectoryInfo di = new DirectoryInfo(string.Format(CultureInfo.InvariantCulture, "{0}{1}", calbemexImgPath, currentSite));
                        
                        // Ensure disposal of an existing image in the PictureBox.
                        if (mapPicBox.Image != null)
                        {
                            // The map file lives inside the folder being moved, so its image is
                            // released before the move.
                            mapPicBox.Image.Dispose();
                            mapPicBox.Image = null;
                        }

                        try
                        {                            
                            // Only the folder is moved. Every path CurrentSite holds still points
                            // at the old name until the next call.
                            di.MoveTo(string.Format(CultureInfo.InvariantCulture, "{0}{1}", calbemexImgPath, dlg.SiteName));

                            // Rename existing File Location Path with dlg.SiteName
                            //
                            string sitePath = CurrentSite.SitePath;
                            // This must run before the GetFiles call below, because that call
                            // reads CurrentSite.SitePath and would otherwise look in the old
                            // folder.
                            CurrentSite.RenameSitePaths(calbemexImgPath, dlg.SiteName);

                            // Delete the old .ini file(s)                            
                            //
                            string[] iniFile = Directory.GetFiles(CurrentSite.SitePath, "*.ini");
                            foreach (string oldIni in iniFile)
                            {
                                try
                                {
                                    // A failed delete is shown and the loop moves on to the next
                                    // file. It does not stop the rename.
                                    GlobalFunctions.DeleteFile(oldIni, false, false);
                                }
                                catch (System.IO.IOException ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                            }
                            
                            // Write out the Site Information to the New ini file
                            //                    
                            RetrieveSiteSpecificWindowPreferences();
                            // This writes the .ini under the new name. currentSite is then taken
                            // from CurrentSite, so the two stay in step.
                            CurrentSite.WriteSiteInformation();
                            currentSite = CurrentSite.SiteName;

                            // Registry settings are written only after currentSite holds the new
                            // name.
                            WriteRegistrySettings();
                            
                            // RefreshSites rebuilds the site list after the rename.
                            RefreshSites();
                        }
                        catch (System.IO.IOException ex)
                        {                            
                            // An IO failure from the move, the file listing or the write is shown.
                            // The steps already done are not undone.
                            MessageBox.Show(ex.Message, MapViewConstants.APPNAME);
                        }
                    }
                    else
                    {
                        MessageBox.Show("You must enter a unique site name.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
            else
            {
                MessageBox.Show("Please select a site", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Deletes the selected site after confirmation. It removes the site folder, picks a
        /// neighbouring site to show next, deletes the site's database rows and refreshes. The last
        /// remaining site cannot be deleted.
        /// </summary>
        private void deleteSiteLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            #region Error Checking
            
            // Nothing is selected, so there is nothing to delete.
            if (-1 == siteComboBox.SelectedIndex)
            {
                MessageBox.Show("Please select a site", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }      

            // With one site or none, the delete is refused, so a site always remains afterwards.
            if (siteComboBox.Items.Count <= 1)
            {
                MessageBox.Show("You only have one site. The last site cannot be deleted.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            #endregion

            // Only the Yes answer goes on. Any other answer leaves the site alone.
            if(DialogResult.Yes == MessageBox.Show("All images and videos in all camera locations for the site will be deleted.\n\nDo you want to continue?", MapViewConstants.APPNAME, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                // Notifiy all other Image viewer windows that this site is ABOUT TO BE deleted 
                // so any open files in that site can be closed
                //                        

                if (false == SiteController.NotifyWindows(CurrentSite.SitePath, string.Empty))
                {
                    return;
                }

                // Ensure disposal of an existing image in the PictureBox.
                if (mapPicBox.Image != null)
                {
                    // The map image comes from the site folder, so it is released before the
                    // folder is deleted.
                    mapPicBox.Image.Dispose();
                    mapPicBox.Image = null;
                }

                // Delete the Site Folder
                //
                int newSelectedIdx = -1;
                
                try
                {
                    // Set the cursor to wait
                    this.Cursor = Cursors.WaitCursor;

                    // The site to show next is the one after the deleted site, or the one before
                    // it if the deleted site is last. With 3 sites, deleting index 2 picks 1, and
                    // deleting index 0 picks 1.
                    int siteIndex = siteComboBox.SelectedIndex;
                    if (siteIndex == siteComboBox.Items.Count - 1)
                    {
                        // The count is at least 2 here, so siteIndex - 1 is at least 0.
                        newSelectedIdx = siteIndex - 1;
                    }
                    else
                    {
                        newSelectedIdx = siteIndex + 1;
                    }

                    // The sites array runs parallel to the combo box, so this is the folder of the
                    // selected site.
                    GlobalFunctions.DeleteFile(sites[siteComboBox.SelectedIndex], true, true);
                    
                    // The cursor is reset on both the success path and the IO error path.
                    this.Cursor = Cursors.Default;
                }
                catch (IOException ex)
                {
                    // On failure the database rows are kept, and the method returns before
                    // currentSite is changed.
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(ex.Message, MapViewConstants.APPNAME);
                    // The site stays, with its rows: what is left of its folder is loaded again.
                    loadSite();
                    return;
                }
                
                // newSelectedIdx is still -1 only if no neighbour was picked. Item 0 is then
                // used.
                if (newSelectedIdx >= 0)
                {
                    // currentSite now names the neighbour. The combo box itself changes only when
                    // RefreshSites runs.
                    currentSite = siteComboBox.Items[newSelectedIdx].ToString();
                }
                else
                {
                    currentSite = siteComboBox.Items[0].ToString();
                }
                
                // Delete the site from the database
                CalbemexData.CalbemexMapViewDataSet dset = new CalbemexData.CalbemexMapViewDataSet();
                // The database rows are removed only after the folder delete has worked.
                dset.DeleteSite(CurrentSite.SiteId);

                // Update the site projects
                //
                RefreshSites();
            }
            
        }

        #endregion

        #region Locations

        /// <summary>
        /// Rebuilds the location list and combo box from the site data on disk, then re-selects
        /// selectedLocation, or the first item if that name is gone. With no site selected, the
        /// list is simply cleared.
        /// </summary>
        private void RefreshLocations()
        {
            if (-1 != siteComboBox.SelectedIndex)
            {
                // Read the current site information from the drive                
                CurrentSite.ReadSiteInformation();

                // Wipe the Icons List
                //
                ResetLocationListImages();

                // Update the location comboboxes                     
                CurrentSite.RefreshLocations(cameraLocationList, locationComboBox, 0);

                // The status bar is filled from the freshly read data.
                FillStatusBar();

                // Items are matched against selectedLocation by exact, case-sensitive text.
                int selectedIndex = -1;
                // Find the Selected Index
                foreach (ListViewItem item in cameraLocationList.Items)
                {                    
                    if (item.Text == selectedLocation)
                    {
                        selectedIndex = item.Index;
                        break;
                    }
                }

                if (selectedIndex != -1)
                {
                    // Setting Selected raises the list's SelectedIndexChanged event, which
                    // highlights the marker and syncs the combo box.
                    cameraLocationList.Items[selectedIndex].Selected = true;
                    cameraLocationList.EnsureVisible(selectedIndex);
                }
                else if (cameraLocationList.Items.Count > 0)
                {
                    // A missing name falls back to the first item, so a list with items is never
                    // left without a selection here.
                    cameraLocationList.Items[0].Selected = true;
                    cameraLocationList.EnsureVisible(0);
                }
            }
            else
            {
                cameraLocationList.Items.Clear();
            }      
   
            //  Enable/Disable location work controls
            //
            EnableDisableLocationControls();
        }

        /// <summary>
        /// Moves the combo box to selectedLocation only when it is not already there, so no extra
        /// SelectedIndexChanged is raised. For an empty or unknown name, FindStringExact returns
        /// -1.
        /// </summary>
        private void SetLocationInComboBox()
        {
            // This check breaks the loop between the two controls. The combo box handler selects
            // the list item, the list handler calls back here, and the indices already match.
            if (locationComboBox.SelectedIndex != locationComboBox.FindStringExact(selectedLocation))
            {              
                locationComboBox.SelectedItem = selectedLocation;
            }
        }

        /// <summary>
        /// Mirrors a combo box choice into the location list. Selecting the list item raises that
        /// list's own handler.
        /// </summary>
        private void locationComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (locationComboBox.SelectedIndex == -1)
            {
                // -1 means the box was cleared, and there is nothing to mirror.
                return;
            }
            
            // The combo box items are strings, so the cast matches how they are added.
            selectedLocation = (string)locationComboBox.SelectedItem;
            
            int selectedIndex = -1;
            // Find the Selected Index
            foreach (ListViewItem item in cameraLocationList.Items)
            {
                if (item.Text == selectedLocation)
                {
                    selectedIndex = item.Index;
                    break;
                }
            }

            if (selectedIndex != -1)
            {
                cameraLocationList.Items[selectedIndex].Selected = true;
                cameraLocationList.EnsureVisible(selectedIndex);
            }
            else if (cameraLocationList.Items.Count > 0)
            {
                // A name not found in the list falls back to the first item, as in
                // RefreshLocations.
                cameraLocationList.Items[0].Selected = true;
                cameraLocationList.EnsureVisible(0);
            }           
        }        

        /// <summary>
        /// Opens a viewer for the double-clicked location if its folder exists and holds at least
        /// one image or video.
        /// </summary>
        private void OnCameraLocationListDblClk(object sender, System.EventArgs e)
        {
            if (0 != cameraLocationList.SelectedIndices.Count)
            {
                // The site folder comes from the sites array at the combo box index, and the
                // location folder comes from CurrentSite.
                string sitePath = sites[siteComboBox.SelectedIndex];

                // Get the path to the selected collection
                //
                string[] locationPaths = CurrentSite.LocationPaths();

                // Get the index
                //
                int index = CurrentSite.IsLocation(cameraLocationList.SelectedItems[0].Text);
                
                // Get the path to the Location                
                //
                string strSearchPath = locationPaths[index];

                if (Directory.Exists(strSearchPath))
                {
                    // Check to see if there are any images in this Location
                    //
                    if (0 < CurrentSite.FindTotalImages(strSearchPath))
                    {
                        // AttachViewer receives the site folder and the location folder. The third
                        // argument is false.
                        SiteController.AttachViewer(sitePath, strSearchPath, false);
                    }
                    else
                    {                          
                        MessageBox.Show("No Images or Videos Found!", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBox.Show(string.Format(CultureInfo.CurrentCulture, "{0}{1}", "Error loading site/location. Could not find the folder:\n\n", strSearchPath), MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        
        /// <summary>
        /// Resets the icon of every list item through SetLocationListIcon, except for an online
        /// site while connected, where the icons are left alone.
        /// </summary>
        private void ResetLocationListImages()
        {
            // Wipe the Icons List
            //
            foreach (ListViewItem lvItem in cameraLocationList.Items)
            {
                // The condition does not depend on the item, so for an online, connected site the
                // loop changes nothing.
                if ((false == CurrentSite.IsOnlineSite) || (false == isWebConnected))
                {                    
                    CurrentSite.SetLocationListIcon(lvItem);
                }
            }
        }
 
        /// <summary>
        /// Handles a change of list selection. It clears all highlights, marks the first selected
        /// location with res 2 if it has a pin on the map, saves that, repaints the map and list,
        /// and syncs the combo box and the command states.
        /// </summary>
        private void cameraLocationList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // All highlights are cleared first, so only the newly selected location ends up
            // marked.
            CurrentSite.ResetIcons();
            ResetLocationListImages();

            // If any locations are selected, then we need to hilite them
            //
            if (0 != cameraLocationList.SelectedIndices.Count)
            {
                // With no locations in the site data, the selection is ignored apart from the
                // syncing steps at the end.
                if (CurrentSite.Locations.GetSize() > 0)
                {
                    // Only the first selected item is used, even if several are selected.
                    selectedLocation = cameraLocationList.Items[cameraLocationList.SelectedIndices[0]].Text;
                    
                    // Get the Index of the location that is selected
                    // 
                    int siIndex = CurrentSite.IsLocation(selectedLocation);
                    
                    // Get the Location point at the index that is selected
                    // 
                    Location tempLocation = CurrentSite.GetLocation(siIndex);

                    // Only set this if the location has a valid x and y
                    if (tempLocation.pt.X > 0 && tempLocation.pt.Y > 0)
                    {
                        // res 2 is the same value that SelectLocation and AssociateLocation set on
                        // the chosen location.
                        tempLocation.res = 2;

                        if ((false == CurrentSite.IsOnlineSite) || (false == isWebConnected))
                        {
                            CurrentSite.SetLocationListIcon(cameraLocationList.Items[cameraLocationList.SelectedIndices[0]]);
                        }

                        // The changed copy is written back at its index. The save below then
                        // persists it.
                        CurrentSite.SetLocation(tempLocation, siIndex);

                        RetrieveSiteSpecificWindowPreferences();

                        CurrentSite.WriteSiteInformation();
                    }

                    // The remove-pin menu item's state is set for the selected location's index.
                    EnableRemovePinMenuItem(siIndex);
                    
                    // Force a repaint of the PictureBox to draw any Markers,
                    // then refresh the state of the ListView.
                    mapPicBox.Refresh();
                    cameraLocationList.Refresh();

                    addLocationButton.Enabled = true;
                }                
            }
            else
            {
                // An empty selection clears selectedLocation, so a later RefreshLocations falls
                // back to the first item.
                selectedLocation = "";
                CurrentSite.ResetIcons();
                mapPicBox.Refresh();
                
                if (cameraLocationList.SelectedItems.Count > 0)
                {
                    runMapAction("highlightMarker", cameraLocationList.SelectedItems[0].Text);
                }
            }
            
            // Done last so the combo box follows whatever the list now shows, including an empty
            // selection.
            SetLocationInComboBox();

            //  Enable/Disable location work controls
            //
            EnableDisableLocationControls();
        }

        /// <summary>
        /// Enables every location command if and only if a list item is selected, and writes the
        /// view button's caption from that item's name.
        /// </summary>
        private void EnableDisableLocationControls()
        {
            bool
                enableDisable = false;
            
            if (0 != cameraLocationList.SelectedIndices.Count)
            {
                enableDisable = true;
            }
            
            viewImagesButton.Enabled = enableDisable;

            if (0 == cameraLocationList.SelectedIndices.Count)
            {
                viewImagesAtCurrentLocationButton.Text = "View Pics/Vids";
            }
            else
            {
                // The caption uses the first selected item's text. For "Gate", it reads "View
                // Images/Videos at Gate".
                viewImagesAtCurrentLocationButton.Text = string.Format(CultureInfo.CurrentCulture, "View Images/Videos at {0}", cameraLocationList.SelectedItems[0].Text);
            }
            viewImagesAtCurrentLocationButton.Enabled = enableDisable;
            deleteLocationButton.Enabled = enableDisable;
            otherLocationTasksButton.Enabled = enableDisable;
            renameCurrentLocationMenu.Enabled = enableDisable;
            deleteCurrentLocationMenu.Enabled = enableDisable;
            viewLocationImagesMenu.Enabled = enableDisable;
            searchLocationImagesMenu.Enabled = enableDisable;
            importLocationMenu.Enabled = enableDisable;
            locationViewImagesMenu.Enabled = enableDisable;
            locationImportMenu.Enabled = enableDisable;

            SearchImagesMenuItem.Enabled = enableDisable;

            if (enableDisable)
            {
                // Remove pin is enabled only when the item's ImageIndex is above 0, as set by the
                // icon code.
                removePin.Enabled = (cameraLocationList.SelectedItems[0].ImageIndex > 0);
            }
            else
            {
                removePin.Enabled = enableDisable;
            }
        }

        /// <summary>
        /// Adds a location folder and record to the selected site. The name comes from
        /// webNewLocationName when that is set, otherwise from the dialog. The new location has no
        /// pin yet.
        /// </summary>
        private void addLocationButton_Click(object sender, System.EventArgs e)
        {
            // The first tab is shown first, so the list and map being changed are visible.
            mainTabControl.SelectedIndex = 0;
            
            if (-1 == siteComboBox.SelectedIndex)
            {
                MessageBox.Show("Please select a site", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string strPath = sites[siteComboBox.SelectedIndex];

            string strName = string.Empty;
            
            // Instantiate the dialog box and show it
            //
            newLocationDlg dlg = new newLocationDlg();

            // A non-empty webNewLocationName skips the dialog. In that case GetDesc below reads a
            // dialog that was never shown.
            if (webNewLocationName.Length > 0)
            {
                strName = webNewLocationName;
            }
            else
            {
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    strName = dlg.GetName();
                }
            }

            // Check whether the name is unique
            //
            if (strName.Length > 0)
            {
                // IsLocation returns a negative index when the name is unused.
                if (0 > CurrentSite.IsLocation(strName))
                {
                    // The folder goes under the site folder. For example, "C:\Img\North" with
                    // "Gate" gives "C:\Img\North\Gate".
                    strPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", strPath, strName);
                    try
                    {
                        // Add the Location Folder
                        //
                        Directory.CreateDirectory(strPath);

                        // (-10, -10) marks a location with no pin. The positive-coordinate check
                        // in the selection handler rejects it.
                        m_locationId = CurrentSite.AddLocation(strName, dlg.GetDesc(), 0, new System.Drawing.Point(-10, -10));

                        RetrieveSiteSpecificWindowPreferences();

                        // Update the current site information
                        //
                        CurrentSite.WriteSiteInformation();

                        // Refresh the locations
                        //
                        RefreshLocations();

                        // The new item is selected after the refresh, which raises the selection
                        // handler for it.
                        foreach (ListViewItem lvItem in cameraLocationList.Items)
                        {
                            if (lvItem.Text == strName)
                            {
                                lvItem.Selected = true;
                                lvItem.EnsureVisible();
                                break;
                            }
                        }

                        // Notify other windows that a new location has been added
                        //
                        SiteController.NotifySearchWindowOfNewLocation(CurrentSite.SitePath);
                    }
                    catch (System.IO.PathTooLongException ex)
                    {
                        // Only PathTooLongException is caught here. Any other exception from
                        // creating the folder goes to the caller.
                        MessageBox.Show(
                            string.Format("The location name is too long. The full path cannot exceed 256 characters.\n\n{0}", strPath),
                            MapViewConstants.APPNAME
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Warning
                            );
                    }
                }
                else
                {
                    MessageBox.Show("You must enter a unique location name!", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }            
        }
        
        /// <summary>
        /// Edits the selected location. A name that is unchanged apart from case updates only the
        /// description. A real rename moves the folder, renames the database row and the map
        /// marker, and then stores the new name. Either way the site is saved and the list
        /// refreshed.
        /// </summary>
        private async void editLocationButton_Click(object sender, System.EventArgs e)
        {
            mainTabControl.SelectedIndex = 0;
            string strPath = string.Empty;
            
            if (0 < cameraLocationList.SelectedIndices.Count)
            {
                // Get the path at the index
                int index = CurrentSite.IsLocation(cameraLocationList.SelectedItems[0].Text);
                // The path at the location's index is used only as the folder to report in
                // NotifyWindows.
                strPath = CurrentSite.LocationPaths()[index];
                
                editLocationDlg dlg = new editLocationDlg();
                Location loc = CurrentSite.GetLocation(index);
                string locName = loc.name;
                dlg.LocName = loc.name;
                dlg.LocDesc = loc.desc;

                if (DialogResult.OK == dlg.ShowDialog())
                {
                    // The name comparison ignores case, so "gate" to "Gate" counts as unchanged
                    // and is never renamed.
                    if (dlg.LocName.Equals(locName, System.StringComparison.InvariantCultureIgnoreCase))
                    {                        
                        loc.desc = dlg.LocDesc;
                        CurrentSite.SetLocation(loc, index);
                    }
                    else
                    {
                        // Notifiy all other Image viewer windows that this site is ABOUT TO BE deleted 
                        // so any open files in that site can be closed
                        //                        
                        string locationPath = strPath;
                        // Viewers are told about this location's folder, and a refusal cancels the
                        // rename with nothing changed.
                        if (false == SiteController.NotifyWindows(CurrentSite.SitePath, locationPath))
                        {
                            return;
                        }
                        
                        // Check to see if the location name exists already
                        //
                        string locationName = dlg.LocName.Trim();
                        
                        if (0 > CurrentSite.IsLocation(locationName))
                        {
                            string strNewName = string.Format(CultureInfo.InvariantCulture, "{0}{1}\\{2}", calbemexImgPath, currentSite, locationName);                                                
                            
                            // Rename the Folder first, so a folder that cannot be moved leaves the
                            // database and the map marker as they were.
                            //
                            try
                            {
                                DirectoryInfo di = new DirectoryInfo(string.Format(CultureInfo.InvariantCulture, "{0}{1}\\{2}", calbemexImgPath, currentSite, locName));
                                
                                di.MoveTo(strNewName);
                            }
                            catch (System.IO.PathTooLongException ex)
                            {
                                MessageBox.Show(
                                    string.Format("The location name is too long. The full path cannot exceed 256 characters.\n\n{0}", strNewName)
                                    , MapViewConstants.APPNAME
                                    , MessageBoxButtons.OK
                                    , MessageBoxIcon.Warning
                                    );
                                return;
                            }
                            catch (IOException ex)
                            {
                                MessageBox.Show(ex.Message, MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // A failed move returns before the database, the marker or the
                                // site data are changed.
                                return;
                            }

                            Location lt = CurrentSite.GetLocation(index);

                            // The dataset loads the current site's locations before renaming this
                            // one by its id.
                            CalbemexMapViewDataSet dsetFAKE = new CalbemexMapViewDataSet();
                            dsetFAKE.LoadLocationBySiteId(currentSiteId);
                            dsetFAKE.RenameLocation(lt.id, locationName);

                            // Backslashes are escaped before quotes, so the backslash added before
                            // a quote is not doubled. For example, a"b\c becomes a\"b\\c inside
                            // the script string.
                            string scriptName = locationName.Replace("\\", "\\\\").Replace("\"", "\\\"");
                            // This builds a script call such as renameMarker("7", "Gate"), with
                            // both the id and the name as quoted strings.
                            string command = "renameMarker(" + '"' + lt.id + '"' + ", " + '"' + scriptName + '"' + ");";
                            // await hands control back to the message loop until the script
                            // finishes. In WinForms the code after it runs on the UI thread again.
                            await ExecuteScript(command);
                            mapPicBox.Refresh();

                            loc.name = locationName;
                            loc.desc = dlg.LocDesc;
                            // The in-memory location gets its new name only after the folder, the
                            // database and the marker have been renamed.
                            CurrentSite.SetLocation(loc, index);

                            // selectedLocation follows the new name, so RefreshLocations
                            // re-selects the renamed item.
                            selectedLocation = locationName;
                        }
                        else
                        {
                            // The new name is already used by another location, so nothing is
                            // renamed, but the save below still runs.
                            MessageBox.Show("You must enter a unique location name!", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    
                    // Update the current site information
                    //
                    RetrieveSiteSpecificWindowPreferences();
                    // This save runs after each OK path, including the rejected-name case.
                    CurrentSite.WriteSiteInformation();

                    // RefreshLocations reads the file back and re-selects selectedLocation.
                    RefreshLocations();
                }
            }
            else
            {
                MessageBox.Show("Please select a location", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        
        private void deleteLocationButton_Click(object sender, System.EventArgs e)
        {
            // The first tab is shown before the location is removed.
            mainTabControl.SelectedIndex = 0;
            
            // Delete a location from the currently selected site
            //
            DeleteCameraLocation();
        }

        #endregion

        #region Map Area

        /// <summary>
        /// Shows the placeholder picture in place of the map.
        /// </summary>
        private void ResetPictureArea()
        {
            mapPicBox.Hide();

            // Clear the map
            mapPicBox.Refresh();
            
            BackgroundImagePictureBox.Show();
        }

        /// <summary>
        /// Chooses a new map image and passes it to setupMap. A site that already has a map asks
        /// for confirmation first. Picking the file that is already the map does nothing.
        /// </summary>
        private void loadMap_Click(object sender, System.EventArgs e)
        {
            bool loadNewMap = false;
            OpenFileDialog ofd = new OpenFileDialog();
            if (0 < CurrentSite.MapPath.Length)
            {
                LoadMapConfirmationDialog dlg = new LoadMapConfirmationDialog();
                // The help handler is attached only while the dialog is open and removed after it.
                // Removal works because delegates for the same method and target compare equal.
                dlg.TerraServerHelpRequested += new EventHandler(dlg_TerraServerHelpRequested);
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    loadNewMap = true;
                }
                dlg.TerraServerHelpRequested -= new EventHandler(dlg_TerraServerHelpRequested);
            }
            else
            {
                // A site with no map goes straight to the file dialog.
                loadNewMap = true;
            }

            if (loadNewMap)
            {
                ofd.Filter = "Image Files (*.BMP, *.JPG, *.JPEG, *.GIF, *.PNG, *.TIF, *.TIFF)|*.BMP;*.JPG;*.JPEG;*.GIF;*.PNG;*.TIF;*.TIFF";
                if (DialogResult.OK == ofd.ShowDialog())
                {
                    // The chosen path is lowered, so the copied map's file name ends up in lower
                    // case too.
                    ofd.FileName = ofd.FileName.ToLower(CultureInfo.InvariantCulture);
                    // Both paths are compared in lower case. For example, "C:\Maps\Site.JPG"
                    // matches a stored "c:\maps\site.jpg" and is skipped.
                    if (CurrentSite.MapPath.ToLower(CultureInfo.InvariantCulture) != ofd.FileName.ToLower(CultureInfo.InvariantCulture))
                    {
                        setupMap(ofd.FileName);
                    }
                }
            }
        }

        #endregion

        #region Image Map

        /// <summary>
        /// Draws the location markers over the map image, and only when an image is loaded.
        /// </summary>
        private void OnMapPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {            
            // Painting the map hides the placeholder, so the two never show together.
            BackgroundImagePictureBox.Hide();

            if (null != mapPicBox.Image)
            {
                // Overlay the Location Markers
                CurrentSite.PaintMapOverlay(e, MapPin);
            }
        }

        private void OnMapMouseEnter(object sender, System.EventArgs e)
        {
             // The marker cursor appears only while the window is in placing mode.
             if (addCamTag)
             {
                this.Cursor = mapLocCursor;
             }
        }

        private void OnMapMouseLeave(object sender, System.EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        #endregion

        #region Toolbar and Toolstrip Buttons
        
        /// <summary>
        /// Clicks on items that are not ToolStripButtons are ignored.
        /// </summary>
        private void MapPaletteToolbar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripButton btn = e.ClickedItem as ToolStripButton;
            if (btn != null)
            {
                handlePaletteChange(btn);
            }
        }

        /// <summary>
        /// Updates the placing-mode flag and the four check states that mirror it, then runs the
        /// load-map, view-images or marker-toggle action for the matching button. Placing a marker
        /// requires a visible map.
        /// </summary>
        private void handlePaletteChange(ToolStripButton button)
        {
            if (button == SelectBtn)
            {
                // The select tool always leaves placing mode.
                addCamTag = false;
            }
            
            if (button == CameraLocation)
            {
                if (true == mapPicBox.Visible)
                {
                    // The camera tool turns placing mode on only when a map is showing.
                    addCamTag = true;
                }
                else
                {
                    MessageBox.Show("You must have a Site Map loaded before you can place camera markers.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // The select tool and the marker controls are kept opposite each other after every
            // palette click.
            SelectBtn.Checked = !(addCamTag);
            CameraLocation.Checked = addCamTag;
            placeCameraMarkerButton.Checked = addCamTag;
            placeCameraMarkerMenuItem.Checked = addCamTag;

            if (button == loadMapToolbarButton)
            {                
                // The null arguments are not read by loadMap_Click.
                loadMap_Click(null, null);
                
            }

            if (button == viewImagesAtCurrentLocationButton)
            {
                locationViewImagesMenu_Click(null, null);
            }
            
            if (button == placeCameraMarkerButton)
            {                
                if(!mapPicBox.Visible)
                {
                    MessageBox.Show("You must have a Site Map loaded before you can place camera markers.", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // This button toggles the mode rather than setting it. A second click leaves
                // placing mode.
                addCamTag = !addCamTag;
                placeCameraMarkerButton.Checked = addCamTag;
                placeCameraMarkerMenuItem.Checked = addCamTag;
                SelectBtn.Checked = !(addCamTag);
                CameraLocation.Checked = addCamTag;
            }
        }
        #endregion

        #region PictureBox Mouse Events
       
        /// <summary>
        /// Sends map clicks to the left, double or right click handlers. The point is first moved
        /// up by one icon height.
        /// </summary>
        private void OnMapPBClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // e.Y is reduced by the height of the icon list's images. For example, a click at
            // (120, 80) with 16-pixel icons becomes (120, 64).
            Point p = new Point(e.X, e.Y - camLocationImgList.ImageSize.Height);
            if (e.Button == MouseButtons.Left)
            {
                if (e.Clicks == 1) //single left-click
                {
                    MapLeftClick(p);
                    // Focus goes to the list after the click, so its selection highlight shows.
                    cameraLocationList.Focus();
                }
                else if (e.Clicks == 2) //double left-click
                {
                    MapDblClick(p);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                MapRightClick(p);                
                cameraLocationList.Focus();
            }
        }

        /// <summary>
        /// In placing mode, the click adds a pin if NewLocationCheck accepts the point, then leaves
        /// placing mode. Otherwise it selects the location under the point, if there is one.
        /// </summary>
        private void MapLeftClick(Point p)
        {
            if (addCamTag)                              //PLACE NEW MARKER
            {                
                if (true == CurrentSite.NewLocationCheck(p))
                {
                    AddNewMapPin(p);
                    // Placing mode ends after a single successful pin, and both marker controls
                    // are unchecked.
                    addCamTag = false;
                    placeCameraMarkerButton.Checked = false;
                    placeCameraMarkerMenuItem.Checked = false;
                }
            }
            else
            {
                if (-1 != CurrentSite.IsLocation(p))
                {
                    // IsLocation is called twice with the same point, and the second result is the
                    // index that gets selected.
                    int index = CurrentSite.IsLocation(p);
                    SelectLocation(index);
                }
            }
        }

        /// <summary>
        /// Selects the location under a right click and opens its context menu at the adjusted
        /// point.
        /// </summary>
        private void MapRightClick(Point p)
        {
            int index = CurrentSite.IsLocation(p);
            if (-1 != index)
            {
                SelectLocation(index);
                EnableRemovePinMenuItem(index);                
                cameraLocationContextMenu.Show(mapPicBox, p);
            }
        }

        /// <summary>
        /// Double clicks open a viewer through ViewLocation.
        /// </summary>
        private void MapDblClick(Point p)
        {
            ViewLocation(p);
        }

        /// <summary>
        /// Asks whether a new pin belongs to an existing location or a new one. It then places the
        /// pin, saves the site and repaints.
        /// </summary>
        private void AddNewMapPin(Point p)
        {
            NewMapPointDlg dlg = new NewMapPointDlg();
            // Reading Handle creates the dialog's window handle before its location list is
            // filled.
            IntPtr handle = dlg.Handle;
            // The dialog's list is filled from the site with 1 as the third argument.
            // RefreshLocations passes 0 in the same position.
            CurrentSite.RefreshLocations(dlg.ExistingLocationItems, locationComboBox, 1);
            
            if(DialogResult.OK == dlg.ShowDialog()) // invokes the modal dialog
            {
                if (dlg.IsAssociation)
                {
                    AssociateLocation(dlg.ExistingSiteName, p);
                    // selectedLocation is set again after AssociateLocation, which has already
                    // refreshed the list.
                    selectedLocation = dlg.ExistingSiteName;
                }
                else
                {
                    AddNewLocationViaMap(dlg.GetName(), dlg.GetDesc(), 1, p);
                }

                ResetLocationListImages();

                // The site is saved again after the association or addition, which also save on
                // their own.
                RetrieveSiteSpecificWindowPreferences();
                CurrentSite.WriteSiteInformation();
                
                mapPicBox.Refresh();
            }
        }

        /// <summary>
        /// Creates a location with a pin at p and a folder of the same name in the selected site,
        /// then selects it. A name already in use is rejected.
        /// </summary>
        private void AddNewLocationViaMap(string name, string desc, int resource, Point p)
        {
            if (0 > CurrentSite.IsLocation(name))
            {
                // The record is added before the folder is made.
                CurrentSite.AddLocation(name, desc, resource, p);            
                
                // The folder is made under the combo box's site path in the sites array.
                DirectoryInfo di = new DirectoryInfo(sites[siteComboBox.SelectedIndex]);
                di.CreateSubdirectory(name);

                RetrieveSiteSpecificWindowPreferences();

                CurrentSite.WriteSiteInformation();

                // selectedLocation is set before RefreshLocations, so the new item ends up
                // selected.
                selectedLocation = name;
                RefreshLocations();
            }
            else
            {
                MessageBox.Show("You must enter a unique location name!", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Moves a named location's pin to p, marks it with res 2 and selects it. An unknown name
        /// changes nothing, but the site is still saved and refreshed.
        /// </summary>
        private void AssociateLocation(string name, Point p)
        {
            int index = CurrentSite.IsLocation(name);
            
            if (index >= 0)
            {
                Location loc = CurrentSite.GetLocation(index);
                // Location is changed as a copy and written back with SetLocation.
                loc.pt = p;
                loc.res = 2;
                
                CurrentSite.SetLocation(loc, index);

                selectedLocation = loc.name;
            }

            RetrieveSiteSpecificWindowPreferences();
            CurrentSite.WriteSiteInformation();
            RefreshLocations();

        }

        /// <summary>
        /// Removes the pin of the selected location. For an online site while connected, the work
        /// goes to deleteOnlineLocation. Otherwise the point is voided locally and the site is
        /// saved and refreshed.
        /// </summary>
        private void removePin_Click(object sender, System.EventArgs e)
        {
            mainTabControl.SelectedIndex = 0;            
            if(cameraLocationList.SelectedItems.Count > 0)
            {
                // Highlight the Selected Location Icon
                string strLocation = cameraLocationList.Items[cameraLocationList.SelectedIndices[0]].Text;

                // The index comes from the item's text, not from the list position.
                int m_index = CurrentSite.IsLocation(strLocation);
                
                if (true == CurrentSite.IsOnlineSite && true == isWebConnected)
                {
                    // deleteOnlineLocation receives the location id and false.
                    deleteOnlineLocation(CurrentSite.GetLocation(m_index).id, false);
                }
                else
                {
                    // Only this location's point is voided. The overload without an index, used in
                    // setupMap, clears every point.
                    CurrentSite.VoidPointData(m_index);                    
                    mapPicBox.Refresh();
                
                    RetrieveSiteSpecificWindowPreferences();
                    CurrentSite.WriteSiteInformation();
                    // RefreshSites rebuilds the site list, so the list and map pick up the voided
                    // pin.
                    RefreshSites();
                }
            }
        }
        #endregion

        #region Map Point Functions

        /// <summary>
        /// Makes the location at index the one selected. It clears other highlights, marks it with
        /// res 2, saves, selects its list item and sets its icon when the site is not online and
        /// connected.
        /// </summary>
        private void SelectLocation(int index)
        {
            Location temp = CurrentSite.GetLocation(index);
            CurrentSite.ResetIcons();
            ResetLocationListImages();
            // selectedLocation is set before the list item is selected, so the handler that
            // selecting raises sees the new name.
            selectedLocation = temp.name;
            temp.res = 2;
            
            CurrentSite.SetLocation(temp, index);

            RetrieveSiteSpecificWindowPreferences();

            CurrentSite.WriteSiteInformation();
            
            foreach (ListViewItem lvItem in cameraLocationList.Items)
            {
                if (lvItem.Text == temp.name)
                {
                    // Selecting the item raises the list's SelectedIndexChanged event, so that
                    // handler runs inside this loop.
                    lvItem.Selected = true;

                    if (true == CurrentSite.IsOnlineSite && true == isWebConnected)
                    {
                        // Online sites with a connection skip the local icon update, as in
                        // ResetLocationListImages.
                        break;
                    }
                    else
                    {
                        CurrentSite.SetLocationListIcon(lvItem);
                        break;
                    }
                }
            }

            cameraLocationList.Refresh();
            mapPicBox.Refresh();
        }

        /// <summary>
        /// Selects the location under p and opens a viewer on its folder if that folder exists and
        /// holds at least one image or video.
        /// </summary>
        private void ViewLocation(Point p)
        {
            // The site must also have at least one location path before anything happens.
            if(-1 != CurrentSite.IsLocation(p) && 0 < CurrentSite.LocationPaths().Length)
            {
                string sitePath = sites[siteComboBox.SelectedIndex];
                
                // Get the index
                //
                int m_index = CurrentSite.IsLocation(p);

                SelectLocation(m_index);

                // Get the path to the Location
                //
                Location l = CurrentSite.GetLocation(m_index);

                // The folder is built from the site path and the location's name, not from
                // LocationPaths as in the double-click handler.
                string strSearchPath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", sitePath, l.name);
                if (Directory.Exists(strSearchPath))
                {
                    // Check to see if there are any images in this Location
                    //
                    if (0 < CurrentSite.FindTotalImages(strSearchPath))
                    {
                        // The arguments match the list double-click path: site folder, location
                        // folder, false.
                        SiteController.AttachViewer(sitePath, strSearchPath, false);
                    }
                    else
                    {                        
                        MessageBox.Show("No Images or Videos Found!", MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    MessageBox.Show(string.Format(CultureInfo.CurrentCulture, "{0}{1}", "Error loading site/location. Could not find the folder:\n\n", strSearchPath), MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        #endregion

        #region Camera Setup Wizard events

        private void configureCameraLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // The link only calls CFCard.LaunchConfigApp with false. Nothing on this window
            // changes.
            CFCard.LaunchConfigApp(false);
        }        
        #endregion

        //class MainWindow
    }
}
