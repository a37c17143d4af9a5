/*
 * Holds one description entry: its text, an optional ware id, an integer purchase price, its
 * branch, a set of nullable status and sync flags, and the facture-line descriptions that point to
 * it.
 */
namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    using System;
    using System.Collections.Generic;
    
    public class DESCRIPTION
    {
        /// <summary>
        /// The child set starts empty, so adding to a new instance needs no null check.
        /// </summary>
        public DESCRIPTION()
        {
            this.FACTURE_CONTAINER_DESCRIPTION = new HashSet<FACTURE_CONTAINER_DESCRIPTION>();
        }
    
        public int DESCRIPTION_ID { get; set; }
        public string DESCRIPTION_VC { get; set; }
        /// <summary>
        /// Nullable and with no WARE navigation beside it, so a description can stand alone and its
        /// ware must be looked up by this raw id.
        /// </summary>
        public Nullable<int> WARE_ID { get; set; }

        /// <summary>
        /// قیمت خرید به ریال
        /// </summary>
        public int DESCRIPTION_PRICE_IN { get; set; }
        public Nullable<System.DateTime> DESCRIPTION_LAST_MODIFIED_DT { get; set; }
        public Nullable<int> BranchId { get; set; }
        public Nullable<int> BranchEntityId { get; set; }
        public Nullable<bool> IsDefinedOnServer { get; set; }
        public string ExternalAccountingId { get; set; }
        public Nullable<bool> IsActive { get; set; }
        public Nullable<int> GarnonoId { get; set; }
    
        public virtual ICollection<FACTURE_CONTAINER_DESCRIPTION> FACTURE_CONTAINER_DESCRIPTION { get; set; }
        public virtual Branch Branch { get; set; }
    }
}
