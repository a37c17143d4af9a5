/*
 * Holds one line of a facture: the ware or menu it came from, a fractional quantity, the unit
 * price of the ware and of any attached description, and per-line service tax, tax and discount,
 * each as a percent and as an amount.
 */
namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    using System;
    using System.Collections.Generic;
    
    public class FACTURE_CONTAINER
    {
        /// <summary>
        /// The description set starts empty, so adding to a new line needs no null check.
        /// </summary>
        public FACTURE_CONTAINER()
        {
            this.FACTURE_CONTAINER_DESCRIPTION = new HashSet<FACTURE_CONTAINER_DESCRIPTION>();
        }
    
        public int FACTURE_CONTAINER_ID { get; set; }
        public Nullable<int> FACTURE_ID { get; set; }
        public Nullable<int> FACTURE_CONTAINER_ROW { get; set; }
        public Nullable<int> WARE_ID { get; set; }
        public Nullable<int> MENU_ID { get; set; }
        /// <summary>
        /// A double despite the _VC suffix, so fractional quantities fit; multiplying by the int
        /// price gives a double, for example 1.5 × 3000 = 4500.0.
        /// </summary>
        public Nullable<double> FACTURE_CONTAINER_WARE_QUANTITY_VC { get; set; }
        public Nullable<int> FACTURE_CONTAINER_WARE_PRICE_IN { get; set; }
        public Nullable<int> DESCRIPTION_ID { get; set; }
        public Nullable<int> FACTURE_CONTAINER_DESCRIPTION_PRICE_IN { get; set; }
        public string FACTURE_CONTAINER_DESCRIPTION_VC { get; set; }
        public Nullable<int> BranchId { get; set; }
        public Nullable<int> BranchEntityId { get; set; }
        public Nullable<bool> FACTURE_CONTAINER_USE_PRICE2_BL { get; set; }
        /// <summary>
        /// The percents are doubles and the prices ints, so a computed amount needs rounding before
        /// it is stored: 9 percent of 4500 is 405.0.
        /// </summary>
        public Nullable<double> ServiceTaxPercent { get; set; }
        public Nullable<int> ServiceTaxPrice { get; set; }
        public Nullable<double> DiscountPercent { get; set; }
        public Nullable<int> DiscountPrice { get; set; }
        public Nullable<double> TaxPercent { get; set; }
        public Nullable<int> TaxPrice { get; set; }
        public Nullable<int> DiscountSourceTypeId { get; set; }
        /// <summary>
        /// Unlike DiscountPercent, the default percents are ints, so fractional defaults cannot be
        /// stored here.
        /// </summary>
        public Nullable<int> DefaultDiscountPercent { get; set; }
        public Nullable<int> DefaultDiscountPrice { get; set; }
        public Nullable<int> DefaultWareCategoryDiscountPercent { get; set; }
        public Nullable<int> DefaultWareCategoryDiscountPrice { get; set; }
        public byte[] RowRevision { get; set; }
    
        public virtual FACTURE FACTURE { get; set; }
        public virtual WARE WARE { get; set; }
        public virtual ICollection<FACTURE_CONTAINER_DESCRIPTION> FACTURE_CONTAINER_DESCRIPTION { get; set; }
        public virtual Branch Branch { get; set; }
    }
}
