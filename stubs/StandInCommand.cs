// Stand-in for SQL Server: the command that System.Data.SqlClient.SqlCommand would be. It keeps the
// T-SQL it is given and runs it on SQLite after TSqlRewriter has made it SQLite's.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Garnono.Hamgamsaz.Stubs
{
    /// <summary>
    /// A T-SQL command run on the connection's SQLite connection and transaction.
    /// </summary>
    [DesignerCategory("")]
    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();

        /// <summary>
        /// The T-SQL text.
        /// </summary>
        public override string CommandText { get; set; } = "";

        /// <summary>
        /// Seconds to wait for a locked catalog.
        /// </summary>
        public override int CommandTimeout { get; set; } = 30;

        /// <summary>
        /// Only <see cref="CommandType.Text"/> is supported.
        /// </summary>
        public override CommandType CommandType
        {
            get
            {
                return CommandType.Text;
            }
            set
            {
                if (value != CommandType.Text)
                {
                    throw new NotSupportedException("The SQL Server stand-in runs text commands only.");
                }
            }
        }

        /// <summary>
        /// Not used.
        /// </summary>
        public override bool DesignTimeVisible { get; set; }

        /// <summary>
        /// Not used.
        /// </summary>
        public override UpdateRowSource UpdatedRowSource { get; set; }

        /// <summary>
        /// The CLR types Entity Framework expects for the result columns, by ordinal; null for raw
        /// SQL, whose columns then follow their declared types.
        /// </summary>
        internal Type[] ResultTypes { get; set; }

        /// <summary>
        /// The stand-in connection.
        /// </summary>
        protected override DbConnection DbConnection { get; set; }

        /// <summary>
        /// Kept for Entity Framework; the command always runs in the connection's transaction.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// The SQLite parameters.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection
        {
            get
            {
                return inner.Parameters;
            }
        }

        /// <summary>
        /// Runs the command and returns the rows changed.
        /// </summary>
        public override int ExecuteNonQuery()
        {
            return Ready().ExecuteNonQuery();
        }

        /// <summary>
        /// Runs the command and returns the first column of the first row, converted.
        /// </summary>
        public override object ExecuteScalar()
        {
            using (DbDataReader reader = ExecuteDbDataReader(CommandBehavior.Default))
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        /// <summary>
        /// Nothing to prepare.
        /// </summary>
        public override void Prepare()
        {
        }

        /// <summary>
        /// Cancels a running statement.
        /// </summary>
        public override void Cancel()
        {
            inner.Cancel();
        }

        /// <summary>
        /// A SQLite parameter.
        /// </summary>
        protected override DbParameter CreateDbParameter()
        {
            return new SqliteParameter();
        }

        /// <summary>
        /// Runs the command; the reader converts values to the types Entity Framework expects.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // CloseConnection must not reach SQLite: the connection may be shared.
            SqliteDataReader reader = Ready().ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
            return new StandInDataReader(reader, ResultTypes, (behavior & CommandBehavior.CloseConnection) != 0 ? DbConnection : null);
        }

        /// <summary>
        /// Releases the SQLite command.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }

        private SqliteCommand Ready()
        {
            StandInConnection connection = DbConnection as StandInConnection;
            if (connection == null || connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The command needs an open stand-in connection.");
            }
            inner.Connection = connection.Sqlite;
            inner.Transaction = connection.SqliteTransaction;
            inner.CommandTimeout = CommandTimeout;
            inner.CommandText = TSqlRewriter.Rewrite(CommandText);
            foreach (SqliteParameter parameter in inner.Parameters)
            {
                if (parameter.Value == null)
                {
                    parameter.Value = DBNull.Value;
                }
            }
            return inner;
        }
    }
}
