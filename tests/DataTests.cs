/*
 * Exercises the data layer end to end against the program's shared SQL Server Compact database and
 * its images folder. Each test writes folders and small camera JPEGs to disk, drives a menu
 * handler or a DatabaseSync call, then checks rows with raw SQL through Query. Dialogs queues an
 * answer for each window a handler opens, and App reaches the running main window's private
 * handlers, fields and controls. One database and one images folder serve every test, so several
 * tests work in a site named after themselves, and the cleanup test compares against a count taken
 * before it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CalbemexData;
using SilentImageDialogs;
using Xunit;
using Data = CalbemexData.CalbemexMapViewDataSet;
using Result = CalbemexData.DatabaseManager.VerificationResult;

namespace MapView.Tests
{
    /// <summary>
    /// Issue 3: the data layer (database, sync, data set) and the jobs resting on it.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// Builds a site with two locations holding one picture each, syncs it, then runs Export
        /// Census Data through its save dialog and closing question and checks the CSV row by row.
        /// The Ridge picture, taken at 22:05 with 28 in its comment, must come out as Night and
        /// Below 32°F.
        /// </summary>
        [Fact]
        public void ExportCensusDataWritesThePicturesOfTwoLocations()
        {
            string site = CreateSite("I3 Census");
            // Camera Location 1 comes with the new site, since its picture is written without
            // creating the folder; Ridge has to be made by hand.
            Directory.CreateDirectory(site + "/Ridge");
            WritePicture(site + "/Camera Location 1/a.jpg", "2024-05-17 06:31:12", 54);
            WritePicture(site + "/Ridge/b.jpg", "2024-05-18 22:05:00", 28);
            // SyncSite records the pictures written by hand; currentSiteId holds this site's id
            // because CreateSite selected it.
            new DatabaseSync().SyncSite((string)App.Field("currentSiteId"), false);

            // The export target sits in the home folder, outside the images tree.
            string csv = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "I3 census.csv");
            string statusAtEnd = null;
            // The answers are used in order: the save form gets the CSV path and is accepted, OK
            // closes the next message, and at the closing question the status text is captured
            // before No is pressed so nothing gets opened.
            using (Dialogs dialogs = new Dialogs()
                .Then<Form>(f =>
                {
                    // Of the save form's combo boxes, the one with DropDown style takes typed
                    // text, so it is used as the file-name box.
                    Dialogs.Find<ComboBox>(f).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = csv;
                    ((Button)f.AcceptButton).PerformClick();
                })
                .Press("OK")
                .Then<Form>(f =>
                {
                    // Read while the closing question is still open, because the panel shows Ready
                    // once it is answered.
                    statusAtEnd = App.Control<StatusBarPanel>("textStatusBarPanel").Text;
                    // Mnemonic ampersands are stripped so that &No matches.
                    Dialogs.Find<Button>(f).First(b => b.Text.Replace("&", string.Empty) == "No").PerformClick();
                }))
            {
                App.Call("exportCensusDataMenuItem_Click", null, EventArgs.Empty);
                // Pumps messages for up to 500 × 20 ms, about ten seconds, so the export's later
                // windows can open and take their queued answers; the loop stops early once no
                // answers are pending.
                for (int i = 0; i < 500 && dialogs.Pending > 0; i++)
                {
                    Thread.Sleep(20);
                    Application.DoEvents();
                }
                // One more pass lets messages posted after the last answer run before the checks.
                Application.DoEvents();
                Assert.Equal(0, dialogs.Pending);
                // The first window seen is the save dialog, whose title begins with this text.
                Assert.StartsWith("Save Exported Image Data As...", dialogs.Texts[0], StringComparison.Ordinal);
                Assert.Contains(dialogs.Texts, t => t.Contains("Census Data Export is complete. Would you like to open"));
            }

            Assert.Equal("Census Data Export is complete", statusAtEnd);
            Assert.Equal("Ready", App.Control<StatusBarPanel>("textStatusBarPanel").Text);
            // The menu item is enabled again once the export has ended.
            Assert.True(App.Control<MenuItem>("exportCensusDataMenuItem").Enabled);

            // The first line is the header, and columns are looked up by name, so the checks do
            // not depend on column order.
            string[] lines = File.ReadAllLines(csv);
            List<string> header = lines[0].Split(',').ToList();
            // every picture row passed through the status bar's progress handler
            Assert.Equal(lines.Length - 1, (short)App.Field("exportCensusDataImageCount"));
            // Rows are filtered to this site because other sites in the shared database can appear
            // in the same export.
            string[][] rows = lines.Skip(1).Select(l => l.Split(',')).Where(r => r[header.IndexOf("Site")] == "I3 Census").ToArray();
            // Joins location and file name for each row; the expected order assumes the export
            // lists Camera Location 1 before Ridge.
            Assert.Equal(new[] { "Camera Location 1/a.jpg", "Ridge/b.jpg" }, rows.Select(r => r[header.IndexOf("Location")] + "/" + r[header.IndexOf("File")]));
            string[] ridge = rows[1];
            // Date and time are split from the comment's dt value, 2024-05-18 22:05:00.
            Assert.Equal("2024-05-18", ridge[header.IndexOf("Date")]);
            Assert.Equal("22:05:00", ridge[header.IndexOf("Time")]);
            Assert.Equal("Ridge", ridge[header.IndexOf("Camera Location")]);
            Assert.Equal("Night", ridge[header.IndexOf("Time of Day")]);
            Assert.Equal("Below 32°F", ridge[header.IndexOf("Camera Temperature")]);
        }

        /// <summary>
        /// Re-sync must follow pictures changed on disk. Two pictures come first; then a is deleted
        /// and c and d are added. Both the Image rows and the per-location count for the
        /// EXIF_LOCATION value follow, going from 2 to 3.
        /// </summary>
        [Fact]
        public void ReSyncImageDataFollowsPicturesAddedAndRemovedByHand()
        {
            string site = CreateSite("I3 Resync");
            string location = site + "/Camera Location 1";
            WritePicture(location + "/a.jpg", "2024-06-01 07:00:00", 60);
            WritePicture(location + "/b.jpg", "2024-06-01 13:00:00", 75);
            ReSync();
            // The location id is read once and reused after the second ReSync, so the test also
            // shows that a re-sync keeps the id.
            string locationId = Data.GetLocationIdForSiteNameAndLocationName("I3 Resync", "Camera Location 1", App.ImagesPath);
            string valueId = PossibleValueId("EXIF_LOCATION", "Camera Location 1");
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, FileNames(locationId));
            // The call returns a map from location id to the number of images carrying the Camera
            // Location 1 value.
            Assert.Equal(2, Data.GetCountOfImagesPerLocationIdForKeywordChosenValue(valueId)[locationId]);

            File.Delete(location + "/a.jpg");
            WritePicture(location + "/c.jpg", "2024-06-02 19:00:00", 40);
            WritePicture(location + "/d.jpg", "2024-06-02 20:00:00", 40);
            ReSync();
            Assert.Equal(new[] { "b.jpg", "c.jpg", "d.jpg" }, FileNames(locationId));
            Assert.Equal(3, Data.GetCountOfImagesPerLocationIdForKeywordChosenValue(valueId)[locationId]);
        }

        /// <summary>
        /// Plants an Image row under a location that does not exist, an Image_Keyword row under
        /// that image, and a Drawing_Point under a drawing that does not exist. Cleanup must remove
        /// all three and keep every Image row whose location exists.
        /// </summary>
        [Fact]
        public void CleanupDataFileReportsCompletionAndDropsOrphanRows()
        {
            Query("INSERT INTO Image (image_id, location_id, file_name) VALUES ('I3-orphan', 'I3-no-location', 'x.jpg')");
            Query("INSERT INTO Image_Keyword (image_keyword_id, image_id, keyword_id) VALUES ('I3-orphan-keyword', 'I3-orphan', 'k')");
            Query("INSERT INTO Drawing_Point (drawing_id, sort_order, latitude, longitude) VALUES ('I3-no-drawing', 1, 1, 1)");
            // Counted before cleanup: images with a real location. This must equal the whole Image
            // table afterwards.
            int kept = Count("Image WHERE location_id IN (SELECT location_id FROM Location)");
            // The two OKs close the message ending in Cleaning up data file and the completion
            // message.
            using (Dialogs dialogs = new Dialogs().Press("OK").Press("OK"))
            {
                App.Call("cleanupDataMenuItem_Click", null, EventArgs.Empty);
                Assert.Contains(dialogs.Texts, t => t.EndsWith(": Cleaning up data file", StringComparison.Ordinal));
                Assert.Contains(dialogs.Texts, t => t.Contains("The cleanup process is complete."));
            }
            Assert.Equal(0, Count("Image WHERE image_id = 'I3-orphan'"));
            Assert.Equal(0, Count("Image_Keyword WHERE image_id = 'I3-orphan'"));
            Assert.Equal(0, Count("Drawing_Point WHERE drawing_id = 'I3-no-drawing'"));
            Assert.Equal(kept, Count("Image"));
        }

        /// <summary>
        /// VerifyDatabase, given a file that does not exist yet, creates it, seeds it, stores the
        /// given version and asks for a sync. After that, the same or an older version is Current.
        /// A newer version asks for a sync once and is Current afterwards, which shows the stored
        /// version moved up.
        /// </summary>
        [Fact]
        public void VerifyDatabaseCreatesAMissingOneAndMarksOlderVersionsForSync()
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "I3 verify");
            Directory.CreateDirectory(folder);
            // A fresh folder and file name, so the first call finds no database.
            string connection = "Data Source=" + Path.Combine(folder, "Check.sdf");
            Func<string, Result> verify = version => DatabaseManager.Instance.VerifyDatabase(connection, version);

            Assert.Equal(Result.NeedsSync, verify("1.9"));
            Assert.True(File.Exists(Path.Combine(folder, "Check.sdf")));
            using (SqlCeConnection db = new SqlCeConnection(connection))
            {
                db.Open();
                Assert.Equal("1.9", new SqlCeCommand("SELECT version FROM Database_Version", db).ExecuteScalar());
                // COUNT(*) comes back as a long, hence 3L; a newly created database holds three
                // keywords.
                Assert.Equal(3L, new SqlCeCommand("SELECT COUNT(*) FROM Keyword", db).ExecuteScalar());
                Assert.NotEqual(0L, new SqlCeCommand("SELECT COUNT(*) FROM Marker_Type", db).ExecuteScalar());
            }
            Assert.Equal(Result.Current, verify("1.9"));
            // A version older than the stored 1.9 is also reported as Current.
            Assert.Equal(Result.Current, verify("1.2"));
            // versions compare as numbers: 1.10 is newer than 1.9
            Assert.Equal(Result.NeedsSync, verify("1.10"));
            // Current now, so the previous call stored 1.10.
            Assert.Equal(Result.Current, verify("1.10"));
        }

        /// <summary>
        /// SyncNewSites picks up a site folder made by hand, with its two location folders.
        /// SyncSite drops a location whose folder is gone, together with its images and keyword
        /// rows. A later SyncNewSites removes a site whose folder is gone, along with its locations
        /// and images.
        /// </summary>
        [Fact]
        public void SyncAddsRowsForNewFoldersAndRemovesThemWhenTheFoldersGo()
        {
            // ImagesPath is joined to the name directly, so it already ends in a separator;
            // backslashes become forward slashes to match the other paths.
            string site = App.ImagesPath.Replace('\\', '/') + "I3 Hand Site";
            Directory.CreateDirectory(site + "/Gate");
            Directory.CreateDirectory(site + "/Pond");
            WritePicture(site + "/Gate/g.jpg", "2024-07-01 08:00:00", 70);
            WritePicture(site + "/Pond/p.jpg", "2024-07-01 09:00:00", 70);
            new DatabaseSync().SyncNewSites();
            string siteId = (string)Query("SELECT site_id FROM Site WHERE site_name = 'I3 Hand Site'").Single()[0];
            string gateId = Data.GetLocationIdForSiteNameAndLocationName("I3 Hand Site", "Gate", App.ImagesPath);
            string pondId = Data.GetLocationIdForSiteNameAndLocationName("I3 Hand Site", "Pond", App.ImagesPath);
            Assert.Equal(new[] { "g.jpg" }, FileNames(gateId));
            string pondImage = (string)Query("SELECT image_id FROM Image WHERE location_id = @p0", pondId).Single()[0];
            // The synced picture got three Image_Keyword rows, and these must disappear with it
            // below.
            Assert.Equal(3, Count("Image_Keyword WHERE image_id = @p0", pondImage));

            Directory.Delete(site + "/Pond", true);
            new DatabaseSync().SyncSite(siteId, false);
            Assert.Equal(0, Count("Location WHERE location_id = @p0", pondId));
            Assert.Equal(0, Count("Image WHERE image_id = @p0", pondImage));
            Assert.Equal(0, Count("Image_Keyword WHERE image_id = @p0", pondImage));
            Assert.Equal(new[] { "g.jpg" }, FileNames(gateId));

            Directory.Delete(site, true);
            new DatabaseSync().SyncNewSites();
            Assert.Equal(0, Count("Site WHERE site_id = @p0", siteId));
            Assert.Equal(0, Count("Location WHERE site_id = @p0", siteId));
            // The Gate images go too, though the Gate location is checked only through the site
            // id.
            Assert.Empty(FileNames(gateId));
        }

        [Fact]
        public void TypedSelectReturnsTypedRowArrays()
        {
            Data ds = new Data();
            ds.LoadAllSitesAndLocations();
            ds.LoadKeywordDefinitions();
            Data.SiteRow[] sites = ds.Site.Select("site_name = 'My Site'") as Data.SiteRow[];
            Assert.NotNull(sites);
            // The id is quoted straight into the filter text, which assumes it contains no quote.
            Data.LocationRow[] locations = ds.Location.Select("site_id = '" + sites.Single().site_id + "'") as Data.LocationRow[];
            Assert.Contains(locations, l => l.location_name == "Camera Location 1");
            Data.KeywordRow time = ((Data.KeywordRow[])ds.Keyword.Select("keyword_type = 'EXIF_IMAGE_DATETIME'")).Single();
            Data.Keyword_Possible_ValueRow[] values = ds.Keyword_Possible_Value.Select("keyword_id = '" + time.keyword_id + "'", "sort_order", DataViewRowState.CurrentRows) as Data.Keyword_Possible_ValueRow[];
            Assert.NotEmpty(values);
            // Compares the returned order with the same values sorted, so the sort_order argument
            // must take effect.
            Assert.Equal(values.Select(v => v.sort_order).OrderBy(o => o), values.Select(v => v.sort_order));
        }

        /// <summary>
        /// A drawing saved as a polyline under the negative id -7 comes back with a stored id.
        /// Saving it again as a polygon under that id keeps the id, takes the new fill colour and
        /// replaces the three old vertices with two.
        /// </summary>
        [Fact]
        public void SavingADrawingAgainReplacesItsVertices()
        {
            // 'My Site' is expected to exist already in the database the tests start from.
            string siteId = (string)Query("SELECT site_id FROM Site WHERE site_name = 'My Site'")[0][0];
            Data ds = new Data();
            ds.LoadDrawingBySiteId(siteId);
            // The returned id must not start with a minus sign, and it is the id used from here
            // on.
            string id = ds.UpdatePolyline(siteId, "-7", "#FF0000", true);
            Assert.False(id.StartsWith("-", StringComparison.Ordinal));
            SaveVertices(ds, id, "(38.5, -92.1)~(38.6, -92.2)~(38.7, -92.3)");

            ds = new Data();
            ds.LoadDrawingBySiteId(siteId);
            // A fresh data set loaded from the database, so this second save works on stored rows.
            Assert.Equal(id, ds.UpdatePolygon(siteId, id, "#00FF00", "#0000FF", true));
            SaveVertices(ds, id, "(40.1, -90.5)~(40.2, -90.6)");

            // A third data set reads back what the two saves left in the database.
            Data check = new Data();
            check.LoadDrawingBySiteId(siteId);
            check.LoadDrawingPointByDrawingId(id);
            Assert.Equal("#0000FF", check.Drawing.FindBydrawing_id(id).fill_color);
            // Each point prints as its latitude and longitude in sort order, for example 40.1
            // -90.5.
            Assert.Equal(new[] { "40.1 -90.5", "40.2 -90.6" }, check.Drawing_Point.OrderBy(p => p.sort_order).Select(p => p.latitude + " " + p.longitude));
            // An unparsable coordinate throws FormatException, and the count below shows the
            // database still holds the two points.
            Assert.Throws<FormatException>(() => check.UpdateVertices(id, "(40.3, north)"));
            Assert.Equal(2, Count("Drawing_Point WHERE drawing_id = @p0", id));
        }

        /// <summary>
        /// Renaming a location in the data set and then moving its folder must not make the next
        /// sync treat it as a new location: the location id and the picture's image id both
        /// survive.
        /// </summary>
        [Fact]
        public void RenamedLocationKeepsItsIdAndPictures()
        {
            string site = App.ImagesPath.Replace('\\', '/') + "I3 Rename Site";
            Directory.CreateDirectory(site + "/Old Gate");
            WritePicture(site + "/Old Gate/g.jpg", "2024-08-01 08:00:00", 70);
            new DatabaseSync().SyncNewSites();
            string siteId = (string)Query("SELECT site_id FROM Site WHERE site_name = 'I3 Rename Site'").Single()[0];
            string locationId = Data.GetLocationIdForSiteNameAndLocationName("I3 Rename Site", "Old Gate", App.ImagesPath);
            object imageId = Query("SELECT image_id FROM Image WHERE location_id = @p0", locationId).Single()[0];

            Data ds = new Data();
            ds.LoadLocationBySiteId(siteId);
            ds.RenameLocation(locationId, "New Gate");
            Assert.Equal("New Gate", ds.Location.FindBylocation_id(locationId).location_name);
            // the program then moves the folder; the next sync keeps the location and its pictures
            Directory.Move(site + "/Old Gate", site + "/New Gate");
            new DatabaseSync().SyncSite(siteId, false);
            // Only one location is left, so no Old Gate row came back and no duplicate was added.
            Assert.Equal(new object[] { "New Gate" }, Query("SELECT location_name FROM Location WHERE site_id = @p0", siteId).Select(r => r[0]));
            Assert.Equal(locationId, Data.GetLocationIdForSiteNameAndLocationName("I3 Rename Site", "New Gate", App.ImagesPath));
            Assert.Equal(imageId, Query("SELECT image_id FROM Image WHERE location_id = @p0", locationId).Single()[0]);

            // The site is removed from disk and from the database so that later tests see neither.
            Directory.Delete(site, true);
            ds.DeleteSite(siteId);
        }

        #region Helpers

        /// <summary>Creates a site through Site > New Site (which selects it) and returns its folder.</summary>
        private static string CreateSite(string name)
        {
            // The new-site dialog is answered with the name and OK, and Pending must reach 0 once
            // it has taken that answer.
            using (Dialogs dialogs = new Dialogs().Then<newSiteDlg>(d => { d.SiteName = name; d.DialogResult = DialogResult.OK; }))
            {
                App.Call("newSiteMenu_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
            }
            // Forward slashes match how the callers build paths inside the site folder.
            return App.ImagesPath.Replace('\\', '/') + name;
        }

        /// <summary>Site > Re-sync Image Data, answering its question and the cleanup's messages.</summary>
        private static void ReSync()
        {
            // Yes confirms the re-sync, and the two OKs close the cleanup's messages, whose
            // completion text is then checked.
            using (Dialogs dialogs = new Dialogs().Press("Yes").Press("OK").Press("OK"))
            {
                App.Call("forceSiteSyncMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(0, dialogs.Pending);
                Assert.Contains(dialogs.Texts, t => t.Contains("The cleanup process is complete."));
            }
        }

        /// <summary>A small JPEG carrying the camera's comment (see Metadata's remarks).</summary>
        private static void WritePicture(string path, string taken, int fahrenheit)
        {
            // Encodes an 8×8 JPEG, then writes its first two bytes (the SOI marker), a COM segment
            // and the rest. For 2024-05-18 22:05:00 and 28 the comment is 44 bytes, so the length
            // field holds 46, written as bytes 0x00 0x2E, because the length counts its own two
            // bytes.
            byte[] jpeg;
            using (Bitmap bitmap = new Bitmap(8, 8))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            // Fixed layout: CALBEMEX, v=1, the date and time after dt=, and the temperature
            // followed by F.
            byte[] comment = Encoding.ASCII.GetBytes("CALBEMEX;v=1;dt=" + taken + ";temp=" + fahrenheit + "F");
            using (FileStream file = File.Create(path))
            {
                file.Write(jpeg, 0, 2);
                file.Write(new byte[] { 0xFF, 0xFE, (byte)((comment.Length + 2) >> 8), (byte)((comment.Length + 2) & 0xFF) }, 0, 4);
                file.Write(comment, 0, comment.Length);
                file.Write(jpeg, 2, jpeg.Length - 2);
            }
        }

        /// <summary>
        /// Replaces a drawing's points with those parsed from a tilde-separated list of (latitude,
        /// longitude) pairs.
        /// </summary>
        private static void SaveVertices(Data ds, string drawingId, string vertices)
        {
            // as the online map's drawing message does
            ds.LoadDrawingPointByDrawingId(drawingId);
            ds.DeletePolyVertices(drawingId);
            ds.UpdateVertices(drawingId, vertices);
        }

        private static int Count(string tableAndCondition, params object[] values)
        {
            return Convert.ToInt32(Query("SELECT COUNT(*) FROM " + tableAndCondition, values)[0][0]);
        }

        /// <summary>
        /// Sorted by name so the result can be compared with fixed arrays.
        /// </summary>
        private static string[] FileNames(string locationId)
        {
            return Query("SELECT file_name FROM Image WHERE location_id = @p0 ORDER BY file_name", locationId).Select(r => (string)r[0]).ToArray();
        }

        /// <summary>
        /// Id of the possible value with this text under the keyword of this type; Single throws
        /// unless exactly one row matches.
        /// </summary>
        private static string PossibleValueId(string keywordType, string value)
        {
            return (string)Query(
                "SELECT v.keyword_possible_value_id FROM Keyword_Possible_Value v JOIN Keyword k ON k.keyword_id = v.keyword_id WHERE k.keyword_type = @p0 AND v.possible_value = @p1",
                keywordType,
                value).Single()[0];
        }

        /// <summary>Runs SQL on the program's database; values go in as @p0, @p1 ...</summary>
        private static List<object[]> Query(string sql, params object[] values)
        {
            // Reading App.Window makes the program's window exist before its database is used;
            // GC.KeepAlive just gives that read a statement to sit in.
            GC.KeepAlive(App.Window);
            List<object[]> rows = new List<object[]>();
            // Each call opens and closes its own connection, using the program's connection
            // string.
            using (SqlCeConnection connection = new SqlCeConnection(CalbemexData.Properties.Settings.Default.DatabaseConnectionString))
            using (SqlCeCommand command = new SqlCeCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                {
                    // The i-th value binds to @pi, so Count and FileNames pass their single value
                    // as @p0.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        // GetValues copies the whole row as raw values, for example a long for
                        // COUNT(*).
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        #endregion
    }
}
