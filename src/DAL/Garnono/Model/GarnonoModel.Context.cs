/*
 * Entity Framework context that exposes the model's entity classes as DbSet properties. Entities
 * are queried and saved through it. OnModelCreating throws, so the model is never built by Code
 * First conventions; the mapping has to come from model metadata given in the connection string.
 * Each instance tracks the entities it loads, and their lazy-loaded navigation properties depend
 * on it staying alive.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public partial class GarnonoEntities : DbContext
    {
        /// <summary>
        /// The string is passed to DbContext unchanged. Only this constructor raises the command
        /// timeout, to 180 seconds, so queries made through the parameterless constructor use the
        /// provider's default timeout.
        /// </summary>
        public GarnonoEntities(string connectionString)
            : base(connectionString)
        {
            this.Database.CommandTimeout = 180;
        }
    
        /// <summary>
        /// "name=GarnonoEntities" makes Entity Framework read the connection string with that name
        /// from the application configuration. If no such entry exists, it throws.
        /// </summary>
        public GarnonoEntities()
            : base("name=GarnonoEntities")
        {
        }
    
        /// <summary>
        /// Entity Framework runs this only when it would build a model by Code First. Throwing
        /// UnintentionalCodeFirstException stops it when the connection string lacks model
        /// metadata.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<C__Merchandise__> C__Merchandise__ { get; set; }
        public virtual DbSet<C__SleOrganization__> C__SleOrganization__ { get; set; }
        public virtual DbSet<C__FiscalPeriod__> C__FiscalPeriod__ { get; set; }
        public virtual DbSet<C__StockRoom__> C__StockRoom__ { get; set; }
        public virtual DbSet<C__Customer__> C__Customer__ { get; set; }
        public virtual DbSet<C__AccBind__> C__AccBind__ { get; set; }
        public virtual DbSet<C__AccSetDetail__> C__AccSetDetail__ { get; set; }
        public virtual DbSet<C__Account__> C__Account__ { get; set; }
        public virtual DbSet<C__SPArticle__> C__SPArticle__ { get; set; }
        public virtual DbSet<C__SPCost__> C__SPCost__ { get; set; }
        public virtual DbSet<C__SPFactor__> C__SPFactor__ { get; set; }
        public virtual DbSet<C__CntAddetiveRates__> C__CntAddetiveRates__ { get; set; }
        public virtual DbSet<C__Unit__> C__Unit__ { get; set; }
        public virtual DbSet<C__Article__> C__Article__ { get; set; }
        public virtual DbSet<C__Transaction__> C__Transaction__ { get; set; }
    }
}
