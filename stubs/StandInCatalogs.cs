// Stand-in for SQL Server: the server's catalogs. Each "initial catalog" is one SQLite file in a
// data folder, and all opens of one catalog inside one System.Transactions transaction share one
// SQLite connection and transaction, the way SQL Server enlists its connections.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Transactions;
using Microsoft.Data.Sqlite;

namespace Garnono.Hamgamsaz.Stubs
{
    /// <summary>
    /// Finds and makes catalog files, and hands out the shared connection of a catalog
    /// within an ambient transaction.
    /// </summary>
    public static class StandInCatalogs
    {
        /// <summary>
        /// Environment variable naming the data folder; it wins over the app setting.
        /// </summary>
        public const string DataFolderVariable = "HAMGAMSAZ_DATA";

        /// <summary>
        /// App setting naming the data folder, relative to the program's folder.
        /// </summary>
        public const string DataFolderSetting = "StandInDataFolder";

        private static readonly string[] LocalServers = { "localhost", ".", "127.0.0.1", "(local)", "::1" };
        private static readonly object Gate = new object();
        private static readonly Dictionary<string, SharedCatalog> Shared = new Dictionary<string, SharedCatalog>();

        /// <summary>
        /// The folder of the catalog files, made when missing: <see cref="DataFolderVariable"/>
        /// (relative to the current directory) if set, else <see cref="DataFolderSetting"/>
        /// (relative to the program's folder), else "data" beside the program.
        /// </summary>
        public static string DataFolder()
        {
            string folder = Environment.GetEnvironmentVariable(DataFolderVariable);
            if (string.IsNullOrWhiteSpace(folder))
            {
                string setting = ConfigurationManager.AppSettings[DataFolderSetting];
                folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.IsNullOrWhiteSpace(setting) ? "data" : setting);
            }
            folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The file of the catalog a SQL Server connection string names. When the file is missing
        /// and "&lt;catalog&gt;.sql" lies beside the program, the file is made from that script.
        /// </summary>
        public static string FileFor(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            string server = Value(builder, "data source");
            if (Array.IndexOf(LocalServers, (server ?? "").Trim().ToLowerInvariant()) < 0)
            {
                throw new InvalidOperationException("The SQL Server stand-in serves only this machine (localhost), not '" + server + "'.");
            }
            string catalog = Value(builder, "initial catalog");
            if (string.IsNullOrWhiteSpace(catalog) || catalog.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("The SQL Server stand-in needs a plain 'initial catalog' name, not '" + catalog + "'.");
            }
            string path = Path.Combine(DataFolder(), catalog + ".db");
            lock (Gate)
            {
                if (!File.Exists(path))
                {
                    RunScript(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, catalog + ".sql"), path);
                }
            }
            return path;
        }

        /// <summary>
        /// Whether the catalog file exists and holds at least one table.
        /// </summary>
        public static bool HasTables(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            using (SqliteConnection connection = Open(path))
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table'";
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// An open SQLite connection to a catalog file (created when missing).
        /// </summary>
        internal static SqliteConnection Open(string path)
        {
            SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The connection and transaction every open of this catalog shares within the ambient
        /// transaction; the first call enlists them, and the transaction's end commits or rolls
        /// them back.
        /// </summary>
        internal static SharedCatalog Join(Transaction ambient, string path)
        {
            string key = ambient.TransactionInformation.LocalIdentifier + "|" + path;
            lock (Gate)
            {
                SharedCatalog entry;
                if (!Shared.TryGetValue(key, out entry))
                {
                    entry = new SharedCatalog(key, Open(path));
                    try
                    {
                        // Volatile: never escalates to a distributed transaction.
                        ambient.EnlistVolatile(entry, EnlistmentOptions.None);
                    }
                    catch
                    {
                        entry.End(false);
                        throw;
                    }
                    Shared.Add(key, entry);
                }
                return entry;
            }
        }

        /// <summary>
        /// Runs a SQLite script on a catalog file (created when missing) in one transaction.
        /// </summary>
        internal static void Execute(string path, string script)
        {
            using (SqliteConnection connection = Open(path))
            using (SqliteTransaction transaction = connection.BeginTransaction())
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = script;
                command.ExecuteNonQuery();
                transaction.Commit();
            }
        }

        /// <summary>
        /// The value of a key of a SQL Server connection string, or null.
        /// </summary>
        internal static string Value(DbConnectionStringBuilder builder, string key)
        {
            object value;
            return builder.TryGetValue(key, out value) ? Convert.ToString(value) : null;
        }

        private static void RunScript(string script, string path)
        {
            if (!File.Exists(script))
            {
                return;
            }
            string temporary = path + ".tmp";
            File.Delete(temporary);
            Execute(temporary, File.ReadAllText(script));
            File.Move(temporary, path);
        }

        /// <summary>
        /// One catalog's SQLite connection and transaction within one ambient transaction.
        /// </summary>
        internal sealed class SharedCatalog : IEnlistmentNotification
        {
            private readonly string key;

            internal SharedCatalog(string key, SqliteConnection connection)
            {
                this.key = key;
                Connection = connection;
                Transaction = connection.BeginTransaction();
            }

            /// <summary>
            /// The shared SQLite connection.
            /// </summary>
            internal SqliteConnection Connection { get; }

            /// <summary>
            /// The shared SQLite transaction.
            /// </summary>
            internal SqliteTransaction Transaction { get; }

            /// <summary>
            /// Commits here, so that a failure aborts the whole transaction with its cause.
            /// </summary>
            public void Prepare(PreparingEnlistment preparingEnlistment)
            {
                try
                {
                    End(true);
                    preparingEnlistment.Done();
                }
                catch (Exception e)
                {
                    preparingEnlistment.ForceRollback(e);
                }
            }

            /// <summary>
            /// Nothing left to do: the work was committed in <see cref="Prepare"/>.
            /// </summary>
            public void Commit(Enlistment enlistment)
            {
                enlistment.Done();
            }

            /// <summary>
            /// Rolls the catalog's work back.
            /// </summary>
            public void Rollback(Enlistment enlistment)
            {
                End(false);
                enlistment.Done();
            }

            /// <summary>
            /// Rolls the catalog's work back.
            /// </summary>
            public void InDoubt(Enlistment enlistment)
            {
                End(false);
                enlistment.Done();
            }

            /// <summary>
            /// Commits or rolls back once, then closes the connection.
            /// </summary>
            internal void End(bool commit)
            {
                lock (Gate)
                {
                    Shared.Remove(key);
                    try
                    {
                        if (Transaction.Connection != null)
                        {
                            if (commit)
                            {
                                Transaction.Commit();
                            }
                            else
                            {
                                Transaction.Rollback();
                            }
                        }
                    }
                    finally
                    {
                        Transaction.Dispose();
                        Connection.Dispose();
                    }
                }
            }
        }
    }
}
