/*
 * Holds one ware record for the SepandEntities context: name, price, barcode, stock quantity, tax
 * and discount settings, branch data and timestamps. It also references its WARE_CATEGORY and
 * Branch and holds a collection of FACTURE_CONTAINER rows. Values are stored as assigned with no
 * checks, and most are nullable.
 */
using System;
using System.Collections.Generic;

namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    public class WARE
    {
        #region Constructors

        /// <summary>
        /// FACTURE_CONTAINER starts as an empty HashSet, so rows can be added to a new ware
        /// directly. The single references stay null until they are set.
        /// </summary>
        public WARE()
        {
            this.FACTURE_CONTAINER = new HashSet<FACTURE_CONTAINER>();
        }

        #endregion

        #region Properties

        public int WARE_ID { get; set; }

        public int? GIVE_FOOD_PLACE_ID { get; set; }

        public string WARE_NAME_VC { get; set; }

        public int? WARE_PRICE_IN { get; set; }

        public bool? WARE_ACTIVE_BL { get; set; }

        public string WARE_DESCRIPTION_VC { get; set; }

        public string WARE_KEYBOARD_VC { get; set; }

        public DateTime? WARE_TIMEDATE_DT { get; set; }

        public int? WARE_SIZE_IN { get; set; }

        /// <summary>
        /// WARE_CATEGORY_ID and the WARE_CATEGORY reference below are separate members; setting one
        /// does not update the other in this class.
        /// </summary>
        public int? WARE_CATEGORY_ID { get; set; }

        public string WARE_BARCODE_VC { get; set; }

        public double? WARE_AVAILABLE_QUANTITY_FL { get; set; }

        public bool? WARE_USE_WARE_TRANSACTION_BL { get; set; }

        /// <summary>
        /// Despite its suffix, this is a nullable DateTime.
        /// </summary>
        public DateTime? WARE_LAST_MODIFIED_DATETIME_DC { get; set; }

        public bool? WARE_IS_SPECIAL_OFFER_BL { get; set; }

        public string WARE_INGREDIENTS_VC { get; set; }

        public string WARE_NUTRITION_FACTS_VC { get; set; }

        /// <summary>
        /// Unlike the other flags this one is non-nullable, so a new ware reads false here until it
        /// is set.
        /// </summary>
        public bool WARE_SHOW_IN_SMENU_BL { get; set; }

        public int? BranchId { get; set; }

        public int? BranchEntityId { get; set; }

        public bool? IsDefinedOnServer { get; set; }

        public bool? WARE_PRINT_LABEL_BL { get; set; }

        public bool? UseFactureTax { get; set; }

        public int? TaxPercent { get; set; }

        public bool? UseFactureServiceTax { get; set; }

        /// <summary>
        /// Three separate service tax percentages sit beside TaxPercent, and the class neither
        /// combines nor bounds them.
        /// </summary>
        public int? Service0TaxPercent { get; set; }

        public int? Service1TaxPercent { get; set; }

        public int? Service2TaxPercent { get; set; }

        public int? DefaultDiscount { get; set; }

        public int? DefaultWareCategoryDiscountPercent { get; set; }

        public byte? WareStatus { get; set; }

        public string ExternalAccountingId { get; set; }

        public int? WareIndex { get; set; }
        public byte[] RowRevision { get; set; }
        public int? GarnonoId { get; set; }
        public bool? BarcodeType { get; set; }
        public int? ItemId { get; set; }

        public DateTime? LastWareFinishDate { get; set; }

        #endregion

        #region Navigation Properties

        public virtual ICollection<FACTURE_CONTAINER> FACTURE_CONTAINER { get; set; }

        public virtual WARE_CATEGORY WARE_CATEGORY { get; set; }

        public virtual Branch Branch { get; set; }

        #endregion
    }
}
