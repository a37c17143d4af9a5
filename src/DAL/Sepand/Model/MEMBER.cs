/*
 * Holds one member record for the SepandEntities context. It has scalar columns for contact
 * details, discounts, birthday, SMS flags and branch data, plus a Branch reference and the
 * member's FACTURE collection. Its only behavior is the constructor, which prepares that
 * collection. Every other value is stored as assigned, and most fields are nullable, so null means
 * the value was not given.
 */
using System;
using System.Collections.Generic;

namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    public class MEMBER
    {
        #region Constructor

        /// <summary>
        /// FACTUREs starts as an empty HashSet, so rows can be added to a new member at once.
        /// Branch is left null until it is set or loaded.
        /// </summary>
        public MEMBER()
        {
            this.FACTUREs = new HashSet<FACTURE>();
        }

        #endregion

        #region Properties

        public int MEMBER_ID { get; set; }

        public string MEMBER_NAME_VC { get; set; }

        public string MEMBER_ADDRESS_VC { get; set; }

        public string MEMBER_TELL_VC { get; set; }

        public bool? MEMBER_DISTANCE_BL { get; set; }

        public string MEMBER_DESCRIPTION_VC { get; set; }

        public DateTime? MEMBER_DATE_DT { get; set; }

        public int? MEMBER_DELIVERY_PAYMENT_IN { get; set; }

        public int? MEMBER_KIND_ID { get; set; }

        public int? MEMBER_DEFAULT_DISCOUNT_IN { get; set; }

        public string MEMBER_ACCOUNTING_CODE { get; set; }

        public string MEMBER_NATIONAL_CODE { get; set; }

        /// <summary>
        /// BRANCH_ID and the later BranchId are separate nullable ints, and nothing in this class
        /// keeps them equal.
        /// </summary>
        public int? BRANCH_ID { get; set; }

        public int? MEMBER_POINT { get; set; }

        public int? MENU_ID { get; set; }

        public int? REGION_ID { get; set; }

        public int? MEMBER_FACTURE_OUTPUT_PRICE_IN { get; set; }

        public int? MEMBER_MAXIMUM_PAYMENT_FOR_ALARM_IN { get; set; }

        public int? MEMBER_CURRENT_PAYMENT_FOR_ALARM_IN { get; set; }

        public int? ACCOUNT_ID { get; set; }

        public string EVENT_DATE_VC { get; set; }

        public string EVENT_NAME_VC { get; set; }

        /// <summary>
        /// The five COMPOUND_DISCOUNT fields are independent values. No rule here ties the active
        /// flag to the amount, day count or percentages.
        /// </summary>
        public bool? COMPOUND_DISCOUNT_ACTIVE_BL { get; set; }

        public int? COMPOUND_DISCOUNT_PRICE_IN { get; set; }

        public int? COMPOUND_DISCOUNT_DAY_IN { get; set; }

        public int? COMPOUND_DISCOUNT_PERCENT_IN { get; set; }

        public int? COMPOUND_DISCOUNT_NEXT_PURCHASE_DISCOUNT_PERCENT_IN { get; set; }

        /// <summary>
        /// The birthday is split into separate year, month and day ints, each nullable on its own,
        /// so no date check happens when they are set.
        /// </summary>
        public int? MEMBER_BIRTHDAY_YEAR_IN { get; set; }

        public string MEMBER_MOBILE_VC { get; set; }

        public int? MEMBER_BIRTHDAY_MONTH_IN { get; set; }

        public int? MEMBER_BIRTHDAY_DAY_IN { get; set; }

        public bool? MEMBER_SEND_SMS_BL { get; set; }

        public DateTime? COMPOUND_DISCOUNT_LAST_USED_DATE_DT { get; set; }

        public int? GIFT_LAST_USED_FACTURE_ID { get; set; }

        public double? GIFT_REMAINER_WARE_COUNT_FL { get; set; }

        public int? MEMBER_LAST_SMS_SENT_YEAR_IN { get; set; }

        public bool? MEMBER_SEND_SMS_BIRTHDAY_BL { get; set; }

        public int? MEMBER_INTRODUCTION_METHOD_ID { get; set; }

        public int? DISCOUNT_GROUP_ID { get; set; }

        public bool? MEMBER_IS_FROM_CALL_CENTER { get; set; }

        public int? MEMBER_FAMILY_MEMBER_COUNT_IN { get; set; }

        public int? BranchId { get; set; }

        public int? BranchEntityId { get; set; }

        public bool? IsDefinedOnServer { get; set; }

        public DateTime? MEMBER_LAST_RECIEVED_NEW_GIFT_DATE { get; set; }

        public bool? IsPresentMember { get; set; }

        public bool? MemberSex { get; set; }

        public string UniqueId { get; set; }

        public string EconomicalNumber { get; set; }
        public string ZipCode { get; set; }
        public bool? IsActive { get; set; }

        public int? GarnonoId { get; set; }
        public string MarketerId { get; set; }
        public int? MemberTypeId { get; set; }

        #endregion
        /// <summary>
        /// Virtual navigation members: Branch is a single reference, and FACTUREs is the member's
        /// collection of related rows.
        /// </summary>
        public virtual Branch Branch { get; set; }
        public virtual ICollection<FACTURE> FACTUREs { get; set; }
    }
}
