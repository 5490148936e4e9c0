// Stand-in for System.Data.SqlServerCe (Microsoft SQL Server Compact). SQL Server Compact is a
// Windows-only engine that is not served for this platform, so these thin classes hand the work to
// Mono.Data.Sqlite on the file that the connection string names ("Data Source=<path>", with
// |DataDirectory| expanded from AppDomain.CurrentDomain.GetData("DataDirectory") and backslashes
// turned into the platform's separator). Only the members MapView calls are here.
namespace System.Data.SqlServerCe
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using Mono.Data.Sqlite;

    /// <summary>
    /// A connection to a database file. Like SQL Server Compact, opening a file that does not exist
    /// fails; <see cref="SqlCeEngine.CreateDatabase"/> creates it.
    /// </summary>
    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SqliteConnection inner;
        private string connectionString;

        /// <summary>Creates a connection for the given connection string.</summary>
        public SqlCeConnection(string connectionString)
        {
            this.inner = new SqliteConnection();
            this.ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return this.inner; }
        }

        /// <summary>Gets or sets the SQL Server Compact style connection string.</summary>
        public override string ConnectionString
        {
            get
            {
                return this.connectionString;
            }

            set
            {
                this.connectionString = value;
                SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                builder.DataSource = ResolvePath(value);
                builder.FailIfMissing = true;
                this.inner.ConnectionString = builder.ConnectionString;
            }
        }

        /// <summary>Gets the database name (the file's path).</summary>
        public override string Database
        {
            get { return this.DataSource; }
        }

        /// <summary>Gets the file's path.</summary>
        public override string DataSource
        {
            get { return ResolvePath(this.connectionString); }
        }

        /// <summary>Gets the engine's version.</summary>
        public override string ServerVersion
        {
            get { return SqliteConnection.SQLiteVersion; }
        }

        /// <summary>Gets the connection's state.</summary>
        public override ConnectionState State
        {
            get { return this.inner.State; }
        }

        /// <summary>Opens the database file; it must exist.</summary>
        public override void Open()
        {
            this.inner.Open();
        }

        /// <summary>Closes the connection.</summary>
        public override void Close()
        {
            this.inner.Close();
        }

        /// <summary>Not supported: a connection holds one database file.</summary>
        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>Starts a transaction.</summary>
        public new SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(this, this.inner.BeginTransaction());
        }

        /// <summary>Creates a command on this connection.</summary>
        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        /// <summary>
        /// Returns the file path a connection string names: the Data Source value with
        /// |DataDirectory| expanded and backslashes turned into the platform's separator.
        /// </summary>
        internal static string ResolvePath(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString ?? string.Empty;
            object source;
            string path = builder.TryGetValue("Data Source", out source) ? Convert.ToString(source, CultureInfo.InvariantCulture) : string.Empty;
            const string Token = "|DataDirectory|";
            if (path.StartsWith(Token, StringComparison.OrdinalIgnoreCase))
            {
                string dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                if (string.IsNullOrEmpty(dataDirectory))
                {
                    dataDirectory = AppDomain.CurrentDomain.BaseDirectory;
                }

                path = dataDirectory.TrimEnd('\\', '/') + Path.DirectorySeparatorChar + path.Substring(Token.Length).TrimStart('\\', '/');
            }

            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <inheritdoc/>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, this.inner.BeginTransaction(isolationLevel));
        }

        /// <inheritdoc/>
        protected override DbCommand CreateDbCommand()
        {
            return this.CreateCommand();
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>Creates database files.</summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string connectionString;

        /// <summary>Creates an engine for the database a connection string names.</summary>
        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>Creates the empty database file (and its folder); fails if the file exists.</summary>
        public void CreateDatabase()
        {
            string path = SqlCeConnection.ResolvePath(this.connectionString);
            if (File.Exists(path))
            {
                throw new IOException(string.Format(CultureInfo.InvariantCulture, "The database file already exists: {0}", path));
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            SqliteConnection.CreateFile(path);
        }

        /// <summary>Releases the engine (it holds nothing).</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>A transaction on a <see cref="SqlCeConnection"/>.</summary>
    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection connection;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            this.Inner = inner;
        }

        /// <summary>Gets the isolation level.</summary>
        public override IsolationLevel IsolationLevel
        {
            get { return this.Inner.IsolationLevel; }
        }

        internal SqliteTransaction Inner { get; private set; }

        /// <inheritdoc/>
        protected override DbConnection DbConnection
        {
            get { return this.connection; }
        }

        /// <summary>Commits the transaction.</summary>
        public override void Commit()
        {
            this.Inner.Commit();
        }

        /// <summary>Rolls the transaction back.</summary>
        public override void Rollback()
        {
            this.Inner.Rollback();
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>A SQL statement run on a <see cref="SqlCeConnection"/>; parameters are named @name.</summary>
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();
        private SqlCeConnection connection;
        private SqlCeTransaction transaction;

        /// <summary>Creates an empty command.</summary>
        public SqlCeCommand()
        {
        }

        /// <summary>Creates a command with the given text.</summary>
        public SqlCeCommand(string commandText)
        {
            this.CommandText = commandText;
        }

        /// <summary>Creates a command with the given text on a connection.</summary>
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            this.CommandText = commandText;
            this.Connection = connection;
        }

        /// <summary>Gets or sets the SQL text.</summary>
        public override string CommandText
        {
            get { return this.inner.CommandText; }
            set { this.inner.CommandText = value; }
        }

        /// <summary>Gets or sets the time to wait for a locked database, in seconds.</summary>
        public override int CommandTimeout
        {
            get { return this.inner.CommandTimeout; }
            set { this.inner.CommandTimeout = value; }
        }

        /// <summary>Gets or sets the command type (text only).</summary>
        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            set { }
        }

        /// <summary>Gets or sets the connection.</summary>
        public new SqlCeConnection Connection
        {
            get
            {
                return this.connection;
            }

            set
            {
                this.connection = value;
                this.inner.Connection = value == null ? null : value.Inner;
            }
        }

        /// <summary>Gets the parameters.</summary>
        public new SqlCeParameterCollection Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>Gets or sets the transaction.</summary>
        public new SqlCeTransaction Transaction
        {
            get
            {
                return this.transaction;
            }

            set
            {
                this.transaction = value;
                this.inner.Transaction = value == null ? null : value.Inner;
            }
        }

        /// <inheritdoc/>
        public override bool DesignTimeVisible { get; set; }

        /// <inheritdoc/>
        public override UpdateRowSource UpdatedRowSource { get; set; }

        /// <inheritdoc/>
        protected override DbConnection DbConnection
        {
            get { return this.Connection; }
            set { this.Connection = (SqlCeConnection)value; }
        }

        /// <inheritdoc/>
        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.parameters; }
        }

        /// <inheritdoc/>
        protected override DbTransaction DbTransaction
        {
            get { return this.Transaction; }
            set { this.Transaction = (SqlCeTransaction)value; }
        }

        /// <summary>Runs the statement; returns the number of rows changed.</summary>
        public override int ExecuteNonQuery()
        {
            this.BindParameters();
            return this.inner.ExecuteNonQuery();
        }

        /// <summary>Runs the query; returns the first column of the first row, or null.</summary>
        public override object ExecuteScalar()
        {
            this.BindParameters();
            return this.inner.ExecuteScalar();
        }

        /// <summary>Runs the query and returns a reader over its rows.</summary>
        public new SqlCeDataReader ExecuteReader()
        {
            return this.ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>Runs the query and returns a reader over its rows.</summary>
        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            this.BindParameters();
            return new SqlCeDataReader(this.inner.ExecuteReader(behavior));
        }

        /// <inheritdoc/>
        public override void Cancel()
        {
            this.inner.Cancel();
        }

        /// <inheritdoc/>
        public override void Prepare()
        {
        }

        /// <inheritdoc/>
        protected override DbParameter CreateDbParameter()
        {
            return new SqlCeParameter();
        }

        /// <inheritdoc/>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return this.ExecuteReader(behavior);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.inner.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies the parameters to the SQLite command. Dates go in as sortable text, booleans as 1/0
        /// and GUIDs as text, the forms the database's columns hold.
        /// </summary>
        private void BindParameters()
        {
            this.inner.Parameters.Clear();
            foreach (SqlCeParameter parameter in this.parameters)
            {
                object value = parameter.Value;
                if (value == null)
                {
                    value = DBNull.Value;
                }
                else if (value is DateTime)
                {
                    value = ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
                }
                else if (value is bool)
                {
                    value = (bool)value ? 1 : 0;
                }
                else if (value is Guid)
                {
                    value = value.ToString();
                }

                string name = parameter.ParameterName;
                if (!string.IsNullOrEmpty(name) && name[0] != '@' && name[0] != ':' && name[0] != '$')
                {
                    name = "@" + name;
                }

                this.inner.Parameters.Add(new SqliteParameter(name, value));
            }
        }
    }

    /// <summary>A named value for a <see cref="SqlCeCommand"/>.</summary>
    public sealed class SqlCeParameter : DbParameter
    {
        /// <summary>Creates an empty parameter.</summary>
        public SqlCeParameter()
        {
        }

        /// <summary>Creates a parameter with a name and a value.</summary>
        public SqlCeParameter(string parameterName, object value)
        {
            this.ParameterName = parameterName;
            this.Value = value;
        }

        /// <inheritdoc/>
        public override DbType DbType { get; set; }

        /// <inheritdoc/>
        public override ParameterDirection Direction { get; set; }

        /// <inheritdoc/>
        public override bool IsNullable { get; set; }

        /// <inheritdoc/>
        public override string ParameterName { get; set; }

        /// <inheritdoc/>
        public override int Size { get; set; }

        /// <inheritdoc/>
        public override string SourceColumn { get; set; }

        /// <inheritdoc/>
        public override bool SourceColumnNullMapping { get; set; }

        /// <inheritdoc/>
        public override object Value { get; set; }

        /// <inheritdoc/>
        public override void ResetDbType()
        {
        }
    }

    /// <summary>The parameters of a <see cref="SqlCeCommand"/>.</summary>
    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> items = new List<SqlCeParameter>();

        /// <inheritdoc/>
        public override int Count
        {
            get { return this.items.Count; }
        }

        /// <inheritdoc/>
        public override object SyncRoot
        {
            get { return this.items; }
        }

        /// <summary>Adds a parameter with a name and a value.</summary>
        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            SqlCeParameter parameter = new SqlCeParameter(parameterName, value);
            this.items.Add(parameter);
            return parameter;
        }

        /// <summary>Adds a parameter.</summary>
        public SqlCeParameter Add(SqlCeParameter value)
        {
            this.items.Add(value);
            return value;
        }

        /// <inheritdoc/>
        public override int Add(object value)
        {
            this.items.Add((SqlCeParameter)value);
            return this.items.Count - 1;
        }

        /// <inheritdoc/>
        public override void AddRange(Array values)
        {
            foreach (object value in values)
            {
                this.Add(value);
            }
        }

        /// <inheritdoc/>
        public override void Clear()
        {
            this.items.Clear();
        }

        /// <inheritdoc/>
        public override bool Contains(object value)
        {
            return this.items.Contains(value as SqlCeParameter);
        }

        /// <inheritdoc/>
        public override bool Contains(string value)
        {
            return this.IndexOf(value) >= 0;
        }

        /// <inheritdoc/>
        public override void CopyTo(Array array, int index)
        {
            ((ICollection)this.items).CopyTo(array, index);
        }

        /// <inheritdoc/>
        public override IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        /// <inheritdoc/>
        public override int IndexOf(object value)
        {
            return this.items.IndexOf(value as SqlCeParameter);
        }

        /// <inheritdoc/>
        public override int IndexOf(string parameterName)
        {
            return this.items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public override void Insert(int index, object value)
        {
            this.items.Insert(index, (SqlCeParameter)value);
        }

        /// <inheritdoc/>
        public override void Remove(object value)
        {
            this.items.Remove(value as SqlCeParameter);
        }

        /// <inheritdoc/>
        public override void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        /// <inheritdoc/>
        public override void RemoveAt(string parameterName)
        {
            this.items.RemoveAt(this.IndexOf(parameterName));
        }

        /// <inheritdoc/>
        protected override DbParameter GetParameter(int index)
        {
            return this.items[index];
        }

        /// <inheritdoc/>
        protected override DbParameter GetParameter(string parameterName)
        {
            return this.items[this.IndexOf(parameterName)];
        }

        /// <inheritdoc/>
        protected override void SetParameter(int index, DbParameter value)
        {
            this.items[index] = (SqlCeParameter)value;
        }

        /// <inheritdoc/>
        protected override void SetParameter(string parameterName, DbParameter value)
        {
            this.items[this.IndexOf(parameterName)] = (SqlCeParameter)value;
        }
    }

    /// <summary>Reads the rows of a query, handing every call to the SQLite reader.</summary>
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly DbDataReader inner;

        internal SqlCeDataReader(DbDataReader inner)
        {
            this.inner = inner;
        }

        /// <inheritdoc/>
        public override int Depth => this.inner.Depth;

        /// <inheritdoc/>
        public override int FieldCount => this.inner.FieldCount;

        /// <inheritdoc/>
        public override bool HasRows => this.inner.HasRows;

        /// <inheritdoc/>
        public override bool IsClosed => this.inner.IsClosed;

        /// <inheritdoc/>
        public override int RecordsAffected => this.inner.RecordsAffected;

        /// <inheritdoc/>
        public override object this[int ordinal] => this.GetValue(ordinal);

        /// <inheritdoc/>
        public override object this[string name] => this.GetValue(this.inner.GetOrdinal(name));

        /// <inheritdoc/>
        public override bool GetBoolean(int ordinal) => this.inner.GetBoolean(ordinal);

        /// <inheritdoc/>
        public override byte GetByte(int ordinal) => this.inner.GetByte(ordinal);

        /// <inheritdoc/>
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => this.inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        /// <inheritdoc/>
        public override char GetChar(int ordinal) => this.inner.GetChar(ordinal);

        /// <inheritdoc/>
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => this.inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        /// <inheritdoc/>
        public override string GetDataTypeName(int ordinal) => this.inner.GetDataTypeName(ordinal);

        /// <inheritdoc/>
        public override DateTime GetDateTime(int ordinal) => this.inner.GetDateTime(ordinal);

        /// <inheritdoc/>
        public override decimal GetDecimal(int ordinal) => this.inner.GetDecimal(ordinal);

        /// <inheritdoc/>
        public override double GetDouble(int ordinal) => this.inner.GetDouble(ordinal);

        /// <inheritdoc/>
        public override IEnumerator GetEnumerator() => this.inner.GetEnumerator();

        /// <summary>
        /// The column's type; REAL columns are double, as SQL Server Compact's float is (Mono.Data.Sqlite
        /// gives them as float).
        /// </summary>
        public override Type GetFieldType(int ordinal)
        {
            Type type = this.inner.GetFieldType(ordinal);
            return type == typeof(float) ? typeof(double) : type;
        }

        /// <inheritdoc/>
        public override float GetFloat(int ordinal) => this.inner.GetFloat(ordinal);

        /// <inheritdoc/>
        public override Guid GetGuid(int ordinal) => this.inner.GetGuid(ordinal);

        /// <inheritdoc/>
        public override short GetInt16(int ordinal) => this.inner.GetInt16(ordinal);

        /// <inheritdoc/>
        public override int GetInt32(int ordinal) => this.inner.GetInt32(ordinal);

        /// <inheritdoc/>
        public override long GetInt64(int ordinal) => this.inner.GetInt64(ordinal);

        /// <inheritdoc/>
        public override string GetName(int ordinal) => this.inner.GetName(ordinal);

        /// <inheritdoc/>
        public override int GetOrdinal(string name) => this.inner.GetOrdinal(name);

        /// <inheritdoc/>
        public override DataTable GetSchemaTable() => this.inner.GetSchemaTable();

        /// <inheritdoc/>
        public override string GetString(int ordinal) => this.inner.GetString(ordinal);

        /// <summary>
        /// The column's value; a REAL value comes whole as a double (Mono.Data.Sqlite would give it as
        /// a float, cutting it to 7 digits).
        /// </summary>
        public override object GetValue(int ordinal)
        {
            if (this.inner.GetFieldType(ordinal) == typeof(float) && !this.inner.IsDBNull(ordinal))
            {
                return this.inner.GetDouble(ordinal);
            }
            return this.inner.GetValue(ordinal);
        }

        /// <inheritdoc/>
        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, this.inner.FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = this.GetValue(i);
            }
            return count;
        }

        /// <inheritdoc/>
        public override bool IsDBNull(int ordinal) => this.inner.IsDBNull(ordinal);

        /// <inheritdoc/>
        public override bool NextResult() => this.inner.NextResult();

        /// <inheritdoc/>
        public override bool Read() => this.inner.Read();

        /// <inheritdoc/>
        public override void Close() => this.inner.Close();

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>Fills DataSet tables from a <see cref="SqlCeCommand"/>.</summary>
    public sealed class SqlCeDataAdapter : DbDataAdapter
    {
        /// <summary>Creates an adapter for a select command.</summary>
        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            this.SelectCommand = selectCommand;
        }

        /// <summary>Creates an adapter for a query on a connection.</summary>
        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
            : this(new SqlCeCommand(selectCommandText, selectConnection))
        {
        }

        /// <summary>Gets or sets the select command.</summary>
        public new SqlCeCommand SelectCommand
        {
            get { return (SqlCeCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }
}
