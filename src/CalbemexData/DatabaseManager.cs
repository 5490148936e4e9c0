namespace CalbemexData
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlServerCe;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Creates the MapView database when it is missing, keeps its version current and cleans it up.
    /// </summary>
    public sealed class DatabaseManager
    {
        private static readonly DatabaseManager instance = new DatabaseManager();

        private DatabaseManager()
        {
        }

        #region Types

        /// <summary>The outcome of <see cref="VerifyDatabase"/>.</summary>
        public enum VerificationResult
        {
            /// <summary>The database exists and is at the current version.</summary>
            Current,

            /// <summary>
            /// The database was just created or was at an older version: its data must be brought in
            /// line with the folders on disk.
            /// </summary>
            NeedsSync,
        }

        #endregion

        #region Properties

        /// <summary>Gets the single instance.</summary>
        public static DatabaseManager Instance
        {
            get { return instance; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Makes sure the database the connection string names exists and is at the given version.
        /// A missing database is created from the schema shipped with the program; an older one gets
        /// the new version recorded.
        /// </summary>
        /// <param name="connectionString">The database's connection string.</param>
        /// <param name="version">The current database version.</param>
        /// <returns>NeedsSync when the database was created or older, otherwise Current.</returns>
        public VerificationResult VerifyDatabase(string connectionString, string version)
        {
            string path;
            using (SqlCeConnection probe = new SqlCeConnection(connectionString))
            {
                path = probe.DataSource;
            }

            if (!File.Exists(path))
            {
                using (SqlCeEngine engine = new SqlCeEngine(connectionString))
                {
                    engine.CreateDatabase();
                }

                using (SqlCeConnection connection = new SqlCeConnection(connectionString))
                {
                    connection.Open();
                    using (SqlCeTransaction transaction = connection.BeginTransaction())
                    {
                        foreach (string statement in SplitStatements(ReadSchema()))
                        {
                            using (SqlCeCommand command = new SqlCeCommand(statement, connection))
                            {
                                command.Transaction = transaction;
                                command.ExecuteNonQuery();
                            }
                        }

                        using (SqlCeCommand command = new SqlCeCommand("INSERT INTO Database_Version (version) VALUES (@version)", connection))
                        {
                            command.Transaction = transaction;
                            command.Parameters.AddWithValue("@version", version);
                            command.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                }

                return VerificationResult.NeedsSync;
            }

            using (SqlCeConnection connection = new SqlCeConnection(connectionString))
            {
                connection.Open();
                string stored;
                using (SqlCeCommand command = new SqlCeCommand("SELECT version FROM Database_Version", connection))
                {
                    stored = command.ExecuteScalar() as string;
                }

                if (stored != null && CompareVersions(stored, version) >= 0)
                {
                    return VerificationResult.Current;
                }

                using (SqlCeTransaction transaction = connection.BeginTransaction())
                {
                    using (SqlCeCommand command = new SqlCeCommand("DELETE FROM Database_Version", connection))
                    {
                        command.Transaction = transaction;
                        command.ExecuteNonQuery();
                    }

                    using (SqlCeCommand command = new SqlCeCommand("INSERT INTO Database_Version (version) VALUES (@version)", connection))
                    {
                        command.Transaction = transaction;
                        command.Parameters.AddWithValue("@version", version);
                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }

                return VerificationResult.NeedsSync;
            }
        }

        /// <summary>
        /// Removes rows whose parent row is gone (locations of missing sites, images of missing
        /// locations, applied keywords of missing images, drawings and their points) and compacts
        /// the database file.
        /// </summary>
        /// <returns>True on success, false if an error stopped the cleanup.</returns>
        public bool CleanupDatabase()
        {
            // Parents come first, so the rows orphaned by one statement go in the next ones.
            string[] statements =
            {
                "DELETE FROM Location WHERE site_id NOT IN (SELECT site_id FROM Site)",
                "DELETE FROM Image WHERE location_id NOT IN (SELECT location_id FROM Location)",
                "DELETE FROM Image_Keyword WHERE image_id NOT IN (SELECT image_id FROM Image)",
                "DELETE FROM Image_Keyword_Chosen_Value WHERE image_keyword_id NOT IN (SELECT image_keyword_id FROM Image_Keyword)",
                "DELETE FROM Drawing WHERE site_id NOT IN (SELECT site_id FROM Site)",
                "DELETE FROM Drawing_Point WHERE drawing_id NOT IN (SELECT drawing_id FROM Drawing)",
            };

            try
            {
                using (SqlCeConnection connection = CalbemexMapViewDataSet.OpenConnection())
                {
                    using (SqlCeTransaction transaction = connection.BeginTransaction())
                    {
                        foreach (string statement in statements)
                        {
                            using (SqlCeCommand command = new SqlCeCommand(statement, connection))
                            {
                                command.Transaction = transaction;
                                command.ExecuteNonQuery();
                            }
                        }

                        transaction.Commit();
                    }

                    // Compacting gives the space of the removed rows back to the file system.
                    using (SqlCeCommand command = new SqlCeCommand("VACUUM", connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }

                return true;
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception)
            {
                return false;
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        #endregion

        #region Private methods

        /// <summary>Reads the schema script embedded in the program.</summary>
        private static string ReadSchema()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CalbemexData.Schema.sql"))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Splits a script into statements at the semicolons outside quotes, leaving out "--" comments.
        /// </summary>
        private static List<string> SplitStatements(string script)
        {
            List<string> statements = new List<string>();
            StringBuilder current = new StringBuilder();
            char quote = '\0';
            for (int index = 0; index < script.Length; index++)
            {
                char c = script[index];
                if (quote != '\0')
                {
                    current.Append(c);
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                    current.Append(c);
                }
                else if (c == '-' && index + 1 < script.Length && script[index + 1] == '-')
                {
                    while (index < script.Length && script[index] != '\n')
                    {
                        index++;
                    }

                    current.Append('\n');
                }
                else if (c == ';')
                {
                    AddStatement(statements, current);
                }
                else
                {
                    current.Append(c);
                }
            }

            AddStatement(statements, current);
            return statements;
        }

        private static void AddStatement(List<string> statements, StringBuilder current)
        {
            string statement = current.ToString().Trim();
            if (statement.Length > 0)
            {
                statements.Add(statement);
            }

            current.Clear();
        }

        /// <summary>
        /// Compares two version strings: as versions when both read as one ("1.2"), otherwise as text.
        /// </summary>
        private static int CompareVersions(string left, string right)
        {
            Version leftVersion;
            Version rightVersion;
            if (Version.TryParse(left.Trim(), out leftVersion) && Version.TryParse(right.Trim(), out rightVersion))
            {
                return leftVersion.CompareTo(rightVersion);
            }

            return string.Compare(left.Trim(), right.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
