// Stand-in for SQL Server: the Entity Framework configuration that names this SQLite-backed
// provider for "System.Data.SqlClient" instead of System.Data.Entity.SqlServer.SqlProviderServices.
using System.Data.Entity;

namespace Garnono.Hamgamsaz.Stubs
{
    /// <summary>
    /// Registers the stand-in factory and provider services under the SQL Server invariant name.
    /// App.config names it with <c>&lt;entityFramework codeConfigurationType="…" /&gt;</c>.
    /// </summary>
    public class StandInConfiguration : DbConfiguration
    {
        /// <summary>
        /// The invariant name the program's connection strings use.
        /// </summary>
        public const string ProviderName = "System.Data.SqlClient";

        /// <summary>
        /// Sets the provider factory and services for <see cref="ProviderName"/>.
        /// </summary>
        public StandInConfiguration()
        {
            SetProviderFactory(ProviderName, StandInProviderFactory.Instance);
            SetProviderServices(ProviderName, StandInProviderServices.Instance);
        }
    }
}
