/*
 * Reads and stores the sync settings for each branch, kept in the middle database, and loads them
 * into the static CurrentSetting. At startup IsAppRunForTheFirstTimeAndInitialCurrentSetting
 * reports whether any settings row exists and loads one if it does. InitialBranchCurrentSetting
 * then switches CurrentSetting to a chosen branch's row. SaveCurrentSetting inserts or updates the
 * row for a Sepand branch but does not touch CurrentSetting, so a branch switch call is needed for
 * saved values to reach it. Branch lists and Garnono settings come through the two load services
 * created in the constructor.
 */
using System.Linq;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.Model;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Settings;
using Garnono.Hamgamsaz.Services.Garnono;
using Garnono.Hamgamsaz.Services.Sepand;

namespace Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.Settings
{
    public class SettingService
    {
        /// <summary>
        /// Supplies the Garnono fiscal period and settings, and is created once for each
        /// SettingService.
        /// </summary>
        private LoadGarnonoSettingService loadGarnonoSettingService;

        /// <summary>
        /// Supplies the Sepand branch list for GetBaseSetting.
        /// </summary>
        private LoadBranchesService loadBranchesService;

        public SettingService()
        {
            loadBranchesService = new LoadBranchesService();
            loadGarnonoSettingService=new LoadGarnonoSettingService();
        }


        /// <summary>
        /// Combines all Sepand branches with the Garnono fiscal period into one BaseSetting, each
        /// read through its own load service.
        /// </summary>
        public BaseSetting GetBaseSetting()
        {
            BaseSetting baseSetting = new BaseSetting()
            {
                SepandBranches = loadBranchesService.GetSepandBranches(),
                FiscalPeriod = loadGarnonoSettingService.GetGarnonoFiscalPeriod()
            };

            return baseSetting;
        }

        /// <summary>
        /// Passes the fiscal period id to the Garnono load service unchanged and returns its
        /// result.
        /// </summary>
        public DAL.Garnono.ViewModels.GarnonoSettingViewModel GetGarnonoSetting(short fiscalPeriodId)
        {
            DAL.Garnono.ViewModels.GarnonoSettingViewModel garnonoSettingBaseInformation = loadGarnonoSettingService.GetGarnonoSetting(fiscalPeriodId);

            return garnonoSettingBaseInformation;
        }

