using System;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SilentImageDialogs;
using SilentImageUtilities;
using Xunit;

namespace MapView.Tests
{
    public class LocationTests
    {
        private const string SiteName = "I5 Site";
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static SiteController Site => SiteController.Instance();
        private static ListView List => App.Control<ListView>("cameraLocationList");

        // Creates the site through the program the first time, selects it and returns its folder.
        private static string UseSite()
        {
            string folder = App.ImagesPath.Replace('\\', '/') + SiteName;
            if (!Directory.Exists(folder))
            {
                using (new Dialogs().Then<newSiteDlg>(d => { d.SiteName = SiteName; d.DialogResult = DialogResult.OK; }))
                {
                    App.Call("newSiteMenu_Click", null, EventArgs.Empty);
                }
            }
            App.SelectSite(SiteName);
            return folder;
        }

        // Types into a dialog's name box and presses its OK button (so the dialog's own checks run).
        private static void Answer(Form form, string name)
        {
            if (name != null)
            {
                ((TextBox)form.GetType().GetField("nameTextBox", Private).GetValue(form)).Text = name;
            }
            ((Button)typeof(OkCancelDialog).GetField("OkButton", Private).GetValue(form)).PerformClick();
        }

        private static Dialogs Add(string name) => new Dialogs().Then<newLocationDlg>(d => Answer(d, name));

        private static void AddLocation(string name)
        {
            using (Add(name)) { App.Call("addLocationButton_Click", null, EventArgs.Empty); }
        }

        private static Dialogs Edit(string name, string desc) => new Dialogs().Then<editLocationDlg>(d => { d.LocDesc = desc ?? d.LocDesc; Answer(d, name); });

        // A left click on the map at (x, y), as the mouse gives it to the map's MouseDown.
        private static void Click(int x, int y, int clicks) => App.Call("OnMapPBClick", null, new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0));

        private static void PlacementMode() => App.Call("placeCameraMarkerMenuItem_Click", null, EventArgs.Empty);

        private static void Place(string name, int x, int y)
        {
            PlacementMode();
            using (new Dialogs().Then<NewMapPointDlg>(d => Answer(d, name)))
            {
                Click(x, y, 1);
            }
        }

        private static void Select(string name)
        {
            Row(name).Selected = true;
            Application.DoEvents();
        }

