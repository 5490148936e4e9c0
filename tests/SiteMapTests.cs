/*
 * Drives the running map window through its private menu and toolbar handlers to check site
 * management: creating, renaming and deleting sites, switching between them, moving the images
 * folder, loading or copying a map, and keeping marker modes in step. Each test queues answers on
 * a Dialogs scope for the modal dialogs a handler opens, then calls the handler through App.Call.
 * It checks the result on disk, in the site combo box and location list, and in database rows
 * loaded fresh through CalbemexMapViewDataSet. All tests share one program reached through App and
 * SiteController.Instance(), so sites they create stay behind, and each test gives its sites their
 * own names. Tests that move the images folder restore it in a finally block through LeaveOn, and
 * failure paths are forced by marking folders immutable with the Linux chattr command.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CalbemexData;
using SilentImageDialogs;
using SilentImageUtilities;
using Xunit;

namespace MapView.Tests
{
    /// <summary>
    /// Issue 4: rename, delete and switch sites, move a site's folder, load or copy a map, marker modes.
    /// </summary>
    public class SiteMapTests
    {
        /// <summary>
        /// Reads SiteController.Instance() on every access, so an assertion made after a handler
        /// sees whichever site that handler made current.
        /// </summary>
        private static SiteController Site => SiteController.Instance();

        [Fact]
        public void RenameSiteMovesFolderAndIniAndKeepsItsRow()
        {
            string before = CreateSite("I4 Before");
            string id = Site.SiteId;
            // The dialog handler records the name it was offered before replacing it, so the test
            // can check that the rename dialog starts with the current site's name.
            string offered = null;
            using (new Dialogs().Then<newSiteDlg>(d => { offered = d.SiteName; d.SiteName = "I4 After"; d.DialogResult = DialogResult.OK; }))
            {
                App.Call("renameCurrentSiteMenu_Click", null, EventArgs.Empty);
            }
            string after = Folder("I4 After");
            Assert.Equal("I4 Before", offered);
            Assert.False(Directory.Exists(before));
            // Exactly one .ini is left in the new folder and it carries the new name, so the file
            // inside was renamed along with the folder.
            Assert.Equal(new[] { "I4 After.ini" }, Directory.GetFiles(after, "*.ini").Select(Path.GetFileName).ToArray());
            Assert.Equal(new object[] { "I4 After", false }, new object[] { SiteCombo.SelectedItem, SiteNames().Contains("I4 Before") });
            // The site id is unchanged and the row found by that id now holds the new name, so the
            // rename updates the existing row rather than adding one.
            Assert.Equal(new[] { id, "I4 After" }, new[] { Site.SiteId, SiteRow(id).site_name });
            // Compared with a forward slash because Folder turns the backslashes of ImagesPath
            // into slashes.
            Assert.StartsWith(after + "/", Site.MapPath);

            // Renaming onto an existing site is refused and moves nothing.
            using (Dialogs dialogs = new Dialogs().Then<newSiteDlg>(d => { d.SiteName = "My Site"; d.DialogResult = DialogResult.OK; }).Press("OK"))
            {
                // The link label is a second way into rename; the extra Press("OK") above
                // dismisses the refusal message.
                App.Call("renameSiteLabel_LinkClicked", null, null);
                Assert.Contains(dialogs.Texts, t => t.Contains("unique site name"));
            }
            // After the refused rename, the renamed site's ini is still in place.
            Assert.True(File.Exists(after + "/I4 After.ini"));
        }

        [Fact]
        public void DeleteSiteAsksThenRemovesFolderAndRowsAndSelectsANeighbour()
        {
            // B is created first so that A, the site being deleted, has a neighbour to fall back
            // to.
            CreateSite("I4 Doomed B");
            string doomed = CreateSite("I4 Doomed A");
            string id = Site.SiteId;

            using (Dialogs dialogs = new Dialogs().Press("No"))
            {
                // Answering No to the confirmation must leave the folder untouched.
                App.Call("deleteCurrentSiteMenu_Click", null, EventArgs.Empty);
                Assert.Contains(dialogs.Texts, t => t.Contains("will be deleted"));
            }
            Assert.True(Directory.Exists(doomed));

            // A folder that cannot be deleted (here an immutable location folder) keeps the site
            // and its rows.
            File.WriteAllText(doomed + "/Camera Location 1/held.jpg", "x");
            // The location folder now holds a file and is immutable, so removing it, and with it
            // the site folder, fails.
            Process.Start("chattr", "+i \"" + doomed + "/Camera Location 1\"").WaitForExit();
            try
            {
                using (Dialogs dialogs = new Dialogs().Press("Yes").Press("OK"))
                {
                    App.Call("deleteCurrentSiteMenu_Click", null, EventArgs.Empty);
                    // Yes confirms and OK dismisses the error; nothing left over shows the error
                    // message did appear.
                    Assert.Equal(0, dialogs.Pending);
                }
            }
            finally
            {
                Process.Start("chattr", "-i \"" + doomed + "/Camera Location 1\"").WaitForExit();
            }
            // The null-conditional gives null when the row is gone, so a wrongly deleted row fails
            // the comparison instead of throwing.
            Assert.Equal(new object[] { "I4 Doomed A", id }, new object[] { SiteCombo.SelectedItem, SiteRow(id)?.site_id });

            string[] names = SiteNames();
            int index = Array.IndexOf(names, "I4 Doomed A");
            // The expected neighbour is the next name in combo order, or the previous one when the
            // deleted site is last; with five names and the site at index 4, names[3] is expected.
            string neighbour = index == names.Length - 1 ? names[index - 1] : names[index + 1];
            using (new Dialogs().Press("Yes"))
            {
                App.Call("deleteCurrentSiteMenu_Click", null, EventArgs.Empty);
            }
            // The confirmed deletion now removes the folder once it is no longer immutable.
            Assert.False(Directory.Exists(doomed));
            Assert.Equal(new object[] { neighbour, false }, new object[] { SiteCombo.SelectedItem, SiteNames().Contains("I4 Doomed A") });
            Assert.Null(SiteRow(id));
            // A fresh dataset shows that the site's location rows were deleted with its site row.
            CalbemexMapViewDataSet locations = new CalbemexMapViewDataSet();
            locations.LoadLocationBySiteId(id);
            Assert.Empty(locations.Location);
        }

        [Fact]
        public void SwitchingSitesFollowsMapLocationsCountsAndKeepsEachSitesSelectionAndSplitter()
        {
            string east = CreateSite("I4 East");
            // East gets a second location folder beside the Camera Location 1 that a new site
            // starts with, so the two sites' location counts differ.
            Directory.CreateDirectory(east + "/I4 Gate");
            string west = CreateSite("I4 West");
            CollapsibleSplitter splitter = App.Control<CollapsibleSplitter>("horizontalSplitter");
            // The splitter is kept only while the Map tab shows, expanded.
            App.Control<TabControl>("mainTabControl").SelectedIndex = 0;
            // Shows the hidden panel so the splitter counts as expanded.
            splitter.ControlToHide.Show();

            App.SelectSite("I4 East");
            SelectLocation("I4 Gate");
            // East's selection and split position, recorded here as I4 Gate and 150, should come
            // back when East is selected again.
            splitter.SplitPosition = 150;

            App.SelectSite("I4 West");
            Assert.Equal(new[] { "Camera Location 1" }, LocationNames());
            Assert.StartsWith(west + "/", Site.MapPath);
            // Status panels 1 and 2 hold the site and location counts, each with two spaces after
            // the colon.
            Assert.Equal(new[] { "Sites:  " + SiteNames().Length, "Locations:  1" }, StatusCounts());
            SelectLocation("Camera Location 1");
            splitter.SplitPosition = 230;

            // Site > Current Site lists the sites with the current one checked; choosing one loads it.
            MenuItem currentSiteMenu = App.Control<MenuItem>("currentSiteMenu");
            // The popup handler is called directly to build the submenu; Text plus Checked
            // concatenates to strings such as "I4 WestTrue" and "My SiteFalse", which match the
            // expected names suffixed by whether each is the current site.
            App.Call("currentSiteMenu_Popup", currentSiteMenu, EventArgs.Empty);
            Assert.Equal(SiteNames().Select(n => n + (n == "I4 West")), currentSiteMenu.MenuItems.Cast<MenuItem>().Select(m => m.Text + m.Checked));
            currentSiteMenu.MenuItems.Cast<MenuItem>().First(m => m.Text == "I4 East").PerformClick();
            // Lets the messages posted by the menu click run before the assertions.
            Application.DoEvents();

            Assert.Equal("I4 East", SiteCombo.SelectedItem);
            Assert.StartsWith(east + "/", Site.MapPath);
            Assert.Equal(new[] { "Camera Location 1", "I4 Gate" }, LocationNames());
            Assert.Equal("Locations:  2", StatusCounts()[1]);
            // Returning to East restores its own selection and split position, not West's.
            Assert.Equal(new object[] { "I4 Gate", 150 }, new object[] { SelectedLocations().Single(), splitter.SplitPosition });

            App.SelectSite("I4 West");
            // West likewise gets back Camera Location 1 and 230.
            Assert.Equal(new object[] { "Camera Location 1", 230 }, new object[] { SelectedLocations().Single(), splitter.SplitPosition });
        }

        [Fact]
        public void ChangeImageFolderMovesTheSiteThereAndReloadsAndBack()
        {
            // ImagesPath ends with a backslash, as the assertions below on the moved path show.
            string original = App.ImagesPath;
            string moved = CreateSite("I4 Mover");
            string id = Site.SiteId;
            // A GUID in "N" format keeps the temporary images folder unique to this run.
            string elsewhere = Path.Combine(Path.GetTempPath(), "i4-images-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(elsewhere);
            try
            {
                MoveCurrentSiteTo(elsewhere);
                // The chosen folder is stored with a trailing backslash and also saved to the user
                // preference under CALBEMEXIMAGESPATH.
                Assert.Equal(elsewhere + "\\", App.ImagesPath);
                Assert.Equal(App.ImagesPath, UserPrefs.GetInstance().Get("CALBEMEXIMAGESPATH", string.Empty));
                Assert.False(Directory.Exists(moved));
                Assert.True(File.Exists(elsewhere + "/I4 Mover/I4 Mover.ini"));
                // The new images folder holds only the moved site, so the combo lists just that
                // one.
                Assert.Equal(new[] { "I4 Mover" }, SiteNames());
                Assert.Equal(id, Site.SiteId);

                // The only site of the images folder cannot be deleted.
                using (Dialogs dialogs = new Dialogs().Press("OK"))
                {
                    App.Call("deleteCurrentSiteMenu_Click", null, EventArgs.Empty);
                    Assert.Contains(dialogs.Texts, t => t.Contains("last site cannot be deleted"));
                }

                // The trailing separator is trimmed before the folder is chosen, and is added
                // back, so ImagesPath ends up equal to original.
                MoveCurrentSiteTo(original.TrimEnd('\\', '/'));
                Assert.Equal(original, App.ImagesPath);
                Assert.True(File.Exists(moved + "/I4 Mover.ini"));
                // Moving back shows the original folder's sites again, with the moved site still
                // selected under the same id.
                Assert.Contains("My Site", SiteNames());
                Assert.Equal("I4 Mover", SiteCombo.SelectedItem);
                Assert.Equal(id, Site.SiteId);
            }
            finally
            {
                // Restores the shared program even when an assertion above fails.
                LeaveOn(original, elsewhere);
            }
        }

        [Fact]
        public void ImageFoldersSwitchesToTheChosenFolderAndStartAsksForAMissingOne()
        {
            string original = App.ImagesPath;
            string elsewhere = Path.Combine(Path.GetTempPath(), "i13-images-" + Guid.NewGuid().ToString("N"));
            // Builds a site the way CreateSite leaves one on disk: a site folder with an ini of
            // the same name and a Camera Location 1 folder.
            Directory.CreateDirectory(elsewhere + "/I13 Site/Camera Location 1");
            File.Create(elsewhere + "/I13 Site/I13 Site.ini").Close();
            try
            {
                // Tools > Image Folders shows the current folder as found, and switches to the chosen one.
                string said = ChooseImagesFolder("changeImageDirectoryMenuItem_Click", elsewhere);
                Assert.StartsWith("Image Folders: ", said);
                Assert.Contains(original, said);
                Assert.Equal(elsewhere + "\\", App.ImagesPath);
                Assert.Equal(new[] { "I13 Site" }, SiteNames());

                // A start whose stored folder is gone says so and takes the folder chosen instead.
                Directory.Delete(elsewhere, true);
                said = ChooseImagesFolder("MainWindow_Load", original.TrimEnd('\\', '/'));
                Assert.StartsWith("Find Image Folder: ", said);
                Assert.Contains("could not be found", said);
                Assert.Equal(original, App.ImagesPath);
                Assert.Contains("My Site", SiteNames());
            }
            finally
            {
                LeaveOn(original, elsewhere);
            }
        }

        [Fact]
        public void LoadMapAsksThenCopiesThePictureIntoTheSiteShowsItAndClearsPins()
        {
            string site = CreateSite("I4 Mapped");
            string defaultMap = Site.MapPath;
            // The number IsLocation returns is the key passed to GetLocation for this location's
            // pin.
            int pin = Site.IsLocation("Camera Location 1");
            // The name contains "aerial" so that replacing it yields a second, different picture
            // path later on.
            string picture = Path.Combine(Path.GetTempPath(), "i4 aerial " + Guid.NewGuid().ToString("N") + ".jpg");
            using (Bitmap bitmap = new Bitmap(640, 480))
            {
                // A 640 by 480 JPEG, whose size is checked once it is shown as the map.
                bitmap.Save(picture, ImageFormat.Jpeg);
            }

            // Declining the confirmation (here from the map toolbar) keeps the map and its pins,
            // and no file dialog opens.
            using (Dialogs dialogs = new Dialogs().Then<LoadMapConfirmationDialog>(d => d.DialogResult = DialogResult.Cancel))
            {
                ClickPalette("loadMapToolbarButton");
                // A single text means only the confirmation appeared and no file dialog followed
                // the Cancel.
                Assert.Single(dialogs.Texts);
            }
            // The new site's pin starts as Location.Selected, and declining must keep both it and
            // the default map.
            Assert.Equal(new object[] { defaultMap, Location.Selected }, new object[] { Site.MapPath, Site.GetLocation(pin).res });

            // Mono's open file dialog: the full path typed in File name, then Open.
            using (Dialogs dialogs = new Dialogs().Then<LoadMapConfirmationDialog>(d => d.DialogResult = DialogResult.OK).Then<Form>(d =>
            {
                // Matching the exact ComboBox type with empty text picks the File name box and
                // skips subclassed combo boxes.
                Dialogs.Find<ComboBox>(d).First(c => c.GetType() == typeof(ComboBox) && c.Text.Length == 0).Text = picture;
                Dialogs.Find<Button>(d).First(b => b.Text == "Open").PerformClick();
            }))
            {
                App.Call("loadMapSiteLabel_LinkClicked", null, null);
                // Two texts: the confirmation and the open file dialog.
                Assert.Equal(2, dialogs.Texts.Count);
            }
            // Compared ignoring case; the picture must have been copied into the site folder under
            // its own file name.
            Assert.True(string.Equals(site + "/" + Path.GetFileName(picture), Site.MapPath, StringComparison.OrdinalIgnoreCase));
            Assert.Equal(new Size(640, 480), App.Control<PictureBox>("mapPicBox").Image.Size);
            // Loading a new map unplaces the pin.
            Assert.Equal(Location.NotPlaced, Site.GetLocation(pin).res);

            // A picture that cannot be copied into the site (here an immutable site folder) keeps
            // the map and the placed pin.
            string mapPath = Site.MapPath;
            // Places the pin at (300, 200) so that there is a placed pin whose state the failed
            // load must keep.
            App.Call("AssociateLocation", "Camera Location 1", new Point(300, 200));
            // An immutable site folder makes copying the new picture into it fail.
            Process.Start("chattr", "+i \"" + site + "\"").WaitForExit();
            try
            {
                using (Dialogs dialogs = new Dialogs().Then<LoadMapConfirmationDialog>(d => d.DialogResult = DialogResult.OK).Then<Form>(d =>
                {
                    Dialogs.Find<ComboBox>(d).First(c => c.GetType() == typeof(ComboBox) && c.Text.Length == 0).Text = picture.Replace("aerial", "other");
                    Dialogs.Find<Button>(d).First(b => b.Text == "Open").PerformClick();
                }).Press("OK"))
                {
                    // The second picture is created before the handler runs, so the file dialog is
                    // given a path that exists.
                    File.Copy(picture, picture.Replace("aerial", "other"));
                    App.Call("loadMapSiteLabel_LinkClicked", null, null);
                    Assert.Contains(dialogs.Texts, t => t.Contains("Error loading map"));
                }
            }
            finally
            {
                Process.Start("chattr", "-i \"" + site + "\"").WaitForExit();
            }
            // After the failed load, both the map path and the pin's Selected state are unchanged,
            // and the picture box still shows a map.
            Assert.Equal(new object[] { mapPath, Location.Selected }, new object[] { Site.MapPath, Site.GetLocation(pin).res });
            Assert.NotNull(App.Control<PictureBox>("mapPicBox").Image);
        }

        [Fact]
        public void CopyMapFromAnotherSiteCopiesItsMappedLocations()
        {
            string source = CreateSite("I4 Source");
            string sourceId = Site.SiteId;
            Directory.CreateDirectory(source + "/I4 Blind");
            Directory.CreateDirectory(source + "/I4 Trail");
            // Writes the two new location folders of the source into the database so they get
            // rows.
            new DatabaseSync().SyncSite(sourceId, false);
            CalbemexMapViewDataSet data = new CalbemexMapViewDataSet();
            data.LoadLocationBySiteId(sourceId);
            string blindId = data.Location.First(row => row.location_name == "I4 Blind").location_id;
            // Only I4 Blind gets online details, including the marker type 2 and latitude 45.25
            // checked later; I4 Trail gets none.
            data.UpdateLocationOnlineDetails(blindId, "I4 Blind", 45.25, -93.5, 2, 32, 1);
            // Gives the source site map settings, among them the zoom level 15 that the copy
            // should carry over.
            data.UpdateMapSettings(sourceId, 45.2, -93.4, 15, "satellite");

            string target = CreateSite("I4 Target");
            string targetId = Site.SiteId;

            // A new site refused for its name copies no map into the loaded site.
            using (new Dialogs().Then<newSiteDlg>(d =>
            {
                // Reuses the existing Target name with map copying switched on, so the new site is
                // refused; Press("OK") dismisses the refusal.
                d.SiteName = "I4 Target";
                Dialogs.Find<CheckBox>(d).Single(c => c.Name == "copySiteMapCheckBox").Checked = true;
                ComboBox from = Dialogs.Find<ComboBox>(d).Single(c => c.Name == "copyFromComboBox");
                from.SelectedItem = from.Items.Cast<object>().First(o => o.ToString() == "I4 Source");
                d.DialogResult = DialogResult.OK;
            }).Press("OK"))
            {
                App.Call("newSiteMenu_Click", null, EventArgs.Empty);
            }
            // The refused new site must not copy the source's map into the loaded site, Target.
            Assert.False(Directory.Exists(target + "/I4 Blind"));

            string[] offered = null;
            using (Dialogs dialogs = new Dialogs().Then<CopySiteDialog>(d =>
            {
                ListBox list = Dialogs.Find<ListBox>(d).First();
                // Records the sites the copy dialog offers, before choosing the source and
                // pressing OK.
                offered = list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                list.SelectedItem = list.Items.Cast<object>().First(o => o.ToString() == "I4 Source");
                Dialogs.Find<Button>(d).First(b => b.Text == "OK").PerformClick();
            }))
            {
                App.Call("importSiteMapMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            // The current site is not offered as a source for its own map.
            Assert.DoesNotContain("I4 Target", offered);

            // Only the location that has online details is copied, with its folder; I4 Trail's
            // folder is not.
            Assert.Equal(new[] { true, false }, new[] { Directory.Exists(target + "/I4 Blind"), Directory.Exists(target + "/I4 Trail") });
            Assert.Equal(new[] { "Camera Location 1", "I4 Blind" }, LocationNames());
            CalbemexMapViewDataSet copied = new CalbemexMapViewDataSet();
            copied.LoadLocationBySiteId(targetId);
            CalbemexMapViewDataSet.LocationRow blind = copied.Location.Single(row => row.location_name == "I4 Blind");
            Assert.Equal(new object[] { 2, 45.25 }, new object[] { blind.marker_type_id, blind.latitude });
            // The zoom level is read through the untyped indexer, hence Convert.ToInt32.
            Assert.Equal(15, Convert.ToInt32(SiteRow(targetId)["online_zoom_level"]));
        }

        [Fact]
        public void MarkerModesStayInStepAcrossPaletteMenusAndSiteSwitch()
        {
            CreateSite("I4 Cursor");
            // Values follow the order Modes returns; in place mode the place button, the palette's
            // place button and both place menu items are checked.
            bool[] placing = { true, false, true, true, false, true };
            bool[] selecting = { false, true, false, false, true, false };

            App.Call("placeCameraMarkerMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(placing, Modes());
            App.Call("selectMarkerMenu_Click", null, EventArgs.Empty);
            Assert.Equal(selecting, Modes());
            App.Call("placeCameraMenu_Click", null, EventArgs.Empty);
            Assert.Equal(placing, Modes());
            ClickPalette("SelectBtn");
            Assert.Equal(selecting, Modes());
            ClickPalette("CameraLocation");
            Assert.Equal(placing, Modes());
            ClickPalette("placeCameraMarkerButton");
            // Clicking placeCameraMarkerButton while already placing switches back to select mode.
            Assert.Equal(selecting, Modes());

            // Switching sites always returns to select mode.
            App.Call("placeCameraMarkerMenuItem_Click", null, EventArgs.Empty);
            App.SelectSite("My Site");
            Assert.Equal(selecting, Modes());
            // The private addCamTag field is also cleared when the site changes.
            Assert.False((bool)App.Field("addCamTag"));
        }

        #region Helpers

        private static ComboBox SiteCombo => App.Control<ComboBox>("siteComboBox");

        private static ListView LocationList => App.Control<ListView>("cameraLocationList");

        /// <summary>
        /// Swaps backslashes for slashes and appends the name directly, relying on the trailing
        /// separator; an ImagesPath of "/tmp/x\" with "I4 East" gives "/tmp/x/I4 East".
        /// </summary>
        private static string Folder(string siteName) => App.ImagesPath.Replace('\\', '/') + siteName;

        // Site > New Site (which selects the new site); returns its folder.
        private static string CreateSite(string name)
        {
            using (new Dialogs().Then<newSiteDlg>(d => { d.SiteName = name; d.DialogResult = DialogResult.OK; }))
            {
                App.Call("newSiteMenu_Click", null, EventArgs.Empty);
            }
            // Fails at once if the new site was not selected, since callers act on the current
            // site.
            Assert.Equal(name, SiteCombo.SelectedItem);
            return Folder(name);
        }

        /// <summary>
        /// Site names in the combo's own order, which the neighbour choice in the delete test
        /// depends on.
        /// </summary>
        private static string[] SiteNames() => SiteCombo.Items.Cast<object>().Select(o => o.ToString()).ToArray();

        private static string[] LocationNames() => LocationList.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();

        private static string[] SelectedLocations() => LocationList.SelectedItems.Cast<ListViewItem>().Select(item => item.Text).ToArray();

        private static void SelectLocation(string name)
        {
            LocationList.Items.Cast<ListViewItem>().First(item => item.Text == name).Selected = true;
            // Lets the selection change be handled before the caller goes on.
            Application.DoEvents();
        }

        /// <summary>
        /// Panel 0 is skipped; panels 1 and 2 are the site and location counts.
        /// </summary>
        private static string[] StatusCounts() => new[] { 1, 2 }.Select(i => App.Control<StatusBar>("statusBar").Panels[i].Text).ToArray();

        /// <summary>
        /// Loads into a fresh dataset each time, so the row reflects the database now; gives null
        /// once the row is gone.
        /// </summary>
        private static CalbemexMapViewDataSet.SiteRow SiteRow(string id)
        {
            CalbemexMapViewDataSet data = new CalbemexMapViewDataSet();
            data.LoadSiteBySiteId(id);
            return data.Site.FindBysite_id(id);
        }

        /// <summary>
        /// Stands in for a palette click by passing the named button to the toolbar's ItemClicked
        /// handler.
        /// </summary>
        private static void ClickPalette(string button) =>
            App.Call("MapPaletteToolbar_ItemClicked", null, new ToolStripItemClickedEventArgs(App.Control<ToolStripButton>(button)));

        // Opens Site > Map Cursor; the checks of the place button, the palette's select and place
        // buttons, Site > Place Camera Marker and Map Cursor's two items.
        private static bool[] Modes()
        {
            // Runs the popup handler first so the Map Cursor items are checked the way they would
            // be when the menu opens.
            App.Call("mapCursorMenu_Popup", App.Control<MenuItem>("mapCursorMenu"), EventArgs.Empty);
            return new[] { "placeCameraMarkerButton", "SelectBtn", "CameraLocation" }.Select(b => App.Control<ToolStripButton>(b).Checked)
                .Concat(new[] { "placeCameraMarkerMenuItem", "selectMarkerMenu", "placeCameraMenu" }.Select(m => App.Control<MenuItem>(m).Checked)).ToArray();
        }

        // Site > Change Image Folder, choosing folder.
        private static void MoveCurrentSiteTo(string folder) =>
            Assert.StartsWith("Change Image Folder:", ChooseImagesFolder("changeSiteFolderMenuItem_Click", folder));

        // Calls handler, answering its images folder dialog with folder; the dialog's title and text.
        private static string ChooseImagesFolder(string handler, string folder)
        {
            // Types the folder into the dialog's first text box and presses its OK button.
            using (Dialogs dialogs = new Dialogs().Then<ChangeImageDirectory>(d =>
            {
                Dialogs.Find<TextBox>(d).First().Text = folder;
                Dialogs.Find<Button>(d).First(b => b.Text == "OK").PerformClick();
            }))
            {
                App.Call(handler, null, EventArgs.Empty);
                // Single throws unless exactly one dialog was shown.
                return dialogs.Texts.Single();
            }
        }

        // Leaves the shared program on its own images folder for the other tests.
        private static void LeaveOn(string original, string elsewhere)
        {
            // Only a changed path needs restoring; the private field, the saved preferences and
            // the current site are reset, and the load handler rebuilds the window from them.
            if (App.ImagesPath != original)
            {
                typeof(SilentImage.MainWindow).GetField("calbemexImgPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(App.Window, original);
                UserPrefs.GetInstance().Set("CALBEMEXIMAGESPATH", original);
                UserPrefs.GetInstance().Set("CURRENTSITE", "My Site");
                App.Call("MainWindow_Load", null, EventArgs.Empty);
            }
            // The folder may already be gone, as in the Image Folders test, which deletes it
            // itself.
            if (Directory.Exists(elsewhere))
            {
                Directory.Delete(elsewhere, true);
            }
        }

        #endregion
    }
}
