/*
 * Drives product and facture syncing end to end through the program's start, then reads the
 * Garnono, Sepand and middle catalogs to check what the jobs wrote. Most tests save settings with
 * SaveSetting and run sync-products first, because facture lines must resolve to synced
 * merchandise. Codes follow the G1+G2+G3 rule under one level-zero group per fiscal period. The
 * last test calls the services directly and deletes a facture so the marking step fails, then
 * checks that neither catalog kept any change.
 */
using System;
using System.Linq;
using Garnono.Hamgamsaz.DAL.Garnono.Model;
using Garnono.Hamgamsaz.DAL.Sepand.Model;
using Garnono.Hamgamsaz.Enums;
using Garnono.Hamgamsaz.Services.Sepand;
using Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.FactureService;
using Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.Settings;
using Xunit;

namespace Garnono.Hamgamsaz.Tests
{
    /// <summary>
    /// The sync commands through the start on the sample catalogs: products, then factures, read
    /// back from the catalogs the jobs write.
    /// </summary>
    public class SyncTests : CatalogTest
    {
        /// <summary>
        /// From and To bound the span of sample factures that the facture commands read.
        /// </summary>
        private const string From = "2026-12-01";
        private const string To = "2026-12-03";

        [Fact]
        public void ProductsAreSyncedOnceUnderTheLevelZeroGroupOfEachFiscalPeriod()
        {
            // Without loaded settings, sync-products exits with 1 and the not-loaded message.
            var refused = Run("sync-products");
            Assert.Equal((1, "تنظمیات لود نشده است"), (refused.Code, refused.Output.Trim()));

            // Branch 10 of another installation keeps its own group in the same catalog.
            using (var garnono = Garnono())
            {
                // An existing level-zero group already holding G1 2 in fiscal period 2 pushes
                // branch 1's new group to the next G1, 3.
                garnono.C__Merchandise__.Add(new C__Merchandise__ { Id = 2, Code = "2", Name = "غذاهای سپند10(هشدار : تغییر نام ندهید)", MLevel = 0, IsGroup = 1, G1 = "2", G2 = "0", G3 = "0", FPId = 2 });
                garnono.SaveChanges();
            }
            SaveSetting();
            RunOk("sync-products", "1");
            using (var garnono = Garnono())
            using (var middle = Middle())
            {
                // Branch 1's level-zero group is found by its name, so that name must not change;
                // it gets code 3 in fiscal period 2.
                C__Merchandise__ levelZero = garnono.C__Merchandise__.Single(m => m.Name == "غذاهای سپند1(هشدار : تغییر نام ندهید)");
                Assert.Equal(("3", "3", (short)2), (levelZero.Code, levelZero.G1, levelZero.FPId));
                // Entries are numbered in insertion order: each category takes the next G2 under
                // 3, and its wares take 001, 002 beneath it.
                Assert.Equal(new[] { "3001", "3001001", "3001002", "3002", "3002001", "3002002", "3003", "3003001", "3004", "3004001", "3004002" },
                    garnono.C__Merchandise__.Where(m => m.MLevel > 0).OrderBy(m => m.Id).Select(m => m.Code));
                C__Merchandise__ ware = garnono.C__Merchandise__.Single(m => m.Code == "3003001");
                // A ware's name gets the branch name appended, and it sits at level 2 below its
                // category.
                Assert.Equal(("نوشابه-شعبه مرکزی", 30000d, (short)1, (short)1, (short)2), (ware.Name, ware.UnitPrice.Value, ware.MType, ware.UnitId, ware.MLevel));
                Assert.Equal((short)6, garnono.C__Merchandise__.Single(m => m.Code == "3004002").MType);
                // The middle catalog keeps one mapping row for each of the 11 merchandise entries
                // created.
                Assert.Equal(11, middle.WareMerchandises.Count());
                // The lookup filters by product type as well as Sepand id to single out the ware's
                // mapping.
                Assert.Equal("3002002", middle.WareMerchandises.Single(w => w.SepandId == 3 && w.MerchandiseTypeId == (short)ProductTypes.Ware).Code);
            }

            using (var sepand = Sepand())
            {
                // A new ware in Sepand category 2 is added after the first sync.
                sepand.WAREs.Add(new WARE { WARE_ID = 4, WARE_NAME_VC = "دوغ", WARE_PRICE_IN = 25000, WARE_CATEGORY_ID = 2 });
                sepand.SaveChanges();
            }
            // The repeat sync adds only the new ware: it takes mapping id 12 and the next code,
            // 3003002, and nothing already synced is duplicated.
            RunOk("sync-products", "1");
            // After branch 2 syncs in fiscal period 1, the same level-zero name exists once in
            // each period, each with 12 entries below it.
            SaveSetting(fiscalPeriodId: "1", sepandBranchId: "2");
            RunOk("sync-products", "2");
            using (var garnono = Garnono())
            using (var middle = Middle())
            {
                Assert.Equal(new[] { "3003002" }, middle.WareMerchandises.Where(w => w.Id > 11).Select(w => w.Code));
                Assert.Equal(new[] { (short)2, (short)1 }, garnono.C__Merchandise__.Where(m => m.Name == "غذاهای سپند1(هشدار : تغییر نام ندهید)").Select(m => m.FPId));
                Assert.Equal(12, garnono.C__Merchandise__.Count(m => m.FPId == 2 && m.MLevel > 0));
                Assert.Equal(12, garnono.C__Merchandise__.Count(m => m.FPId == 1 && m.MLevel > 0 && m.G1 == "3"));
            }
        }

