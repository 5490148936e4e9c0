/*
 * Keeps the WeatherData table of an OLE DB database in step with hourly weather readings, using
 * one connection whose string comes from the WeatherDbConnectionString app setting.
 * UpdateWeatherData walks day by day from a start date, or from a stored resume date, up to today.
 * For each day with fewer than 24 stored rows, it deletes the partial rows, downloads a
 * comma-separated daily history from Weather Underground, parses it into a WeatherDataSet and
 * writes it through Update and the designer-built adapter. The progress dialog's cancel button
 * sets a flag that the loop reads between days. FindCodes and LookupWeather run their own queries
 * over the same connection.
 */
namespace SilentImage
{
    using System;
    using System.Configuration;
    using System.Net;
    using System.Data;
    using System.Globalization;
    using System.Data.OleDb;
    using System.ComponentModel;
    using System.IO;
    using System.Text;
    using SilentImageDialogs;

    /// <summary>
    /// Derives from Component so a designer container can own it and dispose it with the rest of a
    /// form.
    /// </summary>
    public class WeatherDataAccess : Component
    {
        private OleDbCommand oleDbSelectCommand1;
        private OleDbCommand oleDbInsertCommand1;
        private OleDbCommand oleDbUpdateCommand1;
        private OleDbCommand oleDbDeleteCommand1;
        /// <summary>
        /// Shared by the adapter's four commands and by every ad-hoc command below. Fill and Update
        /// open and close it themselves when it is closed, while UpdateWeatherData holds it open
        /// for a whole run.
        /// </summary>
        private OleDbConnection oleDbConnection1;
        private OleDbDataAdapter oleDbDataAdapter1;
        private Container components = null;
        /// <summary>
        /// Reset at the start of each UpdateWeatherData run and set only by the progress dialog's
        /// cancel callback.
        /// </summary>
        private bool cancelledUpdateWeatherData = false;

        public WeatherDataAccess(IContainer container)
        {
            // Registering with the container makes the container's Dispose reach this component.
            container.Add(this);

            InitializeComponent();
        }

