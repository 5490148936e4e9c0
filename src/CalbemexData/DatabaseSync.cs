namespace CalbemexData
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlServerCe;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using SilentImageUtilities;

    /// <summary>
    /// Brings the database in line with the folders on disk: each folder in the images folder
    /// (but the favourites folder) is a site, each folder of a site a location, each picture or
    /// video in a location an Image row with its keyword rows. Rows whose folder or file is gone
    /// are deleted. Unchanged pictures (same file name and modified time) are not read again.
    /// </summary>
    public class DatabaseSync
    {
        #region Fields

        /// <summary>Pictures read between two saves of their rows.</summary>
        private const int ImagesPerSave = 200;

        private static readonly object SyncLock = new object();
        private static int syncsRunning;

        #endregion

        #region Properties

        /// <summary>
        /// True while a sync runs (on any thread).
        /// </summary>
        public static bool IsSyncInProgress
        {
            get { return Thread.VolatileRead(ref syncsRunning) > 0; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Syncs every site: rows are added for new site folders and deleted for sites whose folder
        /// is gone, and each site of the images folder is synced. With reReadAllImages every
        /// picture is read again, changed or not.
        /// </summary>
        public void SyncAll(bool reReadAllImages)
        {
            this.Run(delegate(SqlCeConnection connection)
            {
                string imagesFolder = GlobalFunctions.GetCurrentImageStorageFolder();
                foreach (string[] site in ReadSites(connection))
                {
                    // A site whose whole images folder is missing (a drive not attached) is kept.
                    if (!Directory.Exists(CalbemexMapViewDataSet.ToPlatformPath(site[2])) && Directory.Exists(CalbemexMapViewDataSet.ToPlatformPath(ParentOf(site[2]))))
                    {
                        DeleteSite(connection, site[0]);
                    }
                }

                foreach (KeyValuePair<string, string> site in EnsureSiteRows(connection, imagesFolder, null))
                {
                    SyncSiteFolder(connection, site.Key, site.Value, reReadAllImages);
                }
            });
        }

        /// <summary>
        /// Adds the site folders of the images folder that have no row yet (with their locations and
        /// pictures) and deletes the rows of its sites whose folder is gone.
        /// </summary>
        public void SyncNewSites()
        {
            this.Run(delegate(SqlCeConnection connection)
            {
                string imagesFolder = GlobalFunctions.GetCurrentImageStorageFolder();
                if (!Directory.Exists(CalbemexMapViewDataSet.ToPlatformPath(imagesFolder)))
                {
                    return;
                }

                List<string> newSiteIds = new List<string>();
                Dictionary<string, string> sites = EnsureSiteRows(connection, imagesFolder, newSiteIds);
                foreach (string[] site in ReadSites(connection))
                {
                    if (!sites.ContainsKey(site[0]) && CalbemexMapViewDataSet.IsSameFolder(ParentOf(site[2]), imagesFolder))
                    {
                        DeleteSite(connection, site[0]);
                    }
                }

                foreach (string siteId in newSiteIds)
                {
                    SyncSiteFolder(connection, siteId, sites[siteId], false);
                }
            });
        }

        /// <summary>
        /// Syncs one site's locations and pictures with its folder; the site's rows are deleted
        /// when its folder is gone. With reReadAllImages every picture is read again.
        /// </summary>
        public void SyncSite(string siteId, bool reReadAllImages)
        {
            if (string.IsNullOrEmpty(siteId))
            {
                return;
            }

            this.Run(delegate(SqlCeConnection connection)
            {
                foreach (string[] site in ReadSites(connection))
                {
                    if (site[0] != siteId)
                    {
                        continue;
                    }

                    if (Directory.Exists(CalbemexMapViewDataSet.ToPlatformPath(site[2])))
                    {
                        SyncSiteFolder(connection, site[0], site[2], reReadAllImages);
                    }
                    else
                    {
                        DeleteSite(connection, site[0]);
                    }
                }
            });
        }

        /// <summary>
        /// Syncs one site, reading every one of its pictures again.
        /// </summary>
        public void ReSyncSite(string siteId)
        {
            this.SyncSite(siteId, true);
        }

        /// <summary>
        /// The id of location locationName of site siteName in imagesFolder (names without regard
        /// to case). When the location folder exists but a row is missing, the site and location rows
        /// are added (the pictures come with the next sync). Null when the folder is missing too.
        /// </summary>
        internal static string EnsureLocationRows(string imagesFolder, string siteName, string locationName)
        {
            string found = null;
            lock (SyncLock)
            {
                using (SqlCeConnection connection = CalbemexMapViewDataSet.OpenConnection())
                {
                    string sitePath = (imagesFolder ?? string.Empty).TrimEnd('\\', '/') + "\\" + siteName;
                    string siteId = null;
                    foreach (string[] site in ReadSites(connection))
                    {
                        if (string.Equals(site[1], siteName, StringComparison.OrdinalIgnoreCase) && CalbemexMapViewDataSet.IsSameFolder(site[2], sitePath))
                        {
                            siteId = site[0];
                            break;
                        }
                    }

                    bool locationFolderExists = Directory.Exists(CalbemexMapViewDataSet.ToPlatformPath(sitePath + "\\" + locationName));
                    if (siteId == null)
                    {
                        if (!locationFolderExists)
                        {
                            return null;
                        }

                        siteId = InsertSite(connection, GlobalFunctions.FormatName(sitePath), sitePath);
                    }

                    foreach (string[] location in ReadLocations(connection, siteId))
                    {
                        if (string.Equals(location[1], locationName, StringComparison.OrdinalIgnoreCase))
                        {
                            found = location[0];
                            break;
                        }
                    }

                    if (found == null && locationFolderExists)
                    {
                        found = InsertLocation(connection, siteId, locationName);
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Runs one sync with its own connection; syncs run one at a time.
        /// </summary>
        private void Run(Action<SqlCeConnection> sync)
        {
            Interlocked.Increment(ref syncsRunning);
            try
            {
                lock (SyncLock)
                {
                    using (SqlCeConnection connection = CalbemexMapViewDataSet.OpenConnection())
                    {
                        sync(connection);
                    }
                }
            }
            finally
            {
                Interlocked.Decrement(ref syncsRunning);
            }
        }

        /// <summary>
        /// Gives each site folder of the images folder a Site row and returns site id → site path
        /// for all of them; the ids of added rows also go to newSiteIds.
        /// </summary>
        private static Dictionary<string, string> EnsureSiteRows(SqlCeConnection connection, string imagesFolder, List<string> newSiteIds)
        {
            Dictionary<string, string> sites = new Dictionary<string, string>();
            string platformFolder = CalbemexMapViewDataSet.ToPlatformPath(imagesFolder);
            if (!Directory.Exists(platformFolder))
            {
                return sites;
            }

            string prefix = imagesFolder.EndsWith("\\", StringComparison.Ordinal) || imagesFolder.EndsWith("/", StringComparison.Ordinal) ? imagesFolder : imagesFolder + "\\";
            List<string[]> rows = ReadSites(connection);
            foreach (string folder in Directory.GetDirectories(platformFolder))
            {
                string name = GlobalFunctions.FormatName(folder);
                if (name == GlobalFunctions.FavoritesFolderName)
                {
                    continue;
                }

                string sitePath = prefix + name;
                string siteId = null;
                foreach (string[] row in rows)
                {
                    if (CalbemexMapViewDataSet.IsSameFolder(row[2], sitePath) && !sites.ContainsKey(row[0]))
                    {
                        siteId = row[0];
                        break;
                    }
                }

                if (siteId == null)
                {
                    siteId = InsertSite(connection, name, sitePath);
                    if (newSiteIds != null)
                    {
                        newSiteIds.Add(siteId);
                    }
                }

                sites[siteId] = sitePath;
            }

            return sites;
        }

        /// <summary>
        /// Syncs the location rows of a site with its folders, and each location's pictures.
        /// </summary>
        private static void SyncSiteFolder(SqlCeConnection connection, string siteId, string sitePath, bool reReadAllImages)
        {
            string platformSite = CalbemexMapViewDataSet.ToPlatformPath(sitePath);
            if (!Directory.Exists(platformSite))
            {
                return;
            }

            List<string> folderNames = new List<string>();
            foreach (string folder in Directory.GetDirectories(platformSite))
            {
                folderNames.Add(GlobalFunctions.FormatName(folder));
            }

            Dictionary<string, string> locations = new Dictionary<string, string>(StringComparer.Ordinal);
            List<string> goneLocationIds = new List<string>();
            foreach (string[] location in ReadLocations(connection, siteId))
            {
                string folderName = FindName(folderNames, location[1]);
                if (folderName == null || locations.ContainsKey(folderName))
                {
                    goneLocationIds.Add(location[0]);
                }
                else
                {
                    locations.Add(folderName, location[0]);
                }
            }

            if (goneLocationIds.Count > 0)
            {
                using (SqlCeTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string locationId in goneLocationIds)
                    {
                        CalbemexMapViewDataSet.DeleteLocationRows(connection, transaction, locationId);
                    }

                    transaction.Commit();
                }
            }

            foreach (string folderName in folderNames)
            {
                string locationId;
                if (!locations.TryGetValue(folderName, out locationId))
                {
                    locationId = InsertLocation(connection, siteId, folderName);
                }

                SyncLocationFolder(connection, locationId, sitePath.TrimEnd('\\', '/') + "\\" + folderName, reReadAllImages);
            }
        }

        /// <summary>
        /// Syncs the Image rows of a location with the pictures and videos in its folder: rows of
        /// files that are gone are deleted, new files are read, and changed files (another modified
        /// time), or all with reReadAllImages, are read again.
        /// </summary>
        private static void SyncLocationFolder(SqlCeConnection connection, string locationId, string locationPath, bool reReadAllImages)
        {
            string[] files = GlobalFunctions.GetImageAndVideoFiles(CalbemexMapViewDataSet.ToPlatformPath(locationPath), false);

            // file name → image id and stored modified time
            Dictionary<string, object[]> stored = new Dictionary<string, object[]>(StringComparer.Ordinal);
            List<string> goneImageIds = new List<string>();
            using (SqlCeCommand command = new SqlCeCommand("SELECT image_id, file_name, file_modified FROM Image WHERE location_id = @location_id", connection))
            {
                command.Parameters.Add(CalbemexMapViewDataSet.Parameter("@location_id", locationId));
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string imageId = Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture);
                        string fileName = Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture);
                        if (stored.ContainsKey(fileName))
                        {
                            goneImageIds.Add(imageId);
                        }
                        else
                        {
                            stored.Add(fileName, new object[] { imageId, reader.IsDBNull(2) ? null : reader.GetValue(2) });
                        }
                    }
                }
            }

            Dictionary<string, bool> present = new Dictionary<string, bool>(StringComparer.Ordinal);
            foreach (string file in files)
            {
                present[GlobalFunctions.FormatName(file)] = true;
            }

            foreach (KeyValuePair<string, object[]> row in stored)
            {
                if (!present.ContainsKey(row.Key))
                {
                    goneImageIds.Add((string)row.Value[0]);
                }
            }

            if (goneImageIds.Count > 0)
            {
                using (SqlCeTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string imageId in goneImageIds)
                    {
                        CalbemexMapViewDataSet.DeleteImageRows(connection, transaction, imageId);
                    }

                    transaction.Commit();
                }
            }

            CalbemexMapViewDataSet data = new CalbemexMapViewDataSet();
            int pending = 0;
            foreach (string file in files)
            {
                object[] row;
                bool known = stored.TryGetValue(GlobalFunctions.FormatName(file), out row);
                if (known && !reReadAllImages && IsSameTime(row[1], File.GetLastWriteTime(file)))
                {
                    continue;
                }

                // A known picture is read again under its image id; a new one gets a new row.
                Metadata.EnsureLatestImageDataIsInDatabase(locationId, file, data, connection, known, known);
                pending++;
                if (pending >= ImagesPerSave)
                {
                    Save(data);
                    pending = 0;
                }
            }

            if (pending > 0)
            {
                Save(data);
            }
        }

        /// <summary>
        /// Stores the pictures' rows read into data, then empties those tables (the keyword
        /// definitions stay loaded).
        /// </summary>
        private static void Save(CalbemexMapViewDataSet data)
        {
            data.SaveImage();
            data.SaveAppliedKeywords();
            data.Image_Keyword_Chosen_Value.Clear();
            data.Image_Keyword.Clear();
            data.Image.Clear();
        }

        private static void DeleteSite(SqlCeConnection connection, string siteId)
        {
            using (SqlCeTransaction transaction = connection.BeginTransaction())
            {
                CalbemexMapViewDataSet.DeleteSiteRows(connection, transaction, siteId);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Every Site row as { site_id, site_name, site_path }.
        /// </summary>
        private static List<string[]> ReadSites(SqlCeConnection connection)
        {
            List<string[]> sites = new List<string[]>();
            using (SqlCeCommand command = new SqlCeCommand("SELECT site_id, site_name, site_path FROM Site ORDER BY site_name", connection))
            using (SqlCeDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    sites.Add(new string[] { ReadText(reader, 0), ReadText(reader, 1), ReadText(reader, 2) });
                }
            }

            return sites;
        }

        /// <summary>
        /// The Location rows of a site as { location_id, location_name }.
        /// </summary>
        private static List<string[]> ReadLocations(SqlCeConnection connection, string siteId)
        {
            List<string[]> locations = new List<string[]>();
            using (SqlCeCommand command = new SqlCeCommand("SELECT location_id, location_name FROM Location WHERE site_id = @site_id ORDER BY location_name", connection))
            {
                command.Parameters.Add(CalbemexMapViewDataSet.Parameter("@site_id", siteId));
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        locations.Add(new string[] { ReadText(reader, 0), ReadText(reader, 1) });
                    }
                }
            }

            return locations;
        }

        private static string InsertSite(SqlCeConnection connection, string siteName, string sitePath)
        {
            string siteId = Guid.NewGuid().ToString();
            using (SqlCeCommand command = new SqlCeCommand("INSERT INTO Site (site_id, site_name, site_path) VALUES (@site_id, @site_name, @site_path)", connection))
            {
                command.Parameters.Add(CalbemexMapViewDataSet.Parameter("@site_id", siteId));
                command.Parameters.Add(CalbemexMapViewDataSet.Parameter("@site_name", siteName));
                command.Parameters.Add(CalbemexMapViewDataSet.Parameter("@site_path", sitePath));
                command.ExecuteNonQuery();
            }

            return siteId;
        }

        private static string InsertLocation(SqlCeConnection connection, string siteId, string locationName)
        {
            string locationId = Guid.NewGuid().ToString();
            using (SqlCeCommand command = new SqlCeCommand("INSERT INTO Location (location_id, site_id, location_name) VALUES (@location_id, @site_id, @location_name)", connection))
            {
                command.Parameters.Add(CalbemexMapViewDataSet.Parameter("@location_id", locationId));
                command.Parameters.Add(CalbemexMapViewDataSet.Parameter("@site_id", siteId));
                command.Parameters.Add(CalbemexMapViewDataSet.Parameter("@location_name", locationName));
                command.ExecuteNonQuery();
            }

            return locationId;
        }

        /// <summary>
        /// The folder name matching a location name: the same name, else the same name in another
        /// case; null when none.
        /// </summary>
        private static string FindName(List<string> folderNames, string name)
        {
            if (folderNames.Contains(name))
            {
                return name;
            }

            foreach (string folderName in folderNames)
            {
                if (string.Equals(folderName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return folderName;
                }
            }

            return null;
        }

        /// <summary>
        /// The folder holding a path (either separator), without a trailing separator.
        /// </summary>
        private static string ParentOf(string path)
        {
            string trimmed = (path ?? string.Empty).TrimEnd('\\', '/');
            int index = trimmed.LastIndexOfAny(new char[] { '\\', '/' });
            return index < 0 ? string.Empty : trimmed.Substring(0, index);
        }

        /// <summary>
        /// True when a stored file_modified is the file's time (to the second).
        /// </summary>
        private static bool IsSameTime(object stored, DateTime fileModified)
        {
            DateTime? storedTime = CalbemexMapViewDataSet.ReadDate(stored);
            return storedTime.HasValue && Math.Abs((storedTime.Value - fileModified).TotalSeconds) < 1;
        }

        private static string ReadText(SqlCeDataReader reader, int ordinal)
        {
            return reader.IsDBNull(ordinal) ? string.Empty : Convert.ToString(reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