        [Fact]
        public void FactureLinesResolveToMerchandiseAndAnUnmappedWareIsRefused()
        {
            SaveSetting();
            RunOk("sync-products");
            // With no branch filter all four unsynced factures in the span come back; passing 2
            // narrows them to facture 3.
            var factures = new NotSyncedFactureService().GetNotSyncedFactures(new DateTime(2026, 12, 1), new DateTime(2026, 12, 3), null);

            Assert.Equal(new[] { 1, 2, 3, 4 }, factures.Select(f => f.Id));
            Assert.Equal(new[] { 3 }, new NotSyncedFactureService().GetNotSyncedFactures(new DateTime(2026, 12, 1), new DateTime(2026, 12, 3), 2).Select(f => f.Id));
            using (var garnono = Garnono())
            {
                // Items carry Garnono merchandise ids, so ids are mapped to codes to check that
                // each line resolved to the right ware.
                var codes = garnono.C__Merchandise__.ToDictionary(m => m.Id, m => m.Code);
                Assert.Equal(new[] { "2004001", "2002001", "2003001", "2001002" }, factures[0].Items.Select(i => codes[i.MerchandiseId]));
                Assert.Equal(new[] { "2003001", "2001001" }, factures[1].Items.Select(i => codes[i.MerchandiseId]));
            }
            // This line takes account 7 from the saved settings and has no cost-center floating
            // account, shown as 0.
            var delivery = factures[1].Items[1];
            Assert.Equal((20000, 2000, 1800, 7, 0), (delivery.UnitPrice, delivery.DiscountPrice, delivery.TaxPrice, delivery.SalesAccountId, delivery.CostCenterFloatingAccountId));
            // Facture 4's first line has quantity 2 and sales account 3, the salesAccountId saved
            // in the settings.
            Assert.Equal((2d, 3), (factures[3].Items[0].Quantity, factures[3].Items[0].SalesAccountId));
            // The first facture carries the member's phone and a rounding amount of -300.
            Assert.Equal(("09121112233", -300), (factures[0].MemberPhone, factures[0].RoundAmount));

            using (var sepand = Sepand())
            {
                // A ware that was never synced, added to facture 4, makes the factures command
                // exit with 1 and name ware id 4.
                sepand.WAREs.Add(new WARE { WARE_ID = 4, WARE_NAME_VC = "دوغ", WARE_CATEGORY_ID = 2 });
                sepand.FACTURE_CONTAINER.Add(new FACTURE_CONTAINER { FACTURE_CONTAINER_ID = 8, FACTURE_ID = 4, WARE_ID = 4, FACTURE_CONTAINER_WARE_QUANTITY_VC = 1 });
                sepand.SaveChanges();
            }
            var refused = Run("factures", From, To);
            Assert.Equal((1, "محصول به شناسه 4 همگام سازی نشده است و یا وجود ندارد"), (refused.Code, refused.Output.Trim()));
        }