        public WeatherDataAccess()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the adapter for WeatherData. Update and delete match a row on its original
        /// AirportCode and DateTime plus every other column. Each of those columns is bound twice,
        /// as X = ? OR ? IS NULL AND X IS NULL, so a null original still matches a null column. OLE
        /// DB parameters are positional, so the order of the Parameters.Add calls must follow the
        /// order of the question marks.
        /// </summary>
        private void InitializeComponent()
        {
            AppSettingsReader configurationAppSettings = new AppSettingsReader();
            this.oleDbSelectCommand1 = new OleDbCommand();
            this.oleDbConnection1 = new OleDbConnection();
            this.oleDbInsertCommand1 = new OleDbCommand();
            this.oleDbUpdateCommand1 = new OleDbCommand();
            this.oleDbDeleteCommand1 = new OleDbCommand();
            this.oleDbDataAdapter1 = new OleDbDataAdapter();
            // 
            // oleDbSelectCommand1
            // 
            this.oleDbSelectCommand1.CommandText = "SELECT AirportCode, Conditions, [DateTime], DewPoint, Event, GustSpeed, Humidity," +
                " Precipitation, Pressure, Temperature, Visiblity, WindDirection, WindSpeed FROM" +
                " WeatherData";
            this.oleDbSelectCommand1.Connection = this.oleDbConnection1;
            // 
            // oleDbConnection1
            // 
            this.oleDbConnection1.ConnectionString = (string)configurationAppSettings.GetValue("WeatherDbConnectionString", typeof(string));
            // 
            // oleDbInsertCommand1
            // 
            this.oleDbInsertCommand1.CommandText = "INSERT INTO WeatherData(AirportCode, Conditions, [DateTime], DewPoint, Event, Gus" +
                "tSpeed, Humidity, Precipitation, Pressure, Temperature, Visiblity, WindDirectio" +
                "n, WindSpeed) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            this.oleDbInsertCommand1.Connection = this.oleDbConnection1;
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("AirportCode", OleDbType.VarWChar, 50, "AirportCode"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("Conditions", OleDbType.VarWChar, 50, "Conditions"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("DateTime", OleDbType.DBTimeStamp, 0, "DateTime"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("DewPoint", OleDbType.Single, 0, "DewPoint"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("Event", OleDbType.VarWChar, 50, "Event"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("GustSpeed", OleDbType.Single, 0, "GustSpeed"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("Humidity", OleDbType.Single, 0, "Humidity"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("Precipitation", OleDbType.Single, 0, "Precipitation"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("Pressure", OleDbType.Single, 0, "Pressure"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("Temperature", OleDbType.Single, 0, "Temperature"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("Visiblity", OleDbType.Single, 0, "Visiblity"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("WindDirection", OleDbType.VarWChar, 50, "WindDirection"));
            this.oleDbInsertCommand1.Parameters.Add(new OleDbParameter("WindSpeed", OleDbType.Single, 0, "WindSpeed"));
            // 
            // oleDbUpdateCommand1
            // 
            this.oleDbUpdateCommand1.CommandText = @"UPDATE WeatherData SET AirportCode = ?, Conditions = ?, [DateTime] = ?, DewPoint = ?, Event = ?, GustSpeed = ?, Humidity = ?, Precipitation = ?, Pressure = ?, Temperature = ?, Visiblity = ?, WindDirection = ?, WindSpeed = ? WHERE (AirportCode = ?) AND ([DateTime] = ?) AND (Conditions = ? OR ? IS NULL AND Conditions IS NULL) AND (DewPoint = ? OR ? IS NULL AND DewPoint IS NULL) AND (Event = ? OR ? IS NULL AND Event IS NULL) AND (GustSpeed = ? OR ? IS NULL AND GustSpeed IS NULL) AND (Humidity = ? OR ? IS NULL AND Humidity IS NULL) AND (Precipitation = ? OR ? IS NULL AND Precipitation IS NULL) AND (Pressure = ? OR ? IS NULL AND Pressure IS NULL) AND (Temperature = ? OR ? IS NULL AND Temperature IS NULL) AND (Visiblity = ? OR ? IS NULL AND Visiblity IS NULL) AND (WindDirection = ? OR ? IS NULL AND WindDirection IS NULL) AND (WindSpeed = ? OR ? IS NULL AND WindSpeed IS NULL)";
            this.oleDbUpdateCommand1.Connection = this.oleDbConnection1;
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("AirportCode", OleDbType.VarWChar, 50, "AirportCode"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Conditions", OleDbType.VarWChar, 50, "Conditions"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("DateTime", OleDbType.DBTimeStamp, 0, "DateTime"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("DewPoint", OleDbType.Single, 0, "DewPoint"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Event", OleDbType.VarWChar, 50, "Event"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("GustSpeed", OleDbType.Single, 0, "GustSpeed"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Humidity", OleDbType.Single, 0, "Humidity"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Precipitation", OleDbType.Single, 0, "Precipitation"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Pressure", OleDbType.Single, 0, "Pressure"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Temperature", OleDbType.Single, 0, "Temperature"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Visiblity", OleDbType.Single, 0, "Visiblity"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("WindDirection", OleDbType.VarWChar, 50, "WindDirection"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("WindSpeed", OleDbType.Single, 0, "WindSpeed"));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_AirportCode", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AirportCode", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_DateTime", OleDbType.DBTimeStamp, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DateTime", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Conditions", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Conditions", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Conditions1", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Conditions", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_DewPoint", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DewPoint", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_DewPoint1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DewPoint", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Event", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Event", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Event1", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Event", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_GustSpeed", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "GustSpeed", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_GustSpeed1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "GustSpeed", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Humidity", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Humidity", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Humidity1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Humidity", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Precipitation", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Precipitation", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Precipitation1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Precipitation", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Pressure", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Pressure", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Pressure1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Pressure", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Temperature", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Temperature", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Temperature1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Temperature", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Visiblity", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Visiblity", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_Visiblity1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Visiblity", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_WindDirection", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "WindDirection", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_WindDirection1", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "WindDirection", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_WindSpeed", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "WindSpeed", System.Data.DataRowVersion.Original, null));
            this.oleDbUpdateCommand1.Parameters.Add(new OleDbParameter("Original_WindSpeed1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "WindSpeed", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbDeleteCommand1
            // 
            this.oleDbDeleteCommand1.CommandText = "DELETE FROM WeatherData WHERE (AirportCode = ?) AND ([DateTime] = ?) AND (Conditi" +
                "ons = ? OR ? IS NULL AND Conditions IS NULL) AND (DewPoint = ? OR ? IS NULL AND" +
                " DewPoint IS NULL) AND (Event = ? OR ? IS NULL AND Event IS NULL) AND (GustSpeed" +
                " = ? OR ? IS NULL AND GustSpeed IS NULL) AND (Humidity = ? OR ? IS NULL AND Humi" +
                "dity IS NULL) AND (Precipitation = ? OR ? IS NULL AND Precipitation IS NULL) AND" +
                " (Pressure = ? OR ? IS NULL AND Pressure IS NULL) AND (Temperature = ? OR ? IS N" +
                "ULL AND Temperature IS NULL) AND (Visiblity = ? OR ? IS NULL AND Visiblity IS NU" +
                "LL) AND (WindDirection = ? OR ? IS NULL AND WindDirection IS NULL) AND (WindSpee" +
                "d = ? OR ? IS NULL AND WindSpeed IS NULL)";
            this.oleDbDeleteCommand1.Connection = this.oleDbConnection1;
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_AirportCode", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "AirportCode", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_DateTime", OleDbType.DBTimeStamp, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DateTime", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Conditions", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Conditions", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Conditions1", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Conditions", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_DewPoint", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DewPoint", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_DewPoint1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DewPoint", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Event", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Event", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Event1", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Event", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_GustSpeed", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "GustSpeed", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_GustSpeed1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "GustSpeed", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Humidity", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Humidity", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Humidity1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Humidity", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Precipitation", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Precipitation", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Precipitation1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Precipitation", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Pressure", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Pressure", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Pressure1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Pressure", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Temperature", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Temperature", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Temperature1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Temperature", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Visiblity", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Visiblity", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_Visiblity1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Visiblity", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_WindDirection", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "WindDirection", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_WindDirection1", OleDbType.VarWChar, 50, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "WindDirection", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_WindSpeed", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "WindSpeed", System.Data.DataRowVersion.Original, null));
            this.oleDbDeleteCommand1.Parameters.Add(new OleDbParameter("Original_WindSpeed1", OleDbType.Single, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "WindSpeed", System.Data.DataRowVersion.Original, null));
            // 
            // oleDbDataAdapter1
            // 
            this.oleDbDataAdapter1.DeleteCommand = this.oleDbDeleteCommand1;
            this.oleDbDataAdapter1.InsertCommand = this.oleDbInsertCommand1;
            this.oleDbDataAdapter1.SelectCommand = this.oleDbSelectCommand1;
            this.oleDbDataAdapter1.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                        new System.Data.Common.DataTableMapping("Table", "WeatherData", new System.Data.Common.DataColumnMapping[] {
                                    new System.Data.Common.DataColumnMapping("AirportCode", "AirportCode"),
                                    new System.Data.Common.DataColumnMapping("Conditions", "Conditions"),
                                    new System.Data.Common.DataColumnMapping("DateTime", "DateTime"),
                                    new System.Data.Common.DataColumnMapping("DewPoint", "DewPoint"),
                                    new System.Data.Common.DataColumnMapping("Event", "Event"),
                                    new System.Data.Common.DataColumnMapping("GustSpeed", "GustSpeed"),
                                    new System.Data.Common.DataColumnMapping("Humidity", "Humidity"),
                                    new System.Data.Common.DataColumnMapping("Precipitation", "Precipitation"),
                                    new System.Data.Common.DataColumnMapping("Pressure", "Pressure"),
                                    new System.Data.Common.DataColumnMapping("Temperature", "Temperature"),
                                    new System.Data.Common.DataColumnMapping("Visiblity", "Visiblity"),
                                    new System.Data.Common.DataColumnMapping("WindDirection", "WindDirection"),
                                    new System.Data.Common.DataColumnMapping("WindSpeed", "WindSpeed")})});
            this.oleDbDataAdapter1.UpdateCommand = this.oleDbUpdateCommand1;

        }
        /// <summary>
        /// Sends the set's pending changes through the insert, update and delete commands, going
        /// from the source table "Table" to WeatherData through the table mapping.
        /// </summary>
        public void Update(WeatherDataSet ds)
        {
            this.oleDbDataAdapter1.Update(ds);
        }
        /// <summary>
        /// Returns airports whose CityAirport contains searchText anywhere, ordered by Code, in the
        /// DataSet's default table. An empty or null search text becomes "%%" and matches every
        /// row.
        /// </summary>
        public DataSet FindCodes(string searchText)
        {
            DataSet ds = new DataSet();
            OleDbDataAdapter da = new OleDbDataAdapter("select * from AirportCodes where CityAirport like ? order by Code", this.oleDbConnection1);
            da.SelectCommand.Parameters.AddWithValue("CityAirport", "%" + searchText + "%");
            da.Fill(ds);
            return ds;
        }
        /// <summary>
        /// Handed to the progress dialog as its cancel callback. It only raises the flag, so
        /// cancelling takes effect at the next day boundary.
        /// </summary>
        private void cancelUpdateWeatherData()
        {
            this.cancelledUpdateWeatherData = true;
        }
        /// <summary>
        /// Returns true when the run was cancelled or a day's download failed twice. It returns
        /// false only when every day went through, and only then is the resume record rewritten.
        /// </summary>
        public bool UpdateWeatherData(string airportCode, string startDate)
        {
            this.cancelledUpdateWeatherData = false;
            // Opened before the try, so a failed Open leaves the progress dialog untouched.
            this.oleDbConnection1.Open();
            try
            {
                DateTime updateDate = Convert.ToDateTime(startDate, CultureInfo.InvariantCulture);
                DateTime lastUpdateDate = updateDate;
                // Looks up the resume date stored for this start date. With no matching row,
                // ExecuteScalar returns null and the run starts at startDate itself.
                object lastUpdateDateObj = new OleDbCommand(String.Format(CultureInfo.InvariantCulture, "select FullUpdateDate from SuccessfulUpdate where StartDate = #{0}#", lastUpdateDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)), this.oleDbConnection1).ExecuteScalar();
                if (lastUpdateDateObj != null)
                {
                    lastUpdateDate = Convert.ToDateTime(lastUpdateDateObj, CultureInfo.InvariantCulture);
                }
                // For example, resuming on Mar 1 when today is Mar 4 gives 3 days, so the loop
                // visits i = 0 to 3 and the dialog expects 4 steps. A resume date later than today
                // gives a negative count, and no day is visited.
                TimeSpan totalLength = DateTime.Today - lastUpdateDate;
                ProgressDialog.Instance().CancelCallback = new ProgressDialog.ProgressCancelled(cancelUpdateWeatherData);
                ProgressDialog.Instance().Start("Updating weather...", totalLength.Days + 1);
                int count = 0;
                WeatherDataSet contentSet = new WeatherDataSet();
                bool successful = false;
                string lines;
                bool triedAgain = false;
                for (int i = 0; i <= totalLength.Days; i++)
                {
                    if (this.cancelledUpdateWeatherData)
                    {
                        successful = true;
                        break;
                    }
                    DateTime actualDate = lastUpdateDate.AddDays(i);
                    // On a retry the dialog is not stepped again, and the count from the first
                    // pass is reused.
                    if (!triedAgain)
                    {
                        ProgressDialog.Instance().Step(String.Format(CultureInfo.CurrentCulture, "Checking/getting weather data for {0}", actualDate.ToShortDateString()));
                        count = 0;
                        // Counts readings stamped strictly between this day's midnight and the
                        // next.
                        object iObj = new OleDbCommand(String.Format(CultureInfo.InvariantCulture, "select count(AirportCode) from WeatherData where DateTime > #{0}# and DateTime < #{1}#", actualDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), actualDate.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)), this.oleDbConnection1).ExecuteScalar();
                        if (iObj != null)
                        {
                            count = (int)iObj;
                        }
                    }
                    // A day with 24 or more rows counts as complete and is skipped. A smaller
                    // nonzero count is deleted first, so the refetched rows don't sit beside the
                    // old ones.
                    if (count < 24)
                    {
                        if (count != 0)
                        {
                            new OleDbCommand(String.Format(CultureInfo.InvariantCulture, "delete from WeatherData where DateTime > #{0}# and DateTime < #{1}#", actualDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), actualDate.AddDays(1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)), this.oleDbConnection1).ExecuteNonQuery();

                        }
                        try
                        {
                            HttpWebRequest req;
                            // Placeholder {3} is the escaped airport code, followed by year, month
                            // and day. The request times out after 5000 ms.
                            req = (HttpWebRequest)System.Net.WebRequest.Create(String.Format(CultureInfo.InvariantCulture, "http://www.wunderground.com/history/airport/{3}/{0}/{1}/{2}/DailyHistory.html?req_city=NA&req_state=NA&req_statename=NA&format=1", actualDate.Year, actualDate.Month, actualDate.Day, Uri.EscapeDataString(airportCode)));
                            req.Timeout = 5000;
                            using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                            {
                                lines = reader.ReadToEnd();
                            }
                        }
                        catch (System.Net.WebException)
                        {
                            // On the first WebException, i-- together with the loop's i++ repeats
                            // the same day. On the second, the day is skipped and the flag stops
                            // the resume record from being rewritten. Other exceptions propagate
                            // to the finally block.
                            if (!triedAgain)
                            {
                                triedAgain = true;
                                i--;
                                continue;
                            }
                            else
                            {
                                triedAgain = false;
                                successful = true;
                                continue;
                            }
                        }
                        triedAgain = false;
                        // Only lines whose first cell ends in AM or PM are readings, so headers
                        // and blank lines are passed over. Cells are read by position: time,
                        // temperature, dew point, humidity, pressure, visibility, wind direction,
                        // wind speed, gust, precipitation, event, conditions.
                        foreach (string line in lines.Split(new char[] { '\n' }))
                        {
                            string[] cells = line.Split(new char[] { ',' });
                            if (cells[0].EndsWith("AM", StringComparison.InvariantCultureIgnoreCase) || (cells[0].EndsWith("PM", StringComparison.InvariantCultureIgnoreCase)))
                            {
                                WeatherDataSet.WeatherDataRow row;
                                row = contentSet.WeatherData.NewWeatherDataRow();
                                row.AirportCode = airportCode;
                                // For example, day 3/15/2004 and cell "1:51 PM" parse to 3/15/2004
                                // 13:51.
                                row.DateTime = DateTime.Parse(String.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2} {3}", actualDate.Month, actualDate.Day, actualDate.Year, cells[0]), CultureInfo.InvariantCulture);
                                row.Temperature = Convert.ToSingle(cells[1], CultureInfo.InvariantCulture);
                                row.DewPoint = Convert.ToSingle(cells[2], CultureInfo.InvariantCulture);
                                // Humidity, wind speed, gust and precipitation may be empty. If
                                // one fails to parse, that column is left unassigned rather than
                                // dropping the row.
                                try
                                {
                                    row.Humidity = Convert.ToSingle(cells[3], CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {
                                    // note ignoring empty values
                                }
                                row.Pressure = Convert.ToSingle(cells[4], CultureInfo.InvariantCulture);
                                row.Visiblity = Convert.ToSingle(cells[5], CultureInfo.InvariantCulture);
                                row.WindDirection = cells[6];
                                try
                                {
                                    row.WindSpeed = Convert.ToSingle(cells[7], CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {
                                    // note ignoring empty values
                                }
                                try
                                {
                                    row.GustSpeed = Convert.ToSingle(cells[8], CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {
                                    // note ignoring empty values
                                }
                                try
                                {
                                    row.Precipitation = Convert.ToSingle(cells[9], CultureInfo.InvariantCulture);
                                }
                                catch (Exception)
                                {
                                    // note ignoring empty values
                                }
                                row.Event = cells[10];
                                // Conditions keeps the last cell without its final four
                                // characters.
                                row.Conditions = cells[11].Remove(cells[11].Length - 4, 4);
                                try
                                {
                                    // contentSet is reused across days, so a row that breaks one
                                    // of the set's constraints is skipped rather than stopping the
                                    // run.
                                    contentSet.WeatherData.Rows.Add(row);
                                }
                                catch (System.Data.ConstraintException)
                                {
                                    // note ignoring duplicate rows
                                }
                            }
                        }
                        // After a successful Update the rows are accepted, so the next day's
                        // Update inserts only rows added since then.
                        this.Update(contentSet);
                    }
                }
                // Replaces every SuccessfulUpdate row with (startDate, yesterday). A later run
                // with the same start date then resumes at yesterday and rechecks that day.
                if (!successful)
                {
                    OleDbCommand oleDbUpdateAttempt = new OleDbCommand("delete from SuccessfulUpdate", this.oleDbConnection1);
                    oleDbUpdateAttempt.ExecuteNonQuery();
                    oleDbUpdateAttempt.CommandText = String.Format(CultureInfo.InvariantCulture, "insert into SuccessfulUpdate values (#{0}#, #{1}#)", updateDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
                    oleDbUpdateAttempt.ExecuteNonQuery();
                }
                return successful;
            }
            finally
            {
                // A failed run closes the connection and stops the progress dialog too.
                this.oleDbConnection1.Close();
                // The callback is cleared so that a later cancel can't reach this instance's flag.
                ProgressDialog.Instance().Stop();
                ProgressDialog.Instance().ClearCancelCallback();
            }
        }
        #region LookupHelper
        public WeatherDataSet.WeatherDataRow LookupWeather(string airportCode, DateTime dateTime)
        {
            WeatherDataSet contentSet = new WeatherDataSet();
            // The window runs from the given time to 59 minutes later. For example, 14:30:00
            // matches readings up to 15:29:00, and 23:30:00 up to 00:29:00 of the next day. Only
            // the first matching row is returned.
            DateTime windowEnd = dateTime.AddMinutes(59);
            OleDbDataAdapter weatherDataAdapter = new OleDbDataAdapter(String.Format(CultureInfo.InvariantCulture, "select * from WeatherData where AirportCode = ? and DateTime >= #{0}/{1}/{2} {3}:{4}:{5}# and DateTime <= #{8}/{9}/{10} {6}:{7}:{5}#", dateTime.Month, dateTime.Day, dateTime.Year, dateTime.Hour, dateTime.Minute, dateTime.Second, windowEnd.Hour, windowEnd.Minute, windowEnd.Month, windowEnd.Day, windowEnd.Year), this.oleDbConnection1);
            // The airport code is sent as a parameter, and a null code becomes an empty string.
            // The result is null when no reading falls in the window.
            weatherDataAdapter.SelectCommand.Parameters.AddWithValue("AirportCode", airportCode ?? string.Empty);
            weatherDataAdapter.Fill(contentSet, "WeatherData");
            if (contentSet.WeatherData.Rows.Count > 0)
                return contentSet.WeatherData.Rows[0] as WeatherDataSet.WeatherDataRow;
            else 
                return null;
        }
        #endregion LookupHelper
    }
}
