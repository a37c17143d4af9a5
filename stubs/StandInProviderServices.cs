// Stand-in for SQL Server: the Entity Framework provider services that
// System.Data.Entity.SqlServer.SqlProviderServices would be. SqlProviderServices still writes the
// T-SQL (no server needed for that); the commands then run on SQLite through the stand-in.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace Garnono.Hamgamsaz.Stubs
{
    /// <summary>
    /// Provider services with SQL Server's manifest ("2008") and SQL generation, running on the
    /// stand-in connection; it can also make a catalog's tables from a store model.
    /// </summary>
    public sealed class StandInProviderServices : DbProviderServices
    {
        /// <summary>
        /// The one instance.
        /// </summary>
        public static readonly StandInProviderServices Instance = new StandInProviderServices();

        private StandInProviderServices()
        {
        }

        /// <summary>
        /// Lets SQL Server's provider write the T-SQL, and keeps what the reader must convert to.
        /// </summary>
        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            DbCommand sql = SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            return new StandInCommandDefinition(sql, ResultTypes(commandTree));
        }

        /// <summary>
        /// SQL Server 2008's token, which the models' SSDL names too.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "2008";
        }

        /// <summary>
        /// SQL Server's manifest for the token.
        /// </summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        /// <summary>
        /// Whether the catalog file exists with tables in it (a script beside the program makes a
        /// missing one first).
        /// </summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return StandInCatalogs.HasTables(StandInCatalogs.FileFor(connection.ConnectionString));
        }

        /// <summary>
        /// Makes the catalog's tables from the store model.
        /// </summary>
        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            StandInCatalogs.Execute(StandInCatalogs.FileFor(connection.ConnectionString), CreateScript(storeItemCollection));
        }

        /// <summary>
        /// One CREATE TABLE a table: an identity key becomes INTEGER PRIMARY KEY AUTOINCREMENT,
        /// other columns keep their SQL Server type names.
        /// </summary>
        private static string CreateScript(StoreItemCollection storeItemCollection)
        {
            StringBuilder script = new StringBuilder();
            foreach (EntitySet set in storeItemCollection.GetItems<EntityContainer>().SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()))
            {
                EntityType type = set.ElementType;
                List<string> columns = new List<string>();
                EdmProperty identity = type.KeyProperties.FirstOrDefault(p => p.StoreGeneratedPattern == StoreGeneratedPattern.Identity);
                foreach (EdmProperty property in type.Properties)
                {
                    columns.Add(property == identity
                        ? Quote(property.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"
                        : Quote(property.Name) + " " + property.TypeName.Replace("(max)", "") + (property.Nullable ? "" : " NOT NULL"));
                }
                if (identity == null)
                {
                    columns.Add("PRIMARY KEY (" + string.Join(", ", type.KeyProperties.Select(p => Quote(p.Name))) + ")");
                }
                script.Append("CREATE TABLE ").Append(Quote(set.Table ?? set.Name)).Append(" (\n    ").Append(string.Join(",\n    ", columns)).Append("\n);\n");
            }
            return script.ToString();
        }

        private static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// The CLR types of a query's row, or of the values an insert or update reads back.
        /// </summary>
        private static Type[] ResultTypes(DbCommandTree commandTree)
        {
            TypeUsage row = null;
            if (commandTree is DbQueryCommandTree query)
            {
                row = (query.Query.ResultType.EdmType as CollectionType)?.TypeUsage;
            }
            else if (commandTree is DbInsertCommandTree insert)
            {
                row = insert.Returning?.ResultType;
            }
            else if (commandTree is DbUpdateCommandTree update)
            {
                row = update.Returning?.ResultType;
            }
            if (row == null)
            {
                return null;
            }
            IEnumerable<TypeUsage> columns = row.EdmType is RowType rowType ? rowType.Properties.Select(p => p.TypeUsage) : new[] { row };
            return columns.Select(c => (c.EdmType as PrimitiveType)?.ClrEquivalentType).ToArray();
        }

        /// <summary>
        /// Makes stand-in commands with the T-SQL and parameters SQL Server's provider wrote.
        /// </summary>
        private sealed class StandInCommandDefinition : DbCommandDefinition
        {
            private readonly string text;
            private readonly KeyValuePair<string, object>[] parameters;
            private readonly Type[] resultTypes;

            internal StandInCommandDefinition(DbCommand sql, Type[] resultTypes)
            {
                text = sql.CommandText;
                // Only name and value: a copied Size would make SQLite truncate values.
                parameters = sql.Parameters.Cast<DbParameter>().Select(p => new KeyValuePair<string, object>(p.ParameterName, p.Value)).ToArray();
                this.resultTypes = resultTypes;
            }

            /// <summary>
            /// A new stand-in command.
            /// </summary>
            public override DbCommand CreateCommand()
            {
                StandInCommand command = new StandInCommand { CommandText = text, ResultTypes = resultTypes };
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    command.Parameters.Add(new SqliteParameter(parameter.Key, parameter.Value));
                }
                return command;
            }
        }
    }
}
