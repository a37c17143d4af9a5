// Stand-in for SQL Server: the connection that System.Data.SqlClient.SqlConnection would be. It
// opens the catalog's SQLite file, or, inside a TransactionScope, joins that catalog's shared
// SQLite connection and transaction.
using System;
using System.Data;
using System.Data.Common;
using System.Transactions;
using IsolationLevel = System.Data.IsolationLevel;
using Microsoft.Data.Sqlite;

namespace Garnono.Hamgamsaz.Stubs
{
    /// <summary>
    /// A connection to one catalog file; user and password are ignored.
    /// </summary>
    public sealed class StandInConnection : DbConnection
    {
        private string connectionString = "";
        private ConnectionState state = ConnectionState.Closed;
        private SqliteConnection own;
        private StandInCatalogs.SharedCatalog shared;
        private StandInTransaction local;

        /// <summary>
        /// A closed connection with no connection string.
        /// </summary>
        public StandInConnection()
        {
        }

        /// <summary>
        /// A closed connection with the given SQL Server connection string.
        /// </summary>
        public StandInConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// The SQL Server connection string as given.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value ?? "";
            }
        }

        /// <summary>
        /// The catalog name.
        /// </summary>
        public override string Database
        {
            get
            {
                return Part("initial catalog") ?? "";
            }
        }

        /// <summary>
        /// The server name as given.
        /// </summary>
        public override string DataSource
        {
            get
            {
                return Part("data source") ?? "";
            }
        }

        /// <summary>
        /// The version SQL Server 2008 would report.
        /// </summary>
        public override string ServerVersion
        {
            get
            {
                return "10.00.1600";
            }
        }

        /// <summary>
        /// Open or closed.
        /// </summary>
        public override ConnectionState State
        {
            get
            {
                return state;
            }
        }

        /// <summary>
        /// The SQLite connection commands run on while open.
        /// </summary>
        internal SqliteConnection Sqlite
        {
            get
            {
                return shared != null ? shared.Connection : own;
            }
        }

        /// <summary>
        /// The SQLite transaction every command must carry: the shared or the local one.
        /// </summary>
        internal SqliteTransaction SqliteTransaction
        {
            get
            {
                return shared != null ? shared.Transaction : local?.Inner;
            }
        }

        /// <summary>
        /// The stand-in factory, so Entity Framework finds its provider from the connection.
        /// </summary>
        protected override DbProviderFactory DbProviderFactory
        {
            get
            {
                return StandInProviderFactory.Instance;
            }
        }

        /// <summary>
        /// Opens the catalog file, or joins the ambient transaction's connection to it.
        /// </summary>
        public override void Open()
        {
            if (state == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            string path = StandInCatalogs.FileFor(connectionString);
            Transaction ambient = Transaction.Current;
            if (ambient != null && ambient.TransactionInformation.Status == TransactionStatus.Active)
            {
                shared = StandInCatalogs.Join(ambient, path);
            }
            else
            {
                own = StandInCatalogs.Open(path);
            }
            state = ConnectionState.Open;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        /// <summary>
        /// Closes the connection; a shared connection stays open until its transaction ends.
        /// </summary>
        public override void Close()
        {
            if (state == ConnectionState.Closed)
            {
                return;
            }
            local?.Dispose();
            local = null;
            own?.Dispose();
            own = null;
            shared = null;
            state = ConnectionState.Closed;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        /// <summary>
        /// Not supported: a connection serves the one catalog of its connection string.
        /// </summary>
        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("The SQL Server stand-in does not change catalogs.");
        }

        /// <summary>
        /// Begins a local transaction; inside an ambient one it is a no-op that the ambient
        /// transaction decides.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (state != ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            if (local != null)
            {
                throw new InvalidOperationException("The connection has a transaction already.");
            }
            SqliteConnection sqlite = Sqlite;
            local = new StandInTransaction(this, shared == null ? sqlite.BeginTransaction() : null, isolationLevel);
            return local;
        }

        /// <summary>
        /// A stand-in command on this connection.
        /// </summary>
        protected override DbCommand CreateDbCommand()
        {
            return new StandInCommand { Connection = this };
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Forgets a local transaction that has ended.
        /// </summary>
        internal void Ended(StandInTransaction transaction)
        {
            if (local == transaction)
            {
                local = null;
            }
        }

        private string Part(string key)
        {
            return StandInCatalogs.Value(new DbConnectionStringBuilder { ConnectionString = connectionString }, key);
        }
    }

    /// <summary>
    /// A local transaction whose <see cref="Connection"/> is the stand-in connection.
    /// </summary>
    public sealed class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection connection;
        private readonly IsolationLevel isolationLevel;

        internal StandInTransaction(StandInConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
            Inner = inner;
        }

        /// <summary>
        /// The isolation level asked for (SQLite serialises writers anyway).
        /// </summary>
        public override IsolationLevel IsolationLevel
        {
            get
            {
                return isolationLevel;
            }
        }

        /// <summary>
        /// The SQLite transaction, or null inside an ambient transaction.
        /// </summary>
        internal SqliteTransaction Inner { get; private set; }

        /// <summary>
        /// The stand-in connection.
        /// </summary>
        protected override DbConnection DbConnection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Commits the SQLite transaction.
        /// </summary>
        public override void Commit()
        {
            Inner?.Commit();
            End();
        }

        /// <summary>
        /// Rolls the SQLite transaction back.
        /// </summary>
        public override void Rollback()
        {
            Inner?.Rollback();
            End();
        }

        /// <summary>
        /// Rolls back what was neither committed nor rolled back.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                End();
            }
            base.Dispose(disposing);
        }

        private void End()
        {
            Inner?.Dispose();
            Inner = null;
            connection.Ended(this);
        }
    }
}
