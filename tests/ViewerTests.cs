/*
 * Drives the viewer, search, favorites, Hit List and keyword setup by calling private handlers of
 * the main and child windows through reflection and reading their private fields. Tests build
 * their sites and locations through the same menu handlers a user clicks. They write small JPEG
 * files whose comment segment carries a capture time and temperature, and they sync the site
 * before searching or counting by value. A Dialogs queue answers modal windows, and other windows
 * are found among the open forms by exact title. All tests share one main window and one set of
 * user preferences.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CalbemexData;
using SilentImage;
using SilentImageDialogs;
using SilentImageUtilities;
using Xunit;

namespace MapView.Tests
{
    /// <summary>Issue 7: the viewer, Search Site/Location, favorites, the Hit List and Setup Keywords.</summary>
    public class ViewerTests
    {
        [Fact]
        public void ViewPicsOfLocationAndCardOpensViewerWithCount()
        {
            CreateSite("I7 View Site");
            string location = AddLocation("I7 View Cam");
            Picture(location, "A.jpg", "2024-05-17 06:31", 54);
            Picture(location, "B.jpg", "2024-05-18 13:00", 60);
            // The viewer counts this video file together with the two pictures, so the label below
            // reads 3.
            File.WriteAllBytes(location + "/C.avi", new byte[16]);

            SelectLocation("I7 View Cam");
            App.Call("viewLocationImagesLink_LinkClicked", null, null);
            // Viewer titles join the site and location names with a dash and end in Pics/Vids.
            // Open fails unless exactly one open form has that title.
            ImageViewer viewer = Open<ImageViewer>("I7 View Site - I7 View Cam Pics/Vids");
            Assert.Equal("3 pics/vids", Get<Label>(viewer, "countLabel").Text);
            Assert.NotNull(Get<PictureBox>(viewer, "pictureBox").Image);
            // Double-clicking the location brings the same viewer forward.
            App.Call("OnCameraLocationListDblClk", null, EventArgs.Empty);
            // Exactly one viewer with this title must remain open, so the double-click reused the
            // existing window rather than opening another.
            Assert.Single(Application.OpenForms.OfType<ImageViewer>(), v => v.Text == viewer.Text);
            viewer.Close();

            // The default location of this new site has no files, so its view menu reports that
            // nothing was found, and the queued OK closes the message box.
            SelectLocation("Camera Location 1");
            using (Dialogs dialogs = new Dialogs().Press("OK"))
            {
                App.Call("locationViewImagesMenu_Click", null, EventArgs.Empty);
                Assert.Contains(dialogs.Texts, t => t.Contains("No Images or Videos Found!"));
            }

            // The card's Preview: the folder the MEMORYCARDFOLDER pref names plays the card.
            string card = Path.Combine(Path.GetTempPath(), "I7 Card " + Guid.NewGuid().ToString("N"));
            // A unique temporary folder keeps runs apart. The picture sits in a nested subfolder
            // under it, and the viewer below still counts it, one file in all.
            Picture(card + "/DCIM/100CALBX", "IMG_0001.JPG", "2024-05-19 22:00", 30);
            // The previous card folder preference is saved here and put back in the finally block,
            // because preferences outlive this test.
            string oldCard = UserPrefs.GetInstance().Get(GlobalFunctions.MEMORY_CARD_FOLDER_PREF, string.Empty);
            UserPrefs.GetInstance().Set(GlobalFunctions.MEMORY_CARD_FOLDER_PREF, card);
            try
            {
                App.Call("previewCfCardImagesMenu_Click", null, EventArgs.Empty);
                ImageViewer cardViewer = Open<ImageViewer>("Memory Card Pics/Vids");
                Assert.Equal("1 pics/vids", Get<Label>(cardViewer, "countLabel").Text);
                cardViewer.Close();
            }
            finally
            {
                UserPrefs.GetInstance().Set(GlobalFunctions.MEMORY_CARD_FOLDER_PREF, oldCard);
                Directory.Delete(card, true);
            }
        }

        [Fact]
        public void DeletingLocationOrRenamingSiteClosesItsWindowsFirst()
        {
            string site = CreateSite("I7 Move Site");
            string location = AddLocation("I7 Move Cam");
            Picture(location, "A.jpg", "2024-05-17 06:00", 50);
            SelectLocation("I7 Move Cam");
            App.Call("viewLocationImagesLink_LinkClicked", null, null);
            ImageViewer viewer = Open<ImageViewer>("I7 Move Site - I7 Move Cam Pics/Vids");
            // Yes answers the delete confirmation. The asserts after it require that the
            // location's open viewer was disposed and its folder removed.
            using (Dialogs dialogs = new Dialogs().Press("Yes"))
            {
                App.Call("deleteLocationButton_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            Assert.True(viewer.IsDisposed);
            Assert.False(Directory.Exists(location));

            Picture(site + "/Camera Location 1", "B.jpg", "2024-05-17 07:00", 50);
            SelectLocation("Camera Location 1");
            App.Call("viewLocationImagesLink_LinkClicked", null, null);
            viewer = Open<ImageViewer>("I7 Move Site - Camera Location 1 Pics/Vids");
            App.Call("SearchMenuItem_Click", null, EventArgs.Empty);
            ImageSearchWindow search = Open<ImageSearchWindow>("Search Pics/Vids - I7 Move Site");
            // Renaming reuses the new-site dialog for the new name. Afterwards the old site's
            // viewer and search window must both be disposed, and its folder moved with its files.
            using (Dialogs dialogs = new Dialogs().Then<newSiteDlg>(d => { d.SiteName = "I7 Moved Site"; d.DialogResult = DialogResult.OK; }))
            {
                App.Call("renameSiteLabel_LinkClicked", null, null);
                Assert.Equal(0, dialogs.Pending);
            }
            Assert.True(viewer.IsDisposed);
            Assert.True(search.IsDisposed);
            Assert.False(Directory.Exists(site));
            Assert.True(File.Exists(App.ImagesPath.Replace('\\', '/') + "I7 Moved Site/Camera Location 1/B.jpg"));
        }

        [Fact]
        public void SearchSiteAndLocationFindPicturesByValueAndDateAndShowThem()
        {
            CreateSite("I7 Search Site");
            string north = AddLocation("I7 North Cam");
            string south = AddLocation("I7 South Cam");
            Picture(north, "N1.jpg", "2024-05-17 06:31", 54);
            Picture(north, "N2.jpg", "2024-06-01 22:00", 20);
            Picture(south, "S1.jpg", "2024-05-20 07:00", 40);
            // In these tests, searching and counting by keyword value are preceded by Sync, while
            // the viewer tests read the files without it.
            Sync();

            App.Call("searchSiteMenu_Click", null, EventArgs.Empty);
            ImageSearchWindow search = Open<ImageSearchWindow>("Search Pics/Vids - I7 Search Site");
            // Morning matches N1 at 06:31 and S1 at 07:00 but not N2 at 22:00, so two files are
            // expected.
            Choose(Get<ComboBox>(search, "keywordValueComboBox"), "Time of Day: Morning");
            Assert.Equal(new[] { "N1.jpg", "S1.jpg" }, Found(search));
            // With the range 18 to 20 May, N1 (taken 17 May) drops out and S1 (taken 20 May)
            // stays, so the end date counts as included.
            Get<CheckBox>(search, "dateRangeCheckBox").Checked = true;
            Get<DateTimePicker>(search, "startDatePicker").Value = new DateTime(2024, 5, 18);
            Get<DateTimePicker>(search, "endDatePicker").Value = new DateTime(2024, 5, 20);
            Assert.Equal(new[] { "S1.jpg" }, Found(search));
            Invoke(search, "viewButton_Click", null, EventArgs.Empty);
            ImageViewer viewer = Open<ImageViewer>("Found Pics/Vids - Time of Day: Morning");
            Assert.Equal("1 pics/vids", Get<Label>(viewer, "countLabel").Text);
            viewer.Close();
            search.Close();

            SelectLocation("I7 North Cam");
            App.Call("searchLocationImagesLink_LinkClicked", null, null);
            search = Open<ImageSearchWindow>("Search Pics/Vids - I7 Search Site - I7 North Cam");
            Assert.Equal("I7 North Cam", Get<ComboBox>(search, "locationComboBox").Text);
            // Of the north pictures only N2 at 20°F is below freezing; N1 at 54°F is not.
            Choose(Get<ComboBox>(search, "keywordValueComboBox"), "Camera Temperature: Below 32°F");
            Assert.Equal(new[] { "N2.jpg" }, Found(search));
            search.Close();
        }

        [Fact]
        public void FavoritesViewerShowsTheFolderAndOpenHandsItOn()
        {
            string favorites = App.ImagesPath.Replace('\\', '/') + "My Favorite CALBEMEX Images";
            // The empty-folder branch runs only when no earlier test has left pictures in the
            // favorites folder, since that folder persists across tests.
            if (GlobalFunctions.GetImageAndVideoFiles(favorites, false).Length == 0)
            {
                using (Dialogs dialogs = new Dialogs().Press("OK"))
                {
                    App.Call("viewFavoritesMenuItem_Click", null, EventArgs.Empty);
                    Assert.Contains(dialogs.Texts, t => t.Contains("No Images or Videos Found!"));
                }
            }
            // No file browser here: Process.Start's error is shown, not thrown.
            using (Dialogs dialogs = new Dialogs().Press("OK"))
            {
                App.Call("openFavoritesMenuItem_Click", null, EventArgs.Empty);
            }
            Assert.True(Directory.Exists(favorites));

            Picture(favorites, "I7 Fav.jpg", "2024-05-17 12:00", 70);
            App.Call("viewFavoritesMenuItem_Click", null, EventArgs.Empty);
            ImageViewer viewer = Open<ImageViewer>("My Favorite CALBEMEX Images Pics/Vids");
            Assert.Contains("I7 Fav.jpg", Get<ListBox>(viewer, "fileListBox").Items.Cast<string>());
            viewer.Close();
        }

        [Fact]
        public void HitListCountsValuesByLocationAndOpensQuickSearchViewer()
        {
            CreateSite("I7 Hit Site");
            string location = AddLocation("I7 Hit Cam");
            Picture(location, "H1.jpg", "2024-05-17 06:00", 50);
            Picture(location, "H2.jpg", "2024-05-18 23:00", 10);
            Sync();
            // The Hit List is set to the Camera Location keyword without the breakdown, so each
            // value shows a single count.
            UserPrefs.GetInstance().Set("KEYWORDCATEGORYNAMEFORQUICKSEARCH", "Camera Location");
            UserPrefs.GetInstance().Set("DOQUICKSEARCHBREAKDOWN", false.ToString());
            TabControl tabs = App.Control<TabControl>("mainTabControl");
            // Changing away and back makes tab 1 newly selected even if it already was, since
            // setting the same index raises no selection change.
            tabs.SelectedIndex = 0;
            tabs.SelectedIndex = 1;
            KeywordCategoryControl value = HitListValue("I7 Hit Cam");
            // H1 and H2 are both in this location, hence the count of 2.
            Assert.Equal("I7 Hit Cam (2)", Get<LinkLabel>(value, "keywordValueLinkLabel").Text);
            Assert.False(Get<TableLayoutPanel>(value, "locationsTableLayoutPanel").Visible);

            App.Control<CheckBox>("breakdownQuickSearchCheckBox").Checked = true;
            Application.DoEvents();
            TableLayoutPanel breakdown = Get<TableLayoutPanel>(value, "locationsTableLayoutPanel");
            Assert.True(breakdown.Visible);
            // Ordered by table row, the breakdown lists the site line first and then the location
            // line, each counting 2 here.
            Assert.Equal(new[] { "I7 Hit Site (2)", "I7 Hit Cam (2)" }, breakdown.Controls.Cast<Control>().OrderBy(c => breakdown.GetRow(c)).Select(c => c.Text));
            // Each link is as tall as its text, or the text is not drawn, and the control shows all rows.
            Assert.All(breakdown.Controls.Cast<Control>(), link => Assert.True(link.Height >= TextRenderer.MeasureText(link.Text, link.Font).Height && link.Bottom <= breakdown.Height, link.Text));
            Assert.True(value.Height >= breakdown.Bottom);

            // A breakdown link is passed as the sender, as a real click would pass it. The
            // quick-search viewer then lists both pictures of the value.
            Invoke(value, "locationLinkLabel_Click", breakdown.Controls[0], EventArgs.Empty);
            ImageViewer viewer = Open<QuickSearchViewer>("Quick Search - Camera Location: I7 Hit Cam");
            Assert.Equal(new[] { "H1.jpg", "H2.jpg" }, Get<ListBox>(viewer, "fileListBox").Items.Cast<string>());
            viewer.Close();

            // After a sync and a refresh, the third picture raises the count from 2 to 3.
            Picture(location, "H3.jpg", "2024-05-19 12:00", 75);
            Sync();
            App.Call("refreshQuickSearchButton_Click", null, EventArgs.Empty);
            Assert.Equal("I7 Hit Cam (3)", Get<LinkLabel>(HitListValue("I7 Hit Cam"), "keywordValueLinkLabel").Text);
            // The breakdown check box and the tab are put back because later tests share this
            // window.
            App.Control<CheckBox>("breakdownQuickSearchCheckBox").Checked = false;
            tabs.SelectedIndex = 0;
        }

        [Fact]
        public void SetupKeywordsAddsAndRenamesValueAndHitListShowsIt()
        {
            // Counts KeywordDefinitionsSaved events. Each of the two edits below saves once, so 2
            // is expected.
            int saved = 0;
            EventHandler onSaved = (s, e) => saved++;
            KeywordDefinitions.Instance().KeywordDefinitionsSaved += onSaved;
            try
            {
                EditKeywords(d =>
                {
                    Get<TextBox>(d, "newValueTextBox").Text = "I7 Lookout";
                    Get<Button>(d, "addValueButton").PerformClick();
                });
                EditKeywords(d => Get<DataGridView>(d, "valuesGrid").Rows.Cast<DataGridViewRow>()
                    .Single(r => (string)r.Cells[0].Value == "I7 Lookout").Cells[0].Value = "I7 Lookout East");
                Assert.Equal(2, saved);
            }
            finally
            {
                // Removing the handler in finally keeps later saves by other tests from touching
                // this local counter.
                KeywordDefinitions.Instance().KeywordDefinitionsSaved -= onSaved;
            }

            UserPrefs.GetInstance().Set("KEYWORDCATEGORYNAMEFORQUICKSEARCH", "Camera Location");
            App.Call("refreshQuickSearchButton_Click", null, EventArgs.Empty);
            // The renamed value has no pictures, so its Hit List count is 0, and the old name must
            // be gone entirely.
            Assert.Equal("I7 Lookout East (0)", Get<LinkLabel>(HitListValue("I7 Lookout East"), "keywordValueLinkLabel").Text);
            Assert.DoesNotContain(HitListValues(), c => Get<string>(c, "keywordName") == "I7 Lookout");
        }

        [Fact]
        public void OnlyExifKeywordTypesDriveTheHitList()
        {
            // These asserts show that the type mapping ignores case and surrounding spaces, and
            // that unknown names and null fall back to Text.
            Assert.Equal(KeywordTypeEnum.EXIF_CAMERA_TEMP, Keyword.KeywordTypeStringToEnum("EXIF_CAMERA_TEMP"));
            Assert.Equal(KeywordTypeEnum.EXIF_IMAGE_DATETIME, Keyword.KeywordTypeStringToEnum(" exif_image_datetime "));
            Assert.Equal(KeywordTypeEnum.Character, Keyword.KeywordTypeStringToEnum("Character"));
            Assert.Equal(KeywordTypeEnum.Text, Keyword.KeywordTypeStringToEnum("Species"));
            Assert.Equal(KeywordTypeEnum.Text, Keyword.KeywordTypeStringToEnum(null));

            // A saved Hit List keyword that is not an EXIF keyword is replaced by one that is.
            UserPrefs.GetInstance().Set("KEYWORDCATEGORYNAMEFORQUICKSEARCH", "I7 No Such Keyword");
            // After the refresh, the combo box offers exactly these three categories and the saved
            // preference names one of them.
            App.Call("refreshQuickSearchButton_Click", null, EventArgs.Empty);
            string[] offered = App.Control<ComboBox>("quickSearchKeywordComboBox").Items.Cast<string>().ToArray();
            Assert.Equal(new[] { "Camera Location", "Camera Temperature", "Time of Day" }, offered);
            Assert.Contains(UserPrefs.GetInstance().Get("KEYWORDCATEGORYNAMEFORQUICKSEARCH", string.Empty), offered);
        }

        [Fact]
        public void CountPerLocationCountsOnlyPicturesWithTheValue()
        {
            CreateSite("I7 Count Site");
            string east = AddLocation("I7 East Cam");
            string west = AddLocation("I7 West Cam");
            // Below 32°F picks E1 at 20 and E2 at 31 in the east, but only W1 at 10 in the west,
            // since W2 at 32 is not below. Hence the counts of 2 and 1.
            Picture(east, "E1.jpg", "2024-05-17 06:00", 20);
            Picture(east, "E2.jpg", "2024-05-17 07:00", 31);
            Picture(west, "W1.jpg", "2024-05-17 08:00", 10);
            Picture(west, "W2.jpg", "2024-05-17 09:00", 32);
            Sync();

            CalbemexMapViewDataSet data = new CalbemexMapViewDataSet();
            data.LoadKeywordDefinitions();
            // The DataTable filter must match exactly one possible value, or Single throws.
            string belowFreezing = ((CalbemexMapViewDataSet.Keyword_Possible_ValueRow)data.Keyword_Possible_Value.Select("possible_value = 'Below 32°F'").Single()).keyword_possible_value_id;
            Dictionary<string, int> counts = CalbemexMapViewDataSet.GetCountOfImagesPerLocationIdForKeywordChosenValue(belowFreezing);
            Assert.Equal(2, counts[CalbemexMapViewDataSet.GetLocationIdForSiteNameAndLocationName("I7 Count Site", "I7 East Cam", App.ImagesPath)]);
            Assert.Equal(1, counts[CalbemexMapViewDataSet.GetLocationIdForSiteNameAndLocationName("I7 Count Site", "I7 West Cam", App.ImagesPath)]);
        }

        /// <summary>
        /// Creates a site through the new-site menu and requires that its name dialog appeared and
        /// was answered. It returns the site folder with forward slashes; the name is appended
        /// directly because the images path already ends in a separator.
        /// </summary>
        private static string CreateSite(string name)
        {
            using (Dialogs dialogs = new Dialogs().Then<newSiteDlg>(d => { d.SiteName = name; d.DialogResult = DialogResult.OK; }))
            {
                App.Call("newSiteMenu_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            return App.ImagesPath.Replace('\\', '/') + name;
        }

        /// <summary>
        /// Adds a location to the current site through its dialog. It returns the folder under the
        /// current site path, which needs a slash before the name.
        /// </summary>
        private static string AddLocation(string name)
        {
            using (Dialogs dialogs = new Dialogs().Then<newLocationDlg>(d => { Get<TextBox>(d, "nameTextBox").Text = name; d.DialogResult = DialogResult.OK; }))
            {
                App.Call("addLocationButton_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            return SiteController.Instance().SitePath.Replace('\\', '/') + "/" + name;
        }

        /// <summary>
        /// Selects only the named location item, clearing the others, then lets the selection
        /// handlers run.
        /// </summary>
        private static void SelectLocation(string name)
        {
            foreach (ListViewItem item in App.Control<ListView>("cameraLocationList").Items)
            {
                item.Selected = item.Text == name;
            }
            Application.DoEvents();
        }

        private static void Sync()
        {
            new DatabaseSync().SyncSite(SiteController.Instance().SiteId, false);
        }

        /// <summary>
        /// Writes a JPEG with the camera's comment (Metadata): when it was taken and the temperature.
        /// </summary>
        private static void Picture(string folder, string name, string taken, int fahrenheit)
        {
            Directory.CreateDirectory(folder);
            byte[] jpeg;
            using (Bitmap bitmap = new Bitmap(64, 48))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            // Seconds are appended to the time as ':00', giving for example dt=2024-05-17
            // 06:31:00, and the temperature ends in F.
            byte[] comment = Encoding.ASCII.GetBytes("CALBEMEX;v=1;dt=" + taken + ":00;temp=" + fahrenheit + "F");
            using (FileStream file = File.Create(Path.Combine(folder, name)))
            {
                // The first two bytes are the start-of-image marker. The comment segment must
                // follow it and come before the rest of the encoded image.
                file.Write(jpeg, 0, 2);
                // FF FE starts a comment segment, followed by a big-endian length that counts its
                // own two bytes. For 54°F taken 2024-05-17 06:31 the comment is 44 bytes, so the
                // length is 46, written as 00 2E.
                file.Write(new byte[] { 0xFF, 0xFE, (byte)((comment.Length + 2) >> 8), (byte)(comment.Length + 2) }, 0, 4);
                file.Write(comment, 0, comment.Length);
                file.Write(jpeg, 2, jpeg.Length - 2);
            }
        }

        /// <summary>
        /// DoEvents lets newly opened forms finish showing. Single fails when no form, or more than
        /// one form, of the type carries the title.
        /// </summary>
        private static T Open<T>(string title) where T : Form
        {
            Application.DoEvents();
            return Application.OpenForms.OfType<T>().Single(v => v.Text == title);
        }

        private static IEnumerable<KeywordCategoryControl> HitListValues()
        {
            Application.DoEvents();
            return App.Control<FlowLayoutPanel>("quickSearchFlowLayoutPanel").Controls.OfType<KeywordCategoryControl>();
        }

        private static KeywordCategoryControl HitListValue(string name)
        {
            return HitListValues().Single(c => Get<string>(c, "keywordName") == name);
        }

        /// <summary>
        /// Runs the search and keeps only file names: the text after the last slash or backslash,
        /// or the whole entry when there is none (LastIndexOfAny gives -1, so Substring starts at
        /// 0).
        /// </summary>
        private static string[] Found(ImageSearchWindow search)
        {
            Invoke(search, "searchButton_Click", null, EventArgs.Empty);
            return Get<ListBox>(search, "resultListBox").Items.Cast<string>().Select(f => f.Substring(f.LastIndexOfAny(new[] { '\\', '/' }) + 1)).ToArray();
        }

        /// <summary>
        /// Opens Setup Keywords, edits the values of Camera Location and saves.
        /// </summary>
        private static void EditKeywords(Action<SetupKeywordsDialog> edit)
        {
            // The queued answer picks Camera Location in the keyword list, applies the edit and
            // saves, all while the dialog is modal.
            using (Dialogs dialogs = new Dialogs().Then<SetupKeywordsDialog>(d =>
            {
                ListBox keywords = Get<ListBox>(d, "keywordListBox");
                keywords.SelectedIndex = keywords.FindStringExact("Camera Location (EXIF_LOCATION)");
                edit(d);
                Get<Button>(d, "saveButton").PerformClick();
            }))
            {
                App.Call("setupKeywordMenu_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
                // Each recorded entry starts with the window title before the colon, so this
                // requires Setup Keywords to be the only modal window opened.
                Assert.Equal(new[] { "Setup Keywords" }, dialogs.Texts.Select(t => t.Substring(0, t.IndexOf(':'))));
            }
        }

        private static void Choose(ComboBox box, string text)
        {
            // Matches on ToString of each item. An absent text fails the assert with that text as
            // its message.
            int index = box.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(text);
            Assert.True(index >= 0, text);
            box.SelectedIndex = index;
        }

        private static T Get<T>(object owner, string field)
        {
            // Walks up the base types, because a non-public lookup on a derived type does not
            // return private fields declared in its base classes.
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                if (info != null)
                {
                    return (T)info.GetValue(owner);
                }
            }
        }

        private static void Invoke(object owner, string method, params object[] args)
        {
            // Looks the method up by name alone among instance non-public methods, invokes it,
            // then processes the messages it posted.
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
            Application.DoEvents();
        }
    }
}
