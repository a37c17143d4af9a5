/*
 * Row linking a FACTURE_CONTAINER to a DESCRIPTION through their id fields, with an optional price
 * and branch. The virtual references expose the linked entities, and SepandEntities exposes these
 * rows as a DbSet.
 */
namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    public class FACTURE_CONTAINER_DESCRIPTION
    {
        public int FACTURE_CONTAINER_DESCRIPTION_ID { get; set; }

        public int FACTURE_CONTAINER_ID { get; set; }

        public int DESCRIPTION_ID { get; set; }

        public int? DESCRIPTION_PRICE_IN { get; set; }

        public int? BranchId { get; set; }

        public int? BranchEntityId { get; set; }

        public virtual DESCRIPTION DESCRIPTION { get; set; }

        public virtual FACTURE_CONTAINER FACTURE_CONTAINER { get; set; }

        public virtual Branch Branch { get; set; }
    }
}
