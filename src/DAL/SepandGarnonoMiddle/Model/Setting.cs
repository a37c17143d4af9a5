/*
 * One stored settings row holding the chosen ids for the branch, sales center, fiscal period,
 * stock room and customer, and for the sales, rounding, revenue, delivery and service accounts.
 * CurrentSetting mirrors every field except Id, with the same names and types.
 */
namespace Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.Model
{
    public class Setting
    {
        public int Id { get; set; }
        /// <summary>
        /// SepandBranchId, SalePercentage and the Revenue fields are nullable; every other numeric
        /// field reads 0 when not set.
        /// </summary>
        public int? SepandBranchId { get; set; }
        public int SalesCenterId { get; set; }
        public short FiscalPeriodId { get; set; }
        public int StockRoomId { get; set; }
        public bool IsAccumulateSending { get; set; }
        public int CustomerId { get; set; }
        public int CostCenterFloatingAccountId { get; set; }
        public int SalesFloatingAccountId { get; set; }
        public int SalesAccountId { get; set; }
        public int RoundingCostAccountId { get; set; }
        public int RoundingCostFloatingAccountId { get; set; }
        public int RoundingIncomeAccountId { get; set; }
        public int RoundingIncomeFloatingAccountId { get; set; }
        public int? SalePercentage { get; set; }
        public int? RevenueAccountId { get; set; }
        public int? RevenueDebitFloatingAccountId { get; set; }
        public int? RevenueCreditFloatingAccountId { get; set; }
        public int? RevenueProjectId { get; set; }
        public int DeliveryPriceAccountId { get; set; }
        public int ServicePriceAccountId { get; set; }
        public bool IsSendingCustomer { get; set; }
    }
}
