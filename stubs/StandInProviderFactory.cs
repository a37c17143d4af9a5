// Stand-in for SQL Server: the ADO.NET provider factory that System.Data.SqlClient.SqlClientFactory
// would be; it hands out connections that keep each catalog in a SQLite file.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Garnono.Hamgamsaz.Stubs
{
    /// <summary>
    /// Creates the stand-in connections, commands and parameters.
    /// </summary>
    public sealed class StandInProviderFactory : DbProviderFactory
    {
        /// <summary>
        /// The one instance, as ADO.NET factories are found.
        /// </summary>
        public static readonly StandInProviderFactory Instance = new StandInProviderFactory();

        private StandInProviderFactory()
        {
        }

        /// <summary>
        /// A closed connection to a catalog file.
        /// </summary>
        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }

        /// <summary>
        /// A command whose T-SQL is rewritten for SQLite when it runs.
        /// </summary>
        public override DbCommand CreateCommand()
        {
            return new StandInCommand();
        }

        /// <summary>
        /// A SQLite parameter.
        /// </summary>
        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        /// <summary>
        /// A builder for SQL Server style connection strings.
        /// </summary>
        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new DbConnectionStringBuilder();
        }
    }
}
