// Note for the other half of CalbemexMapViewDataSet (queries, DatabaseSync):
//   internal static SqlCeConnection OpenConnection()
//       opens a connection to the database named by Properties.Settings.Default.DatabaseConnectionString
//       (the caller disposes it).
//   internal static int ExecuteNonQuery(string sql, params SqlCeParameter[] parameters)
//       runs one statement on its own connection and returns the rows changed.
//   internal static void FillTable(DataTable table, string sql, params SqlCeParameter[] parameters)
//       clears the table, then fills it with the query's rows (columns matched by name) and accepts them.
//   internal static void SaveTable(DataTable table, string keyColumn)
//       writes the table's added, changed and deleted rows, then accepts them.
//   Parameters are named "@name": new SqlCeParameter("@site_id", siteId).
//   Dates are stored as text "yyyy-MM-dd HH:mm:ss.FFFFFFF" (the stand-in converts DateTime parameters).
namespace CalbemexData
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Globalization;

    /// <summary>
    /// Typed DataSet over the MapView database: one table per database table, with typed rows.
    /// </summary>
    public partial class CalbemexMapViewDataSet : DataSet
    {
        #region Constructor

        /// <summary>
        /// Creates the DataSet with its ten empty tables and the Site to Location relation.
        /// </summary>
        public CalbemexMapViewDataSet()
        {
            this.DataSetName = "CalbemexMapViewDataSet";
            this.Locale = CultureInfo.InvariantCulture;
            this.Site = new SiteDataTable();
            this.Location = new LocationDataTable();
            this.Marker_Type = new Marker_TypeDataTable();
            this.Keyword = new KeywordDataTable();
            this.Keyword_Possible_Value = new Keyword_Possible_ValueDataTable();
            this.Image = new ImageDataTable();
            this.Image_Keyword = new Image_KeywordDataTable();
            this.Image_Keyword_Chosen_Value = new Image_Keyword_Chosen_ValueDataTable();
            this.Drawing = new DrawingDataTable();
            this.Drawing_Point = new Drawing_PointDataTable();
            this.Tables.AddRange(new DataTable[]
            {
                this.Site, this.Location, this.Marker_Type, this.Keyword, this.Keyword_Possible_Value,
                this.Image, this.Image_Keyword, this.Image_Keyword_Chosen_Value, this.Drawing, this.Drawing_Point,
            });

            // A relation without constraints: locations may be loaded without their site.
            this.Relations.Add(new DataRelation("FK_Location_Site", this.Site.Columns["site_id"], this.Location.Columns["site_id"], false));
        }

        #endregion

        #region Tables

        /// <summary>Gets the Site table.</summary>
        public new SiteDataTable Site { get; private set; }

        /// <summary>Gets the Location table.</summary>
        public LocationDataTable Location { get; private set; }

        /// <summary>Gets the Marker_Type table.</summary>
        public Marker_TypeDataTable Marker_Type { get; private set; }

        /// <summary>Gets the Keyword table.</summary>
        public KeywordDataTable Keyword { get; private set; }

        /// <summary>Gets the Keyword_Possible_Value table.</summary>
        public Keyword_Possible_ValueDataTable Keyword_Possible_Value { get; private set; }

        /// <summary>Gets the Image table.</summary>
        public ImageDataTable Image { get; private set; }

        /// <summary>Gets the Image_Keyword table.</summary>
        public Image_KeywordDataTable Image_Keyword { get; private set; }

        /// <summary>Gets the Image_Keyword_Chosen_Value table.</summary>
        public Image_Keyword_Chosen_ValueDataTable Image_Keyword_Chosen_Value { get; private set; }

        /// <summary>Gets the Drawing table.</summary>
        public DrawingDataTable Drawing { get; private set; }

        /// <summary>Gets the Drawing_Point table.</summary>
        public Drawing_PointDataTable Drawing_Point { get; private set; }

        #endregion

        #region Database helpers

        /// <summary>
        /// Opens a connection to the database the settings name. The caller disposes it.
        /// </summary>
        internal static SqlCeConnection OpenConnection()
        {
            SqlCeConnection connection = new SqlCeConnection(CalbemexData.Properties.Settings.Default.DatabaseConnectionString);
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }

            return connection;
        }

        /// <summary>
        /// Runs one statement with the given parameters and returns the number of rows changed.
        /// </summary>
        internal static int ExecuteNonQuery(string sql, params SqlCeParameter[] parameters)
        {
            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeCommand command = new SqlCeCommand(sql, connection))
            {
                foreach (SqlCeParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Clears the table, then fills it with the rows of the query (columns matched by name).
        /// </summary>
        internal static void FillTable(DataTable table, string sql, params SqlCeParameter[] parameters)
        {
            table.Clear();
            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeCommand command = new SqlCeCommand(sql, connection))
            {
                foreach (SqlCeParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }

                using (SqlCeDataAdapter adapter = new SqlCeDataAdapter(command))
                {
                    adapter.MissingSchemaAction = MissingSchemaAction.Ignore;
                    adapter.Fill(table);
                }
            }
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of the table to the database table of the same
        /// name in one transaction, then accepts the changes.
        /// </summary>
        internal static void SaveTable(DataTable table, string keyColumn)
        {
            using (SqlCeConnection connection = OpenConnection())
            using (SqlCeTransaction transaction = connection.BeginTransaction())
            {
                foreach (DataRow row in table.Rows)
                {
                    using (SqlCeCommand command = new SqlCeCommand(null, connection))
                    {
                        command.Transaction = transaction;
                        List<string> names = new List<string>();
                        List<string> values = new List<string>();
                        List<string> assignments = new List<string>();
                        switch (row.RowState)
                        {
                            case DataRowState.Added:
                                foreach (DataColumn column in table.Columns)
                                {
                                    names.Add("\"" + column.ColumnName + "\"");
                                    values.Add("@p" + column.Ordinal.ToString(CultureInfo.InvariantCulture));
                                    command.Parameters.AddWithValue("@p" + column.Ordinal.ToString(CultureInfo.InvariantCulture), row[column]);
                                }

                                command.CommandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO \"{0}\" ({1}) VALUES ({2})", table.TableName, string.Join(", ", names), string.Join(", ", values));
                                break;
                            case DataRowState.Modified:
                                foreach (DataColumn column in table.Columns)
                                {
                                    assignments.Add("\"" + column.ColumnName + "\" = @p" + column.Ordinal.ToString(CultureInfo.InvariantCulture));
                                    command.Parameters.AddWithValue("@p" + column.Ordinal.ToString(CultureInfo.InvariantCulture), row[column]);
                                }

                                command.Parameters.AddWithValue("@key", row[keyColumn, DataRowVersion.Original]);
                                command.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE \"{0}\" SET {1} WHERE \"{2}\" = @key", table.TableName, string.Join(", ", assignments), keyColumn);
                                break;
                            case DataRowState.Deleted:
                                command.Parameters.AddWithValue("@key", row[keyColumn, DataRowVersion.Original]);
                                command.CommandText = string.Format(CultureInfo.InvariantCulture, "DELETE FROM \"{0}\" WHERE \"{1}\" = @key", table.TableName, keyColumn);
                                break;
                            default:
                                continue;
                        }

                        command.ExecuteNonQuery();
                    }
                }

                transaction.Commit();
            }

            table.AcceptChanges();
        }

        #endregion

        #region Typed table and row bases

        /// <summary>
        /// Base of the typed tables: typed rows from NewRow and Select, a typed indexer and enumeration.
        /// </summary>
        /// <typeparam name="TRow">The table's row class.</typeparam>
        public abstract class TypedTable<TRow> : DataTable, IEnumerable<TRow>
            where TRow : DataRow
        {
            private readonly Func<DataRowBuilder, TRow> createRow;

            /// <summary>
            /// Creates the table with its columns (name and type pairs); the first column is the key.
            /// </summary>
            protected TypedTable(string tableName, Func<DataRowBuilder, TRow> createRow, string[] notNullColumns, params object[] columns)
                : base(tableName)
            {
                this.createRow = createRow;
                this.Locale = CultureInfo.InvariantCulture;
                for (int index = 0; index < columns.Length; index += 2)
                {
                    DataColumn column = this.Columns.Add((string)columns[index], (Type)columns[index + 1]);
                    column.AllowDBNull = Array.IndexOf(notNullColumns, column.ColumnName) < 0;
                }

                this.PrimaryKey = new DataColumn[] { this.Columns[0] };
            }

            /// <summary>Gets the row at the given position.</summary>
            public TRow this[int index]
            {
                get { return (TRow)this.Rows[index]; }
            }

            /// <summary>Enumerates the rows.</summary>
            public IEnumerator<TRow> GetEnumerator()
            {
                foreach (DataRow row in this.Rows)
                {
                    yield return (TRow)row;
                }
            }

            /// <inheritdoc/>
            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <summary>Adds a row made by the table's New…Row method.</summary>
            protected void AddTypedRow(TRow row)
            {
                this.Rows.Add(row);
            }

            /// <summary>Finds a row by its key, or returns null.</summary>
            protected TRow FindByKey(object key)
            {
                return (TRow)this.Rows.Find(key);
            }

            /// <inheritdoc/>
            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            /// <inheritdoc/>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return this.createRow(builder);
            }

            /// <inheritdoc/>
            protected override DataTable CreateInstance()
            {
                return (DataTable)Activator.CreateInstance(this.GetType());
            }
        }

        /// <summary>Base of the typed rows: typed column access.</summary>
        public abstract class TypedRow : DataRow
        {
            /// <summary>Creates the row.</summary>
            protected TypedRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Returns the column's value; a null value throws StrongTypingException.</summary>
            protected T Get<T>(string columnName)
            {
                object value = this[columnName];
                if (value is DBNull)
                {
                    throw new StrongTypingException(string.Format(CultureInfo.InvariantCulture, "The value for column '{0}' in table '{1}' is DBNull.", columnName, this.Table.TableName), null);
                }

                return (T)value;
            }
        }

        #endregion

        #region Site

        /// <summary>The Site table: one row per site folder.</summary>
        public class SiteDataTable : TypedTable<SiteRow>
        {
            /// <summary>Creates the table.</summary>
            public SiteDataTable()
                : base(
                    "Site",
                    b => new SiteRow(b),
                    new[] { "site_id", "site_name", "site_path" },
                    "site_id", typeof(string),
                    "site_name", typeof(string),
                    "site_path", typeof(string),
                    "favorite_ind", typeof(bool),
                    "online_last_pos_latitude", typeof(double),
                    "online_last_pos_longitude", typeof(double),
                    "online_zoom_level", typeof(int),
                    "online_maptype", typeof(string))
            {
            }

            /// <summary>Finds a site by id, or returns null.</summary>
            public SiteRow FindBysite_id(string site_id) => this.FindByKey(site_id);

            /// <summary>Creates a detached site row.</summary>
            public SiteRow NewSiteRow() => (SiteRow)this.NewRow();

            /// <summary>Adds a site row.</summary>
            public void AddSiteRow(SiteRow row) => this.AddTypedRow(row);
        }

        /// <summary>A Site row.</summary>
        public class SiteRow : TypedRow
        {
            internal SiteRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets site_id.</summary>
            public string site_id { get => this.Get<string>("site_id"); set => this["site_id"] = value; }

            /// <summary>Gets or sets site_name.</summary>
            public string site_name { get => this.Get<string>("site_name"); set => this["site_name"] = value; }

            /// <summary>Gets or sets site_path.</summary>
            public string site_path { get => this.Get<string>("site_path"); set => this["site_path"] = value; }

            /// <summary>Gets or sets favorite_ind.</summary>
            public bool favorite_ind { get => this.Get<bool>("favorite_ind"); set => this["favorite_ind"] = value; }

            /// <summary>Gets or sets online_last_pos_latitude.</summary>
            public double online_last_pos_latitude { get => this.Get<double>("online_last_pos_latitude"); set => this["online_last_pos_latitude"] = value; }

            /// <summary>Gets or sets online_last_pos_longitude.</summary>
            public double online_last_pos_longitude { get => this.Get<double>("online_last_pos_longitude"); set => this["online_last_pos_longitude"] = value; }

            /// <summary>Gets or sets online_zoom_level.</summary>
            public int online_zoom_level { get => this.Get<int>("online_zoom_level"); set => this["online_zoom_level"] = value; }

            /// <summary>Gets or sets online_maptype.</summary>
            public string online_maptype { get => this.Get<string>("online_maptype"); set => this["online_maptype"] = value; }

            /// <summary>Tells whether favorite_ind is null.</summary>
            public bool Isfavorite_indNull() => this.IsNull("favorite_ind");

            /// <summary>Sets favorite_ind to null.</summary>
            public void Setfavorite_indNull() => this["favorite_ind"] = DBNull.Value;

            /// <summary>Tells whether online_last_pos_latitude is null.</summary>
            public bool Isonline_last_pos_latitudeNull() => this.IsNull("online_last_pos_latitude");

            /// <summary>Sets online_last_pos_latitude to null.</summary>
            public void Setonline_last_pos_latitudeNull() => this["online_last_pos_latitude"] = DBNull.Value;

            /// <summary>Tells whether online_last_pos_longitude is null.</summary>
            public bool Isonline_last_pos_longitudeNull() => this.IsNull("online_last_pos_longitude");

            /// <summary>Sets online_last_pos_longitude to null.</summary>
            public void Setonline_last_pos_longitudeNull() => this["online_last_pos_longitude"] = DBNull.Value;

            /// <summary>Tells whether online_zoom_level is null.</summary>
            public bool Isonline_zoom_levelNull() => this.IsNull("online_zoom_level");

            /// <summary>Sets online_zoom_level to null.</summary>
            public void Setonline_zoom_levelNull() => this["online_zoom_level"] = DBNull.Value;

            /// <summary>Tells whether online_maptype is null.</summary>
            public bool Isonline_maptypeNull() => this.IsNull("online_maptype");

            /// <summary>Sets online_maptype to null.</summary>
            public void Setonline_maptypeNull() => this["online_maptype"] = DBNull.Value;
        }

        #endregion

        #region Location

        /// <summary>The Location table: one row per camera location folder.</summary>
        public class LocationDataTable : TypedTable<LocationRow>
        {
            /// <summary>Creates the table.</summary>
            public LocationDataTable()
                : base(
                    "Location",
                    b => new LocationRow(b),
                    new[] { "location_id", "site_id", "location_name" },
                    "location_id", typeof(string),
                    "site_id", typeof(string),
                    "location_name", typeof(string),
                    "latitude", typeof(double),
                    "longitude", typeof(double),
                    "marker_type_id", typeof(int),
                    "marker_image", typeof(string),
                    "marker_size", typeof(int),
                    "lock_ind", typeof(byte))
            {
            }

            /// <summary>Finds a location by id, or returns null.</summary>
            public LocationRow FindBylocation_id(string location_id) => this.FindByKey(location_id);

            /// <summary>Creates a detached location row.</summary>
            public LocationRow NewLocationRow() => (LocationRow)this.NewRow();

            /// <summary>Adds a location row.</summary>
            public void AddLocationRow(LocationRow row) => this.AddTypedRow(row);
        }

        /// <summary>A Location row.</summary>
        public class LocationRow : TypedRow
        {
            internal LocationRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets location_id.</summary>
            public string location_id { get => this.Get<string>("location_id"); set => this["location_id"] = value; }

            /// <summary>Gets or sets site_id.</summary>
            public string site_id { get => this.Get<string>("site_id"); set => this["site_id"] = value; }

            /// <summary>Gets or sets location_name.</summary>
            public string location_name { get => this.Get<string>("location_name"); set => this["location_name"] = value; }

            /// <summary>Gets or sets latitude.</summary>
            public double latitude { get => this.Get<double>("latitude"); set => this["latitude"] = value; }

            /// <summary>Gets or sets longitude.</summary>
            public double longitude { get => this.Get<double>("longitude"); set => this["longitude"] = value; }

            /// <summary>Gets or sets marker_type_id.</summary>
            public int marker_type_id { get => this.Get<int>("marker_type_id"); set => this["marker_type_id"] = value; }

            /// <summary>Gets or sets marker_image.</summary>
            public string marker_image { get => this.Get<string>("marker_image"); set => this["marker_image"] = value; }

            /// <summary>Gets or sets marker_size.</summary>
            public int marker_size { get => this.Get<int>("marker_size"); set => this["marker_size"] = value; }

            /// <summary>Gets or sets lock_ind.</summary>
            public byte lock_ind { get => this.Get<byte>("lock_ind"); set => this["lock_ind"] = value; }

            /// <summary>Gets or sets the site this location belongs to (null when the site is not loaded).</summary>
            public SiteRow SiteRow
            {
                get => (SiteRow)this.GetParentRow(this.Table.ParentRelations["FK_Location_Site"]);
                set => this.SetParentRow(value, this.Table.ParentRelations["FK_Location_Site"]);
            }

            /// <summary>Tells whether latitude is null.</summary>
            public bool IslatitudeNull() => this.IsNull("latitude");

            /// <summary>Sets latitude to null.</summary>
            public void SetlatitudeNull() => this["latitude"] = DBNull.Value;

            /// <summary>Tells whether longitude is null.</summary>
            public bool IslongitudeNull() => this.IsNull("longitude");

            /// <summary>Sets longitude to null.</summary>
            public void SetlongitudeNull() => this["longitude"] = DBNull.Value;

            /// <summary>Tells whether marker_type_id is null.</summary>
            public bool Ismarker_type_idNull() => this.IsNull("marker_type_id");

            /// <summary>Sets marker_type_id to null.</summary>
            public void Setmarker_type_idNull() => this["marker_type_id"] = DBNull.Value;

            /// <summary>Tells whether marker_image is null.</summary>
            public bool Ismarker_imageNull() => this.IsNull("marker_image");

            /// <summary>Sets marker_image to null.</summary>
            public void Setmarker_imageNull() => this["marker_image"] = DBNull.Value;

            /// <summary>Tells whether marker_size is null.</summary>
            public bool Ismarker_sizeNull() => this.IsNull("marker_size");

            /// <summary>Sets marker_size to null.</summary>
            public void Setmarker_sizeNull() => this["marker_size"] = DBNull.Value;

            /// <summary>Tells whether lock_ind is null.</summary>
            public bool Islock_indNull() => this.IsNull("lock_ind");

            /// <summary>Sets lock_ind to null.</summary>
            public void Setlock_indNull() => this["lock_ind"] = DBNull.Value;
        }

        #endregion

        #region Marker_Type

        /// <summary>The Marker_Type table: the kinds of map markers.</summary>
        public class Marker_TypeDataTable : TypedTable<Marker_TypeRow>
        {
            /// <summary>Creates the table.</summary>
            public Marker_TypeDataTable()
                : base(
                    "Marker_Type",
                    b => new Marker_TypeRow(b),
                    new[] { "marker_type_id", "marker_name", "marker_image", "group", "sort_order", "research" },
                    "marker_type_id", typeof(int),
                    "marker_name", typeof(string),
                    "marker_image", typeof(string),
                    "group", typeof(int),
                    "sort_order", typeof(int),
                    "research", typeof(int))
            {
            }

            /// <summary>Finds a marker type by id, or returns null.</summary>
            public Marker_TypeRow FindBymarker_type_id(int marker_type_id) => this.FindByKey(marker_type_id);

            /// <summary>Creates a detached marker type row.</summary>
            public Marker_TypeRow NewMarker_TypeRow() => (Marker_TypeRow)this.NewRow();

            /// <summary>Adds a marker type row.</summary>
            public void AddMarker_TypeRow(Marker_TypeRow row) => this.AddTypedRow(row);
        }

        /// <summary>A Marker_Type row.</summary>
        public class Marker_TypeRow : TypedRow
        {
            internal Marker_TypeRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets marker_type_id.</summary>
            public int marker_type_id { get => this.Get<int>("marker_type_id"); set => this["marker_type_id"] = value; }

            /// <summary>Gets or sets marker_name.</summary>
            public string marker_name { get => this.Get<string>("marker_name"); set => this["marker_name"] = value; }

            /// <summary>Gets or sets marker_image.</summary>
            public string marker_image { get => this.Get<string>("marker_image"); set => this["marker_image"] = value; }

            /// <summary>Gets or sets group.</summary>
            public int group { get => this.Get<int>("group"); set => this["group"] = value; }

            /// <summary>Gets or sets sort_order.</summary>
            public int sort_order { get => this.Get<int>("sort_order"); set => this["sort_order"] = value; }

            /// <summary>Gets or sets research.</summary>
            public int research { get => this.Get<int>("research"); set => this["research"] = value; }
        }

        #endregion

        #region Keyword

        /// <summary>The Keyword table: keyword definitions.</summary>
        public class KeywordDataTable : TypedTable<KeywordRow>
        {
            /// <summary>Creates the table.</summary>
            public KeywordDataTable()
                : base(
                    "Keyword",
                    b => new KeywordRow(b),
                    new[] { "keyword_id", "name", "keyword_type" },
                    "keyword_id", typeof(string),
                    "name", typeof(string),
                    "keyword_type", typeof(string))
            {
            }

            /// <summary>Finds a keyword by id, or returns null.</summary>
            public KeywordRow FindBykeyword_id(string keyword_id) => this.FindByKey(keyword_id);

            /// <summary>Creates a detached keyword row.</summary>
            public KeywordRow NewKeywordRow() => (KeywordRow)this.NewRow();

            /// <summary>Adds a keyword row.</summary>
            public void AddKeywordRow(KeywordRow row) => this.AddTypedRow(row);
        }

        /// <summary>A Keyword row.</summary>
        public class KeywordRow : TypedRow
        {
            internal KeywordRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets keyword_id.</summary>
            public string keyword_id { get => this.Get<string>("keyword_id"); set => this["keyword_id"] = value; }

            /// <summary>Gets or sets name.</summary>
            public string name { get => this.Get<string>("name"); set => this["name"] = value; }

            /// <summary>Gets or sets keyword_type.</summary>
            public string keyword_type { get => this.Get<string>("keyword_type"); set => this["keyword_type"] = value; }
        }

        #endregion

        #region Keyword_Possible_Value

        /// <summary>The Keyword_Possible_Value table: the values a keyword can take.</summary>
        public class Keyword_Possible_ValueDataTable : TypedTable<Keyword_Possible_ValueRow>
        {
            /// <summary>Creates the table.</summary>
            public Keyword_Possible_ValueDataTable()
                : base(
                    "Keyword_Possible_Value",
                    b => new Keyword_Possible_ValueRow(b),
                    new[] { "keyword_possible_value_id", "keyword_id", "possible_value", "sort_order", "hidden" },
                    "keyword_possible_value_id", typeof(string),
                    "keyword_id", typeof(string),
                    "possible_value", typeof(string),
                    "sort_order", typeof(int),
                    "hidden", typeof(bool))
            {
            }

            /// <summary>Finds a possible value by id, or returns null.</summary>
            public Keyword_Possible_ValueRow FindBykeyword_possible_value_id(string keyword_possible_value_id) => this.FindByKey(keyword_possible_value_id);

            /// <summary>Creates a detached possible value row.</summary>
            public Keyword_Possible_ValueRow NewKeyword_Possible_ValueRow() => (Keyword_Possible_ValueRow)this.NewRow();

            /// <summary>Adds a possible value row.</summary>
            public void AddKeyword_Possible_ValueRow(Keyword_Possible_ValueRow row) => this.AddTypedRow(row);
        }

        /// <summary>A Keyword_Possible_Value row.</summary>
        public class Keyword_Possible_ValueRow : TypedRow
        {
            internal Keyword_Possible_ValueRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets keyword_possible_value_id.</summary>
            public string keyword_possible_value_id { get => this.Get<string>("keyword_possible_value_id"); set => this["keyword_possible_value_id"] = value; }

            /// <summary>Gets or sets keyword_id.</summary>
            public string keyword_id { get => this.Get<string>("keyword_id"); set => this["keyword_id"] = value; }

            /// <summary>Gets or sets possible_value.</summary>
            public string possible_value { get => this.Get<string>("possible_value"); set => this["possible_value"] = value; }

            /// <summary>Gets or sets sort_order.</summary>
            public int sort_order { get => this.Get<int>("sort_order"); set => this["sort_order"] = value; }

            /// <summary>Gets or sets hidden.</summary>
            public bool hidden { get => this.Get<bool>("hidden"); set => this["hidden"] = value; }
        }

        #endregion

        #region Image

        /// <summary>The Image table: one row per picture or video file.</summary>
        public class ImageDataTable : TypedTable<ImageRow>
        {
            /// <summary>Creates the table.</summary>
            public ImageDataTable()
                : base(
                    "Image",
                    b => new ImageRow(b),
                    new[] { "image_id", "location_id", "file_name" },
                    "image_id", typeof(string),
                    "location_id", typeof(string),
                    "file_name", typeof(string),
                    "image_datetime", typeof(DateTime),
                    "file_modified", typeof(DateTime))
            {
            }

            /// <summary>Finds an image by id, or returns null.</summary>
            public ImageRow FindByimage_id(string image_id) => this.FindByKey(image_id);

            /// <summary>Creates a detached image row.</summary>
            public ImageRow NewImageRow() => (ImageRow)this.NewRow();

            /// <summary>Adds an image row.</summary>
            public void AddImageRow(ImageRow row) => this.AddTypedRow(row);
        }

        /// <summary>An Image row.</summary>
        public class ImageRow : TypedRow
        {
            internal ImageRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets image_id.</summary>
            public string image_id { get => this.Get<string>("image_id"); set => this["image_id"] = value; }

            /// <summary>Gets or sets location_id.</summary>
            public string location_id { get => this.Get<string>("location_id"); set => this["location_id"] = value; }

            /// <summary>Gets or sets file_name (the file's name only).</summary>
            public string file_name { get => this.Get<string>("file_name"); set => this["file_name"] = value; }

            /// <summary>Gets or sets image_datetime.</summary>
            public DateTime image_datetime { get => this.Get<DateTime>("image_datetime"); set => this["image_datetime"] = value; }

            /// <summary>Gets or sets file_modified.</summary>
            public DateTime file_modified { get => this.Get<DateTime>("file_modified"); set => this["file_modified"] = value; }

            /// <summary>Tells whether image_datetime is null.</summary>
            public bool Isimage_datetimeNull() => this.IsNull("image_datetime");

            /// <summary>Sets image_datetime to null.</summary>
            public void Setimage_datetimeNull() => this["image_datetime"] = DBNull.Value;

            /// <summary>Tells whether file_modified is null.</summary>
            public bool Isfile_modifiedNull() => this.IsNull("file_modified");

            /// <summary>Sets file_modified to null.</summary>
            public void Setfile_modifiedNull() => this["file_modified"] = DBNull.Value;
        }

        #endregion

        #region Image_Keyword

        /// <summary>The Image_Keyword table: a keyword applied to an image.</summary>
        public class Image_KeywordDataTable : TypedTable<Image_KeywordRow>
        {
            /// <summary>Creates the table.</summary>
            public Image_KeywordDataTable()
                : base(
                    "Image_Keyword",
                    b => new Image_KeywordRow(b),
                    new[] { "image_keyword_id", "image_id", "keyword_id" },
                    "image_keyword_id", typeof(string),
                    "image_id", typeof(string),
                    "keyword_id", typeof(string))
            {
            }

            /// <summary>Finds an applied keyword by id, or returns null.</summary>
            public Image_KeywordRow FindByimage_keyword_id(string image_keyword_id) => this.FindByKey(image_keyword_id);

            /// <summary>Creates a detached applied keyword row.</summary>
            public Image_KeywordRow NewImage_KeywordRow() => (Image_KeywordRow)this.NewRow();

            /// <summary>Adds an applied keyword row.</summary>
            public void AddImage_KeywordRow(Image_KeywordRow row) => this.AddTypedRow(row);
        }

        /// <summary>An Image_Keyword row.</summary>
        public class Image_KeywordRow : TypedRow
        {
            internal Image_KeywordRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets image_keyword_id.</summary>
            public string image_keyword_id { get => this.Get<string>("image_keyword_id"); set => this["image_keyword_id"] = value; }

            /// <summary>Gets or sets image_id.</summary>
            public string image_id { get => this.Get<string>("image_id"); set => this["image_id"] = value; }

            /// <summary>Gets or sets keyword_id.</summary>
            public string keyword_id { get => this.Get<string>("keyword_id"); set => this["keyword_id"] = value; }
        }

        #endregion

        #region Image_Keyword_Chosen_Value

        /// <summary>The Image_Keyword_Chosen_Value table: the value chosen for an applied keyword.</summary>
        public class Image_Keyword_Chosen_ValueDataTable : TypedTable<Image_Keyword_Chosen_ValueRow>
        {
            /// <summary>Creates the table.</summary>
            public Image_Keyword_Chosen_ValueDataTable()
                : base(
                    "Image_Keyword_Chosen_Value",
                    b => new Image_Keyword_Chosen_ValueRow(b),
                    new[] { "image_keyword_chosen_value_id", "image_keyword_id", "keyword_possible_value_id" },
                    "image_keyword_chosen_value_id", typeof(string),
                    "image_keyword_id", typeof(string),
                    "keyword_possible_value_id", typeof(string))
            {
            }

            /// <summary>Finds a chosen value by id, or returns null.</summary>
            public Image_Keyword_Chosen_ValueRow FindByimage_keyword_chosen_value_id(string image_keyword_chosen_value_id) => this.FindByKey(image_keyword_chosen_value_id);

            /// <summary>Creates a detached chosen value row.</summary>
            public Image_Keyword_Chosen_ValueRow NewImage_Keyword_Chosen_ValueRow() => (Image_Keyword_Chosen_ValueRow)this.NewRow();

            /// <summary>Adds a chosen value row.</summary>
            public void AddImage_Keyword_Chosen_ValueRow(Image_Keyword_Chosen_ValueRow row) => this.AddTypedRow(row);
        }

        /// <summary>An Image_Keyword_Chosen_Value row.</summary>
        public class Image_Keyword_Chosen_ValueRow : TypedRow
        {
            internal Image_Keyword_Chosen_ValueRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets image_keyword_chosen_value_id.</summary>
            public string image_keyword_chosen_value_id { get => this.Get<string>("image_keyword_chosen_value_id"); set => this["image_keyword_chosen_value_id"] = value; }

            /// <summary>Gets or sets image_keyword_id.</summary>
            public string image_keyword_id { get => this.Get<string>("image_keyword_id"); set => this["image_keyword_id"] = value; }

            /// <summary>Gets or sets keyword_possible_value_id.</summary>
            public string keyword_possible_value_id { get => this.Get<string>("keyword_possible_value_id"); set => this["keyword_possible_value_id"] = value; }
        }

        #endregion

        #region Drawing

        /// <summary>The Drawing table: polylines (type 1) and polygons (type 2) on a site's online map.</summary>
        public class DrawingDataTable : TypedTable<DrawingRow>
        {
            /// <summary>Creates the table.</summary>
            public DrawingDataTable()
                : base(
                    "Drawing",
                    b => new DrawingRow(b),
                    new[] { "drawing_id", "site_id", "drawing_type_id" },
                    "drawing_id", typeof(string),
                    "site_id", typeof(string),
                    "drawing_type_id", typeof(short),
                    "line_color", typeof(string),
                    "fill_color", typeof(string))
            {
            }

            /// <summary>Finds a drawing by id, or returns null.</summary>
            public DrawingRow FindBydrawing_id(string drawing_id) => this.FindByKey(drawing_id);

            /// <summary>Creates a detached drawing row.</summary>
            public DrawingRow NewDrawingRow() => (DrawingRow)this.NewRow();

            /// <summary>Adds a drawing row.</summary>
            public void AddDrawingRow(DrawingRow row) => this.AddTypedRow(row);
        }

        /// <summary>A Drawing row.</summary>
        public class DrawingRow : TypedRow
        {
            internal DrawingRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets drawing_id.</summary>
            public string drawing_id { get => this.Get<string>("drawing_id"); set => this["drawing_id"] = value; }

            /// <summary>Gets or sets site_id.</summary>
            public string site_id { get => this.Get<string>("site_id"); set => this["site_id"] = value; }

            /// <summary>Gets or sets drawing_type_id (1 polyline, 2 polygon).</summary>
            public short drawing_type_id { get => this.Get<short>("drawing_type_id"); set => this["drawing_type_id"] = value; }

            /// <summary>Gets or sets line_color.</summary>
            public string line_color { get => this.Get<string>("line_color"); set => this["line_color"] = value; }

            /// <summary>Gets or sets fill_color.</summary>
            public string fill_color { get => this.Get<string>("fill_color"); set => this["fill_color"] = value; }

            /// <summary>Tells whether line_color is null.</summary>
            public bool Isline_colorNull() => this.IsNull("line_color");

            /// <summary>Sets line_color to null.</summary>
            public void Setline_colorNull() => this["line_color"] = DBNull.Value;

            /// <summary>Tells whether fill_color is null.</summary>
            public bool Isfill_colorNull() => this.IsNull("fill_color");

            /// <summary>Sets fill_color to null.</summary>
            public void Setfill_colorNull() => this["fill_color"] = DBNull.Value;
        }

        #endregion

        #region Drawing_Point

        /// <summary>The Drawing_Point table: the vertices of a drawing, in sort_order.</summary>
        public class Drawing_PointDataTable : TypedTable<Drawing_PointRow>
        {
            /// <summary>Creates the table.</summary>
            public Drawing_PointDataTable()
                : base(
                    "Drawing_Point",
                    b => new Drawing_PointRow(b),
                    new[] { "drawing_point_id", "drawing_id", "sort_order", "latitude", "longitude" },
                    "drawing_point_id", typeof(int),
                    "drawing_id", typeof(string),
                    "sort_order", typeof(int),
                    "latitude", typeof(double),
                    "longitude", typeof(double))
            {
                // New vertices get temporary negative ids; the database numbers them when stored.
                DataColumn id = this.Columns["drawing_point_id"];
                id.AutoIncrement = true;
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
            }

            /// <summary>Finds a vertex by id, or returns null.</summary>
            public Drawing_PointRow FindBydrawing_point_id(int drawing_point_id) => this.FindByKey(drawing_point_id);

            /// <summary>Creates a detached vertex row.</summary>
            public Drawing_PointRow NewDrawing_PointRow() => (Drawing_PointRow)this.NewRow();

            /// <summary>Adds a vertex row.</summary>
            public void AddDrawing_PointRow(Drawing_PointRow row) => this.AddTypedRow(row);
        }

        /// <summary>A Drawing_Point row.</summary>
        public class Drawing_PointRow : TypedRow
        {
            internal Drawing_PointRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets or sets drawing_point_id.</summary>
            public int drawing_point_id { get => this.Get<int>("drawing_point_id"); set => this["drawing_point_id"] = value; }

            /// <summary>Gets or sets drawing_id.</summary>
            public string drawing_id { get => this.Get<string>("drawing_id"); set => this["drawing_id"] = value; }

            /// <summary>Gets or sets sort_order.</summary>
            public int sort_order { get => this.Get<int>("sort_order"); set => this["sort_order"] = value; }

            /// <summary>Gets or sets latitude.</summary>
            public double latitude { get => this.Get<double>("latitude"); set => this["latitude"] = value; }

            /// <summary>Gets or sets longitude.</summary>
            public double longitude { get => this.Get<double>("longitude"); set => this["longitude"] = value; }
        }

        #endregion
    }
}
