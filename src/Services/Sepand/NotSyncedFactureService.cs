/*
 * Collects invoices from the Sepand database that are not yet synced, within a date range and
 * optionally for one branch, and turns each into a SepandFacture view model whose items point at
 * Garnono merchandise ids. The mapping table from the middle database and the Garnono merchandise
 * list are loaded into memory first. Each invoice line is then resolved in two steps: the Sepand
 * id and product type give a code, and that code gives a Garnono merchandise id. Any line that
 * cannot be resolved throws, which aborts the whole call, so the caller gets either every matching
 * invoice or nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garnono.Hamgamsaz.DAL.Garnono.Model;
using Garnono.Hamgamsaz.DAL.Sepand.Model;
using Garnono.Hamgamsaz.DAL.Sepand.Viewmodels;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.Model;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels;
using Garnono.Hamgamsaz.Enums;
using Garnono.Hamgamsaz.Services.Garnono;

namespace Garnono.Hamgamsaz.Services.Sepand
{
    using Settings = global::Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Settings;

    /// <summary>
    /// Builds read-only view models for later syncing; the only state it keeps is the level-zero
    /// service created in the constructor.
    /// </summary>
    public class NotSyncedFactureService
    {
        /// <summary>
        /// Used only to find the level-zero Sepand category code that limits which Garnono
        /// merchandise can match.
        /// </summary>
        private GarnonoLevelZeroService garnonoLevelZeroService;

        public NotSyncedFactureService()
        {
            garnonoLevelZeroService = new GarnonoLevelZeroService();
        }
        /// <summary>
        /// دریافت صورتحساب های همگام  نشده به پیوست
        /// </summary>
        public List<SepandFacture> GetNotSyncedFactures(DateTime fromDate, DateTime toDate, int? branchId)
        {
            var result = new List<SepandFacture>();
            // Fetched once per call and used as the G1 filter below, so every lookup shares the
            // same category.
            var levelZeroMainSepandCategoryCode = garnonoLevelZeroService.GetLevelZeroSepandCodeForCurrentFiscalPeriod();
            var wareMerchandises = new List<WareMerchandise>();
            var garnonoMerchandises = new List<C__Merchandise__>();
            // The whole mapping table is copied into a list and the context is disposed, so all
            // later lookups are in-memory LINQ rather than database queries.
            using (var middleContext = new SepandGarnonoMiddleEntities(ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString))
            {
                wareMerchandises = middleContext.WareMerchandises.ToList();
            }

            using (var garnonoEntities = new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString))
            {
                // Only merchandise of the current fiscal period under the level-zero category is
                // kept, so a code that exists only in another period or category will not resolve
                // and will throw later.
                garnonoMerchandises = garnonoEntities.C__Merchandise__
                    .Where(m => m.FPId == Settings.CurrentSetting.FiscalPeriodId && m.G1 == levelZeroMainSepandCategoryCode).ToList();
            }
            using (var sepandEntities = new SepandEntities(ConnectionString.GetConnectionStringForSepand().ModelConnectionString))
            {
                // The includes load member, containers and their descriptions with the invoices.
                // The filter skips invoices whose accounting-kind flag is true and treats a null
                // IsSynced as not synced. A null branchId matches all branches, and both date
                // bounds are inclusive.
                var factures = sepandEntities.FACTUREs
                    .Include("MEMBER")
                    .Include("FACTURE_CONTAINER.FACTURE_CONTAINER_DESCRIPTION")
                    .Where(f => (f.FACTURE_ACCOUNTING_KIND_IN == null || f.FACTURE_ACCOUNTING_KIND_IN != true) && (f.IsSynced == null || f.IsSynced == false)
                                && (branchId == null || f.BranchId == branchId) && f.FACTURE_TIMEDATE_DT >= fromDate && f.FACTURE_TIMEDATE_DT <= toDate);
                // The query runs here while the Sepand context is still open, which is why the
                // whole mapping loop sits inside the using block.
                foreach (var facture in factures)
                {
                    // Null amounts become 0 and null flags become false. A missing date falls back
                    // to the current time. Member fields are null when there is no member, except
                    // phone and tell, which are trimmed and default to an empty string.
                    var sepandFactureViewModel = new SepandFacture()
                    {
                        Id = facture.FACTURE_ID,
                        BranchEntityId = facture.BranchEntityId ?? 0,
                        Date = facture.FACTURE_TIMEDATE_DT ?? DateTime.Now,
                        DeliveryPrice = facture.FACTURE_DELIVERY_PAYMENT_IN ?? 0,
                        Description = facture.FACTURE_DESCRIPTION_VC,
                        IsDebit = facture.FACTURE_DEBIT_BL ?? false,
                        IsPayoff = facture.FACTURE_PAYOFF_BL ?? false,
                        DiscountPrice = facture.FACTURE_DAMPING_PRICE_IN ?? 0,
                        DeliveryDiscountPrice = facture.DeliveryPaymentDiscountPrice ?? 0,
                        RoundAmount = facture.FACTURE_PRICE_ROUND_AMOUNT_IN ?? 0,
                        ServicePrice = facture.FACTURE_SERVICE_TAX_PRICE_IN ?? 0,
                        TaxPrice = facture.FACTURE_TAX_PRICE_IN ?? 0,
                        DeliveryTaxPrice = facture.DeliveryPaymentTaxPrice ?? 0,
                        TotalDescriptionPrice = facture.FACTURE_DESCRIPTIION_TOTAL_PRICE_IN ?? 0,
                        TotalWarePrice = facture.FACTURE_WARE_TOTAL_PRICE_IN ?? 0,
                        TotalPrice = facture.FACTURE_TOTAL_PRICE_IN ?? 0,
                        MemberId = facture.MEMBER?.MEMBER_ID ?? 0,
                        MemberName = facture.MEMBER?.MEMBER_NAME_VC,
                        MemberAddress = facture.MEMBER?.MEMBER_ADDRESS_VC,
                        MemberPhone = facture.MEMBER?.MEMBER_MOBILE_VC?.Trim() ?? "",
                        MemberTell = facture.MEMBER?.MEMBER_TELL_VC?.Trim() ?? "",
                    };
                    // Within each container, its description items are added before its ware item,
                    // so Items keeps that order for each container.
                    foreach (var factureContainer in facture.FACTURE_CONTAINER)
                    {
                        foreach (var factureContainerDescription in factureContainer.FACTURE_CONTAINER_DESCRIPTION)
                        {
                            // SingleOrDefault throws InvalidOperationException if the middle table
                            // has two rows with the same Sepand id and type. The Garnono lookup
                            // below uses FirstOrDefault and takes the first code match.
                            var descriptionCode =
                                wareMerchandises.SingleOrDefault(p =>
                                    p.SepandId == factureContainerDescription.DESCRIPTION_ID &&
                                    p.MerchandiseTypeId == (int)ProductTypes.Description)?.Code;
                            // A missing or empty code throws and abandons every invoice gathered
                            // so far.
                            if (string.IsNullOrEmpty(descriptionCode))
                            {
                                throw new Exception($"توضیحات به شناسه {factureContainerDescription.DESCRIPTION_ID} همگام سازی نشده است و یا وجود ندارد");
                            }
                            int? descriptionMerchandiseId =
                                garnonoMerchandises.FirstOrDefault(p => p.Code == descriptionCode)?.Id;
                            // The code exists in the middle table but has no merchandise in the
                            // filtered Garnono list.
                            if (descriptionMerchandiseId == null)
                            {
                                throw new Exception($"توضیحات به شناسه {factureContainerDescription.DESCRIPTION_ID} همگام سازی نشده است و یا وجود ندارد");
                            }
                            // Takes the container's quantity as an absolute value, so -2 becomes
                            // 2, and the description's own unit price, with no discount or tax.
                            var descriptionItem = new SepandFactureItems
                            {
                                Quantity = Math.Abs(factureContainer.FACTURE_CONTAINER_WARE_QUANTITY_VC ?? 0),
                                UnitPrice = factureContainerDescription.DESCRIPTION_PRICE_IN ?? 0,
                                ProductId = factureContainerDescription.DESCRIPTION_ID, ProductType = ProductTypes.Description,
                                MerchandiseId = (int) descriptionMerchandiseId,
                                DiscountPrice = 0,
                                TaxPrice = 0,
                                Description = "",
                                CostCenterFloatingAccountId = Settings.CurrentSetting.CostCenterFloatingAccountId,
                                SalesAccountId = Settings.CurrentSetting.SalesAccountId
                              
                            };
                            sepandFactureViewModel.Items.Add(descriptionItem);
                        }

                        // Resolves the ware the same two-step way as descriptions, matching on the
                        // Ware product type.
                        string wareCode = wareMerchandises
                            .SingleOrDefault(p => p.SepandId == factureContainer.WARE_ID && p.MerchandiseTypeId == (int)ProductTypes.Ware)?.Code;
                        if (string.IsNullOrEmpty(wareCode))
                        {
                            throw new Exception($"محصول به شناسه {factureContainer.WARE_ID} همگام سازی نشده است و یا وجود ندارد");
                        }
                        int? wareMerchandiseId =
                           garnonoMerchandises.FirstOrDefault(p => p.Code == wareCode)?.Id;
                        if (wareMerchandiseId == null)
                        {
                            throw new Exception($"محصول به شناسه {factureContainer.WARE_ID} همگام سازی نشده است و یا وجود ندارد");
                        }
                        // Carries the container's discount, tax and text. ProductId becomes 0 when
                        // WARE_ID is null, although the lookup above would already have failed for
                        // a null id.
                        var wareItem = new SepandFactureItems
                        {
                            Quantity = Math.Abs(factureContainer.FACTURE_CONTAINER_WARE_QUANTITY_VC ?? 0),
                            UnitPrice = factureContainer.FACTURE_CONTAINER_WARE_PRICE_IN ?? 0,
                            ProductId = factureContainer.WARE_ID ?? 0,
                            ProductType = ProductTypes.Ware,
                            MerchandiseId = (int)wareMerchandiseId,
                            DiscountPrice = factureContainer.DiscountPrice ?? 0,
                            TaxPrice =  factureContainer.TaxPrice ?? 0,
                            Description = factureContainer.FACTURE_CONTAINER_DESCRIPTION_VC,
                            CostCenterFloatingAccountId = Settings.CurrentSetting.CostCenterFloatingAccountId,
                            SalesAccountId = Settings.CurrentSetting.SalesAccountId
                        };
                        sepandFactureViewModel.Items.Add(wareItem);

                    }
                    // The header service charge becomes one synthetic line with quantity 1 at the
                    // full service price. It resolves through the virtual Sepand id ServicePrice
                    // in the middle table, has no cost center (0), and posts to the service
                    // account.
                    if (sepandFactureViewModel.ServicePrice > 0)
                    {
                        string serviceCode =
                             wareMerchandises.SingleOrDefault(p => p.SepandId == (int)ServiceVirtualId.ServicePrice && p.MerchandiseTypeId == (int)ProductTypes.Service)?.Code;
                        if (string.IsNullOrEmpty(serviceCode))
                        {
                            // A positive service price with no mapped service merchandise stops
                            // the whole call.
                            throw new Exception("خدمات همگام سازی نشده است و یا وجود ندارد");
                        }
                        int? serviceMerchandiseId =
                           garnonoMerchandises.FirstOrDefault(p => p.Code == serviceCode)?.Id;
                        if (serviceMerchandiseId == null)
                        {
                            throw new Exception("خدمات همگام سازی نشده است و یا وجود ندارد");
                        }
                        // Discount and tax are fixed at 0 here, unlike the delivery line, which
                        // carries header values.
                        var serviceItem = new SepandFactureItems
                        {
                            Quantity = 1,
                            UnitPrice = sepandFactureViewModel.ServicePrice,
                            ProductId = (int)ServiceVirtualId.ServicePrice,
                            ProductType = ProductTypes.Service,
                            MerchandiseId = (int)serviceMerchandiseId,
                            DiscountPrice = 0,
                            TaxPrice = 0,
                            Description = "service fee",
                            CostCenterFloatingAccountId = 0,
                            SalesAccountId = Settings.CurrentSetting.ServicePriceAccountId
                        };
                        sepandFactureViewModel.Items.Add(serviceItem);

                    }
                    // Delivery becomes one quantity-1 line priced at the header delivery amount,
                    // with the header delivery discount and tax attached. A zero or negative
                    // delivery price adds no line.
                    if (sepandFactureViewModel.DeliveryPrice > 0)
                    {
                        string deliveryCode =
                            wareMerchandises.SingleOrDefault(p => p.SepandId == (int)ServiceVirtualId.DeliveryPrice && p.MerchandiseTypeId == (int)ProductTypes.Service)?.Code;
                        if (string.IsNullOrEmpty(deliveryCode))
                        {
                            throw new Exception("خدمات همگام سازی نشده است و یا وجود ندارد");
                        }
                        // Same code-to-id step as the other items, limited to the filtered Garnono
                        // merchandise.
                        int? deliveryMerchandiseId =
                           garnonoMerchandises.FirstOrDefault(p => p.Code == deliveryCode)?.Id;
                        if (deliveryMerchandiseId == null)
                        {
                            throw new Exception("خدمات همگام سازی نشده است و یا وجود ندارد");
                        }
                        // Posts to the delivery account with cost center 0, keeping delivery
                        // revenue apart from ware sales.
                        var deliveryItem = new SepandFactureItems
                        {
                            Quantity = 1,
                            UnitPrice = sepandFactureViewModel.DeliveryPrice,
                            ProductType = ProductTypes.Service,
                            ProductId = (int)ServiceVirtualId.DeliveryPrice,
                            MerchandiseId = (int)deliveryMerchandiseId,
                            DiscountPrice = sepandFactureViewModel.DeliveryDiscountPrice,
                            Description = "delivery fee",
                            TaxPrice = sepandFactureViewModel.DeliveryTaxPrice,
                            CostCenterFloatingAccountId = 0,
                            SalesAccountId = Settings.CurrentSetting.DeliveryPriceAccountId
                        };
                        sepandFactureViewModel.Items.Add(deliveryItem);

                    }
                    // An invoice is added only after all of its items resolved.
                    result.Add(sepandFactureViewModel);

                }
            }
            // Empty when no invoice matches the filter.
            return result;
        }
    }

}
