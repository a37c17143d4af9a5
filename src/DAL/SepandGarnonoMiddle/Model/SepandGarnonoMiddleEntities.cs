/*
 * Entity Framework context over the middle database, exposing WareMerchandise and Setting rows. It
 * is built the same way as SepandEntities.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.Model
{
    public class SepandGarnonoMiddleEntities : DbContext
    {
        public SepandGarnonoMiddleEntities()
            : base("name=SepandGarnonoMiddleEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<WareMerchandise> WareMerchandises { get; set; }
        public virtual DbSet<Setting> Settings { get; set; }

        public SepandGarnonoMiddleEntities(string connectionString)
            : base(connectionString)
        {
            // As in SepandEntities, only the connection-string constructor raises the command
            // timeout to 180 seconds.
            Database.CommandTimeout = 180;
        }
    }
}