        /// <summary>
        /// Returns true when the Settings table is empty, leaving CurrentSetting as it was.
        /// Otherwise it loads a row into CurrentSetting and returns false.
        /// </summary>
        public bool IsAppRunForTheFirstTimeAndInitialCurrentSetting()
        {
            using (SepandGarnonoMiddleEntities context = new SepandGarnonoMiddleEntities(ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString))
            {
                // No ordering is applied, so with several branch rows the one loaded is whichever
                // the database returns first.
                Setting setting = context.Settings.FirstOrDefault();

                if (setting != null)
                {
                    // The SetSettings arguments are positional. They must stay in the same order
                    // as in InitialBranchCurrentSetting and in SetSettings' own parameter list, or
                    // values land in the wrong fields.
                    CurrentSetting.SetSettings(setting.SepandBranchId, setting.SalesCenterId, setting.FiscalPeriodId, setting.StockRoomId, setting.IsAccumulateSending, setting.CustomerId, setting.CostCenterFloatingAccountId, setting.SalesFloatingAccountId, setting.SalesAccountId, setting.RoundingCostAccountId, setting.RoundingCostFloatingAccountId, setting.RoundingIncomeAccountId, setting.RoundingIncomeFloatingAccountId, setting.SalePercentage, setting.RevenueAccountId, setting.RevenueDebitFloatingAccountId, setting.RevenueCreditFloatingAccountId, setting.RevenueProjectId, setting.DeliveryPriceAccountId, setting.ServicePriceAccountId, setting.IsSendingCustomer);

                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Loads the settings row of the given branch into CurrentSetting. When the branch has no
        /// row, CurrentSetting keeps its previous values.
        /// </summary>
        public void InitialBranchCurrentSetting(int branchId)
        {
            using (SepandGarnonoMiddleEntities context = new SepandGarnonoMiddleEntities(ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString))
            {
                // SingleOrDefault throws InvalidOperationException if more than one row has this
                // branch id. SaveCurrentSetting adds a row only when it finds none for the branch.
                Setting setting = context.Settings.SingleOrDefault(s => s.SepandBranchId == branchId);

                if (setting != null)
                {
                    CurrentSetting.SetSettings(setting.SepandBranchId, setting.SalesCenterId, setting.FiscalPeriodId, setting.StockRoomId, setting.IsAccumulateSending, setting.CustomerId, setting.CostCenterFloatingAccountId, setting.SalesFloatingAccountId, setting.SalesAccountId, setting.RoundingCostAccountId, setting.RoundingCostFloatingAccountId, setting.RoundingIncomeAccountId, setting.RoundingIncomeFloatingAccountId, setting.SalePercentage, setting.RevenueAccountId, setting.RevenueDebitFloatingAccountId, setting.RevenueCreditFloatingAccountId, setting.RevenueProjectId, setting.DeliveryPriceAccountId, setting.ServicePriceAccountId, setting.IsSendingCustomer);
                }
            }
        }

        /// <summary>
        /// Upserts the settings for one Sepand branch. The branch id is the lookup key, and every
        /// other argument overwrites its stored column, nullable ones included, so passing null
        /// clears a value.
        /// </summary>
        public void SaveCurrentSetting(int? sepandBranchId, int salesCenterId, short fiscalPeriodId, int stockRoomId, bool isAccumulateSending, int customerId, int costCenterFloatingAccountId, int salesFloatingAccountId, int salesAccountId, int roundingCostAccountId, int roundingCostFloatingAccountId, int roundingIncomeAccountId, int roundingIncomeFloatingAccountId, int? salePercentage, int? revenueAccountId, int? revenueDebitFloatingAccountId, int? revenueCreditFloatingAccountId, int? revenueProjectId, int deliveryPriceAccountId, int servicePriceAccountId, bool isSendingCustomer)
        {
            using (SepandGarnonoMiddleEntities context = new SepandGarnonoMiddleEntities(ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString))
            {
                // Unlike the SingleOrDefault in InitialBranchCurrentSetting, FirstOrDefault here
                // updates the first match even if several rows share the branch id.
                Setting setting = context.Settings.FirstOrDefault(s => s.SepandBranchId == sepandBranchId);

                if (setting == null)
                {
                    context.Settings.Add(new Setting()
                    {
                        SepandBranchId = sepandBranchId,
                        SalesCenterId = salesCenterId,
                        FiscalPeriodId = fiscalPeriodId,
                        StockRoomId = stockRoomId,
                        IsAccumulateSending = isAccumulateSending,
                        CustomerId = customerId,
                        CostCenterFloatingAccountId = costCenterFloatingAccountId,
                        SalesFloatingAccountId = salesFloatingAccountId,
                        SalesAccountId = salesAccountId,
                        RoundingCostAccountId = roundingCostAccountId,
                        RoundingCostFloatingAccountId = roundingCostFloatingAccountId,
                        RoundingIncomeAccountId = roundingIncomeAccountId,
                        RoundingIncomeFloatingAccountId = roundingIncomeFloatingAccountId,
                        SalePercentage = salePercentage,
                        RevenueAccountId = revenueAccountId,
                        RevenueDebitFloatingAccountId = revenueDebitFloatingAccountId,
                        RevenueCreditFloatingAccountId = revenueCreditFloatingAccountId,
                        RevenueProjectId = revenueProjectId,
                        DeliveryPriceAccountId = deliveryPriceAccountId,
                        ServicePriceAccountId = servicePriceAccountId,
                        IsSendingCustomer = isSendingCustomer
                    });
                }
                else
                {
                    // This assignment keeps the same value the row was matched on.
                    setting.SepandBranchId = sepandBranchId;
                    setting.SalesCenterId = salesCenterId;
                    setting.FiscalPeriodId = fiscalPeriodId;
                    setting.StockRoomId = stockRoomId;
                    setting.IsAccumulateSending = isAccumulateSending;
                    setting.CustomerId = customerId;
                    setting.CostCenterFloatingAccountId = costCenterFloatingAccountId;
                    setting.SalesFloatingAccountId = salesFloatingAccountId;
                    setting.SalesAccountId = salesAccountId;
                    setting.RoundingCostAccountId = roundingCostAccountId;
                    setting.RoundingCostFloatingAccountId = roundingCostFloatingAccountId;
                    setting.RoundingIncomeAccountId = roundingIncomeAccountId;
                    setting.RoundingIncomeFloatingAccountId = roundingIncomeFloatingAccountId;
                    setting.SalePercentage = salePercentage;
                    setting.RevenueAccountId = revenueAccountId;
                    setting.RevenueDebitFloatingAccountId = revenueDebitFloatingAccountId;
                    setting.RevenueCreditFloatingAccountId = revenueCreditFloatingAccountId;
                    setting.RevenueProjectId = revenueProjectId;
                    setting.DeliveryPriceAccountId = deliveryPriceAccountId;
                    setting.ServicePriceAccountId = servicePriceAccountId;
                    setting.IsSendingCustomer = isSendingCustomer;
                }
                // One SaveChanges writes either the added row or the changes tracked on the loaded
                // entity, since this context tracks the row it loaded.
                context.SaveChanges();
            }
        }
    }
}