        [Fact]
        public void MembersAreRegisteredOnceAndOnlyWhenCustomerSendingIsOn()
        {
            // With customer sending off, syncing factures adds no customers; the table keeps its
            // two sample rows.
            SaveSetting(isSendingCustomer: false);
            RunOk("sync-products");
            RunOk("sync-factures", "2026-12-01 23:00", "2026-12-01 23:59");
            using (var garnono = Garnono())
            {
                Assert.Equal(2, garnono.C__Customer__.Count());
            }

            // With sending on, the whole span adds exactly one customer, with floating account 5
            // and code 4.
            SaveSetting(isSendingCustomer: true);
            RunOk("sync-factures", From, To);
            using (var garnono = Garnono())
            {
                Assert.Equal(new[] { ("علی رضایی", "09121112233", 5, "4") }, garnono.C__Customer__.Where(c => c.Id > 2).ToList().Select(c => (c.Name, c.CellPhone, c.FAccId.Value, c.SCode)));
            }
        }

        [Fact]
        public void AccumulatedFacturesMakeOneInvoicePerBusinessDayWithTheSalePercentageVoucher()
        {
            // Accumulated sending counts four factures but writes one invoice per business day,
            // numbered 8 and 9, each with its own total and expense.
            SaveSetting(isAccumulateSending: true);
            RunOk("sync-products");
            Assert.Contains("4 صورتحساب", RunOk("sync-factures", From, To));

            using (var garnono = Garnono())
            using (var sepand = Sepand())
            {
                var invoices = garnono.C__SPFactor__.Include("C__SPArticle__").Include("C__SPCost__").Where(f => f.Id > 1).OrderBy(f => f.Id).ToList();
                Assert.Equal(new[] { (8, new DateTime(2026, 12, 1), 691900d, -100d), (9, new DateTime(2026, 12, 2), 545500d, 500d) },
                    invoices.Select(f => (f.FactorNo, f.SPDate, f.Total, f.Expense.Value)));
                Assert.Equal(6, invoices[0].C__SPArticle__.Count);
                // Equal wares on one day merge into one article: the pizza line has amount 2,
                // sales account 3 and both lines' descriptions joined with a comma.
                var pizza = invoices[0].C__SPArticle__.Single(a => a.UnitPrice == 250000);
                Assert.Equal((2d, 10000d, 44100d, 3, "بدون قارچ, تند"), (pizza.Amount, pizza.Remainder, pizza.VTax, pizza.ACC.Value, pizza.SPADesc));
                Assert.Equal(3d, invoices[0].C__SPArticle__.Single(a => a.UnitPrice == 30000).Amount);
                // Article ids continue after the sample's existing row: 2 through 8 for the seven
                // articles of both invoices.
                Assert.Equal(Enumerable.Range(2, 7), garnono.C__SPArticle__.Where(a => a.SPId > 1).OrderBy(a => a.AId).Select(a => a.AId));

                // A negative day expense becomes a cost row (type 2, account 8201, amount 100) and
                // a positive one an income row (type 1, account 6201, amount 500).
                var cost = invoices[0].C__SPCost__.Single();
                var income = invoices[1].C__SPCost__.Single();
                Assert.Equal((100d, "8201", (short)2, 11), (cost.Amount, cost.CostAccount, (short)cost.CType.Value, cost.EKId.Value));
                Assert.Equal((500d, "6201", (short)1, 12), (income.Amount, income.CostAccount, (short)income.CType.Value, income.EKId.Value));

                // The voucher applies salePercentage 2 to both invoice totals: (691900 + 545500) ×
                // 2% = 24748, debited to 15001 and credited to 6301.
                var voucher = garnono.C__Transaction__.Include("C__Article__").Single(t => t.Id > 1);
                Assert.Equal(16, voucher.SanadNo);
                Assert.Equal(new[] { ("15001", 24748m, 0m), ("6301", 0m, 24748m) }, voucher.C__Article__.OrderBy(a => a.ANo).Select(a => (a.AccountId, a.Debit.Value, a.Credit.Value)));

                // Five factures are marked synced and the sixth stays null, so rerunning the span
                // sends nothing, as the final check shows.
                Assert.Equal(new bool?[] { true, true, true, true, true, null }, sepand.FACTUREs.OrderBy(f => f.FACTURE_ID).Select(f => f.IsSynced));
            }
            Assert.Contains("0 صورتحساب", RunOk("sync-factures", From, To));
        }

