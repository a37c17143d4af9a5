/*
 * Holds a branch's id and name together with the descriptions, factures, facture lines, line
 * descriptions, wares, ware categories and members that belong to it.
 */
namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    using System.Collections.Generic;
    
    public class Branch
    {
        /// <summary>
        /// Starts every collection as an empty HashSet, so code can add related rows to a new
        /// Branch without a null check; assigning null through a setter brings the null back.
        /// </summary>
        public Branch()
        {
            this.DESCRIPTIONs1 = new HashSet<DESCRIPTION>();
            this.FACTUREs = new HashSet<FACTURE>();
            this.FACTURE_CONTAINER = new HashSet<FACTURE_CONTAINER>();
            this.FACTURE_CONTAINER_DESCRIPTION = new HashSet<FACTURE_CONTAINER_DESCRIPTION>();
            this.WAREs = new HashSet<WARE>();
            this.WARE_CATEGORY = new HashSet<WARE_CATEGORY>();
            this.MEMBERs = new HashSet<MEMBER>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<DESCRIPTION> DESCRIPTIONs1 { get; set; }
        public virtual ICollection<FACTURE> FACTUREs { get; set; }
        public virtual ICollection<FACTURE_CONTAINER> FACTURE_CONTAINER { get; set; }
        public virtual ICollection<FACTURE_CONTAINER_DESCRIPTION> FACTURE_CONTAINER_DESCRIPTION { get; set; }
        public virtual ICollection<WARE> WAREs { get; set; }
        public virtual ICollection<WARE_CATEGORY> WARE_CATEGORY { get; set; }
        public virtual ICollection<MEMBER> MEMBERs { get; set; }
    }
}
