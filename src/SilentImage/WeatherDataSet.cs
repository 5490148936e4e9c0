using System;
using System.Data;
using System.Globalization;

namespace SilentImage
{
    /// <summary>
    /// Typed DataSet of the weather database: table WeatherData, one row per reading of an
    /// airport's weather station, keyed by AirportCode and DateTime.
    /// </summary>
    public class WeatherDataSet : DataSet
    {
        private WeatherDataDataTable tableWeatherData;

        /// <summary>
        /// Builds the data set with an empty WeatherData table.
        /// </summary>
        public WeatherDataSet()
        {
            this.DataSetName = "WeatherDataSet";
            this.Locale = CultureInfo.InvariantCulture;
            this.tableWeatherData = new WeatherDataDataTable();
            this.Tables.Add(this.tableWeatherData);
        }

        /// <summary>
        /// The weather readings.
        /// </summary>
        public WeatherDataDataTable WeatherData
        {
            get
            {
                return this.tableWeatherData;
            }
        }

        #region WeatherDataDataTable

        /// <summary>
        /// The WeatherData table. Its primary key (AirportCode, DateTime) makes adding a second
        /// reading for the same airport and time throw ConstraintException.
        /// </summary>
        public class WeatherDataDataTable : DataTable
        {
            internal WeatherDataDataTable()
                : base("WeatherData")
            {
                this.Locale = CultureInfo.InvariantCulture;
                DataColumn airportCode = this.Columns.Add("AirportCode", typeof(string));
                airportCode.AllowDBNull = false;
                airportCode.MaxLength = 50;
                this.Columns.Add("Conditions", typeof(string)).MaxLength = 50;
                DataColumn dateTime = this.Columns.Add("DateTime", typeof(DateTime));
                dateTime.AllowDBNull = false;
                this.Columns.Add("DewPoint", typeof(float));
                this.Columns.Add("Event", typeof(string)).MaxLength = 50;
                this.Columns.Add("GustSpeed", typeof(float));
                this.Columns.Add("Humidity", typeof(float));
                this.Columns.Add("Precipitation", typeof(float));
                this.Columns.Add("Pressure", typeof(float));
                this.Columns.Add("Temperature", typeof(float));
                this.Columns.Add("Visiblity", typeof(float));
                this.Columns.Add("WindDirection", typeof(string)).MaxLength = 50;
                this.Columns.Add("WindSpeed", typeof(float));
                this.PrimaryKey = new DataColumn[] { airportCode, dateTime };
            }

            /// <summary>
            /// A new, detached reading row.
            /// </summary>
            public WeatherDataRow NewWeatherDataRow()
            {
                return (WeatherDataRow)this.NewRow();
            }

            /// <summary>
            /// Rows of this table are WeatherDataRows.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(WeatherDataRow);
            }

            /// <summary>
            /// Makes a WeatherDataRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new WeatherDataRow(builder);
            }
        }

        #endregion

        #region WeatherDataRow

        /// <summary>
        /// One weather reading. Reading a column that is null throws StrongTypingException.
        /// </summary>
        public class WeatherDataRow : DataRow
        {
            internal WeatherDataRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>The airport's code.</summary>
            public string AirportCode
            {
                get { return (string)this["AirportCode"]; }
                set { this["AirportCode"] = value; }
            }

            /// <summary>The time of the reading.</summary>
            public System.DateTime DateTime
            {
                get { return (System.DateTime)this["DateTime"]; }
                set { this["DateTime"] = value; }
            }

            /// <summary>The sky conditions ("Clear", "Overcast" ...).</summary>
            public string Conditions
            {
                get { return (string)this.Typed("Conditions"); }
                set { this["Conditions"] = value; }
            }

            /// <summary>The dew point.</summary>
            public float DewPoint
            {
                get { return (float)this.Typed("DewPoint"); }
                set { this["DewPoint"] = value; }
            }

            /// <summary>The weather event ("Rain", "Fog" ...).</summary>
            public string Event
            {
                get { return (string)this.Typed("Event"); }
                set { this["Event"] = value; }
            }

            /// <summary>The gust speed.</summary>
            public float GustSpeed
            {
                get { return (float)this.Typed("GustSpeed"); }
                set { this["GustSpeed"] = value; }
            }

            /// <summary>The relative humidity.</summary>
            public float Humidity
            {
                get { return (float)this.Typed("Humidity"); }
                set { this["Humidity"] = value; }
            }

            /// <summary>The precipitation.</summary>
            public float Precipitation
            {
                get { return (float)this.Typed("Precipitation"); }
                set { this["Precipitation"] = value; }
            }

            /// <summary>The air pressure.</summary>
            public float Pressure
            {
                get { return (float)this.Typed("Pressure"); }
                set { this["Pressure"] = value; }
            }

            /// <summary>The temperature.</summary>
            public float Temperature
            {
                get { return (float)this.Typed("Temperature"); }
                set { this["Temperature"] = value; }
            }

            /// <summary>The visibility (the column's name is spelled as in the database).</summary>
            public float Visiblity
            {
                get { return (float)this.Typed("Visiblity"); }
                set { this["Visiblity"] = value; }
            }

            /// <summary>The wind direction ("NNW" ...).</summary>
            public string WindDirection
            {
                get { return (string)this.Typed("WindDirection"); }
                set { this["WindDirection"] = value; }
            }

            /// <summary>The wind speed.</summary>
            public float WindSpeed
            {
                get { return (float)this.Typed("WindSpeed"); }
                set { this["WindSpeed"] = value; }
            }

            private object Typed(string column)
            {
                object value = this[column];
                if (value == DBNull.Value)
                {
                    throw new StrongTypingException(string.Format(CultureInfo.InvariantCulture,
                        "The value for column '{0}' in table 'WeatherData' is DBNull.", column), null);
                }
                return value;
            }
        }

        #endregion
    }
}
