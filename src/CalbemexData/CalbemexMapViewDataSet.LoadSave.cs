namespace CalbemexData
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;

    /// <summary>
    /// Loading tables from the database and saving changed rows back.
    /// </summary>
    public partial class CalbemexMapViewDataSet
    {
        #region Sites and locations

        /// <summary>Loads the Location table with the locations of one site.</summary>
        public void LoadLocationBySiteId(string siteId)
        {
            FillTable(this.Location, "SELECT * FROM Location WHERE site_id = @site_id", new SqlCeParameter("@site_id", siteId));
        }

        /// <summary>Loads the Site table with one site.</summary>
        public void LoadSiteBySiteId(string siteId)
        {
            FillTable(this.Site, "SELECT * FROM Site WHERE site_id = @site_id", new SqlCeParameter("@site_id", siteId));
        }

        /// <summary>Loads every site and every location.</summary>
        public void LoadAllSitesAndLocations()
        {
            FillTable(this.Site, "SELECT * FROM Site");
            FillTable(this.Location, "SELECT * FROM Location");
        }

        /// <summary>
        /// Loads the Site table with the sites whose folder (site_path) lies in the given images
        /// folder. Paths compare without regard to case or to which slash separates them.
        /// </summary>
        public void GetAllSitesInPath(string imagesFolder)
        {
            FillTable(this.Site, "SELECT * FROM Site");
            string folder = NormalizeFolder(imagesFolder);
            foreach (SiteRow row in new List<SiteRow>(this.Site))
            {
                if (!NormalizeFolder(row.site_path).StartsWith(folder, StringComparison.OrdinalIgnoreCase))
                {
                    row.Delete();
                }
            }

            this.Site.AcceptChanges();
        }

        /// <summary>Writes the added, changed and deleted Location rows to the database.</summary>
        public void SaveLocation()
        {
            SaveTable(this.Location, "location_id");
        }

        #endregion

        #region Keywords, markers and drawings

        /// <summary>Loads every keyword and every keyword's possible values.</summary>
        public void LoadKeywordDefinitions()
        {
            FillTable(this.Keyword, "SELECT * FROM Keyword");
            FillTable(this.Keyword_Possible_Value, "SELECT * FROM Keyword_Possible_Value");
        }

        /// <summary>Loads every marker type.</summary>
        public void LoadMarkers()
        {
            FillTable(this.Marker_Type, "SELECT * FROM Marker_Type");
        }

        /// <summary>
        /// Loads the marker type whose image file name (such as "Camera.png") or name matches, without
        /// regard to case; a leading folder part ("img/Camera.png") is ignored.
        /// </summary>
        public void loadMarkerTypeByMarkerName(string markerImageOrName)
        {
            string name = (markerImageOrName ?? string.Empty).Trim();
            name = name.Substring(name.LastIndexOf('/') + 1);
            FillTable(
                this.Marker_Type,
                "SELECT * FROM Marker_Type WHERE LOWER(marker_image) = LOWER(@name) OR LOWER(marker_name) = LOWER(@name) ORDER BY marker_type_id",
                new SqlCeParameter("@name", name));
        }

        /// <summary>Loads the Drawing table with the drawings of one site.</summary>
        public void LoadDrawingBySiteId(string siteId)
        {
            FillTable(this.Drawing, "SELECT * FROM Drawing WHERE site_id = @site_id", new SqlCeParameter("@site_id", siteId));
        }

        /// <summary>Loads the Drawing_Point table with the vertices of one drawing, in order.</summary>
        public void LoadDrawingPointByDrawingId(string drawingId)
        {
            FillTable(this.Drawing_Point, "SELECT * FROM Drawing_Point WHERE drawing_id = @drawing_id ORDER BY sort_order", new SqlCeParameter("@drawing_id", drawingId));
        }

        #endregion

        #region Images

        /// <summary>Writes the added, changed and deleted Image rows to the database.</summary>
        public void SaveImage()
        {
            SaveTable(this.Image, "image_id");
        }

        /// <summary>
        /// Writes the added, changed and deleted Image_Keyword and Image_Keyword_Chosen_Value rows to
        /// the database.
        /// </summary>
        public void SaveAppliedKeywords()
        {
            SaveTable(this.Image_Keyword, "image_keyword_id");
            SaveTable(this.Image_Keyword_Chosen_Value, "image_keyword_chosen_value_id");
        }

        #endregion

        #region Helpers

        /// <summary>Returns a folder path with '/' separators and one trailing '/'.</summary>
        private static string NormalizeFolder(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').TrimEnd('/') + "/";
        }

        #endregion
    }
}
