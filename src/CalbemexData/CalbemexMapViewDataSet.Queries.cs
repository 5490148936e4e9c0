namespace CalbemexData
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using SilentImageUtilities;

    /// <summary>
    /// The changes the map pages and the site and location tasks make, and the picture queries of
    /// the Hit List, the searches and the census export.
    /// </summary>
    public partial class CalbemexMapViewDataSet
    {
        #region Constants

        /// <summary>Drawing type of a line.</summary>
        private const short PolylineDrawingType = 1;

        /// <summary>Drawing type of a filled shape.</summary>
        private const short PolygonDrawingType = 2;

        /// <summary>
        /// The pictures that carry one keyword possible value, with their site and location. Callers
        /// append the fixed site and location conditions they need.
        /// </summary>
        private const string ImagesForValueSql =
            "SELECT s.site_id, s.site_name, s.site_path, l.location_id, l.location_name, i.file_name, i.image_datetime " +
            "FROM Image i JOIN Location l ON l.location_id = i.location_id JOIN Site s ON s.site_id = l.site_id " +
            "WHERE i.image_id IN (SELECT ik.image_id FROM Image_Keyword ik JOIN Image_Keyword_Chosen_Value c " +
            "ON c.image_keyword_id = ik.image_keyword_id WHERE c.keyword_possible_value_id = @keyword_possible_value_id)";

        #endregion

        #region Sites and locations

        /// <summary>
        /// Renames a location (its location_name); the caller renames its folder.
        /// </summary>
        public void RenameLocation(string locationId, string newName)
        {
            ExecuteNonQuery(
                "UPDATE Location SET location_name = @location_name WHERE location_id = @location_id",
                Parameter("@location_name", newName),
                Parameter("@location_id", locationId));

            LocationRow row = this.Location.FindBylocation_id(locationId);
            if (row != null)
            {
                row.location_name = newName;
                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Deletes a site with all its locations, their pictures' rows, and its drawings and their
        /// points.
        /// </summary>
        public void DeleteSite(string siteId)
        {
            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeTransaction transaction = connection.BeginTransaction())
            {
                DeleteSiteRows(connection, transaction, siteId);
                transaction.Commit();
            }

            foreach (LocationRow row in new List<LocationRow>(this.Location))
            {
                if (row.RowState != DataRowState.Deleted && row.site_id == siteId)
                {
                    this.Location.Rows.Remove(row);
                }
            }

            foreach (DrawingRow row in new List<DrawingRow>(this.Drawing))
            {
                if (row.RowState != DataRowState.Deleted && row.site_id == siteId)
                {
                    this.RemoveDrawingPointRows(row.drawing_id);
                    this.Drawing.Rows.Remove(row);
                }
            }

            SiteRow site = this.Site.FindBysite_id(siteId);
            if (site != null)
            {
                this.Site.Rows.Remove(site);
            }
        }

        /// <summary>
        /// Takes a location off the online map: clears its latitude, longitude and marker (type,
        /// image, size, lock). The location and its folder stay.
        /// </summary>
        public void DeleteOnlineLocation(string locationId)
        {
            ExecuteNonQuery(
                "UPDATE Location SET latitude = NULL, longitude = NULL, marker_type_id = NULL, marker_image = NULL, " +
                "marker_size = NULL, lock_ind = NULL WHERE location_id = @location_id",
                Parameter("@location_id", locationId));

            LocationRow row = this.Location.FindBylocation_id(locationId);
            if (row != null)
            {
                row.SetlatitudeNull();
                row.SetlongitudeNull();
                row.Setmarker_type_idNull();
                row.Setmarker_imageNull();
                row.Setmarker_sizeNull();
                row.Setlock_indNull();
                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Places a location on the online map: stores its position and marker (type, the type's
        /// image, size, lock flag 1/0). The name is the page's name for the marker; the location
        /// keeps its own, which is its folder's (RenameLocation renames it with the folder), so a
        /// marker the page still calls by another name cannot part a row from its folder.
        /// </summary>
        public void UpdateLocationOnlineDetails(string locationId, string name, double latitude, double longitude, int markerTypeId, short markerSize, byte lockInd)
        {
            string markerImage = GetMarkerImage(markerTypeId);
            ExecuteNonQuery(
                "UPDATE Location SET latitude = @latitude, longitude = @longitude, marker_type_id = @marker_type_id, " +
                "marker_image = @marker_image, marker_size = @marker_size, lock_ind = @lock_ind WHERE location_id = @location_id",
                Parameter("@latitude", latitude),
                Parameter("@longitude", longitude),
                Parameter("@marker_type_id", markerTypeId),
                Parameter("@marker_image", markerImage),
                Parameter("@marker_size", (int)markerSize),
                Parameter("@lock_ind", (int)lockInd),
                Parameter("@location_id", locationId));

            LocationRow row = this.Location.FindBylocation_id(locationId);
            if (row != null)
            {
                SetOnlineDetails(row, null, latitude, longitude, markerTypeId, markerImage, markerSize, lockInd);
                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Stores a marker the online map placed without a location (tempId is the page's id for
        /// it): a new location of the site with that name, position and marker, and its folder in
        /// the site folder. A location of the site with that name already there gets the marker
        /// instead. Returns the location's id.
        /// </summary>
        public string InsertMarker(string tempId, string siteId, string name, double latitude, double longitude, short markerType, int size, byte lockInd)
        {
            string existingId = null;
            string sitePath = null;
            using (SqlCeConnection connection = OpenConnection())
            {
                using (SqlCeCommand command = new SqlCeCommand("SELECT location_id FROM Location WHERE site_id = @site_id AND LOWER(location_name) = LOWER(@location_name)", connection))
                {
                    command.Parameters.Add(Parameter("@site_id", siteId));
                    command.Parameters.Add(Parameter("@location_name", name));
                    object value = command.ExecuteScalar();
                    existingId = value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                }

                using (SqlCeCommand command = new SqlCeCommand("SELECT site_path FROM Site WHERE site_id = @site_id", connection))
                {
                    command.Parameters.Add(Parameter("@site_id", siteId));
                    object value = command.ExecuteScalar();
                    sitePath = value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                }
            }

            if (existingId != null)
            {
                this.UpdateLocationOnlineDetails(existingId, null, latitude, longitude, markerType, (short)size, lockInd);
                return existingId;
            }

            string locationId = Guid.NewGuid().ToString();
            string markerImage = GetMarkerImage(markerType);
            ExecuteNonQuery(
                "INSERT INTO Location (location_id, site_id, location_name, latitude, longitude, marker_type_id, marker_image, marker_size, lock_ind) " +
                "VALUES (@location_id, @site_id, @location_name, @latitude, @longitude, @marker_type_id, @marker_image, @marker_size, @lock_ind)",
                Parameter("@location_id", locationId),
                Parameter("@site_id", siteId),
                Parameter("@location_name", name),
                Parameter("@latitude", latitude),
                Parameter("@longitude", longitude),
                Parameter("@marker_type_id", (int)markerType),
                Parameter("@marker_image", markerImage),
                Parameter("@marker_size", size),
                Parameter("@lock_ind", (int)lockInd));

            // A location is a folder of its site; without it the next sync would drop the row.
            if (!string.IsNullOrEmpty(sitePath) && !string.IsNullOrEmpty(name))
            {
                Directory.CreateDirectory(ToPlatformPath(sitePath.TrimEnd('\\', '/') + "\\" + name));
            }

            LocationRow row = this.Location.NewLocationRow();
            row.location_id = locationId;
            row.site_id = siteId;
            SetOnlineDetails(row, name, latitude, longitude, markerType, markerImage, size, lockInd);
            this.Location.AddLocationRow(row);
            row.AcceptChanges();
            return locationId;
        }

        /// <summary>
        /// Stores where the site's online map was left: its centre, zoom level and map type.
        /// </summary>
        public void UpdateMapSettings(string siteId, double latitude, double longitude, short zoom, string mapType)
        {
            ExecuteNonQuery(
                "UPDATE Site SET online_last_pos_latitude = @latitude, online_last_pos_longitude = @longitude, " +
                "online_zoom_level = @zoom, online_maptype = @maptype WHERE site_id = @site_id",
                Parameter("@latitude", latitude),
                Parameter("@longitude", longitude),
                Parameter("@zoom", (int)zoom),
                Parameter("@maptype", mapType),
                Parameter("@site_id", siteId));

            SiteRow row = this.Site.FindBysite_id(siteId);
            if (row != null)
            {
                row.online_last_pos_latitude = latitude;
                row.online_last_pos_longitude = longitude;
                row.online_zoom_level = zoom;
                if (mapType == null)
                {
                    row.Setonline_maptypeNull();
                }
                else
                {
                    row.online_maptype = mapType;
                }

                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Gives the target site the source site's online map: its centre, zoom level and map type,
        /// and a copy of each of its drawings with their points. The locations are copied by the
        /// caller.
        /// </summary>
        public void CopySiteMap(string sourceSiteId, string targetSiteId)
        {
            using (SqlCeConnection connection = OpenConnection())
            {
                // Everything is read before the transaction starts writing.
                object[] settings = null;
                using (SqlCeCommand command = new SqlCeCommand(
                    "SELECT online_last_pos_latitude, online_last_pos_longitude, online_zoom_level, online_maptype FROM Site WHERE site_id = @site_id", connection))
                {
                    command.Parameters.Add(Parameter("@site_id", sourceSiteId));
                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            settings = new object[4];
                            reader.GetValues(settings);
                        }
                    }
                }

                List<object[]> drawings = new List<object[]>();
                using (SqlCeCommand command = new SqlCeCommand(
                    "SELECT drawing_id, drawing_type_id, line_color, fill_color FROM Drawing WHERE site_id = @site_id", connection))
                {
                    command.Parameters.Add(Parameter("@site_id", sourceSiteId));
                    using (SqlCeDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] values = new object[4];
                            reader.GetValues(values);
                            drawings.Add(values);
                        }
                    }
                }

                if (settings == null)
                {
                    return;
                }

                using (SqlCeTransaction transaction = connection.BeginTransaction())
                {
                    RunNonQuery(
                        connection,
                        transaction,
                        "UPDATE Site SET online_last_pos_latitude = @latitude, online_last_pos_longitude = @longitude, " +
                        "online_zoom_level = @zoom, online_maptype = @maptype WHERE site_id = @site_id",
                        Parameter("@latitude", settings[0]),
                        Parameter("@longitude", settings[1]),
                        Parameter("@zoom", settings[2]),
                        Parameter("@maptype", settings[3]),
                        Parameter("@site_id", targetSiteId));

                    foreach (object[] drawing in drawings)
                    {
                        string newDrawingId = Guid.NewGuid().ToString();
                        RunNonQuery(
                            connection,
                            transaction,
                            "INSERT INTO Drawing (drawing_id, site_id, drawing_type_id, line_color, fill_color) VALUES (@drawing_id, @site_id, @drawing_type_id, @line_color, @fill_color)",
                            Parameter("@drawing_id", newDrawingId),
                            Parameter("@site_id", targetSiteId),
                            Parameter("@drawing_type_id", drawing[1]),
                            Parameter("@line_color", drawing[2]),
                            Parameter("@fill_color", drawing[3]));
                        RunNonQuery(
                            connection,
                            transaction,
                            "INSERT INTO Drawing_Point (drawing_id, sort_order, latitude, longitude) " +
                            "SELECT @new_drawing_id, sort_order, latitude, longitude FROM Drawing_Point WHERE drawing_id = @drawing_id ORDER BY sort_order",
                            Parameter("@new_drawing_id", newDrawingId),
                            Parameter("@drawing_id", drawing[0]));
                    }

                    transaction.Commit();
                }
            }
        }

        #endregion

        #region Drawings

        /// <summary>
        /// Saves a line drawn on the site's online map. An id starting with "-" is the page's
        /// temporary id: a new drawing is stored under a new id. Otherwise the drawing with that id
        /// gets the colour (and is stored under that id if it is missing). With updateDatabase
        /// unset only the loaded Drawing table changes. Returns the drawing's id.
        /// </summary>
        public string UpdatePolyline(string siteId, string id, string lineColor, bool updateDatabase)
        {
            return this.SaveDrawing(siteId, id, PolylineDrawingType, lineColor, null, updateDatabase);
        }

        /// <summary>
        /// Saves a filled shape drawn on the site's online map, as UpdatePolyline does a line, with
        /// its line and fill colours. Returns the drawing's id.
        /// </summary>
        public string UpdatePolygon(string siteId, string id, string lineColor, string fillColor, bool updateDatabase)
        {
            return this.SaveDrawing(siteId, id, PolygonDrawingType, lineColor, fillColor, updateDatabase);
        }

        /// <summary>
        /// Deletes a drawing and its points.
        /// </summary>
        public void DeletePoly(string drawingId)
        {
            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeTransaction transaction = connection.BeginTransaction())
            {
                RunNonQuery(connection, transaction, "DELETE FROM Drawing_Point WHERE drawing_id = @drawing_id", Parameter("@drawing_id", drawingId));
                RunNonQuery(connection, transaction, "DELETE FROM Drawing WHERE drawing_id = @drawing_id", Parameter("@drawing_id", drawingId));
                transaction.Commit();
            }

            this.RemoveDrawingPointRows(drawingId);
            DrawingRow row = this.Drawing.FindBydrawing_id(drawingId);
            if (row != null)
            {
                this.Drawing.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Deletes the points of a drawing.
        /// </summary>
        public void DeletePolyVertices(string drawingId)
        {
            ExecuteNonQuery("DELETE FROM Drawing_Point WHERE drawing_id = @drawing_id", Parameter("@drawing_id", drawingId));
            this.RemoveDrawingPointRows(drawingId);
        }

        /// <summary>
        /// Adds a drawing's points, in order, from the page's vertex list: points joined with "~",
        /// each "latitude,longitude" (invariant numbers; surrounding brackets and spaces allowed,
        /// e.g. "(38.5, -92.1)~(38.6, -92.2)"). An empty list adds none; a point that is not two
        /// numbers throws FormatException and adds none.
        /// </summary>
        public void UpdateVertices(string drawingId, string vertices)
        {
            List<double[]> points = ParseVertices(vertices);
            if (points.Count == 0)
            {
                return;
            }

            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeTransaction transaction = connection.BeginTransaction())
            {
                int sortOrder = 0;
                object firstOrder = null;
                using (SqlCeCommand command = new SqlCeCommand("SELECT MAX(sort_order) FROM Drawing_Point WHERE drawing_id = @drawing_id", connection))
                {
                    command.Transaction = transaction;
                    command.Parameters.Add(Parameter("@drawing_id", drawingId));
                    firstOrder = command.ExecuteScalar();
                }

                if (firstOrder != null && !(firstOrder is DBNull))
                {
                    sortOrder = Convert.ToInt32(firstOrder, CultureInfo.InvariantCulture);
                }

                foreach (double[] point in points)
                {
                    sortOrder++;
                    RunNonQuery(
                        connection,
                        transaction,
                        "INSERT INTO Drawing_Point (drawing_id, sort_order, latitude, longitude) VALUES (@drawing_id, @sort_order, @latitude, @longitude)",
                        Parameter("@drawing_id", drawingId),
                        Parameter("@sort_order", sortOrder),
                        Parameter("@latitude", point[0]),
                        Parameter("@longitude", point[1]));
                }

                transaction.Commit();
            }

            // The loaded points of the drawing follow the database again.
            this.RemoveDrawingPointRows(drawingId);
            Drawing_PointDataTable loaded = new Drawing_PointDataTable();
            FillTable(loaded, "SELECT * FROM Drawing_Point WHERE drawing_id = @drawing_id ORDER BY sort_order", Parameter("@drawing_id", drawingId));
            foreach (Drawing_PointRow row in loaded)
            {
                this.Drawing_Point.ImportRow(row);
            }
        }

        #endregion

        #region Picture queries

        /// <summary>
        /// The number of pictures carrying a keyword possible value, per location id, over the sites
        /// of the current images folder. Locations without such pictures are left out.
        /// </summary>
        public static Dictionary<string, int> GetCountOfImagesPerLocationIdForKeywordChosenValue(string keywordPossibleValueId)
        {
            Dictionary<string, int> counts = new Dictionary<string, int>();
            string imagesFolder = NormalizeFolder(GlobalFunctions.GetCurrentImageStorageFolder());
            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeCommand command = new SqlCeCommand(
                "SELECT l.location_id, s.site_path, COUNT(DISTINCT i.image_id) " +
                "FROM Image i JOIN Location l ON l.location_id = i.location_id JOIN Site s ON s.site_id = l.site_id " +
                "WHERE i.image_id IN (SELECT ik.image_id FROM Image_Keyword ik JOIN Image_Keyword_Chosen_Value c " +
                "ON c.image_keyword_id = ik.image_keyword_id WHERE c.keyword_possible_value_id = @keyword_possible_value_id) " +
                "GROUP BY l.location_id, s.site_path",
                connection))
            {
                command.Parameters.Add(Parameter("@keyword_possible_value_id", keywordPossibleValueId));
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (NormalizeFolder(Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture)).StartsWith(imagesFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            counts[Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture)] = Convert.ToInt32(reader.GetValue(2), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }

            return counts;
        }

        /// <summary>
        /// The full paths (<c>folderPath site\location\file</c>) of the pictures carrying a keyword
        /// possible value, among the sites in folderPath, the site siteId and its location locationId
        /// (empty ids: all). Ordered by site, location and time taken.
        /// </summary>
        public static ArrayList GetImageDataForKeywordChosenValue(string folderPath, string siteId, string locationId, string keywordPossibleValueId)
        {
            return ToPathList(FindImages(folderPath, siteId, locationId, keywordPossibleValueId, null, null));
        }

        /// <summary>
        /// As the four-argument form, keeping only the pictures taken from start to end (both
        /// included; an end at midnight counts its whole day).
        /// </summary>
        public static ArrayList GetImageDataForKeywordChosenValue(string folderPath, string siteId, string locationId, string keywordPossibleValueId, DateTime start, DateTime end)
        {
            return ToPathList(FindImages(folderPath, siteId, locationId, keywordPossibleValueId, start, end));
        }

        /// <summary>
        /// The pictures GetImageDataForKeywordChosenValue finds, as timeline data (times taken and
        /// sites).
        /// </summary>
        public static TimelineInfo GetImageDataForKeywordChosenValueAsTimelineInfo(string folderPath, string siteId, string locationId, string keywordPossibleValueId)
        {
            return ToTimeline(FindImages(folderPath, siteId, locationId, keywordPossibleValueId, null, null));
        }

        /// <summary>
        /// The pictures GetImageDataForKeywordChosenValue finds from start to end, as timeline data.
        /// </summary>
        public static TimelineInfo GetImageDataForKeywordChosenValueAsTimelineInfo(string folderPath, string siteId, string locationId, string keywordPossibleValueId, DateTime start, DateTime end)
        {
            return ToTimeline(FindImages(folderPath, siteId, locationId, keywordPossibleValueId, start, end));
        }

        /// <summary>
        /// One picture carrying a keyword possible value, among the sites in sitePath (the images
        /// folder): the most recently taken one whose file is there, as <c>site\location\file</c>
        /// relative to that folder; "" when there is none.
        /// </summary>
        public static string GetRepresentativeImageForKeywordChosenValue(string sitePath, string keywordPossibleValueId)
        {
            List<ImageHit> hits = FindImages(sitePath, string.Empty, string.Empty, keywordPossibleValueId, null, null);
            hits.Sort(delegate(ImageHit first, ImageHit second)
            {
                return (second.Taken ?? DateTime.MinValue).CompareTo(first.Taken ?? DateTime.MinValue);
            });
            foreach (ImageHit hit in hits)
            {
                if (File.Exists(ToPlatformPath(hit.FullPath)))
                {
                    return hit.RelativePath;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The id of the location named locationName of the site named siteName in imagesFolder
        /// (the images folder), names compared without regard to case. When the folder
        /// <c>imagesFolder site\location</c> exists but the database lacks its site or location, the
        /// rows are added first. Returns null when the folder is missing too.
        /// </summary>
        public static string GetLocationIdForSiteNameAndLocationName(string siteName, string locationName, string imagesFolder)
        {
            return DatabaseSync.EnsureLocationRows(imagesFolder, siteName, locationName);
        }

        /// <summary>
        /// Writes every picture in the database to a CSV file (UTF-8): site, location, file, date
        /// (yyyy-MM-dd) and time (HH:mm:ss) taken, then one column per keyword (by name) holding the
        /// picture's values of it joined with "; ". Reports progress 1 while preparing, 2 for each
        /// picture and 3 while saving. Returns the number of pictures written.
        /// </summary>
        public static object ExportCensusData(string fileName, BackgroundWorker worker)
        {
            Report(worker, 1);

            List<string[]> keywords = new List<string[]>();
            List<object[]> images = new List<object[]>();
            Dictionary<string, Dictionary<string, List<string>>> valuesByImage = new Dictionary<string, Dictionary<string, List<string>>>();
            using (SqlCeConnection connection = OpenConnection())
            {
                using (SqlCeCommand command = new SqlCeCommand("SELECT keyword_id, name FROM Keyword ORDER BY name", connection))
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        keywords.Add(new string[] { ReadString(reader, 0), ReadString(reader, 1) });
                    }
                }

                using (SqlCeCommand command = new SqlCeCommand(
                    "SELECT i.image_id, s.site_name, l.location_name, i.file_name, i.image_datetime " +
                    "FROM Image i JOIN Location l ON l.location_id = i.location_id JOIN Site s ON s.site_id = l.site_id " +
                    "ORDER BY s.site_name, l.location_name, i.image_datetime, i.file_name",
                    connection))
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] values = new object[5];
                        reader.GetValues(values);
                        images.Add(values);
                    }
                }

                using (SqlCeCommand command = new SqlCeCommand(
                    "SELECT ik.image_id, ik.keyword_id, v.possible_value FROM Image_Keyword ik " +
                    "JOIN Image_Keyword_Chosen_Value c ON c.image_keyword_id = ik.image_keyword_id " +
                    "JOIN Keyword_Possible_Value v ON v.keyword_possible_value_id = c.keyword_possible_value_id " +
                    "ORDER BY v.sort_order, v.possible_value",
                    connection))
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string imageId = ReadString(reader, 0);
                        string keywordId = ReadString(reader, 1);
                        Dictionary<string, List<string>> byKeyword;
                        if (!valuesByImage.TryGetValue(imageId, out byKeyword))
                        {
                            byKeyword = new Dictionary<string, List<string>>();
                            valuesByImage.Add(imageId, byKeyword);
                        }

                        List<string> values;
                        if (!byKeyword.TryGetValue(keywordId, out values))
                        {
                            values = new List<string>();
                            byKeyword.Add(keywordId, values);
                        }

                        values.Add(ReadString(reader, 2));
                    }
                }
            }

            StringBuilder csv = new StringBuilder();
            List<string> header = new List<string>(new string[] { "Site", "Location", "File", "Date", "Time" });
            foreach (string[] keyword in keywords)
            {
                header.Add(keyword[1]);
            }

            AppendCsvLine(csv, header);
            foreach (object[] image in images)
            {
                Report(worker, 2);
                DateTime? taken = ReadDate(image[4]);
                List<string> fields = new List<string>();
                fields.Add(Convert.ToString(image[1], CultureInfo.InvariantCulture));
                fields.Add(Convert.ToString(image[2], CultureInfo.InvariantCulture));
                fields.Add(Convert.ToString(image[3], CultureInfo.InvariantCulture));
                fields.Add(taken.HasValue ? taken.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : string.Empty);
                fields.Add(taken.HasValue ? taken.Value.ToString("HH:mm:ss", CultureInfo.InvariantCulture) : string.Empty);
                Dictionary<string, List<string>> byKeyword;
                valuesByImage.TryGetValue(Convert.ToString(image[0], CultureInfo.InvariantCulture), out byKeyword);
                foreach (string[] keyword in keywords)
                {
                    List<string> values;
                    fields.Add(byKeyword != null && byKeyword.TryGetValue(keyword[0], out values) ? string.Join("; ", values.ToArray()) : string.Empty);
                }

                AppendCsvLine(csv, fields);
            }

            Report(worker, 3);
            File.WriteAllText(fileName, csv.ToString(), new UTF8Encoding(true));
            return images.Count;
        }

        #endregion

        #region Shared with DatabaseSync

        /// <summary>
        /// Deletes a site's rows: its locations (with their pictures' rows), its drawings and their
        /// points, and the site row.
        /// </summary>
        internal static void DeleteSiteRows(SqlCeConnection connection, SqlCeTransaction transaction, string siteId)
        {
            RunNonQuery(
                connection,
                transaction,
                "DELETE FROM Image_Keyword_Chosen_Value WHERE image_keyword_id IN (SELECT ik.image_keyword_id FROM Image_Keyword ik " +
                "JOIN Image i ON i.image_id = ik.image_id JOIN Location l ON l.location_id = i.location_id WHERE l.site_id = @site_id)",
                Parameter("@site_id", siteId));
            RunNonQuery(
                connection,
                transaction,
                "DELETE FROM Image_Keyword WHERE image_id IN (SELECT i.image_id FROM Image i JOIN Location l ON l.location_id = i.location_id WHERE l.site_id = @site_id)",
                Parameter("@site_id", siteId));
            RunNonQuery(
                connection,
                transaction,
                "DELETE FROM Image WHERE location_id IN (SELECT location_id FROM Location WHERE site_id = @site_id)",
                Parameter("@site_id", siteId));
            RunNonQuery(connection, transaction, "DELETE FROM Location WHERE site_id = @site_id", Parameter("@site_id", siteId));
            RunNonQuery(
                connection,
                transaction,
                "DELETE FROM Drawing_Point WHERE drawing_id IN (SELECT drawing_id FROM Drawing WHERE site_id = @site_id)",
                Parameter("@site_id", siteId));
            RunNonQuery(connection, transaction, "DELETE FROM Drawing WHERE site_id = @site_id", Parameter("@site_id", siteId));
            RunNonQuery(connection, transaction, "DELETE FROM Site WHERE site_id = @site_id", Parameter("@site_id", siteId));
        }

        /// <summary>
        /// Deletes a location's rows: its pictures' rows and the location row.
        /// </summary>
        internal static void DeleteLocationRows(SqlCeConnection connection, SqlCeTransaction transaction, string locationId)
        {
            RunNonQuery(
                connection,
                transaction,
                "DELETE FROM Image_Keyword_Chosen_Value WHERE image_keyword_id IN (SELECT ik.image_keyword_id FROM Image_Keyword ik " +
                "JOIN Image i ON i.image_id = ik.image_id WHERE i.location_id = @location_id)",
                Parameter("@location_id", locationId));
            RunNonQuery(
                connection,
                transaction,
                "DELETE FROM Image_Keyword WHERE image_id IN (SELECT image_id FROM Image WHERE location_id = @location_id)",
                Parameter("@location_id", locationId));
            RunNonQuery(connection, transaction, "DELETE FROM Image WHERE location_id = @location_id", Parameter("@location_id", locationId));
            RunNonQuery(connection, transaction, "DELETE FROM Location WHERE location_id = @location_id", Parameter("@location_id", locationId));
        }

        /// <summary>
        /// Deletes one picture's rows: its keyword rows and its Image row.
        /// </summary>
        internal static void DeleteImageRows(SqlCeConnection connection, SqlCeTransaction transaction, string imageId)
        {
            RunNonQuery(
                connection,
                transaction,
                "DELETE FROM Image_Keyword_Chosen_Value WHERE image_keyword_id IN (SELECT image_keyword_id FROM Image_Keyword WHERE image_id = @image_id)",
                Parameter("@image_id", imageId));
            RunNonQuery(connection, transaction, "DELETE FROM Image_Keyword WHERE image_id = @image_id", Parameter("@image_id", imageId));
            RunNonQuery(connection, transaction, "DELETE FROM Image WHERE image_id = @image_id", Parameter("@image_id", imageId));
        }

        /// <summary>
        /// Runs one statement on an open connection inside a transaction.
        /// </summary>
        internal static int RunNonQuery(SqlCeConnection connection, SqlCeTransaction transaction, string sql, params SqlCeParameter[] parameters)
        {
            using (SqlCeCommand command = new SqlCeCommand(sql, connection))
            {
                command.Transaction = transaction;
                foreach (SqlCeParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A parameter; null goes in as DBNull.
        /// </summary>
        internal static SqlCeParameter Parameter(string name, object value)
        {
            return new SqlCeParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// A date column's value (DateTime or stored text), or null.
        /// </summary>
        internal static DateTime? ReadDate(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }

            DateTime parsed;
            string text = value as string;
            if (!string.IsNullOrEmpty(text) && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            {
                return parsed;
            }

            return null;
        }

        /// <summary>
        /// The path in the platform's form (backslashes become the platform's separator), for file
        /// calls that do not map backslashes.
        /// </summary>
        internal static string ToPlatformPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// True when both paths name the same folder (either slash, trailing slash and case ignored).
        /// </summary>
        internal static bool IsSameFolder(string first, string second)
        {
            return string.Equals(NormalizeFolder(first), NormalizeFolder(second), StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region Helpers

        private string SaveDrawing(string siteId, string id, short drawingType, string lineColor, string fillColor, bool updateDatabase)
        {
            bool isNew = string.IsNullOrEmpty(id) || id.StartsWith("-", StringComparison.Ordinal);
            string drawingId = isNew ? Guid.NewGuid().ToString() : id;

            if (updateDatabase)
            {
                int changed = 0;
                if (!isNew)
                {
                    changed = ExecuteNonQuery(
                        "UPDATE Drawing SET site_id = @site_id, drawing_type_id = @drawing_type_id, line_color = @line_color, fill_color = @fill_color WHERE drawing_id = @drawing_id",
                        Parameter("@site_id", siteId),
                        Parameter("@drawing_type_id", (int)drawingType),
                        Parameter("@line_color", lineColor),
                        Parameter("@fill_color", fillColor),
                        Parameter("@drawing_id", drawingId));
                }

                if (changed == 0)
                {
                    ExecuteNonQuery(
                        "INSERT INTO Drawing (drawing_id, site_id, drawing_type_id, line_color, fill_color) VALUES (@drawing_id, @site_id, @drawing_type_id, @line_color, @fill_color)",
                        Parameter("@drawing_id", drawingId),
                        Parameter("@site_id", siteId),
                        Parameter("@drawing_type_id", (int)drawingType),
                        Parameter("@line_color", lineColor),
                        Parameter("@fill_color", fillColor));
                }
            }

            DrawingRow row = this.Drawing.FindBydrawing_id(drawingId);
            if (row == null)
            {
                row = this.Drawing.NewDrawingRow();
                row.drawing_id = drawingId;
                row.site_id = siteId;
                row.drawing_type_id = drawingType;
                this.Drawing.AddDrawingRow(row);
            }

            row.site_id = siteId;
            row.drawing_type_id = drawingType;
            if (lineColor == null)
            {
                row.Setline_colorNull();
            }
            else
            {
                row.line_color = lineColor;
            }

            if (fillColor == null)
            {
                row.Setfill_colorNull();
            }
            else
            {
                row.fill_color = fillColor;
            }

            if (updateDatabase)
            {
                row.AcceptChanges();
            }

            return drawingId;
        }

        private void RemoveDrawingPointRows(string drawingId)
        {
            foreach (Drawing_PointRow row in new List<Drawing_PointRow>(this.Drawing_Point))
            {
                if (row.RowState != DataRowState.Deleted && row.drawing_id == drawingId)
                {
                    this.Drawing_Point.Rows.Remove(row);
                }
            }
        }

        private static void SetOnlineDetails(LocationRow row, string name, double latitude, double longitude, int markerTypeId, string markerImage, int markerSize, byte lockInd)
        {
            if (!string.IsNullOrEmpty(name))
            {
                row.location_name = name;
            }

            row.latitude = latitude;
            row.longitude = longitude;
            row.marker_type_id = markerTypeId;
            if (markerImage == null)
            {
                row.Setmarker_imageNull();
            }
            else
            {
                row.marker_image = markerImage;
            }

            row.marker_size = markerSize;
            row.lock_ind = lockInd;
        }

        /// <summary>
        /// The image of a marker type, or null when there is no such type.
        /// </summary>
        private static string GetMarkerImage(int markerTypeId)
        {
            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeCommand command = new SqlCeCommand("SELECT marker_image FROM Marker_Type WHERE marker_type_id = @marker_type_id", connection))
            {
                command.Parameters.Add(Parameter("@marker_type_id", markerTypeId));
                object value = command.ExecuteScalar();
                return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static List<double[]> ParseVertices(string vertices)
        {
            List<double[]> points = new List<double[]>();
            foreach (string vertex in (vertices ?? string.Empty).Split('~'))
            {
                string text = vertex.Trim().TrimStart('(').TrimEnd(')');
                if (text.Trim().Length == 0)
                {
                    continue;
                }

                string[] parts = text.Split(',');
                if (parts.Length != 2)
                {
                    throw new FormatException(string.Format(CultureInfo.InvariantCulture, "A vertex must be \"latitude,longitude\": {0}", vertex));
                }

                points.Add(new double[]
                {
                    double.Parse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture),
                    double.Parse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture),
                });
            }

            return points;
        }

        /// <summary>
        /// The pictures carrying a keyword possible value among the sites in folderPath, narrowed to
        /// a site and a location when their ids are given and to a time range when start is given.
        /// </summary>
        private static List<ImageHit> FindImages(string folderPath, string siteId, string locationId, string keywordPossibleValueId, DateTime? start, DateTime? end)
        {
            List<ImageHit> hits = new List<ImageHit>();
            string folder = NormalizeFolder(folderPath);
            string prefix = folderPath ?? string.Empty;
            if (prefix.Length > 0 && !prefix.EndsWith("\\", StringComparison.Ordinal) && !prefix.EndsWith("/", StringComparison.Ordinal))
            {
                prefix += "\\";
            }

            DateTime? last = end;
            if (last.HasValue && last.Value.TimeOfDay == TimeSpan.Zero)
            {
                last = last.Value.AddDays(1).AddTicks(-1);
            }

            string sql = ImagesForValueSql;
            List<SqlCeParameter> parameters = new List<SqlCeParameter>();
            parameters.Add(Parameter("@keyword_possible_value_id", keywordPossibleValueId));
            if (!string.IsNullOrEmpty(siteId))
            {
                sql += " AND s.site_id = @site_id";
                parameters.Add(Parameter("@site_id", siteId));
            }

            if (!string.IsNullOrEmpty(locationId))
            {
                sql += " AND l.location_id = @location_id";
                parameters.Add(Parameter("@location_id", locationId));
            }

            sql += " ORDER BY s.site_name, l.location_name, i.image_datetime, i.file_name";

            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeCommand command = new SqlCeCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters.ToArray());
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!NormalizeFolder(ReadString(reader, 2)).StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        DateTime? taken = ReadDate(reader.GetValue(6));
                        if (start.HasValue && (!taken.HasValue || taken.Value < start.Value || taken.Value > last.Value))
                        {
                            continue;
                        }

                        ImageHit hit = new ImageHit();
                        hit.SiteId = ReadString(reader, 0);
                        hit.RelativePath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}\\{2}", ReadString(reader, 1), ReadString(reader, 4), ReadString(reader, 5));
                        hit.FullPath = prefix + hit.RelativePath;
                        hit.Taken = taken;
                        hits.Add(hit);
                    }
                }
            }

            return hits;
        }

        private static ArrayList ToPathList(List<ImageHit> hits)
        {
            ArrayList paths = new ArrayList();
            foreach (ImageHit hit in hits)
            {
                paths.Add(hit.FullPath);
            }

            return paths;
        }

        private static TimelineInfo ToTimeline(List<ImageHit> hits)
        {
            TimelineInfo timeline = new TimelineInfo();
            foreach (ImageHit hit in hits)
            {
                timeline.AddImage(hit.Taken, hit.SiteId, hit.FullPath);
            }

            return timeline;
        }

        private static string ReadString(SqlCeDataReader reader, int ordinal)
        {
            return reader.IsDBNull(ordinal) ? string.Empty : Convert.ToString(reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        private static void Report(BackgroundWorker worker, int step)
        {
            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(step);
            }
        }

        private static void AppendCsvLine(StringBuilder csv, List<string> fields)
        {
            for (int index = 0; index < fields.Count; index++)
            {
                if (index > 0)
                {
                    csv.Append(',');
                }

                string field = fields[index] ?? string.Empty;
                if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
                {
                    field = "\"" + field.Replace("\"", "\"\"") + "\"";
                }

                csv.Append(field);
            }

            csv.Append("\r\n");
        }

        #endregion

        #region ImageHit

        /// <summary>One picture a keyword value query found.</summary>
        private sealed class ImageHit
        {
            public string SiteId;
            public string RelativePath;
            public string FullPath;
            public DateTime? Taken;
        }

        #endregion
    }
}