        [Fact]
        public void SeparatedFacturesAreBilledToTheMembersCustomer()
        {
            // Separated sending gives one invoice per facture, numbered 8 to 11, billed to the
            // member's customer where one exists and otherwise to customer 1.
            SaveSetting(isAccumulateSending: false);
            RunOk("sync-products");
            using (var garnono = Garnono())
            {
                // Customer 1's account is changed to 1101, so the last invoice, billed to that
                // customer, shows that its account comes from the customer.
                garnono.C__Customer__.Find(1).AccId = "1101";
                garnono.SaveChanges();
            }
            RunOk("sync-factures", From, To);

            using (var garnono = Garnono())
            {
                var invoices = garnono.C__SPFactor__.Include("C__SPCost__").Where(f => f.Id > 1).OrderBy(f => f.Id).ToList();
                Assert.Equal(new[] { (8, 3, 5, "علی رضایی"), (9, 4, 0, "مریم احمدی"), (10, 3, 5, "علی رضایی"), (11, 1, 3, "مشتری عمومی") },
                    invoices.Select(f => (f.FactorNo, f.CustomerId.Value, f.AB0.Value, f.CustomerName)));
                // Each invoice has at most one cost row, written as type:amount; the third invoice
                // has none.
                Assert.Equal(new[] { "2:300", "1:200", "", "1:500" }, invoices.Select(f => string.Join("", f.C__SPCost__.Select(c => c.CType + ":" + c.Amount))));
                // The article counts per invoice follow each facture's own lines, since separated
                // sending does not merge factures.
                Assert.Equal(new[] { 4, 2, 2, 1 }, invoices.Select(f => garnono.C__SPArticle__.Count(a => a.SPId == f.Id)));
                Assert.Equal(new[] { "15001", "15001", "15001", "1101" }, invoices.Select(f => f.AccountId));
                Assert.Equal(1, invoices[3].C__SPCost__.Single().Acc1);
            }
        }

        [Fact]
        public void NothingIsWrittenWhenMarkingTheFacturesFails()
        {
            SaveSetting();
            RunOk("sync-products");
            SettingService settingService = new SettingService();
            var factures = new NotSyncedFactureService().GetNotSyncedFactures(new DateTime(2026, 12, 1), new DateTime(2026, 12, 3), null);
            using (var sepand = Sepand())
            {
                // Facture 4 is deleted after the list is read, so marking the factures as synced
                // cannot succeed and SendFacturesToGarnono throws.
                sepand.FACTUREs.Remove(sepand.FACTUREs.Find(4));
                sepand.SaveChanges();
            }

            Assert.ThrowsAny<Exception>(() => new SyncFactureService().SendFacturesToGarnono(factures, settingService.GetGarnonoSetting(2)));
            using (var garnono = Garnono())
            using (var sepand = Sepand())
            {
                // Garnono keeps only its one sample row per table and Sepand only its one synced
                // facture, so the invoice writes are undone together with the failed marking.
                Assert.Equal((1, 1, 1), (garnono.C__SPFactor__.Count(), garnono.C__SPArticle__.Count(), garnono.C__Transaction__.Count()));
                Assert.Equal(1, sepand.FACTUREs.Count(f => f.IsSynced == true));
            }
        }
    }
}
