/*
 * Keeps the active settings as process-wide static state that any code can read, but only
 * SetSettings and ResetSetting can change. SetSettings copies in one full set of values, matching
 * the fields of the Setting row minus Id. ResetSetting marks the settings as not loaded. Before
 * any call, IsSettingLoads is false, the non-nullable ids read 0 and the nullable ones read null.
 */
namespace Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Settings
{
    public static class CurrentSetting
    {
        #region Properties

        /// <summary>
        /// True only after SetSettings has finished assigning every value, and false again after
        /// ResetSetting.
        /// </summary>
        public static bool IsSettingLoads { get; private set; }
        public static int? SepandBranchId { get; private set; }
        public static int SalesCenterId { get; private set; }
        public static short FiscalPeriodId { get; private set; }
        public static int StockRoomId { get; private set; }
        public static bool IsAccumulateSending { get; private set; }
        public static int CustomerId { get; private set; }
        public static int CostCenterFloatingAccountId { get; private set; }
        public static int SalesFloatingAccountId { get; private set; }
        public static int SalesAccountId { get; private set; }
        public static int RoundingCostAccountId { get; private set; }
        public static int RoundingCostFloatingAccountId { get; private set; }
        public static int RoundingIncomeAccountId { get; private set; }
        public static int RoundingIncomeFloatingAccountId { get; private set; }
        public static int? SalePercentage { get; private set; }
        public static int? RevenueAccountId { get; private set; }
        public static int? RevenueDebitFloatingAccountId { get; private set; }
        public static int? RevenueCreditFloatingAccountId { get; private set; }
        public static int? RevenueProjectId { get; private set; }
        public static int DeliveryPriceAccountId { get; private set; }
        public static int ServicePriceAccountId { get; private set; }
        public static bool IsSendingCustomer { get; private set; }

        #endregion

        /// <summary>
        /// Overwrites every property with the given arguments. Nothing is validated, so a 0 id or a
        /// null optional value is stored as given.
        /// </summary>
        public static void SetSettings(int? sepandBranchId, int salesCenterId, short fiscalPeriodId, int stockRoomId, bool isAccumulateSending, int customerId, int costCenterFloatingAccountId, int salesFloatingAccountId, int salesAccountId, int roundingCostAccountId, int roundingCostFloatingAccountId, int roundingIncomeAccountId, int roundingIncomeFloatingAccountId, int? salePercentage, int? revenueAccountId, int? revenueDebitFloatingAccountId, int? revenueCreditFloatingAccountId, int? revenueProjectId, int deliveryPriceAccountId, int servicePriceAccountId, bool isSendingCustomer)
        {
            // The flag is cleared first and set again at the end, so it reads false while the
            // values are being replaced.
            IsSettingLoads = false;

            SepandBranchId = sepandBranchId;
            SalesCenterId = salesCenterId;
            FiscalPeriodId = fiscalPeriodId;
            StockRoomId = stockRoomId;
            IsAccumulateSending = isAccumulateSending;
            CustomerId = customerId;
            CostCenterFloatingAccountId = costCenterFloatingAccountId;
            SalesFloatingAccountId = salesFloatingAccountId;
            SalesAccountId = salesAccountId;
            RoundingCostAccountId = roundingCostAccountId;
            RoundingCostFloatingAccountId = roundingCostFloatingAccountId;
            RoundingIncomeAccountId = roundingIncomeAccountId;
            RoundingIncomeFloatingAccountId = roundingIncomeFloatingAccountId;
            SalePercentage = salePercentage;
            RevenueAccountId = revenueAccountId;
            RevenueDebitFloatingAccountId = revenueDebitFloatingAccountId;
            RevenueCreditFloatingAccountId = revenueCreditFloatingAccountId;
            RevenueProjectId = revenueProjectId;
            DeliveryPriceAccountId = deliveryPriceAccountId;
            ServicePriceAccountId = servicePriceAccountId;
            IsSendingCustomer = isSendingCustomer;

            IsSettingLoads = true;
        }
        /// <summary>
        /// Clears only the loaded flag and FiscalPeriodId; the other values keep what the last
        /// SetSettings call stored. For example, after loading fiscal period 3 and sales center 7,
        /// a reset leaves FiscalPeriodId at 0 and SalesCenterId still at 7.
        /// </summary>
        public static void ResetSetting()
        {
            IsSettingLoads = false;
            FiscalPeriodId = 0;
        }
    }
}
