/*
 * Exercises the map pages of the main window by feeding page messages of the form
 * "sendWebMessage|action|value" into a WebView2 control and checking the scripts the program runs
 * back into it, along with the stored rows and the folders under the site. Most tests open or
 * create a named site through OpenSite, take a view through Page and play messages through Send or
 * SendIn. Row and SiteId reread the location table for the current site, so the assertions see
 * what reached the database. Dialogs scripts the answers to message boxes and modal dialogs and
 * records their texts. Each test uses its own site name, and a keyword row inserted by a test is
 * deleted in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalbemexData;
using Microsoft.Web.WebView2.WinForms;
using SilentImageDialogs;
using SilentImageUtilities;
using Xunit;

namespace MapView.Tests
{
    /// <summary>
    /// Issue 8: the online map's and the pattern map's page messages, played to the WebView2
    /// stand-ins, the online/offline toggle and the news tab.
    /// </summary>
    public class WebMapTests
    {
        /// <summary>
        /// Query string of a marker message: {0} is the URL-encoded name ("%20" for a space), {1}
        /// the page's id (negative for a marker not yet stored, or a stored location_id), {2} and
        /// {3} latitude and longitude, {4} the image base name, and {5} the lock flag. For example,
        /// "Stand" is sent as "img/Stand.png" and stored as "Stand.png", and "false" is stored as
        /// lock_ind 0.
        /// </summary>
        private const string Marker = "name={0}&id={1}&latitude={2}&longitude={3}&markerType=img/{4}.png&markerSize=Size(32,%2032)&lockInd={5}";

        [Fact]
        public void GetActionValuesSplitsOnTheFirstTwoBarsOnly()
        {
            // Only the first two bars separate the parts, so a value that itself holds a bar, such
            // as "id~A|B", survives whole. A message with no bar yields empty strings for the
            // action and the value.
            Assert.Equal(Tuple.Create("sendWebMessage", "renameLocation", "id~A|B"), App.Call("GetActionValues", "sendWebMessage|renameLocation|id~A|B"));
            Assert.Equal(Tuple.Create("sendWebMessage", string.Empty, string.Empty), App.Call("GetActionValues", "sendWebMessage"));
        }

        [Fact]
        public void LocationMessagesStoreMarkersRenameAndAnswerChangeId()
        {
            // The returned folder path uses forward slashes, so the folder checks below can append
            // "/name".
            string site = OpenSite("I8 Markers");
            WebView2 map = Page("webView21");

            // The page's temporary id -7 is answered by a single changeId script that maps it to
            // the new location_id. A folder named after the decoded name is created.
            List<string> scripts = Send(map, "setUpNewLocation", string.Format(Marker, "I8%20Ridge", "-7", "38.123456", "-92.654321", "Stand", "false"));
            CalbemexMapViewDataSet.LocationRow ridge = Row("I8 Ridge");
            Assert.Equal(new[] { "changeId(\"-7\", \"" + ridge.location_id + "\");" }, scripts);
            Assert.True(Directory.Exists(site + "/I8 Ridge"));
            Assert.Equal(new object[] { 38.123456, -92.654321, "Stand.png", (byte)0 }, new object[] { ridge.latitude, ridge.longitude, ridge.marker_image, ridge.lock_ind });

            // A name already taken gets a number; the stored marker keeps that name.
            scripts = Send(map, "setUpNewLocation", string.Format(Marker, "I8%20Ridge", "-8", "38.2", "-92.2", "Buck", "false"));
            // A second marker with a taken name is stored as "I8 Ridge (1)", and its folder gets
            // the same suffix.
            Assert.True(Directory.Exists(site + "/I8 Ridge (1)"));
            Assert.Equal("changeId(\"-8\", \"" + Row("I8 Ridge (1)").location_id + "\");", scripts.Single());
            Assert.Equal("Buck.png", Row("I8 Ridge (1)").marker_image);

            // Moving a marker, and a new marker with no location ("-1"), which makes one.
            Send(map, "updateOnlineLocation", string.Format(Marker, "I8%20Ridge", ridge.location_id, "38.5", "-92.5", "Feeder", "true"));
            // The row is read again because the earlier variable holds a snapshot taken before the
            // move.
            ridge = Row("I8 Ridge");
            Assert.Equal(new object[] { 38.5, -92.5, "Feeder.png", (byte)1 }, new object[] { ridge.latitude, ridge.longitude, ridge.marker_image, ridge.lock_ind });
            // An update carrying "-1" has no stored location to move, so one is created and the
            // page's "-1" is answered with the new id.
            scripts = Send(map, "updateOnlineLocation", string.Format(Marker, "I8%20Creek", "-1", "38.6", "-92.6", "Rub", "false"));
            Assert.Equal("changeId(\"-1\", \"" + Row("I8 Creek").location_id + "\");", scripts.Single());

            // A marker given to a location made without one.
            using (Dialogs dialogs = new Dialogs().Then<newLocationDlg>(d => { Dialogs.Find<TextBox>(d).Single(t => t.Name == "nameTextBox").Text = "I8 Oak"; d.DialogResult = DialogResult.OK; }))
            {
                // Dialogs fills newLocationDlg with "I8 Oak" and accepts it, which makes a
                // location that has no coordinates or marker.
                App.Call("addLocationButton_Click", null, EventArgs.Empty);
            }
            string oak = Row("I8 Oak").location_id;
            // The lower-case "i8 oak" still finds the unmapped "I8 Oak", so the name match ignores
            // case. The marker's -9 is answered with oak's existing id.
            scripts = Send(map, "associateWithUnmappedLocation", string.Format(Marker, "i8%20oak", "-9", "38.7", "-92.7", "Scrape", "true"));
            Assert.Equal(new[] { "changeId(\"-9\", \"" + oak + "\");" }, scripts);
            Assert.Equal(new object[] { 38.7, "Scrape.png", (byte)1 }, new object[] { Row("I8 Oak").latitude, Row("I8 Oak").marker_image, Row("I8 Oak").lock_ind });

            // Rename acts on the selected location; a taken name puts the old name back.
            Send(map, "highlightMarker", "I8 Oak");
            // The value is "id~new name". On success, renameMarker echoes the new name, the folder
            // moves, and the location keeps its id.
            Assert.Equal(new[] { "renameMarker(\"" + oak + "\", \"I8 Oak Hill\");" }, Send(map, "renameLocation", oak + "~I8 Oak Hill"));
            Assert.True(Directory.Exists(site + "/I8 Oak Hill") && !Directory.Exists(site + "/I8 Oak"));
            Assert.Equal(oak, Row("I8 Oak Hill").location_id);
            Send(map, "highlightMarker", "I8 Oak Hill");
            using (Dialogs dialogs = new Dialogs().Press("OK"))
            {
                // "I8 Creek" is taken, so OK dismisses the uniqueness message and renameMarker
                // sends the current name back to restore the page's label.
                Assert.Equal(new[] { "renameMarker(\"" + oak + "\", \"I8 Oak Hill\");" }, Send(map, "renameLocation", oak + "~I8 Creek"));
                Assert.Contains(dialogs.Texts, t => t.Contains("unique location name"));
            }

            // A name that leaves the site folder is refused; a folder that cannot be moved (a file
            // of the site has the name) keeps the row, and the marker gets its name back.
            using (Dialogs dialogs = new Dialogs().Press("OK").Press("OK"))
            {
                // A name reaching outside the site folder shows a message and sends no script at
                // all.
                Assert.Empty(Send(map, "renameLocation", oak + "~../I8 Away"));
                // A file named "I8 Markers.ini" already sits in the site folder, so the folder
                // cannot be moved there. The row keeps its name and the marker is given "I8 Oak
                // Hill" again.
                Assert.Equal(new[] { "renameMarker(\"" + oak + "\", \"I8 Oak Hill\");" }, Send(map, "renameLocation", oak + "~I8 Markers.ini"));
                // One message is expected for each of the two refused names.
                Assert.Equal(2, dialogs.Texts.Count);
            }
            Assert.True(Directory.Exists(site + "/I8 Oak Hill") && File.Exists(site + "/I8 Markers.ini"));
            Assert.Equal(oak, Row("I8 Oak Hill").location_id);

            // Taking the marker off the map keeps the location.
            Send(map, "deleteOnlineLocation", oak);
            Assert.True(Row("I8 Oak Hill").IslatitudeNull() && Row("I8 Oak Hill").Ismarker_imageNull());
            Assert.True(Directory.Exists(site + "/I8 Oak Hill"));
        }

        [Fact]
        public void DrawingsAndMapViewAreStoredAndSentBackByGetMapCollection()
        {
            OpenSite("I8 Drawings");
            WebView2 map = Page("webView21");
            string siteId = SiteId();
            // A site with no stored view is centred at latitude 38, longitude -92, zoom 4.
            Assert.Contains("setCenter(38, -92, 4);", Send(map, "getMapCollection", string.Empty));

            // The view stores zoom, centre and map type on the site row; the map type is read back
            // from the database below.
            Send(map, "updateMapView", "id=1&zoom=12&latitude=38.25&longitude=-92.125&maptype=Satellite");
            Send(map, "setMarkerSize", "40");
            Send(map, "setUpNewLocation", string.Format(Marker, "I8%20Stand", "-1", "38.3", "-92.1", "Stand", "true"));
            // The vertices are "(lat, long)" pairs joined by "~", and a trailing "~" adds no
            // point. Splitting the changeId reply on quotes gives "changeId(", "-3", ", ", the
            // stored id, ");", so element 3 is the new drawing id.
            string[] line = Send(map, "savePolyLine", "id=-3&lineColor=CCB05F&vertices=(38.1, -92.1)~(38.2, -92.2)~").Single().Split('"');
            Assert.Equal(new[] { "changeId(", "-3", ", " }, line.Take(3));
            string lineId = line[3];
            // The polygon's reply is split in the same way to take its stored id.
            string polygonId = Send(map, "savePolygon", "id=-4&lineColor=FF0000&fillColor=00FF00&vertices=(38.3, -92.3)~(38.4, -92.4)~(38.5, -92.3)").Single().Split('"')[3];
            // Saving again under the stored id changes the colours and replaces the points.
            Assert.Empty(Send(map, "savePolygon", "id=" + polygonId + "&lineColor=0000FF&fillColor=FFFF00&vertices=(38.31, -92.31)~(38.41, -92.41)~(38.51, -92.31)~"));

            // A fresh data set reads the database, not the window's copy.
            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            ds.LoadSiteBySiteId(siteId);
            Assert.Equal("Satellite", ds.Site[0].online_maptype);
            // Under de-DE the expected order is marker size, centre, markers, polylines, polygons,
            // then the centre once more. Numbers keep a dot, and the polygon script passes the
            // fill colour before the line colour.
            string stand = Row("I8 Stand").location_id;
            // A comma decimal separator stays out of the script's numbers.
            Assert.Equal(new[]
            {
                "sizeMarkersDefaultSize(\"40\");",
                "setCenter(38.25, -92.125, 12);",
                "placeMarker(\"" + stand + "\", 38.3, -92.1, \"Stand.png\", \"I8 Stand\", \"true\", \"true\");",
                "buildAndRecreatePolyline([{ \"lat\":38.1, \"long\":-92.1 },{ \"lat\":38.2, \"long\":-92.2 }], \"CCB05F\", \"" + lineId + "\");",
                "buildAndCreateFilledPolygonAt([{ \"lat\":38.31, \"long\":-92.31 },{ \"lat\":38.41, \"long\":-92.41 },{ \"lat\":38.51, \"long\":-92.31 }], \"" + polygonId + "\", true, \"FFFF00\", \"0000FF\");",
                "setCenter(38.25, -92.125, 12);",
            }, SendIn("de-DE", map, "getMapCollection", string.Empty));

            Send(map, "deletePolyline", lineId);
            Send(map, "deletePolygon", polygonId);
            ds.LoadDrawingBySiteId(siteId);
            // Both deletes take the stored ids, and afterwards no drawing row is left for the
            // site.
            Assert.Equal(0, ds.Drawing.Rows.Count);
            // With no drawings left, no "build..." script goes out.
            Assert.DoesNotContain(Send(map, "getMapCollection", string.Empty), s => s.StartsWith("build", StringComparison.Ordinal));
        }

        [Fact]
        public void MarkerMessagesDefineTheStandardOrAllMarkerTypes()
        {
            WebView2 map = Page("webView21");
            // getAllMarkers also saves ShowAllMarkers as "True", and its first script defines
            // every marker type.
            string all = Send(map, "getAllMarkers", string.Empty)[0];
            Assert.Equal("True", UserPrefs.GetInstance().Get("ShowAllMarkers", null));
            // getMarkers follows the saved preference, here showing the extra markers.
            Assert.Contains("showHideExtraMarkers(\"all\");", Send(map, "getMarkers", string.Empty));

            // The standard reply holds defineMarkers, then showHideExtraMarkers, then
            // defineDrawingIcons, whose first entry is the trail line.
            List<string> standard = Send(map, "getMinimalMarkers", string.Empty);
            Assert.Equal("False", UserPrefs.GetInstance().Get("ShowAllMarkers", null));
            Assert.Equal("showHideExtraMarkers(\"standard\");", standard[1]);
            Assert.StartsWith("defineDrawingIcons(\"2,Trail,TrailLine.png,Line,#CCB05F~", standard[2]);
            // Once the preference is "False", getMarkers sends the same definitions as
            // getMinimalMarkers.
            Assert.Equal(standard[0], Send(map, "getMarkers", string.Empty)[0]);

            // Every type goes out as "id,name,image,group,sort_order", ordered by group then
            // sort_order; the standard set is the research types.
            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            ds.LoadMarkers();
            // The expected list is built from the Marker_Type table. With allTypes false, only
            // rows whose research column converts to 1 are kept.
            Func<bool, string> expected = allTypes => "defineMarkers(\"" + string.Join("~", ds.Marker_Type
                .Where(t => allTypes || Convert.ToInt32(t["research"]) == 1).OrderBy(t => t.group).ThenBy(t => t.sort_order)
                .Select(t => string.Join(",", t.marker_type_id, t.marker_name, t.marker_image, t.group, t.sort_order))) + "\");";
            Assert.Equal(expected(true), all);
            Assert.Equal(expected(false), standard[0]);
        }

        [Fact]
        public void ListMessagesSelectSendNamesOpenTheViewerDeleteAndAlert()
        {
            string site = OpenSite("I8 Lists");
            WebView2 map = Page("webView21");
            Send(map, "setUpNewLocation", string.Format(Marker, "I8%20Field", "-1", "38.3", "-92.1", "Stand", "false"));
            Send(map, "setUpNewLocation", string.Format(Marker, "I8%20Gone", "-2", "38.4", "-92.2", "Stand", "false"));
            // The picture's last-write time is set to 5 Oct 2024 07:30.
            WritePicture(site + "/I8 Field/I8 field.jpg", new DateTime(2024, 10, 5, 7, 30, 0));

            // Highlighting matches "i8 field" to the list item "I8 Field" regardless of case and
            // selects it.
            Send(map, "highlightMarker", "i8 field");
            Assert.Equal(new[] { "I8 Field" }, App.Control<ListView>("cameraLocationList").SelectedItems.Cast<ListViewItem>().Select(i => i.Text));
            // getLocations sends every list name, joined with "~" in list order.
            Assert.Equal(new[] { "runMapAction(\"setLocations\", \"" + string.Join("~", ListNames()) + "\");" }, Send(map, "getLocations", string.Empty));
            // The expected chooseMarker value is built from the list items whose ImageIndex is 0
            // or less.
            string unmapped = string.Join("~", App.Control<ListView>("cameraLocationList").Items.Cast<ListViewItem>().Where(i => i.ImageIndex <= 0).Select(i => i.Text));
            Assert.DoesNotContain("Camera Location 1", unmapped);
            Assert.Equal(new[] { "runMapAction(\"chooseMarker\", \"" + unmapped + "\");" }, Send(map, "getUnmappedLocations", string.Empty));

            // openViewer opens an ImageViewer on the selected location's folder. Backslashes are
            // replaced so the path compares on any platform.
            Send(map, "openViewer", string.Empty);
            ImageViewer viewer = Application.OpenForms.OfType<ImageViewer>().Single();
            Assert.EndsWith("I8 Field", viewer.Folder.Replace('\\', '/'));
            viewer.Close();

            Send(map, "highlightMarker", "I8 Gone");
            // "Yes" answers the delete question and "OK" the alert. A Pending of 0 shows both
            // answers were used.
            using (Dialogs dialogs = new Dialogs().Press("Yes").Press("OK"))
            {
                Send(map, "confirmDelete", string.Empty);
                Send(map, "alert", "I8 saved");
                Assert.Equal(0, dialogs.Pending);
                Assert.Contains(dialogs.Texts, t => t.Contains("All images and videos at I8 Gone will be deleted"));
                Assert.Contains(dialogs.Texts, t => t.EndsWith(": I8 saved", StringComparison.Ordinal));
            }
            // Confirming the delete removes the location's folder and its list item.
            Assert.False(Directory.Exists(site + "/I8 Gone"));
            Assert.DoesNotContain("I8 Gone", ListNames());
        }

        [Fact]
        public void PatternMapMessagesShowSitesValuesTimelineAndKeywords()
        {
            string site = OpenSite("I8 Pattern");
            string siteId = SiteId();
            WebView2 map = Page("webView21");
            Send(map, "updateMapView", "zoom=13&latitude=41.5&longitude=-88.75&maptype=Hybrid");
            Send(map, "setUpNewLocation", string.Format(Marker, "I8%20Ridge", "-1", "41.25", "-88.5", "Stand", "false"));
            WritePicture(site + "/I8 Ridge/I8 ridge.jpg", new DateTime(2024, 10, 5, 7, 30, 0));
            // The sync brings the picture into the database and makes "I8 Ridge" a keyword
            // possible value; the pattern messages take the id of that value.
            new DatabaseSync().SyncSite(siteId, false);
            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            ds.LoadKeywordDefinitions();
            string ridgeValue = ds.Keyword_Possible_Value.Single(v => v.possible_value == "I8 Ridge").keyword_possible_value_id;
            string ridge = Row("I8 Ridge").location_id;

            // The pattern map is driven while another site is open. Its placeMarker scripts end
            // with the owning site's id rather than a lock flag.
            OpenSite("I8 Pattern Other");
            WebView2 pattern = Page("buckPatternWebView2");
            // The pattern page has at least one virtual host mapping set.
            Assert.NotEmpty(pattern.CoreWebView2.VirtualHostMappings);
            // With an empty value the reply clears the markers and centres twice at 50, -91, zoom
            // 4.
            Assert.Equal(new[] { "deleteAllMarkers();", "setCenter(50, -91, 4);", "setCenter(50, -91, 4);" }, Send(pattern, "getMapCollection", string.Empty));
            // The value is "valueId~start~end" with both dates empty. The centre comes from the
            // first site's stored view, still with dots under de-DE.
            Assert.Equal(new[]
            {
                "deleteAllMarkers();",
                "setCenter(41.5, -88.75, 13);",
                "placeMarker(\"" + ridge + "\", 41.25, -88.5, \"Stand.png\", \"I8 Ridge\", \"true\", \"" + siteId + "\");",
                "setCenter(41.5, -88.75, 13);",
            }, SendIn("de-DE", pattern, "getMapCollection", ridgeValue + "~~"));

            // Each hit-list entry is "name  (n images)$valueId", with two spaces before the count.
            Assert.Contains("I8 Ridge  (1 images)$" + ridgeValue, Send(pattern, "retrieveHitListValues", "camera location").Last());
            // Each backslash is doubled because the path is sent inside a script string literal.
            string path = (App.ImagesPath + "I8 Pattern\\I8 Ridge\\I8 ridge.jpg").Replace("\\", "\\\\");
            // loadTAB carries the user name, the first and last picture times in "MMM dd yyyy
            // HH:mm:ss GMT" form, and a picture path. With one picture, both times are the time
            // written at 206.
            Assert.Equal(new[] { "loadTAB(\"" + Environment.UserName + "\", \"Oct 05 2024 07:30:00 GMT\", \"Oct 05 2024 07:30:00 GMT\", \"" + path + "\");" }, Send(pattern, "retrieveTAB", ridgeValue + "~~"));
            // A 2023 range leaves out the October 2024 picture, so the times and path are empty.
            Assert.Equal("loadTAB(\"" + Environment.UserName + "\", \"\", \"\", \"\");", Send(pattern, "retrieveTAB", ridgeValue + "~2023-01-01~2023-12-31").Single());

            // Only Character and Text keywords go to the quick search list.
            Exec("INSERT INTO Keyword (keyword_id, name, keyword_type) VALUES ('i8-antlers', 'I8 Antlers', 'Character')");
            // The finally block removes the inserted keyword even when the assertion fails,
            // leaving the keyword table as it was.
            try
            {
                Assert.Equal(new[] { "runMapAction(\"buildQuickSearch\", \"I8 Antlers\");" }, Send(pattern, "retrieveQuickSearch", string.Empty));
            }
            finally
            {
                Exec("DELETE FROM Keyword WHERE keyword_id = 'i8-antlers'");
            }

            using (Dialogs dialogs = new Dialogs().Press("OK"))
            {
                // An unknown action runs no script and shows a "Missing Action Type" message
                // naming it.
                Assert.Empty(Send(pattern, "I8Unknown", string.Empty));
                Assert.Equal(new[] { ": Missing Action Type: I8Unknown" }, dialogs.Texts);
            }
        }

        [Fact]
        public void OnlineToggleWithoutConnectionAsksAndKeepsThePictureMap()
        {
            OpenSite("I8 Toggle");
            LinkLabel toggle = App.Control<LinkLabel>("toggleOnlineLinkLabel");
            Assert.Equal("Use online map", toggle.Text);
            // "Yes" answers the first offer to use the offline map; "No" answers the second.
            using (Dialogs dialogs = new Dialogs().Press("Yes").Press("No"))
            {
                // When no connection is found, the click asks whether to stay offline. "Yes" keeps
                // the picture map and the link text unchanged.
                App.Call("toggleOnlineLinkLabel_LinkClicked", toggle, null);
                Assert.Contains("unable to find an internet connection", dialogs.Texts.Single());
                Assert.True(App.Control<PictureBox>("mapPicBox").Visible);
                Assert.False(App.Control<WebView2>("webView21").Visible);
                Assert.Equal("Use online map", toggle.Text);

                // Declining offline mode shows the (empty) online map instead.
                App.Call("toggleOnlineLinkLabel_LinkClicked", toggle, null);
                // The second click asks again, and declining switches to the online map and flips
                // the link text.
                Assert.Equal(2, dialogs.Texts.Count);
                Assert.True(App.Control<WebView2>("webView21").Visible);
                Assert.False(App.Control<PictureBox>("mapPicBox").Visible);
                Assert.Equal("Use offline map", toggle.Text);
            }
            // Outside Dialogs, a click from the online map goes back offline. The site is then
            // stored as not online and the picture map shows.
            App.Call("toggleOnlineLinkLabel_LinkClicked", toggle, null);
            Assert.False(((SiteController)App.Field("CurrentSite")).IsOnlineSite);
            Assert.True(App.Control<PictureBox>("mapPicBox").Visible);
        }

        [Fact]
        public void NewsTabShowsTheLocalBulletinWhenTheServerDoesNotAnswer()
        {
            // Mono's WebBrowser has no engine and keeps no URL, so the page it was given cannot be
            // read back: what shows is that no news was fetched and the tab holds the browser.
            SilentImage.MainWindow window = App.Window;
            // A null hash shows that no bulletin was fetched from the server.
            Assert.Null(App.Field("newestBulletinBoardHashcode"));
            // The local bulletin page ships in "web-html" next to the executable.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "web-html", "bulletin.html")));
            App.Call("calbemexNewsLinkButton_LinkButtonClicked", null, null);
            TabControl tabs = App.Control<TabControl>("mainTabControl");
            // The news link selects tab index 2, whose only control is the browser; the map link
            // returns to tab 0.
            Assert.Equal(2, tabs.SelectedIndex);
            Assert.Same(App.Control<WebBrowser>("calbemexWebBrowser"), tabs.SelectedTab.Controls.Cast<Control>().Single());
            App.Call("mapLinkButton_LinkButtonClicked", null, null);
            Assert.Equal(0, tabs.SelectedIndex);
        }

        private static string OpenSite(string name)
        {
            SilentImage.MainWindow window = App.Window;
            // The site is created through newSiteDlg only when the combo box lacks its name, so a
            // site left from an earlier run is reused.
            if (!App.Control<ComboBox>("siteComboBox").Items.Contains(name))
            {
                using (Dialogs dialogs = new Dialogs().Then<newSiteDlg>(d => { d.SiteName = name; d.DialogResult = DialogResult.OK; }))
                {
                    App.Call("newSiteMenu_Click", null, EventArgs.Empty);
                }
            }
            // SelectSite returns the site's folder, and its slashes are made forward.
            return App.SelectSite(name).Replace('\\', '/');
        }

        private static string SiteId()
        {
            // The id of the site selected last is read from the window's currentSiteId field.
            return (string)App.Field("currentSiteId");
        }

        private static WebView2 Page(string name)
        {
            WebView2 view = App.Control<WebView2>(name);
            // The returned task is not awaited.
            view.EnsureCoreWebView2Async();
            return view;
        }

        // Plays one message of the page; returns the scripts the program ran in it.
        private static List<string> Send(WebView2 view, string action, string value)
        {
            // Counting the scripts first lets only those run for this message be returned.
            // DoEvents lets queued window-thread work finish before they are read.
            int before = view.ExecutedScripts.Count;
            view.ReceiveWebMessage("sendWebMessage|" + action + "|" + value);
            Application.DoEvents();
            return view.ExecutedScripts.Skip(before).ToList();
        }

        private static List<string> SendIn(string culture, WebView2 view, string action, string value)
        {
            // The thread culture is restored in the finally block even when Send throws, so later
            // tests format numbers as before.
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                return Send(view, action, value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        private static CalbemexMapViewDataSet.LocationRow Row(string name)
        {
            CalbemexMapViewDataSet ds = new CalbemexMapViewDataSet();
            ds.LoadLocationBySiteId(SiteId());
            // The name is compared with case. An absent name yields null, and two rows with one
            // name make SingleOrDefault throw.
            return ds.Location.SingleOrDefault(r => r.location_name == name);
        }

        private static string[] ListNames()
        {
            return App.Control<ListView>("cameraLocationList").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        private static void WritePicture(string path, DateTime taken)
        {
            // An 8 by 8 blank bitmap is saved as JPEG. The last-write time set after it is the
            // time the pattern timeline test expects.
            using (Bitmap bitmap = new Bitmap(8, 8))
            {
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            File.SetLastWriteTime(path, taken);
        }

        private static void Exec(string sql)
        {
            // Each call opens its own connection using the configured database string and disposes
            // it after the one command.
            using (SqlCeConnection connection = new SqlCeConnection(CalbemexData.Properties.Settings.Default.DatabaseConnectionString))
            using (SqlCeCommand command = new SqlCeCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
