/*
 * Carries one sold line flattened for export: merchandise and product ids, a fractional quantity,
 * integer unit price, tax and discount amounts, a text, the account ids it posts to, and its
 * product type.
 */
using Garnono.Hamgamsaz.Enums;

namespace Garnono.Hamgamsaz.DAL.Sepand.Viewmodels
{
    public class SepandFactureItems
    {
        public int MerchandiseId { get; set; }

        public double Quantity { get; set; }

        /// <summary>
        /// قیمت به تومان
        /// </summary>
        public int UnitPrice { get; set; }

        public int ProductId { get; set; }

        /// <summary>
        /// مالیات
        /// </summary>
        public int TaxPrice { get; set; }

        /// <summary>
        /// تخفیف
        /// </summary>
        public int DiscountPrice { get; set; }

        public string Description { get; set; }
        public int SalesAccountId { get; set; }
        public int CostCenterFloatingAccountId { get; set; }
        public ProductTypes ProductType { get; set; }
    }
}
