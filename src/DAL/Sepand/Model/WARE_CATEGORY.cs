/*
 * Holds one ware category record with its name, flags, discount, ordering index and branch data,
 * plus the WARE items in it and its Branch.
 */
using System;
using System.Collections.Generic;

namespace Garnono.Hamgamsaz.DAL.Sepand.Model
{
    public class WARE_CATEGORY
    {
        #region Constructor

        /// <summary>
        /// WAREs starts as an empty HashSet, so wares can be added without a null check.
        /// </summary>
        public WARE_CATEGORY()
        {
            this.WAREs = new HashSet<WARE>();
        }

        #endregion

        #region Properties

        public int WARE_CATEGORY_ID { get; set; }

        public string WARE_CATEGOR_NAME_VC { get; set; }

        public bool? WARE_CATEGORY_ACTIVE_BL { get; set; }

        public int? WARE_CATEGORY_TYPE_ID { get; set; }

        public DateTime? WARE_CATEGORY_LAST_MODIFIED_DT { get; set; }

        /// <summary>
        /// This is the only non-nullable flag, so it reads false on a new instance until it is set.
        /// </summary>
        public bool WARE_CATEGORY_SHOW_IN_SMENU_BL { get; set; }

        public int? BranchId { get; set; }

        public int? BranchEntityId { get; set; }

        public bool? IsDefinedOnServer { get; set; }

        public string WARE_CATEGORY_DESCRIPTION_VC { get; set; }

        public int? DefaultDiscountPercent { get; set; }

        public int? WareCategoryIndex { get; set; }

        public int? ImageId { get; set; }

        public byte[] RowVersion { get; set; }

        #endregion

        #region Navigation Properties

        public virtual ICollection<WARE> WAREs { get; set; }

        public virtual Branch Branch { get; set; }

        #endregion
    }
}
