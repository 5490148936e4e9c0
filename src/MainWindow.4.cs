/*
 * Handles the main window's actions for previewing, importing and viewing images and videos from a
 * memory card or a chosen folder into the current site and location. It also builds the quick
 * search panel from keyword definitions, and reads and writes window preferences through
 * UserPrefs. Most handlers share the form's calbemexImgPath, currentSite and selectedLocation
 * fields and build the target folder as images path + site + "\\" + location + "\\". They check
 * that this folder exists before a wizard opens. After an import wizard closes they call
 * RefreshLocations and then CurrentSite.NotifyListeners. refreshQuickSearch picks and stores the
 * quick-search keyword and rebuilds the keyword combo box and category controls, detaching its own
 * change handlers while it sets their values, and ReadRegistrySettings and WriteRegistrySettings
 * restore and store the same set of preference keys.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

using CalbemexData;
using SilentImageUtilities;
using SilentImageDialogs;

namespace SilentImage
{
    /// <summary>
    /// Encompasses the entire mapview appllication.
    /// </summary>
    public partial class MainWindow : Form
    {
        #region Event Handlers
        /// <summary>
        /// Handles the click for the manage folders link label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManageFolders_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show("Manage Folders - Placeholder", SilentImageUtilities.MapViewConstants.APPNAME);
        }
        
        /// <summary>
        /// Handles the click for the preview images link label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void previewImagesLink_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            string cfPath;
            string cfImagesPath;
            // DetectCFCard fills both out values; the two false flags are passed through
            // unchanged, and when it returns false this handler does nothing further.
            if (SilentImageUtilities.GlobalFunctions.DetectCFCard(out cfPath, out cfImagesPath, false, false))
            {
                // A detected card whose images folder does not exist is reported as no card found,
                // not as an empty card.
                if(Directory.Exists(cfImagesPath))
                {
					// Only subfolders are counted, so a card holding files only directly in the
					// images folder is still reported as containing no images or videos.
					if (Directory.GetDirectories(cfImagesPath).Length != 0)
					{
						// The viewer is opened on the card's images folder with the literal string
						// "NULL" as its second argument and true as the flag, whereas the location
						// viewers pass a site name, a location path and false.
						SiteController.AttachViewer(cfImagesPath, "NULL", true);
					}
                    else
                    {
                        MessageBox.Show("Card Contains No Images or Videos", SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    MessageBox.Show("No Card Found", SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }           
            }
        }
        
        /// <summary>
        /// Sets up and displays the import images wizard.
        /// </summary>
        /// <param name="cfPath"></param>
        /// <param name="cfImagesPath"></param>        
        private void importImages(string cfPath, string cfImagesPath)
        {
        	// The card paths are stored on CFCard before the import, because ImportFromCFCard
        	// takes only the destination images path, site and location.
        	CFCard.Path = cfPath;
			CFCard.ImagePath = cfImagesPath;
			// The returned string is the path of the location that received the import; null or an
			// empty string means nothing was imported and the else branch only re-reads the site.
			string importedLocation = CFCard.ImportFromCFCard(calbemexImgPath, currentSite, selectedLocation);
			if (null != importedLocation && importedLocation.Length > 0)
			{
				// The site and location names are both derived from the returned path; currentSite
				// is updated before RefreshSites is called and selectedLocation after it.
				currentSite = SilentImageUtilities.GlobalFunctions.GetSite(importedLocation);
				RefreshSites();
				selectedLocation = SilentImageUtilities.GlobalFunctions.GetLocation(importedLocation);
				// FindStringExact returns -1 when no item matches exactly, which leaves the
				// location combo box with no selection.
				locationComboBox.SelectedIndex = locationComboBox.FindStringExact(selectedLocation);
				// Listeners are notified last, after currentSite, selectedLocation and the combo
				// box all reflect the imported location.
				CurrentSite.NotifyListeners();
			}
			else
			{
				// If there's no location to import, then you just want to re-read the site
				// information... this causes the list view to update if an image was deleted
				// from disk, for example.
				CurrentSite.ReadSiteInformation();
			}			
		}
        
        /// <summary>
        /// Handles the click on the import images link label.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void importImagesLink_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            string cfPath;
            string cfImagesPath;
            if (SilentImageUtilities.GlobalFunctions.DetectCFCard(out cfPath, out cfImagesPath, false, false))
            {
                // importImages is reached only with paths from a card that DetectCFCard reported
                // as present.
                importImages(cfPath, cfImagesPath);
            }

        }
        
        /// <summary>
        /// Handles the menu click for the import cf card item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cfCardImportMenu_Click(object sender, System.EventArgs e)
        {
            // The menu item reuses the link handler; that handler never reads its event args, so
            // passing null is harmless.
            this.importImagesLink_LinkClicked( sender, null );
        }
        
        /// <summary>
        /// Handles the menu click for the import from folders item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void folderImportMenu_Click(object sender, System.EventArgs e)
        {
			// The destination must end in a backslash, e.g. images path C:\Pics\, site Farm and
			// location Cam1 give C:\Pics\Farm\Cam1\; this only forms a valid path if
			// calbemexImgPath already ends in a backslash.
			string path = string.Format(CultureInfo.InvariantCulture,
				"{0}{1}\\{2}\\", calbemexImgPath, currentSite, selectedLocation);
			// The folder browser opens only when the current site/location folder exists;
			// otherwise an error message names the missing folder and nothing is imported.
			if (Directory.Exists(path))
			{
				if (DialogResult.OK == this.importFileBrowserDlg.ShowDialog())
				{
					// The wizard opens only if GetImageAndVideoFiles, called with false as its
					// second argument, finds at least one file in the chosen folder.
					if (GlobalFunctions.GetImageAndVideoFiles(this.importFileBrowserDlg.SelectedPath, false).Length > 0)
					{
						// Show ImportWizard with the path selected
						importWizard importWiz = new importWizard("Import From Folder",
								"Load New Images/Videos Wizard",
								this.importFileBrowserDlg.SelectedPath,
								false, calbemexImgPath, currentSite, selectedLocation, configAppPath);
						// ShowDialog blocks until the wizard closes, so the refresh calls below
						// run after the import has finished.
						importWiz.ShowDialog();

						// RefreshLocations runs before NotifyListeners, the same order every
						// import handler here uses.
						RefreshLocations();

						// Refresh the locations listview
						CurrentSite.NotifyListeners();
					}
					else
					{
						// The user-facing message uses CurrentCulture, while the folder path above
						// is built with InvariantCulture.
						MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
							"No images or videos found in {0}", this.importFileBrowserDlg.SelectedPath),
							SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
					}

				}
			}
			else
			{
				MessageBox.Show(
					string.Format(CultureInfo.CurrentCulture,
					"{0}{1}","Error loading site/location. Could not find the folder:\n\n", path),
					SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
        }
        
        /// <summary>
        /// Handles the cf card import for when the user has right clicked a particular location
        /// or location image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LocationContextCfCardImportMenu_Click(object sender, System.EventArgs e)
        {
        	// The first tab, index 0, is selected before the card check, so it changes even when
        	// no card is found.
        	mainTabControl.SelectedIndex = 0;
            string cfPath;
            string cfImagesPath;
            if (SilentImageUtilities.GlobalFunctions.DetectCFCard(out cfPath, out cfImagesPath, false, false))
            {
				// This path uses CurrentCulture where the folder handlers use InvariantCulture;
				// since only strings are inserted, both produce the same text.
				string path = string.Format(CultureInfo.CurrentCulture,
					"{0}{1}\\{2}\\",
					calbemexImgPath, currentSite, selectedLocation);

				if (Directory.Exists(path))
				{
		            // Compared with importWizard, ImportShortWizard receives the full destination
		            // folder path where the location name went, and true instead of false as the
		            // fourth argument.
		            ImportShortWizard importWiz
		            	= new ImportShortWizard("Import From Memory Card",
						                        "Load New Images/Videos Wizard",
						                        cfImagesPath,
						                        true,
						                        calbemexImgPath, currentSite, path, configAppPath);
		            // The modal wizard returns only after it closes, so the location refresh below
		            // sees the imported files.
		            importWiz.ShowDialog();
		            
		            // Locations are refreshed first and listeners notified afterwards, as in the
		            // other import handlers.
		            RefreshLocations();
		            
		            // Refresh the locations listview
					CurrentSite.NotifyListeners();
				}
				else
				{
					MessageBox.Show(
					string.Format(CultureInfo.CurrentCulture,
					"{0}{1}","Error loading site/location. Could not find the folder:\n\n",
					path),
					SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				}
            }
        }

        /// <summary>
        /// Handles the folder import for when the user has right clicked a particular location
        /// or location image.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LocationContextFolderImportMenu_Click(object sender, System.EventArgs e)
        {
        	// The first tab is selected before the folder check, so it changes even when the
        	// folder is missing and only an error is shown.
        	mainTabControl.SelectedIndex = 0;
			// Same destination format as folderImportMenu_Click, e.g. C:\Pics\ + Farm + Cam1 gives
			// C:\Pics\Farm\Cam1\.
			string path = string.Format(CultureInfo.InvariantCulture,
					"{0}{1}\\{2}\\", calbemexImgPath, currentSite, selectedLocation);
			if(Directory.Exists(path))
			{		
				if (DialogResult.OK == this.importFileBrowserDlg.ShowDialog())
				{
					// An empty chosen folder stops here with a message naming it, before any
					// wizard is created.
					if (GlobalFunctions.GetImageAndVideoFiles(this.importFileBrowserDlg.SelectedPath, false).Length > 0)
					{
						// Show ImportWizard with the path selected
						ImportShortWizard importWiz
							= new ImportShortWizard("Import From Memory Card",
						                        "Load New Images/Videos Wizard",
						                        importFileBrowserDlg.SelectedPath,
						                        false,						                        		
						                        calbemexImgPath, currentSite,
			               						  string.Format(CultureInfo.InvariantCulture,
								"{0}{1}\\{2}\\",
								calbemexImgPath, currentSite, selectedLocation)
						                        , configAppPath);
						                        
						// The destination passed to the wizard is the same path that was checked
						// above, formatted again from the current fields.
						importWiz.ShowDialog();
							
			            RefreshLocations();

						// Refresh the locations listview
						CurrentSite.NotifyListeners();
					}
					else
					{
						MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
							"No images or videos found in {0}", this.importFileBrowserDlg.SelectedPath),
							SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
					}
				}			
			}
			else
			{
				MessageBox.Show(
					string.Format(CultureInfo.CurrentCulture,
					"{0}{1}","Error loading site/location. Could not find the folder:\n\n",
					path),
					SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
        }
        
        /// <summary>
        /// Handles the view images from location link being clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void viewFromLocationLink_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The site is checked before the location; each failing check shows its own message
			// and nothing is opened.
			if (-1 == siteComboBox.SelectedIndex)
			{
				MessageBox.Show("Please select a site", SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else if (0 == cameraLocationList.SelectedIndices.Count)
			{
				MessageBox.Show("Please select a location", SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				// sites is indexed by the combo box position, so the two must list sites in the
				// same order.
				string selectedSite = sites[siteComboBox.SelectedIndex];
				// This local holds a full folder path and hides the selectedLocation field, which
				// is not changed here; the first selected row's position indexes LocationPaths, so
				// the list view rows must follow that order.
				string selectedLocation
					= CurrentSite.LocationPaths()[cameraLocationList.SelectedIndices[0]];

				// A missing folder is silently ignored here, while locationViewImagesMenu_Click
				// reports it.
				if (Directory.Exists(selectedLocation))
				{
                    // The viewer receives a site name, a location folder path and false.
                    SiteController.AttachViewer(selectedSite, selectedLocation, false);
				}
			}
		}
 
		/// <summary>
		/// Handles the refresh quick search button click.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void refreshQuickSearchButton_Click(object sender, System.EventArgs e)
        {
            refreshQuickSearch();
        }
        
        /// <summary>
        /// Refreshs the quick search criteria 
        /// </summary>
        private void refreshQuickSearch()
        {
			// A fresh data set is loaded on every refresh, and its keyword definitions drive both
			// the combo box and the category controls.
			CalbemexMapViewDataSet data = new CalbemexMapViewDataSet();
			data.LoadKeywordDefinitions();
			// With CaseSensitive false, the name filters in the Select calls below match
			// regardless of letter case.
			data.CaseSensitive = false;

			string keywordName = string.Empty;
			
			// The button text and top panel visibility are set on every refresh, even when no
			// keyword qualifies.
			refreshQuickSearchButton.Text = "Refresh Quick Search";
			quickSearchTopPanelMapView.Visible = true;

            // The stored name is kept only if a keyword with that name exists and has one of the
            // three EXIF types; otherwise it is cleared and the fallback below picks one.
            keywordName = UserPrefs.GetInstance().Get("KEYWORDCATEGORYNAMEFORQUICKSEARCH", "");
            
            if (keywordName.Length > 0)
            {
            	CalbemexMapViewDataSet.KeywordRow[] selectedRows
            		=  data.Keyword.Select(string.Format(CultureInfo.InvariantCulture,"name = '{0}'", keywordName.Replace("'", "''"))) as CalbemexMapViewDataSet.KeywordRow[];
            	if(0 != selectedRows.Length)
            	{
            		// Only the first matching row's type is checked.
            		SilentImageUtilities.KeywordTypeEnum kte = Keyword.KeywordTypeStringToEnum(selectedRows[0].keyword_type);
            		if(kte != KeywordTypeEnum.EXIF_CAMERA_TEMP &&
            		   kte != KeywordTypeEnum.EXIF_IMAGE_DATETIME &&
            		   kte != KeywordTypeEnum.EXIF_LOCATION)
            		{
            			keywordName = string.Empty;
            		}
            	}
            	else
            	{
            		keywordName = string.Empty;
            	}
            }

            // Fallback: the first keyword in table order whose type is one of the three EXIF
            // types; if there is none, keywordName stays empty.
            if (keywordName.Length == 0)
            {
            	foreach (CalbemexMapViewDataSet.KeywordRow keywordRow in data.Keyword)
            	{
            		SilentImageUtilities.KeywordTypeEnum kte = Keyword.KeywordTypeStringToEnum(keywordRow.keyword_type);
            		if(kte == KeywordTypeEnum.EXIF_CAMERA_TEMP ||
            		   kte == KeywordTypeEnum.EXIF_IMAGE_DATETIME ||
            		   kte == KeywordTypeEnum.EXIF_LOCATION)
            		{
            			keywordName = keywordRow.name;
            		}

            		if(keywordName.Length > 0)
            		{
            			break;
            		}
				}
            }
            
            // The chosen name, which may be empty, is stored so the next refresh starts from it.
            UserPrefs.GetInstance().Set("KEYWORDCATEGORYNAMEFORQUICKSEARCH", keywordName);


			// The handler is detached while the items are rebuilt and selected, because
			// quickSearchKeywordComboBox_SelectedIndexChanged calls refreshQuickSearch and would
			// otherwise re-enter this method.
			quickSearchKeywordComboBox.SelectedIndexChanged -= new EventHandler(this.quickSearchKeywordComboBox_SelectedIndexChanged);
			quickSearchKeywordComboBox.Items.Clear();
			ArrayList selectableKeywords = new ArrayList();
			
			// An empty filter with the sort column "name" returns every keyword ordered by name,
			// so the combo box lists names alphabetically.
			CalbemexMapViewDataSet.KeywordRow[] keywordRows = data.Keyword.Select("", "name") as CalbemexMapViewDataSet.KeywordRow[];
			for (int index = 0; index < keywordRows.Length; index++)
			{
				SilentImageUtilities.KeywordTypeEnum kte = Keyword.KeywordTypeStringToEnum(keywordRows[index].keyword_type);
        		if(kte == KeywordTypeEnum.EXIF_CAMERA_TEMP ||
        		   kte == KeywordTypeEnum.EXIF_IMAGE_DATETIME ||
        		   kte == KeywordTypeEnum.EXIF_LOCATION)
        		{
        			selectableKeywords.Add(keywordRows[index]);
        		}
			}
			foreach (CalbemexMapViewDataSet.KeywordRow row in selectableKeywords)
			{
				quickSearchKeywordComboBox.Items.Add(row.name);
				// The selection matches ignoring case; if several names differ only by case, the
				// last one added stays selected.
				if (0 == string.Compare(row.name, keywordName, true))
				{
					quickSearchKeywordComboBox.SelectedIndex = quickSearchKeywordComboBox.Items.Count - 1;
				}
			}
			quickSearchKeywordComboBox.SelectedIndexChanged += new EventHandler(this.quickSearchKeywordComboBox_SelectedIndexChanged);
			

			// The flag defaults to the string form of false; Convert.ToBoolean accepts True or
			// False in any letter case and throws FormatException on any other stored text.
			bool doBreakDown = Convert.ToBoolean(
							       	UserPrefs.GetInstance().Get(
									"DOQUICKSEARCHBREAKDOWN",  false.ToString()), CultureInfo.InvariantCulture);
			// CheckedChanged is detached while Checked is set, so its handler neither updates the
			// old controls nor writes the preference back.
			breakdownQuickSearchCheckBox.CheckedChanged  -= new EventHandler(this.breakdownQuickSearchCheckBox_CheckedChanged);    						            	
			breakdownQuickSearchCheckBox.Checked = doBreakDown;
			breakdownQuickSearchCheckBox.CheckedChanged  += new EventHandler(this.breakdownQuickSearchCheckBox_CheckedChanged);    	

			// The old category controls are removed before new ones are added; when no keyword row
			// matches, the panel stays empty.
			quickSearchFlowLayoutPanel.Controls.Clear();
			// This lookup uses keywordName after the fallback, with quotes doubled as before.
			CalbemexMapViewDataSet.KeywordRow[] selRows = data.Keyword.Select(string.Format(CultureInfo.InvariantCulture,"name = '{0}'", keywordName.Replace("'", "''"))) as CalbemexMapViewDataSet.KeywordRow[];
			if(0 != selRows.Length)
			{
				// Layout is suspended while the controls are added and resumed once at the end.
				quickSearchFlowLayoutPanel.SuspendLayout();
				CalbemexMapViewDataSet.KeywordRow selRow = selRows[0];
				// Possible values come back in sort_order, which sets the order of the controls in
				// the flow panel.
				CalbemexMapViewDataSet.Keyword_Possible_ValueRow[] possibleValues
					=  data.Keyword_Possible_Value.Select(
						string.Format(CultureInfo.InvariantCulture, "keyword_id = '{0}'"
							, selRow.keyword_id), "sort_order") as CalbemexMapViewDataSet.Keyword_Possible_ValueRow[];
				
				// pre-load the site and location caches
				CalbemexMapViewDataSet data2 = new CalbemexMapViewDataSet();
				// One data set with all sites and locations loaded is shared by every category
				// control created below.
				data2.LoadAllSitesAndLocations();

				for(int index = 0; index < possibleValues.Length; index++)
				{
					// Values marked hidden get no control.
					if(!possibleValues[index].hidden)
					{
						KeywordCategoryControl kwcc
							= new KeywordCategoryControl(calbemexImgPath,
							                             possibleValues[index].possible_value,
							                             possibleValues[index].keyword_possible_value_id, data2);
						// Each new control takes the breakdown setting read from the preferences
						// above.
						kwcc.ShowBreakdown = doBreakDown;
						quickSearchFlowLayoutPanel.Controls.Add(kwcc);
					}
				}
				quickSearchFlowLayoutPanel.ResumeLayout();
			}
        }
        
        /// <summary>
        /// Handles the signal that the keyword definitions were saved out from Manage Quicksearch.
        /// </summary>
        private void handleKeywordDefinitionsSaved(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Handle refreshing the quick search.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void refreshQuickSearchLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            refreshQuickSearch();
		}
		
		
		/// <summary>
        /// Handle changing the keyword you want to use to do the breakdown for the quick search.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void quickSearchKeywordComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// refreshQuickSearch detaches this handler while it selects items, so this runs on a
			// user change; the name is stored first so the refresh reads it back as the stored
			// choice.
			string keywordName = this.quickSearchKeywordComboBox.Items[this.quickSearchKeywordComboBox.SelectedIndex].ToString();
            UserPrefs.GetInstance().Set("KEYWORDCATEGORYNAMEFORQUICKSEARCH", keywordName);
            refreshQuickSearch();
		}
		
		/// <summary>
        /// Handle showing or hiding the data breakdown information in the quick search.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void breakdownQuickSearchCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// For each quick search keyword control set whether it's supposed to show breakdown or not
			foreach(Control control in quickSearchFlowLayoutPanel.Controls)
			{
				// Every control in the panel is treated as a KeywordCategoryControl, since
				// refreshQuickSearch adds only those.
				KeywordCategoryControl kcc = control as KeywordCategoryControl;
				kcc.ShowBreakdown = this.breakdownQuickSearchCheckBox.Checked;
			}
			// Stored as True or False, the form refreshQuickSearch parses back with
			// Convert.ToBoolean.
			UserPrefs.GetInstance().Set("DOQUICKSEARCHBREAKDOWN", this.breakdownQuickSearchCheckBox.Checked.ToString());
		}
		
		/// <summary>
        /// Handles the event where someone says exit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fileExitMenu_Click(object sender, System.EventArgs e)
        {
            // Save the size/position etc of the window.
            WriteRegistrySettings();
            // Site-specific window preferences are retrieved before WriteSiteInformation, the same
            // order ReadRegistrySettings uses when it creates the default site, and both happen
            // before Application.Exit.
            RetrieveSiteSpecificWindowPreferences();
            CurrentSite.WriteSiteInformation();
            Application.Exit();
        }

        
        /// <summary>
        /// Handles the event where the user says view images from a location via the context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void locationViewImagesMenu_Click(object sender, System.EventArgs e)
		{
			// Switches to the first tab before validating, so it changes even when a message is
			// shown instead.
			mainTabControl.SelectedIndex = 0;
			if (-1 == siteComboBox.SelectedIndex)
			{
				MessageBox.Show("Please select a site"
				                , SilentImageUtilities.MapViewConstants.APPNAME
				                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else if (0 == cameraLocationList.SelectedIndices.Count)
			{
				MessageBox.Show("Please select a location"
				                , SilentImageUtilities.MapViewConstants.APPNAME
				                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			else
			{
				string selectedSite = sites[siteComboBox.SelectedIndex];
				string[] paths = CurrentSite.LocationPaths();
				// The location is looked up by the selected row's text through IsLocation, and the
				// index it returns selects the entry in LocationPaths.
				int index = CurrentSite.IsLocation(cameraLocationList.SelectedItems[0].Text);
				string selectedLocation
				= paths[index];

				if (Directory.Exists(selectedLocation))
				{
        			// Unlike viewFromLocationLink_LinkClicked, this path also requires at least
        			// one image or video file and reports a missing folder.
        			if(GlobalFunctions.GetImageAndVideoFiles(selectedLocation, false).Length > 0)
					{
						SilentImageDialogs.SiteController.AttachViewer(
							selectedSite, selectedLocation, false);
					}
        			else
        			{
        				MessageBox.Show("No Images or Videos Found!",
        				                SilentImageUtilities.MapViewConstants.APPNAME
				                , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);	
        			}
				}
				else
				{
					MessageBox.Show(
						string.Format(CultureInfo.CurrentCulture,
						              "{0}{1}","Error loading site/location. Could not find the folder:\n\n",
						              selectedLocation),
							SilentImageUtilities.MapViewConstants.APPNAME, MessageBoxButtons.OK,
							MessageBoxIcon.Error);
				}
			}
		}

        /// <summary>
        /// Handles clicks on the toolbar buttons.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Each button is tested with its own if, and the matching handler is called with null
            // arguments, except the camera settings handler, which gets this as its sender.
            if (importButton == e.Button)
            {
                this.importImagesLink_LinkClicked(null, null);
            }
            if (searchButton == e.Button)
            {
                SearchMenuItem_Click(null, null);
            }
            if (eraseCfCard == e.Button)
            {
                this.eraseCardLink_LinkClicked(null, null);
            }
            if (changeCameraSettingsToolBarButton == e.Button)
            {
            	this.configureCameraLink_LinkClicked(this, null);
            }
            if (userGuide == e.Button)
            {
                this.userGuideMenu_Click(null, null);
            }
            if (favoritesButton == e.Button)
            {
                viewFavorites();
            }
        }

        /// <summary>
        /// Handles clicking on the Calbemex title link in the upper corner.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The title link reuses the load map handler with null sender and args.
            loadMap_Click(null, null);
        }

        #endregion

        //	===========================================================
        //	Registry functions
        //	===========================================================

        /*
        "WINDOWPOSX"
        "WINDOWPOSY"
        "CHOSENVIEW"
        "WINDOWWIDTH"
        "WINDOWHEIGHT"
        "CALBEMEXIMAGESPATH"
        "CURRENTSITE" (in quotes)
        "HORIZONTALSPLITTERLOC"
        "VERTICALSPLITTERLOC"
        "LOCATION"
        "ISMAINWNDMAXIMIZED"
        "ISMAINWNDMINIMIZED"
        "MAPRECENT" (in quotes)
        "QUICKSEARCHRECENT" (in quotes)
        */
        
        /// <summary>
        /// Reads all the user prefs that are global.
        /// </summary>
        private void ReadRegistrySettings()   
        {   
            // Set the splitter prefs, filter prefs, and location
            // and whichever tab is up.
            configAppPath = GUIGlobalFunctions.GetConfigAppPath();
            
            // Both defaults build the same "My Pictures\CALBEMEX Images\" path. The trailing
            // backslash lets site names be appended directly.
            string defaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            defaultPath += "\\CALBEMEX Images\\";

			string defaultExternalPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
			defaultExternalPath += "\\CALBEMEX Images\\";
            
            // Read the stored directory for calbemex images.
            calbemexImgPath = SilentImageUtilities.UserPrefs.GetInstance().Get("CALBEMEXIMAGESPATH", defaultExternalPath);
            if (null == calbemexImgPath)
            {
            	calbemexImgPath = defaultExternalPath;
            }
            
            string defaultExternalName = "My Pictures";
            // The display name defaults to "My Pictures".
            calbemexImgPathName = SilentImageUtilities.UserPrefs.GetInstance().Get("CALBEMEXIMAGESPATHNAME", defaultExternalName);

            // Make sure the path exists.
            if(System.IO.Directory.Exists(calbemexImgPath) == false)
            {
        	    // A missing folder is created automatically only when it equals the default path;
        	    // any other missing folder opens the directory chooser.
        	    if(calbemexImgPath == defaultPath)
                {
				    // This builds My Site\Camera Location 1\, appended to the images path;
				    // CreateDirectory also creates every missing parent folder.
				    string path = string.Format(CultureInfo.InvariantCulture,
				    	"{0}\\{1}\\", "My Site", "Camera Location 1" );
				    
			    	Directory.CreateDirectory(calbemexImgPath + path);
			    	currentSite = "My Site";
			    	// An empty .ini file named after the site is created inside the site folder,
			    	// e.g. ...\My Site\My Site.ini; Close releases the stream File.Create returns.
			    	File.Create(string.Format(CultureInfo.InvariantCulture,
			    		"{0}{1}\\{1}.ini", calbemexImgPath, currentSite)).Close();
			    	// CurrentSite is set up for the new site before a location is added and the
			    	// site information is written.
			    	CurrentSite.SetupSite(calbemexImgPath, currentSite, isWebConnected);
			    	CurrentSite.AddLocation();

			    	RetrieveSiteSpecificWindowPreferences();
			    	CurrentSite.SelectedLocation = "";
			    	CurrentSite.IsSplitterCollapsed = false;

			    	CurrentSite.WriteSiteInformation();
                }
                else
                {
                    // Prompt the user to change the directory
                    // and load a new path if necessary
		    	    SilentImageUtilities.ChangeImageDirectory changeImages = new SilentImageUtilities.ChangeImageDirectory(calbemexImgPath, false);
				    // The chooser is shown modally with this form as owner, so the checks below
				    // run after it closes.
				    changeImages.ShowDialog(this);
                    
                    // Configure databases
                    if (changeImages.GetLocation() != null && changeImages.GetLocation() != calbemexImgPath 
                    && System.IO.Directory.Exists(changeImages.GetLocation()))
			        {
			            calbemexImgPath = changeImages.GetLocation();
						UserPrefs.GetInstance().Set("CALBEMEXIMAGESPATH", calbemexImgPath);             
			            // The stored site is reset to an empty string and the prefs are saved
			            // before the database sync and the reload through MainWindow_Load.
			            UserPrefs.GetInstance().Set("CURRENTSITE", "");             
                        UserPrefs.GetInstance().Save();      
                        DatabaseSync sync = new DatabaseSync();
                        sync.SyncNewSites();         
                        MainWindow_Load(null, null);
			       }
                }
            }
            
            // Any stored unit other than "F", such as "C", checks the Celsius item.
            if(SilentImageUtilities.UserPrefs.GetInstance().Get( "PREFERREDTEMPUNIT", "F" ) == "F")
            {
                preferredTempCelciusMenuItem.Checked = false;
                preferredTempFahrenheitMenuItem.Checked = true;
            }
            else
            {
                preferredTempFahrenheitMenuItem.Checked = false;
                preferredTempCelciusMenuItem.Checked = true;
            }
            
            string choice = SilentImageUtilities.UserPrefs.GetInstance().Get( "CHOSENVIEW" , "MAP" );
            Boolean isCalbemexNewsTabSelected = false;
            // currentSite is read after the default-site branch, so a stored value replaces "My
            // Site" set there, and with no stored value it becomes null.
            currentSite = SilentImageUtilities.UserPrefs.GetInstance().Get( "CURRENTSITE" , null );
            selectedLocation = SilentImageUtilities.UserPrefs.GetInstance().Get( "LOCATION", "Camera Location 1" );
            bulletinBoardHashcode = SilentImageUtilities.UserPrefs.GetInstance().Get( "BULLETINBOARDHASH", null );

            // If a stored splitter position fails to convert or is rejected, the exception is
            // ignored and that splitter keeps its current position; a failure on the horizontal
            // value also skips the vertical one.
            try
            {
                horizontalSplitter.SplitPosition = Convert.ToInt32(
                        SilentImageUtilities.UserPrefs.GetInstance().Get(
                        "HORIZONTALSPLITTERLOC", horizontalSplitter.SplitPosition.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
                verticalSplitter.SplitPosition = Convert.ToInt32(
                        SilentImageUtilities.UserPrefs.GetInstance().Get(
                        "VERTICALSPLITTERLOC", verticalSplitter.SplitPosition.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            }
            catch(Exception)
            {
            }
            // A True collapsed flag hides the splitter's ControlToHide, collapsing that panel.
            if(Convert.ToBoolean(SilentImageUtilities.UserPrefs.GetInstance().Get(
                        "HORIZONTALSPLITTERISCOLLAPSED", false.ToString()), CultureInfo.InvariantCulture) == true)
            {
                horizontalSplitter.ControlToHide.Hide();
            }
            if(Convert.ToBoolean(SilentImageUtilities.UserPrefs.GetInstance().Get(
                        "VERTICALSPLITTERISCOLLAPSED", false.ToString()), CultureInfo.InvariantCulture) == true)
            {
                verticalSplitter.ControlToHide.Hide();
            }
            
            // The news check depends on newestBulletinBoardHashcode having been set before this
            // runs; when it is null nothing here changes.
            if(null != newestBulletinBoardHashcode)
            {
                // Hashes are compared ignoring case; with no stored hash the newest one is just
                // recorded, while a changed stored hash also switches to tab 2 and shows the
                // update message.
                if(null == bulletinBoardHashcode || 0 !=
                   string.Compare(bulletinBoardHashcode, newestBulletinBoardHashcode,
                                  true, CultureInfo.InvariantCulture))
                {
                	if(null != bulletinBoardHashcode)
                	{
                        mainTabControl.SelectedIndex = 2;
                        isCalbemexNewsTabSelected = true;
                        MessageBox.Show("CALBEMEX News has been updated.  Please take a few moments to read over this important message from CALBEMEX.", "CALBEMEX News Update", MessageBoxButtons.OK);
                	}
                    // The new hash is kept in the field only; WriteRegistrySettings stores it
                    // under BULLETINBOARDHASH.
                    bulletinBoardHashcode = newestBulletinBoardHashcode;
                }
            }

            // Positions parse as base 10, and negative values are moved to 10 below, e.g. a stored
            // -8 becomes 10.
            int x  = System.Convert.ToInt32(SilentImageUtilities.UserPrefs.GetInstance().Get("WINDOWPOSX", this.Location.X.ToString(CultureInfo.InvariantCulture)), 10);
            int y  = System.Convert.ToInt32(SilentImageUtilities.UserPrefs.GetInstance().Get("WINDOWPOSY", this.Location.Y.ToString(CultureInfo.InvariantCulture)), 10);

            if (x < 0) x = 10;
            if (y < 0) y = 10;

            this.Location = new Point(x, y);

            int w  = System.Convert.ToInt32(SilentImageUtilities.UserPrefs.GetInstance().Get("WINDOWWIDTH", this.Size.Width.ToString(CultureInfo.InvariantCulture)), 10);
            int h  = System.Convert.ToInt32(SilentImageUtilities.UserPrefs.GetInstance().Get("WINDOWHEIGHT", this.Size.Height.ToString(CultureInfo.InvariantCulture)), 10);
            
            // Width and height are raised to at least 300, e.g. a stored 120 becomes 300.
            if (w  < 300) w = 300;
            if (h  < 300) h = 300;

            Size size = new Size(w, h);
            this.Size = size;
            
            // A news update overrides the saved tab choice, since the tab was already set to index
            // 2.
            if(false == isCalbemexNewsTabSelected)
            {
  	   			// Unknown or missing choices fall back to the map tab, index 0.
  	   			switch(choice)
		  		{
	  				case "MAP":
	  		  		{
	  					mainTabControl.SelectedIndex = 0;
	  		  		}
	  		  		break;
	  				case "QUICKSEARCH":
	  		  		{
	  					mainTabControl.SelectedIndex = 1;
	  		  		}
	  		  		break;
	  				case "CALBEMEXNEWS":
	  		  		{
	  					mainTabControl.SelectedIndex = 2;
	  		  		}
	  		  		break;
	  				default:
	  		  		{
	  					mainTabControl.SelectedIndex = 0;
	  		  		}
	  		  		break;  					
	  			}
            }

            // Maximized defaults to True, so with no stored prefs the window opens maximized; the
            // minimized flag is read only when maximized is False.
            if(Convert.ToBoolean(SilentImageUtilities.UserPrefs.GetInstance().Get(
                      "ISMAINWNDMAXIMIZED", true.ToString()), CultureInfo.InvariantCulture) == true)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else if (Convert.ToBoolean(SilentImageUtilities.UserPrefs.GetInstance().Get(
                      "ISMAINWNDMINIMIZED", false.ToString()), CultureInfo.InvariantCulture) == true)
            {
               this.WindowState = FormWindowState.Minimized;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
            }
            
            // Each task panel defaults to expanded when no value is stored.
            if (Convert.ToBoolean(SilentImageUtilities.UserPrefs.GetInstance().Get(
                      "SITETASKS_EXPANDED", true.ToString()), CultureInfo.InvariantCulture) == true)
            {
                this.siteTasks.Expand();
            }
            else
            {
                this.siteTasks.Collapse();
            }

            if (Convert.ToBoolean(SilentImageUtilities.UserPrefs.GetInstance().Get(
                      "LOCATIONTASKS_EXPANDED", true.ToString()), CultureInfo.InvariantCulture) == true)
            {
                this.locationTasks.Expand();
            }
            else
            {
                this.locationTasks.Collapse();
            }

            if (Convert.ToBoolean(SilentImageUtilities.UserPrefs.GetInstance().Get(
                      "CFCARDTASKS_EXPANDED", true.ToString()), CultureInfo.InvariantCulture) == true)
            {
                this.cfCardTasks.Expand();
            }
            else
            {
                this.cfCardTasks.Collapse();
            }
        }
        
        /// <summary>
        /// Writes the settings for the MainWindow.
        /// </summary>
        private void WriteRegistrySettings()
        {
            // Null fields are skipped, so the value stored by an earlier save remains.
            if (this.calbemexImgPath != null)
            {
                SilentImageUtilities.UserPrefs.GetInstance().Set("CALBEMEXIMAGESPATH", this.calbemexImgPath);
            }

			if (this.calbemexImgPathName != null)
			{
                SilentImageUtilities.UserPrefs.GetInstance().Set("CALBEMEXIMAGESPATHNAME", this.calbemexImgPathName);
			}

            if (this.currentSite != null)
            {
                SilentImageUtilities.UserPrefs.GetInstance().Set("CURRENTSITE", this.currentSite);
            }

            // This is unnecessary... but it's a cheap backup.
            if (this.selectedLocation != null)
            {
                SilentImageUtilities.UserPrefs.GetInstance().Set("LOCATION", this.selectedLocation);
            }

            if (this.bulletinBoardHashcode != null)
            {
                SilentImageUtilities.UserPrefs.GetInstance().Set("BULLETINBOARDHASH", this.bulletinBoardHashcode);
            }

            // Tab indices map back to the same CHOSENVIEW strings that ReadRegistrySettings
            // switches on, and any other index is stored as MAP.
            switch (this.mainTabControl.SelectedIndex)
            {
                case 0:
                    {
                        SilentImageUtilities.UserPrefs.GetInstance().Set("CHOSENVIEW", "MAP");
                    }
                    break;
                case 1:
                    {
                        SilentImageUtilities.UserPrefs.GetInstance().Set("CHOSENVIEW", "QUICKSEARCH");
                    }
                    break;
                case 2:
                    {
                        SilentImageUtilities.UserPrefs.GetInstance().Set("CHOSENVIEW", "CALBEMEXNEWS");
                    }	
                    break;
                default:
                    {
                        SilentImageUtilities.UserPrefs.GetInstance().Set("CHOSENVIEW", "MAP");
                    }
                    break;
            }
            

            // What happens here?  Complex, basically we only want to write information about Horizontal Location 
            // It doesn't if we're in quick search or some other view (say collapsing the horizontal helper 
            // thing would cause an important splitter pref to be munged)
            writeSplitterPrefsForDependingOnCurrentTab();

            // If the window is currently maximized, then store that information; 
            // if it is not then store the window width and height.
            if (WindowState == FormWindowState.Maximized)
            {
                // Only ISMAINWNDMAXIMIZED is written here, so ISMAINWNDMINIMIZED keeps its stored
                // value; the reader checks maximized first.
                SilentImageUtilities.UserPrefs.GetInstance().Set("ISMAINWNDMAXIMIZED", true.ToString());
            }
            else if(WindowState == FormWindowState.Minimized)
            {
                SilentImageUtilities.UserPrefs.GetInstance().Set("ISMAINWNDMINIMIZED", true.ToString()); 
            }    
            else if(WindowState == FormWindowState.Normal)
            {
                // Position and size are saved only in the normal state, so leaving maximized or
                // minimized keeps the last normal bounds.
                SilentImageUtilities.UserPrefs.GetInstance().Set("ISMAINWNDMINIMIZED", false.ToString());
                SilentImageUtilities.UserPrefs.GetInstance().Set("ISMAINWNDMAXIMIZED", false.ToString());

                SilentImageUtilities.UserPrefs.GetInstance().Set("WINDOWPOSX",
                    this.Location.X.ToString(CultureInfo.InvariantCulture));
                SilentImageUtilities.UserPrefs.GetInstance().Set("WINDOWPOSY",
                    this.Location.Y.ToString(CultureInfo.InvariantCulture));

                SilentImageUtilities.UserPrefs.GetInstance().Set("WINDOWWIDTH",
                    this.Size.Width.ToString(CultureInfo.InvariantCulture));
                SilentImageUtilities.UserPrefs.GetInstance().Set("WINDOWHEIGHT",
                    this.Size.Height.ToString(CultureInfo.InvariantCulture));
            }
            
            // Convert.ToBoolean returns a bool argument unchanged, so each task panel's expanded
            // state is stored as True or False, the form ReadRegistrySettings parses.
            SilentImageUtilities.UserPrefs.GetInstance().Set(
                    "SITETASKS_EXPANDED", Convert.ToBoolean(
                    siteTasks.IsExpanded, CultureInfo.InvariantCulture).ToString());

            SilentImageUtilities.UserPrefs.GetInstance().Set(
                    "LOCATIONTASKS_EXPANDED", Convert.ToBoolean(
                    locationTasks.IsExpanded, CultureInfo.InvariantCulture).ToString());

            SilentImageUtilities.UserPrefs.GetInstance().Set(
                    "CFCARDTASKS_EXPANDED", Convert.ToBoolean(
                    cfCardTasks.IsExpanded, CultureInfo.InvariantCulture).ToString());
        }
    } // End MainWindow Class.
} // End SilentImage Namespace.
