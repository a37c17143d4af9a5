/*
 * Entity Framework context over the Sepand database. It exposes DbSets for descriptions, factures
 * and their containers, wares, ware categories, branches and members.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    public class SepandEntities : DbContext
    {
        public SepandEntities(string connectionString)
            : base(connectionString)
        {
            // The 180-second command timeout is set only in this constructor; the parameterless
            // one keeps the default.
            Database.CommandTimeout = 180;
        }

        public SepandEntities()
            : base("name=SepandEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops Entity Framework from building a Code First model for this
            // context, so the mapping is expected to come from a database-first model instead.
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<DESCRIPTION> DESCRIPTIONs { get; set; }
        public virtual DbSet<FACTURE> FACTUREs { get; set; }
        public virtual DbSet<FACTURE_CONTAINER> FACTURE_CONTAINER { get; set; }
        public virtual DbSet<FACTURE_CONTAINER_DESCRIPTION> FACTURE_CONTAINER_DESCRIPTION { get; set; }
        public virtual DbSet<WARE> WAREs { get; set; }
        public virtual DbSet<WARE_CATEGORY> WARE_CATEGORY { get; set; }
        public virtual DbSet<Branch> Branches { get; set; }
        public virtual DbSet<MEMBER> MEMBERs { get; set; }
    }
}
