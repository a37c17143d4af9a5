/*
 * Holds one facture row: its branch, user and member, when it was made, deleted, paid off and
 * delivered, its payment split and price breakdown, and its lines in FACTURE_CONTAINER. Almost
 * every column is nullable, so a missing value has to be told apart from zero when reading. Money
 * is kept in ints, and many amounts appear both as a base field and as a computed price field, for
 * example FACTURE_TAX_IN beside FACTURE_TAX_PRICE_IN. Nothing in this class derives one from
 * another, so whoever writes one is responsible for the other.
 */
namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    using System;
    using System.Collections.Generic;
    
    public class FACTURE
    {
        /// <summary>
        /// The line set starts empty, so lines can be added to a new facture without a null check.
        /// </summary>
        public FACTURE()
        {
            this.FACTURE_CONTAINER = new HashSet<FACTURE_CONTAINER>();
        }
    
        public int FACTURE_ID { get; set; }
        /// <summary>
        /// BRANCH_ID and BranchId are separate nullable columns, and nothing here ties either of
        /// them to the Branch navigation property.
        /// </summary>
        public Nullable<int> BRANCH_ID { get; set; }
        public Nullable<int> USERS_ID { get; set; }
        public Nullable<int> MEMBER_ID { get; set; }
        public Nullable<int> FACTURE_DAMPING_IN { get; set; }
        public Nullable<int> FACTURE_INOUT_KIND_IN { get; set; }
        /// <summary>
        /// A nullable bool despite the _IN suffix, so it holds three states: true, false and null.
        /// </summary>
        public Nullable<bool> FACTURE_ACCOUNTING_KIND_IN { get; set; }
        public Nullable<int> FACTURE_SERVICE_KIND_IN { get; set; }
        public Nullable<System.DateTime> FACTURE_TIMEDATE_DT { get; set; }
        /// <summary>
        /// This deletion time and DeleteUserId are separate nullable columns that are set
        /// independently; the class itself does not remove deleted rows.
        /// </summary>
        public Nullable<System.DateTime> FACTURE_DEL_TIMEDATE_DT { get; set; }
        public string FACTURE_ADDRESS_VC { get; set; }
        public string FACTURE_DESCRIPTION_VC { get; set; }
        public Nullable<bool> FACTURE_PAYOFF_BL { get; set; }
        public Nullable<int> FACTURE_EXTRA_PAYMENT_IN { get; set; }
        public Nullable<int> FACTURE_DELIVERY_PAYMENT_IN { get; set; }
        public Nullable<int> FACTURE_SERVICE_TAX_IN { get; set; }
        public Nullable<int> FACTURE_OUTPUT_ID { get; set; }
        /// <summary>
        /// FACTURE_LAST_PRINT_NO_IN, FACTURE_ORDER_PRINT_NO_IN and FACTURE_Total_PRINT_NO_IN are
        /// three independent counters, and none of them is computed from the others.
        /// </summary>
        public Nullable<int> FACTURE_LAST_PRINT_NO_IN { get; set; }
        public Nullable<System.DateTime> FACTURE_PAYOFF_DATETIME_DT { get; set; }
        public Nullable<bool> FACTURE_DELIVERED_BL { get; set; }
        public Nullable<System.DateTime> FACTURE_DELIVERED_DATETIME_DT { get; set; }
        public Nullable<int> MATERIAL_RECEIPT_ID { get; set; }
        public Nullable<int> FACTURE_ORDER_PRINT_NO_IN { get; set; }
        public Nullable<bool> FACTURE_DEBIT_BL { get; set; }
        public Nullable<int> FINANCIAL_YEAR_ID { get; set; }
        public Nullable<int> FACTURE_OUTPUT_PRICE_IN { get; set; }
        public Nullable<int> FACTURE_OUTPUT_DELIVEREDBY_ID { get; set; }
        public Nullable<int> FACTURE_TAX_IN { get; set; }
        public Nullable<bool> FACTURE_ACCOUNTING_SAVED_BL { get; set; }
        public Nullable<bool> FACTURE_IS_FACTURE_OUTPUT_RESERVED_BL { get; set; }
        public Nullable<int> RESERVATION_ID { get; set; }
        public Nullable<int> FACTURE_EARNEST_MONEY_IN { get; set; }
        public Nullable<int> FACTURE_DAMPING_PRICE_IN { get; set; }
        public string FACTURE_READY_SMS_NUMBER { get; set; }
        /// <summary>
        /// The card and POS amounts each have a matching id column (COMPANY_CARD_ID, BANK_POS_ID),
        /// so a nonzero amount is read together with its id.
        /// </summary>
        public Nullable<int> FACTURE_COMPANY_CARD_PRICE_IN { get; set; }
        public Nullable<int> FACTURE_BANK_POS_PRICE_IN { get; set; }
        public Nullable<int> BANK_POS_ID { get; set; }
        public Nullable<int> COMPANY_CARD_ID { get; set; }
        public Nullable<int> FACTURE_WARE_TOTAL_PRICE_IN { get; set; }
        public Nullable<int> FACTURE_DESCRIPTIION_TOTAL_PRICE_IN { get; set; }
        public Nullable<int> FACTURE_SERVICE_TAX_PRICE_IN { get; set; }
        public Nullable<int> FACTURE_TAX_PRICE_IN { get; set; }
        public Nullable<int> FACTURE_PRICE_ROUND_AMOUNT_IN { get; set; }
        public Nullable<bool> FACTURE_HAS_DISCOUNT_GROUP_BL { get; set; }
        public Nullable<int> SOURCE_TYPE_ID { get; set; }
        public Nullable<int> SERVER_ID { get; set; }
        public Nullable<int> FACTURE_PAYOFF_USER_ID { get; set; }
        public Nullable<int> BranchId { get; set; }
        public Nullable<int> BranchEntityId { get; set; }
        public Nullable<int> DeliveryPaymentDiscountPrice { get; set; }
        public Nullable<int> DeliveryPaymentTaxPrice { get; set; }
        public Nullable<int> WareDefaultDiscountTotalPrice { get; set; }
        public Nullable<int> DiscountSourceTypeId { get; set; }
        public Nullable<int> FACTURE_Total_PRINT_NO_IN { get; set; }
        public string FACTURE_KitchenDescription_VC { get; set; }
        public Nullable<int> FACTURE_TOTAL_PRICE_IN { get; set; }
        public Nullable<int> DebitAmount { get; set; }
        public Nullable<int> FactureNumber { get; set; }
        public Nullable<System.DateTime> DeliverTime { get; set; }
        public Nullable<int> DeleteUserId { get; set; }
        /// <summary>
        /// A raw byte array: comparing two revisions with == tests reference equality, so a content
        /// comparison needs a byte-by-byte check such as SequenceEqual.
        /// </summary>
        public byte[] RowRevision { get; set; }
        public Nullable<bool> IsSynced { get; set; }
        public Nullable<int> Tip { get; set; }
        public Nullable<int> Pager_ID { get; set; }
        public Nullable<int> MemberAddressId { get; set; }
        public Nullable<int> MemberPhoneId { get; set; }
        public Nullable<int> DiscountMasterId { get; set; }
        public Nullable<System.DateTime> LastEditDateTime { get; set; }
        public Nullable<int> GuestCount { get; set; }
        public string QrCode { get; set; }
        public string MiscellaneousMemberName { get; set; }
    
        public virtual ICollection<FACTURE_CONTAINER> FACTURE_CONTAINER { get; set; }
        public virtual Branch Branch { get; set; }
        public virtual MEMBER MEMBER { get; set; }
    }
}