        private static ListViewItem Row(string name) => List.Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == name);

        private static Location Find(string name)
        {
            int index = Site.IsLocation(name);
            return index < 0 ? null : Site.GetLocation(index);
        }

        private static void Pictures(string folder, int count)
        {
            for (int i = 0; i < count; i++)
            {
                using (Bitmap bitmap = new Bitmap(8, 8))
                {
                    bitmap.Save(folder + "/I5_" + i + ".jpg", ImageFormat.Jpeg);
                }
            }
        }

        private static long Count(string table, string where, string value)
        {
            using (SqlCeConnection connection = new SqlCeConnection(CalbemexData.Properties.Settings.Default.DatabaseConnectionString))
            using (SqlCeCommand command = new SqlCeCommand("SELECT COUNT(*) FROM " + table + " WHERE " + where, connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@v", value);
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        [Fact]
        public void AddLocationMakesSelectedUnplacedEntryAndRefusesDuplicateOrEmptyName()
        {
            string site = UseSite();
            using (Dialogs dialogs = Add("I5 Add"))
            {
                App.Call("addLocationButton_Click", null, EventArgs.Empty);
                Assert.Single(dialogs.Texts);
            }
            Assert.True(Directory.Exists(site + "/I5 Add"));
            Assert.Equal("I5 Add", List.SelectedItems[0].Text);
            Assert.Equal(0, List.SelectedItems[0].ImageIndex);
            Assert.Equal(Location.NotPlaced, Find("I5 Add").res);
            Assert.Equal(1, Count("Location", "location_name = 'I5 Add' AND site_id = @v", Site.SiteId));

            int count = List.Items.Count;
            using (Dialogs dialogs = Add("I5 Add").Press("OK"))
            {
                App.Call("addLocationButton_Click", null, EventArgs.Empty);
                Assert.Contains(dialogs.Texts, t => t.Contains("unique location name"));
            }
            using (Dialogs dialogs = Add("  "))
            {
                App.Call("addLocationButton_Click", null, EventArgs.Empty);
                Assert.Single(dialogs.Texts);
            }
            Assert.Equal(count, List.Items.Count);
        }

        [Fact]
        public void EditLocationKeepsDescriptionRenamesFolderRowAndEntryAndRefusesUsedName()
        {
            string site = UseSite();
            AddLocation("I5 Edit Other");
            AddLocation("I5 Edit");
            string id = Find("I5 Edit").id;
            using (Edit(null, "oak tree"))
            {
                App.Call("editLocationButton_Click", null, EventArgs.Empty);
            }
            Assert.Equal("oak tree", Find("I5 Edit").desc);

            using (Edit("I5 Edited", null))
            {
                App.Call("editLocationButton_Click", null, EventArgs.Empty);
            }
            Assert.False(Directory.Exists(site + "/I5 Edit"));
            Assert.True(Directory.Exists(site + "/I5 Edited"));
            Assert.Equal("I5 Edited", List.SelectedItems[0].Text);
            Assert.Null(Row("I5 Edit"));
            Assert.Equal(1, Count("Location", "location_name = 'I5 Edited' AND location_id = @v", id));
            Assert.Equal("oak tree", Find("I5 Edited").desc);

            using (Dialogs dialogs = Edit("I5 Edit Other", null).Press("OK"))
            {
                App.Call("editLocationButton_Click", null, EventArgs.Empty);
                Assert.Contains(dialogs.Texts, t => t.Contains("unique location name"));
            }
            Assert.True(Directory.Exists(site + "/I5 Edited"));

            // A folder that cannot be moved (a file of the site has the name) keeps its row.
            using (Dialogs dialogs = Edit("I5 Site.ini", null).Press("OK"))
            {
                App.Call("editLocationButton_Click", null, EventArgs.Empty);
                Assert.Equal(2, dialogs.Texts.Count);
            }
            Assert.True(Directory.Exists(site + "/I5 Edited") && File.Exists(site + "/I5 Site.ini"));
            Assert.Equal(1, Count("Location", "location_name = 'I5 Edited' AND location_id = @v", id));
        }

        [Fact]
        public void DeleteLocationAsksThenRemovesFolderPicturesAndRows()
        {
            string site = UseSite();
            AddLocation("I5 Delete");
            Pictures(site + "/I5 Delete", 2);
            new CalbemexData.DatabaseSync().SyncSite(Site.SiteId, false);
            string id = Find("I5 Delete").id;
            Assert.Equal(2, Count("Image", "location_id = @v", id));
            int count = List.Items.Count;

            using (Dialogs dialogs = new Dialogs().Press("No"))
            {
                App.Call("deleteLocationButton_Click", null, EventArgs.Empty);
                Assert.Contains(dialogs.Texts, t => t.Contains("All images and videos at I5 Delete will be deleted"));
            }
            Assert.True(Directory.Exists(site + "/I5 Delete"));

            using (Dialogs dialogs = new Dialogs().Press("Yes"))
            {
                App.Call("cameraLocationList_KeyDown", null, new KeyEventArgs(Keys.Delete));
                Assert.Equal(0, dialogs.Pending);
            }
            Assert.False(Directory.Exists(site + "/I5 Delete"));
            Assert.Equal(0, Count("Image", "location_id = @v", id));
            Assert.Equal(0, Count("Location", "location_id = @v", id));
            Assert.Null(Row("I5 Delete"));
            Assert.Equal("Locations:  " + (count - 1), App.Control<StatusBar>("statusBar").Panels[2].Text);
        }

        [Fact]
        public void PlacingMarkerMakesNewLocationWithPinOrMovesExistingPin()
        {
            string site = UseSite();
            Place("I5 Placed", 400, 116);
            Assert.True(Directory.Exists(site + "/I5 Placed"));
            Assert.Equal(new Point(400, 100), Find("I5 Placed").pt);
            Assert.Equal(Location.Selected, Find("I5 Placed").res);
            Assert.Equal("I5 Placed", List.SelectedItems[0].Text);
            Assert.Equal(Location.Selected, List.SelectedItems[0].ImageIndex);
            Assert.False((bool)App.Field("addCamTag"));

            AddLocation("I5 Unplaced");
            PlacementMode();
            using (Dialogs dialogs = new Dialogs().Then<NewMapPointDlg>(d =>
            {
                ((RadioButton)d.GetType().GetField("existingLocationRadioButton", Private).GetValue(d)).Checked = true;
                d.ExistingLocationItems.Items.Cast<ListViewItem>().First(i => i.Text == "I5 Unplaced").Selected = true;
                Answer(d, null);
            }))
            {
                Click(500, 316, 1);
                Assert.Equal(0, dialogs.Pending);
            }
            Assert.Equal(new Point(500, 300), Find("I5 Unplaced").pt);
            Assert.Equal(Location.Selected, Find("I5 Unplaced").res);
            Assert.Equal(Location.Placed, Find("I5 Placed").res);
            Assert.Equal(Location.Placed, Row("I5 Placed").ImageIndex);
        }

        [Fact]
        public void SelectingByPinRowOrComboMovesAllThreeAndIsSavedForRestart()
        {
            string site = UseSite();
            Place("I5 Pin A", 150, 400);
            Place("I5 Pin B", 650, 450);
            ComboBox combo = App.Control<ComboBox>("locationComboBox");

            Click(155, 395, 1);
            Assert.Equal("I5 Pin A", List.SelectedItems[0].Text);
            Assert.Equal("I5 Pin A", combo.SelectedItem);
            Assert.Equal(Location.Selected, Find("I5 Pin A").res);

            Select("I5 Pin B");
            Assert.Equal("I5 Pin B", combo.SelectedItem);
            Assert.Equal(Location.Selected, Row("I5 Pin B").ImageIndex);
            Assert.Equal(Location.Placed, Find("I5 Pin A").res);

            combo.SelectedItem = "I5 Pin A";
            Application.DoEvents();
            Assert.Equal("I5 Pin A", List.SelectedItems[0].Text);

            App.Call("OnFormClosing", null, new CancelEventArgs());
            Assert.Equal("I5 Pin A", UserPrefs.GetInstance().Get("LOCATION", null));
            Assert.Contains("SelectedLocation=I5 Pin A\n", File.ReadAllText(site + "/" + SiteName + ".ini"));
        }

        [Fact]
        public void RemoveCameraMarkerTakesPinOffAndKeepsLocation()
        {
            string site = UseSite();
            Place("I5 Unpin", 300, 500);
            App.Call("removePin_Click", null, EventArgs.Empty);
            Assert.Equal(Location.NotPlaced, Find("I5 Unpin").res);
            Assert.True(Directory.Exists(site + "/I5 Unpin"));
            Assert.Equal(Location.NotPlaced, Row("I5 Unpin").ImageIndex);
            Assert.Contains("Name=I5 Unpin\nDescription=\nX=-10\nY=-10\nRes=0", File.ReadAllText(site + "/" + SiteName + ".ini"));
        }

        [Fact]
        public void OpeningPicturesShowsViewerOrNoPicturesMessageFromEveryEntry()
        {
            string site = UseSite();
            Place("I5 Pics", 700, 150);
            Pictures(site + "/I5 Pics", 2);
            AddLocation("I5 Empty");
            Point pin = Find("I5 Pics").pt;
            foreach (string handler in new[] { "OnCameraLocationListDblClk", "viewImagesButton_Click", "viewLocationImagesLink_LinkClicked", "locationViewImagesMenu_Click", "cameraLocationList_KeyDown" })
            {
                object args = handler.EndsWith("KeyDown", StringComparison.Ordinal) ? new KeyEventArgs(Keys.Enter) : null;
                Select("I5 Pics");
                using (Dialogs dialogs = new Dialogs())
                {
                    App.Call(handler, null, args);
                    Assert.Empty(dialogs.Texts);
                }
                ImageViewer viewer = Application.OpenForms.OfType<ImageViewer>().Single();
                Assert.Contains("I5 Pics", viewer.Text);
                viewer.Close();

                Select("I5 Empty");
                using (Dialogs dialogs = new Dialogs().Press("OK"))
                {
                    App.Call(handler, null, args);
                    Assert.Equal(new[] { "MapView: No Images or Videos Found!" }, dialogs.Texts);
                }
            }
            Click(pin.X + 8, pin.Y + 8, 2);
            Application.OpenForms.OfType<ImageViewer>().Single().Close();
        }

        [Fact]
        public void PicsColumnAndStatusBarCountRealFiles()
        {
            string site = UseSite();
            AddLocation("I5 Count");
            Pictures(site + "/I5 Count", 3);
            File.WriteAllText(site + "/I5 Count/notes.txt", "not a picture");
            Site.NotifyListeners();
            Assert.Equal("3", Row("I5 Count").SubItems[1].Text);

            string total = "Images:  " + Directory.GetDirectories(site).Sum(d => Directory.GetFiles(d, "*.jpg").Length);
            StatusBar statusBar = App.Control<StatusBar>("statusBar");
            for (int i = 0; i < 200 && statusBar.Panels[3].Text != total; i++)
            {
                System.Threading.Thread.Sleep(20);
                Application.DoEvents();
            }
            Assert.Equal(total, statusBar.Panels[3].Text);
        }

        [Fact]
        public void PinHitTestAndNewPinCheckFollowTheDrawnPin()
        {
            UseSite();
            Place("I5 Hit", 250, 250);
            Point pt = Find("I5 Hit").pt;
            Size icon = App.Control<ImageList>("camLocationImgList").ImageSize;
            int index = Site.IsLocation("I5 Hit");
            Assert.Equal(index, Site.IsLocation(new Point(pt.X, pt.Y - icon.Height)));
            Assert.Equal(index, Site.IsLocation(new Point(pt.X + icon.Width, pt.Y)));
            Assert.Equal(-1, Site.IsLocation(new Point(pt.X - 1, pt.Y)));
            Assert.Equal(-1, Site.IsLocation(new Point(pt.X, pt.Y + 1)));

            Assert.False(Site.NewLocationCheck(pt));
            Assert.False(Site.NewLocationCheck(new Point(0, 50)));
            Assert.True(Site.NewLocationCheck(new Point(pt.X, pt.Y + 1)));

            // In placement mode a click on a pin opens nothing and the mode stays on.
            PlacementMode();
            using (Dialogs dialogs = new Dialogs())
            {
                Click(pt.X + 4, pt.Y + 4, 1);
                Assert.Empty(dialogs.Texts);
            }
            Assert.True((bool)App.Field("addCamTag"));
            PlacementMode();
        }

        [Fact]
        public void SiteIniRoundTripKeepsEveryLocationValue()
        {
            string site = UseSite();
            AddLocation("I5 Ini");
            Location ini = Find("I5 Ini");
            ini.desc = "line one\nC:\\path = x";
            ini.pt = new Point(321, 123);
            ini.res = Location.Placed;
            Site.SelectedLocation = "I5 Ini";
            Site.WriteSiteInformation();
            Location[] before = Site.Locations.GetLocations().Cast<Location>().ToArray();
            Directory.CreateDirectory(site + "/I5 No Entry");

            Site.ReadSiteInformation();
            Location[] after = Site.Locations.GetLocations().Cast<Location>().ToArray();
            Assert.Equal(before.Select(l => l.name + "|" + l.desc + "|" + l.pt + "|" + l.res), after.Where(l => l.name != "I5 No Entry").Select(l => l.name + "|" + l.desc + "|" + l.pt + "|" + l.res));
            Assert.Equal("I5 Ini", Site.SelectedLocation);
            Assert.Equal(Location.NotPlaced, Find("I5 No Entry").res);
        }

        [Fact]
        public void LocationMenusFollowTheSelectedLocation()
        {
            UseSite();
            Place("I5 Menu", 100, 550);
            AddLocation("I5 Menu Unplaced");
            MenuItem current = App.Control<MenuItem>("currentLocationMenu");
            App.Call("currentLocationMenu_Popup", null, EventArgs.Empty);
            Assert.Equal(App.Control<ComboBox>("locationComboBox").Items.Cast<string>(), current.MenuItems.Cast<MenuItem>().Select(m => m.Text));
            Assert.Equal("I5 Menu Unplaced", current.MenuItems.Cast<MenuItem>().Single(m => m.Checked).Text);
            App.Call("menuItem13_Popup", null, EventArgs.Empty);
            Assert.True(App.Control<MenuItem>("addLocationMenu").Enabled);
            Assert.False(App.Control<MenuItem>("menuItem14").Enabled);

            current.MenuItems.Cast<MenuItem>().First(m => m.Text == "I5 Menu").PerformClick();
            Application.DoEvents();
            Assert.Equal("I5 Menu", List.SelectedItems[0].Text);
            App.Call("menuItem13_Popup", null, EventArgs.Empty);
            Assert.True(App.Control<MenuItem>("menuItem14").Enabled);
            App.Call("EnableRemovePinMenuItem", Site.IsLocation("I5 Menu Unplaced"));
            Assert.False(App.Control<MenuItem>("removePin").Enabled);
            App.Call("cameraLocationContextMenu_Popup", null, EventArgs.Empty);
            Assert.True(App.Control<MenuItem>("removePin").Enabled);
        }
    }
}
