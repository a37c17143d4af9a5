/*
 * Copies sale factures from the Sepand database into the Garnono accounting database and sets each
 * source facture's IsSynced flag. SyncMembers registers unmatched members as Garnono customers and
 * appends them to the customer cache held in garnonoSetting. When customers are sent, SyncMembers
 * has to run before SendFacturesToGarnono, because the per-facture path finds each member in that
 * cache with First. SendFacturesToGarnono then adds a sale-percentage voucher and either one sale
 * factor per business day or one per facture, all inside one TransactionScope. New row numbers
 * come from maxima read at the start of each step and are then incremented in memory.
 */
using Garnono.Hamgamsaz.DAL.Garnono.Model;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels;
using Garnono.Hamgamsaz.DAL.Sepand.Model;
using Garnono.Hamgamsaz.Enums;
using Garnono.Hamgamsaz.DAL.Sepand.Viewmodels;
using Garnono.Hamgamsaz.DAL.Garnono.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Transactions;
using System.Data.Entity;

namespace Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.FactureService
{
    using Settings = global::Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Settings;

    public class SyncFactureService
    {
        /// <summary>
        /// Registers a customer in the accounting database for each member facture whose phone or
        /// tell number matches no cached customer. It also extends garnonoSetting.Customer, so
        /// later calls and the send step see the new rows.
        /// </summary>
        public void SyncMembers(List<SepandFacture> factures, GarnonoSettingViewModel garnonoSetting)
        {
            // With customer sending turned off, nothing is written and the cache is left as it is.
            if (!Settings.CurrentSetting.IsSendingCustomer)
                return;

            // This context is not enlisted in the send step's TransactionScope. Each new customer
            // is committed as soon as it is saved, even if a later send fails.
            using (GarnonoEntities garnonoContext = new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString))
            {
                // The cast to int? makes Max return null on an empty cache instead of throwing, so
                // the counter starts at 0 there. Example: cached Ids up to 40 give 40 here.
                int customerCodeCounter = garnonoSetting.Customer.Max(d => (int?)d.Id).GetValueOrDefault();

                foreach (var facture in factures)
                {
                    // Only MemberId values above 1 are treated as members. Factures with 0 or 1
                    // never create a customer.
                    if (facture.MemberId > 1)
                    {
                        // Matching is by substring: a customer matches when its Mobile or Tell
                        // contains the facture's MemberPhone or MemberTell, and empty facture
                        // values are skipped. Example: MemberPhone "9121234567" matches a stored
                        // Mobile "09121234567". A member with both values empty never matches, so
                        // each such facture adds another customer.
                        var existingContact = garnonoSetting.Customer
                            .FirstOrDefault(c => (!string.IsNullOrEmpty(facture.MemberPhone) && (
                                ((c.Mobile?.Contains(facture.MemberPhone) ?? false)) ||
                                ((c.Tell?.Contains(facture.MemberPhone) ?? false))
                                )) ||
                                (!string.IsNullOrEmpty(facture.MemberTell) && (
                                ((c.Mobile?.Contains(facture.MemberTell) ?? false)) ||
                                ((c.Tell?.Contains(facture.MemberTell) ?? false))
                                ))
                                );

                        if (existingContact == null)
                        {
                            // Example: with a highest cached Id of 40, the counter becomes 41 and
                            // SCode below becomes "42". Later new customers in the same call
                            // continue at 42 and 43.
                            customerCodeCounter++;

                            // FAccId is the Id of the first floating account whose Name equals the
                            // member name exactly, or 0 when none does. FPId ties the customer to
                            // the configured fiscal period.
                            var newContact = new C__Customer__
                            {
                                Name = facture.MemberName,
                                PhoneNo = facture.MemberTell,
                                CellPhone = facture.MemberPhone,
                                Address = facture.MemberAddress,
                                ParentId = 0,
                                IDate = DateTime.Now,
                                RegDate = DateTime.Now,
                                RegNo = "0",
                                MType = 1,
                                Type = 1,
                                AccId = "15001",
                                FAccId = garnonoSetting.FloatingAccount.FirstOrDefault(f => f.Name == facture.MemberName)?.Id ?? 0,
                                PrePayAccId = "0",
                                PreRcvAccId = "0",
                                PrePayDepr = 0,
                                PreRcvDepr = 0,
                                Credit = 0,
                                CStatus = 0,
                                Family = "",
                                NameI = "",
                                Title = "",
                                FaxNo = "",
                                RLoc = 0,
                                SCode = (customerCodeCounter + 1).ToString(),
                                Email = "",
                                EcCode = "",
                                CDesc = "",
                                CurrencyVal = 0,
                                CurrencyId = 0,
                                ZipCode = "",
                                InitBal = 0,
                                UserId = 1,
                                CGroup = 0,
                                SecId = 0,
                                ETime = DateTime.Now,
                                EDate = DateTime.Now,
                                LRes = 0,
                                DRes = 0,
                                TRes = "0",
                                Country = 0,
                                Province = 0,
                                Division = 0,
                                District = 0,
                                CPath = 0,
                                CSC = 0,
                                FDType = 0,
                                OType = 0,
                                CSex = 0,
                                EName = "",
                                CBank = "",
                                AB1 = 0,
                                AB2 = 0,
                                AB3 = 0,
                                AB4 = 0,
                                Picture = "",
                                FPId = Settings.CurrentSetting.FiscalPeriodId,
                                CVDate = DateTime.Now,
                                Nationality = 0,
                            };

                            // Saving once per customer lets the database assign newContact.Id
                            // before the cache entry below copies it.
                            garnonoContext.C__Customer__.Add(newContact);
                            garnonoContext.SaveChanges();

                            // Adding to the cache makes a later facture for the same phone in this
                            // batch match this row instead of inserting a duplicate.
                            // SendSeperatedFactures relies on finding it here.
                            garnonoSetting.Customer.Add(new CustomerViewModel { Id = newContact.Id, Name = newContact.Name, AccFullId = newContact.AccId, FaccId = newContact.FAccId.GetValueOrDefault(), Mobile = newContact.CellPhone, Tell = newContact.PhoneNo });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the whole send in one ambient transaction. CreateSalePercentage goes first, then
        /// the accumulated or separated writer chosen by IsAccumulateSending. The entities they add
        /// are only in the two contexts until the saves below run.
        /// </summary>
        public void SendFacturesToGarnono(List<SepandFacture> factures, GarnonoSettingViewModel garnonoSetting)
        {
            // Both contexts are created inside this scope and so enlist in it when they open
            // connections. With two separate connection strings, that can escalate the transaction
            // to a distributed one.
            using (TransactionScope scope = new TransactionScope())
            {
                using (GarnonoEntities garnonoContext = new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString))
                {
                    using (SepandEntities sepandContext = new SepandEntities(ConnectionString.GetConnectionStringForSepand().ModelConnectionString))
                    {
                        try
                        {
                            // This adds the percentage voucher to garnonoContext without saving
                            // it, so it commits or rolls back together with the factors.
                            CreateSalePercentage(factures, garnonoSetting, garnonoContext, sepandContext);

                            if (Settings.CurrentSetting.IsAccumulateSending)
                                SendAccumulatedFactures(factures, garnonoSetting, garnonoContext, sepandContext);
                            else
                                SendSeperatedFactures(factures, garnonoSetting, garnonoContext, sepandContext);

                            // The Garnono changes are saved before the synced flags, both inside
                            // the scope. A failure in either save leaves the scope incomplete.
                            garnonoContext.SaveChanges();
                            sepandContext.SaveChanges();
                            // Reached only when both saves succeed. Without Complete, disposing
                            // the scope rolls back every write made in it.
                            scope.Complete();
                        }
                        catch (Exception)
                        {
                            // Rethrowing leaves scope.Complete uncalled, so nothing from either
                            // context is committed and the caller gets the original exception.
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one balanced voucher for a commission on the batch: a debit article on the
        /// configured customer's account and a credit article on the revenue account, each for
        /// percentageAmount. Nothing is saved here.
        /// </summary>
        private void CreateSalePercentage(List<SepandFacture> factures, GarnonoSettingViewModel garnonoSetting, GarnonoEntities garnonoContext, SepandEntities sepandContext)
        {
            // Totals are summed as long and then widened to double. For example, totals of
            // 1,000,000 and 500,000 with a SalePercentage of 2 give 1,500,000 * 2 / 100 = 30,000.
            double totalFactureAmount = factures.Sum(f => (long)f.TotalPrice);
            // Convert.ToInt32 rounds a double to the nearest integer, with halves going to the
            // even neighbour. So 12.5 becomes 12 and 13.5 becomes 14. A null SalePercentage counts
            // as 0.
            int percentageAmount = Convert.ToInt32(totalFactureAmount * Settings.CurrentSetting.SalePercentage.GetValueOrDefault() / 100d);

            // An empty list sums to 0, so it returns here before Min and Max below, which would
            // throw on an empty sequence. A zero percentage also skips the voucher.
            if (percentageAmount == 0)
                return;

            // The three revenue settings are checked only once a nonzero amount has to be posted.
            // If any one is null, an Exception with a fixed message is thrown and the send's
            // transaction rolls back.
            if (Settings.CurrentSetting.RevenueDebitFloatingAccountId == null ||
                Settings.CurrentSetting.RevenueAccountId == null ||
                Settings.CurrentSetting.RevenueCreditFloatingAccountId == null)
                throw new Exception("لطفا موارد حساب درامد - حساب شناور مرکز هزینه درصد فروش - بدهکار و بستانکار، را معیین نمایید");

            PersianCalendar pc = new PersianCalendar();
            DateTime minDateTime = factures.Min(f => f.Date);
            DateTime maxDateTime = factures.Max(f => f.Date);
            // Dates are written in the Persian calendar as year-MM-dd, with only month and day
            // zero-padded. Example: month 7, day 3 of year 1402 gives "1402-07-03". The
            // description joins a fixed text with the earliest and latest facture dates.
            string fromDateTime = pc.GetYear(minDateTime) + "-" + pc.GetMonth(minDateTime).ToString("00") + "-" + pc.GetDayOfMonth(minDateTime).ToString("00");
            string toDateTime = pc.GetYear(maxDateTime) + "-" + pc.GetMonth(maxDateTime).ToString("00") + "-" + pc.GetDayOfMonth(maxDateTime).ToString("00");
            string description = " بابت درصد از فروش شعبه از تاریخ " + fromDateTime + " تا تاریخ " + toDateTime;
            // Max over a non-nullable column needs at least one existing voucher in the configured
            // fiscal period. With none, the query cannot produce a value and the call fails.
            int transactionSanadNoCounter = garnonoContext.C__Transaction__.Where(t => t.FPId == Settings.CurrentSetting.FiscalPeriodId).Max(d => d.SanadNo);
            // This is the highest article Id across all fiscal periods. The two new articles are
            // numbered ANo = max+1 and max+2.
            int articleId = garnonoContext.C__Article__.Max(d => d.Id);
            // contact must exist, since contact.AccId is read below without a null check. Its
            // account is the debit side of the voucher.
            var contact = garnonoContext.C__Customer__.Where(t => t.Id == Settings.CurrentSetting.CustomerId).FirstOrDefault();
            DateTime transactionDateTime = DateTime.Now;

            // The same list instance is set as the voucher's article collection before any items
            // are added. The articles added afterwards are therefore saved with the voucher.
            List<C__Article__> articles = new List<C__Article__>();
            // The voucher number is the period's maximum plus one, and TRes repeats it as text.
            // TDesc carries the sales center id. Balanced is set true because the two articles
            // below carry equal debit and credit.
            garnonoContext.C__Transaction__.Add(new C__Transaction__
            {
                SanadNo = transactionSanadNoCounter + 1,
                DCode = 0,
                SCode = 0,
                TDate = transactionDateTime,
                SDate = transactionDateTime,
                TStatus = 0,
                Committed = 0,
                Balanced = true,
                TCategory = 0,
                Type = 0,
                UserId = 1,
                UserId1 = 0,
                FPId = Settings.CurrentSetting.FiscalPeriodId,
                TDesc = Settings.CurrentSetting.SalesCenterId.ToString(),
                LRes = 0,
                DRes = 0,
                TRes = (transactionSanadNoCounter + 1).ToString(),
                C__Article__ = articles,
            });

            // Example: a highest article Id of 500 gives ANo 501 here and 502 for the credit
            // article.
            articleId++;
            articles.Add(new C__Article__
            {
                ANo = articleId,
                Debit = percentageAmount,
                Credit = 0,
                AccountId = contact.AccId,
                AB3 = Settings.CurrentSetting.RevenueDebitFloatingAccountId,
                AB4 = 0,
                PayType = 0,
                CheckId = 0,
                CashTransId = 0,
                InvSPId = 0,
                InvSTId = 0,
                InvSTAId = 0,
                InvBalId = 0,
                InvResId = 0,
                InvMTId = 0,
                UserId = 1,
                ADesc = description,
                ANote = "",
                CurrencyVal = percentageAmount,
                CurrencyId = 0,
                FPId = Settings.CurrentSetting.FiscalPeriodId,
                LRes = 0,
                DRes = 0,
                TRes = "",
                DDiff = 0,
                Intrest = 0,
                CRate = 1,
                BdgId = 0,
            });

            // The credit account's FullId is looked up by RevenueAccountId within the fiscal
            // period. AccountId stays null when no such account is found.
            articleId++;
            articles.Add(new C__Article__
            {
                ANo = articleId,
                Debit = 0,
                Credit = percentageAmount,
                AccountId = garnonoContext.C__Account__.Where(a => a.Id == Settings.CurrentSetting.RevenueAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.FullId,
                AB3 = Settings.CurrentSetting.RevenueCreditFloatingAccountId,
                AB4 = 0,
                PayType = 0,
                CheckId = 0,
                CashTransId = 0,
                InvSPId = 0,
                InvSTId = 0,
                InvSTAId = 0,
                InvBalId = 0,
                InvResId = 0,
                InvMTId = 0,
                UserId = 1,
                ADesc = description,
                ANote = "",
                CurrencyVal = percentageAmount,
                CurrencyId = 0,
                FPId = Settings.CurrentSetting.FiscalPeriodId,
                LRes = 0,
                DRes = 0,
                TRes = "",
                DDiff = 0,
                Intrest = 0,
                CRate = 1,
                BdgId = 0,
            });
        }

        /// <summary>
        /// Merges the batch into one sale factor per business day for the configured customer, with
        /// items merged by product and price. It then queues an IsSynced update for every source
        /// facture. Member details are not used on this path.
        /// </summary>
        private void SendAccumulatedFactures(List<SepandFacture> factures, GarnonoSettingViewModel garnonoSetting, GarnonoEntities garnonoContext, SepandEntities sepandContext)
        {
            // The nullable casts make empty tables start both counters at 0. SPArticle Ids are
            // also used below as AId values.
            int garnonoFactureCounter = garnonoContext.C__SPFactor__.Max(d => (int?)d.Id).GetValueOrDefault();
            int garnonoSPArticleCounter = garnonoContext.C__SPArticle__.Max(d => (int?)d.Id).GetValueOrDefault();
            // FactorNo is numbered per fiscal period, and this non-nullable Max needs at least one
            // factor already in that period.
            int maxGarnonoFactureNo = garnonoContext.C__SPFactor__.Where(f => f.FPId == Settings.CurrentSetting.FiscalPeriodId).Max(d => d.FactorNo);
            // First throws when the configured CustomerId is missing from the cache.
            var customer = garnonoSetting.Customer.First(c => c.Id == Settings.CurrentSetting.CustomerId);
            var mainAccountId = customer.AccFullId;

            // Reseeds both identities to the current maxima so that the rows inserted here
            // continue from max+1. AId is numbered from that same starting value.
            garnonoContext.Database.ExecuteSqlCommand(string.Format("DBCC CHECKIDENT ('[__SPArticle__]', RESEED, {0})", garnonoSPArticleCounter));
            garnonoContext.Database.ExecuteSqlCommand(string.Format("DBCC CHECKIDENT ('[__SPFactor__]', RESEED, {0})", garnonoFactureCounter));

            // A facture dated before 06:00 is counted in the previous day. Example: 02:30 on the
            // 11th groups with the 10th, and the key is midnight of the 10th. Totals, discounts
            // and rounding are summed per group, and the description records the lowest and
            // highest Sepand Id in it.
            foreach (var factureGroup in factures.GroupBy(f => f.Date.AddHours(-6).Date).Select(factureGroup => new SepandFacture
            {
                Date = factureGroup.Key,
                TotalPrice = factureGroup.Sum(x => x.TotalPrice),
                DiscountPrice = factureGroup.Sum(x => x.DiscountPrice),
                RoundAmount = factureGroup.Sum(x => x.RoundAmount),
                Description = $"Sepand Factor ID Range [{factureGroup.Min(x => x.Id)}..{factureGroup.Max(x => x.Id)}]",
                Items = factureGroup.SelectMany(x => x.Items).ToList(),
            }))
            {
                // Example: with a period maximum of 120, three day groups get FactorNo 121, 122
                // and 123.
                maxGarnonoFactureNo++;
                List<C__SPCost__> factureCosts = new List<C__SPCost__>();
                List<C__SPArticle__> factureArticles = new List<C__SPArticle__>();

                // The cost and article lists are attached empty and filled below. EF saves their
                // contents with the factor because they are the same instances.
                garnonoContext.C__SPFactor__.Add(new C__SPFactor__
                {
                    FactorNo = maxGarnonoFactureNo,
                    ReferenceNo = maxGarnonoFactureNo.ToString(),
                    SPDate = factureGroup.Date,
                    FactorType = 1,
                    Committed = 0,
                    SPReference = null,
                    AccountId = mainAccountId,
                    CustomerId = Settings.CurrentSetting.CustomerId,
                    AB0 = customer.FaccId,
                    AB1 = 0,
                    AB2 = Settings.CurrentSetting.SalesFloatingAccountId,
                    AB3 = 0,
                    AB4 = 0,
                    AB5 = 0,
                    Total = factureGroup.TotalPrice,
                    Discount = factureGroup.DiscountPrice,
                    Expense = factureGroup.RoundAmount,
                    SPDesc = factureGroup.Description,
                    CustomerName = customer.Name,
                    CustomerPhoneNo = "",
                    CustomerEcCode = "",
                    CustomerAddress = "",
                    CntNo = "0",
                    BNo = "0",
                    RONo = 0,
                    LRes = 0,
                    DRes = 0,
                    TRes = "0",
                    UserId = 1,
                    TS = 0,
                    ETime = factureGroup.Date,
                    EDate = factureGroup.Date,
                    TSDate = factureGroup.Date,
                    FPId = Settings.CurrentSetting.FiscalPeriodId,
                    BdgId = 0,
                    LId = 1,
                    SC = Settings.CurrentSetting.SalesCenterId,
                    BrokerId = 0,
                    BrokingId = 0,
                    FStatus = 0,
                    FactorSubType = 0,
                    C__SPCost__ = factureCosts,
                    C__SPArticle__ = factureArticles,
                });

                // The sign of the summed rounding selects the posting. A negative sum goes to the
                // rounding cost account with CType 2, and a positive sum to the rounding income
                // account with CType 1. Zero adds no cost row. Example: -300 posts Amount 300 as a
                // cost.
                if (factureGroup.RoundAmount < 0)
                    factureCosts.Add(new C__SPCost__
                    {
                        Amount = Math.Abs(factureGroup.RoundAmount),
                        CostAccount = garnonoContext.C__Account__.Where(a => a.Id == Settings.CurrentSetting.RoundingCostAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.FullId,
                        AB0 = Settings.CurrentSetting.RoundingCostFloatingAccountId,
                        AB1 = 0,
                        AB2 = Settings.CurrentSetting.SalesFloatingAccountId,
                        AB3 = 0,
                        AB4 = 0,
                        Acc1 = garnonoContext.C__Account__.Where(a => a.FullId == mainAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.Id ?? 0,
                        AB01 = customer.FaccId,
                        AB11 = 0,
                        AB21 = 0,
                        AB31 = 0,
                        AB41 = 0,
                        SPCDesc = "rounding fee",
                        CurrencyVal = 0,
                        CurrencyId = 0,
                        EType = 0,
                        CType = 2,
                        MType = 0,
                        EKId = garnonoContext.C__CntAddetiveRates__.Where(a => a.AccId1 == Settings.CurrentSetting.RoundingCostAccountId).FirstOrDefault()?.AId,
                        FPId = Settings.CurrentSetting.FiscalPeriodId,
                        AB5 = 0,
                        AB51 = 0,
                    });
                else if (factureGroup.RoundAmount > 0)
                    factureCosts.Add(new C__SPCost__
                    {
                        Amount = factureGroup.RoundAmount,
                        CostAccount = garnonoContext.C__Account__.Where(a => a.Id == Settings.CurrentSetting.RoundingIncomeAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.FullId,
                        AB0 = Settings.CurrentSetting.RoundingIncomeFloatingAccountId,
                        AB1 = 0,
                        AB2 = Settings.CurrentSetting.SalesFloatingAccountId,
                        AB3 = 0,
                        AB4 = 0,
                        Acc1 = garnonoContext.C__Account__.Where(a => a.FullId == mainAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.Id ?? 0,
                        AB01 = customer.FaccId,
                        AB11 = 0,
                        AB21 = 0,
                        AB31 = 0,
                        AB41 = 0,
                        SPCDesc = "rounding fee",
                        CurrencyVal = 0,
                        CurrencyId = 0,
                        EType = 0,
                        CType = 1,
                        MType = 0,
                        EKId = garnonoContext.C__CntAddetiveRates__.Where(a => a.AccId1 == Settings.CurrentSetting.RoundingIncomeAccountId).FirstOrDefault()?.AId,
                        FPId = Settings.CurrentSetting.FiscalPeriodId,
                        AB5 = 0,
                        AB51 = 0,
                    });

                // Lines with the same ProductId, UnitPrice, MerchandiseId and ProductType become
                // one line with summed quantity, discount and tax. Sales account and cost center
                // come from the first line in the group. Descriptions are joined with ", " only
                // before a nonblank one. Example: "a", null, "b" gives "a, b".
                foreach (var itemsGroup in factureGroup.Items.GroupBy(i => new { i.ProductId, i.UnitPrice, i.MerchandiseId, i.ProductType }).Select(itemsGroup => new SepandFactureItems
                {
                    ProductId = itemsGroup.Key.ProductId,
                    MerchandiseId = itemsGroup.Key.MerchandiseId,
                    ProductType = itemsGroup.Key.ProductType,
                    UnitPrice = itemsGroup.Key.UnitPrice,
                    Quantity = itemsGroup.Sum(x => x.Quantity),
                    DiscountPrice = itemsGroup.Sum(x => x.DiscountPrice),
                    TaxPrice = itemsGroup.Sum(x => x.TaxPrice),
                    Description = itemsGroup.Select(x => x.Description?.Trim()).Aggregate((x, y) => $"{x}{(string.IsNullOrWhiteSpace(y) ? "" : ", ")}{y}"),
                    CostCenterFloatingAccountId = itemsGroup.First().CostCenterFloatingAccountId,
                    SalesAccountId = itemsGroup.First().SalesAccountId,
                }))
                {
                    // AId values increase by one per merged line, continuing across all day
                    // groups.
                    garnonoSPArticleCounter++;

                    // SPADesc keeps at most the first 500 characters, and a null description
                    // becomes an empty string. ATotal is quantity times unit price before
                    // discount, while the discount goes to Remainder and tax to VTax. Example: 3 ×
                    // 25,000 gives 75,000.
                    factureArticles.Add(new C__SPArticle__
                    {
                        AId = garnonoSPArticleCounter,
                        MerchandiseId = itemsGroup.MerchandiseId,
                        Amount = itemsGroup.Quantity,
                        StockRoomId = Settings.CurrentSetting.StockRoomId,
                        TCode = 0,
                        UnitId = 1,
                        UnitPrice = itemsGroup.UnitPrice,
                        AuxAmount = 1,
                        ACC = itemsGroup.SalesAccountId,
                        AB0 = 0,
                        AB1 = 0,
                        AB2 = Settings.CurrentSetting.SalesFloatingAccountId,
                        AB3 = 0,
                        AB4 = 0,
                        AB5 = 0,
                        SPADesc = new string(itemsGroup.Description?.Take(500).ToArray()),
                        CurrencyVal = itemsGroup.UnitPrice,
                        CurrencyId = 0,
                        CRate = 1,
                        LRes = 0,
                        DRes = 0,
                        TRes = "0",
                        Remainder = itemsGroup.DiscountPrice,
                        RCVal = 0,
                        VTax = itemsGroup.TaxPrice,
                        VCharge = 0,
                        Percentage = 0,
                        LiquidDays = 0,
                        Guarantee = 0,
                        MId = 0,
                        ScheduleId = 0,
                        FPId = Settings.CurrentSetting.FiscalPeriodId,
                        ATotal = itemsGroup.Quantity * itemsGroup.UnitPrice,
                        ACTotal = itemsGroup.Quantity * itemsGroup.UnitPrice,
                    });
                }
            }

            // Every source facture is marked, not only one per group, because each was folded into
            // some day's factor.
            foreach (var facture in factures)
            {
                FACTURE sepandFacture = new FACTURE
                {
                    FACTURE_ID = facture.Id,
                    IsSynced = true,
                };

                // Attaching a key-only stub and flagging just IsSynced makes SaveChanges update
                // that column without loading the row. Each facture Id may appear only once in the
                // list, since attaching two entities with the same key to one context fails.
                sepandContext.FACTUREs.Attach(sepandFacture);
                sepandContext.Entry(sepandFacture).Property(x => x.IsSynced).IsModified = true;
            }
        }

        /// <summary>
        /// Writes one sale factor per facture, in list order, and queues each facture's IsSynced
        /// update right after it. When customer sending is on, member factures post to the matched
        /// member customer instead of the configured one.
        /// </summary>
        private void SendSeperatedFactures(List<SepandFacture> factures, GarnonoSettingViewModel garnonoSetting, GarnonoEntities garnonoContext, SepandEntities sepandContext)
        {
            int garnonoFactureCounter = garnonoContext.C__SPFactor__.Max(d => (int?)d.Id).GetValueOrDefault();
            int garnonoSPArticleCounter = garnonoContext.C__SPArticle__.Max(d => (int?)d.Id).GetValueOrDefault();
            int maxGarnonoFactureNo = garnonoContext.C__SPFactor__.Where(f => f.FPId == Settings.CurrentSetting.FiscalPeriodId).Max(d => d.FactorNo);
            // customerToSend is carried over between iterations, but it is read only under the
            // same MemberId and IsSendingCustomer condition that assigns it.
            CustomerViewModel customerToSend = null;
            var customer = garnonoSetting.Customer.First(c => c.Id == Settings.CurrentSetting.CustomerId);

            garnonoContext.Database.ExecuteSqlCommand(string.Format("DBCC CHECKIDENT ('[__SPArticle__]', RESEED, {0})", garnonoSPArticleCounter));
            garnonoContext.Database.ExecuteSqlCommand(string.Format("DBCC CHECKIDENT ('[__SPFactor__]', RESEED, {0})", garnonoFactureCounter));

            foreach (var facture in factures)
            {
                // The main account is reset to the configured customer's account for every
                // facture, so a previous member's account does not carry over.
                var mainAccountId = customer.AccFullId;
                if (facture.MemberId > 1)
                {
                    if (Settings.CurrentSetting.IsSendingCustomer)
                    {
                        // First throws when no cached customer matches, for example a member whose
                        // phone and tell are both empty. SyncMembers must have run on these
                        // factures first. It uses the same substring rule, so a phone contained in
                        // several customers resolves to the first one in cache order.
                        customerToSend = garnonoSetting.Customer.First(c => (!string.IsNullOrEmpty(facture.MemberPhone) && (
                                ((c.Mobile?.Contains(facture.MemberPhone) ?? false)) ||
                                ((c.Tell?.Contains(facture.MemberPhone) ?? false))
                                )) ||
                                (!string.IsNullOrEmpty(facture.MemberTell) && (
                                ((c.Mobile?.Contains(facture.MemberTell) ?? false)) ||
                                ((c.Tell?.Contains(facture.MemberTell) ?? false))
                                )));
                        mainAccountId = customerToSend.AccFullId;
                    }
                }

                maxGarnonoFactureNo++;
                List<C__SPCost__> factureCosts = new List<C__SPCost__>();
                List<C__SPArticle__> factureArticles = new List<C__SPArticle__>();

                // CustomerId, AB0 and CustomerName all switch on the same condition as above.
                // SPDesc appends the Sepand facture Id to the facture's own description.
                garnonoContext.C__SPFactor__.Add(new C__SPFactor__
                {
                    FactorNo = maxGarnonoFactureNo,
                    ReferenceNo = maxGarnonoFactureNo.ToString(),
                    SPDate = facture.Date,
                    FactorType = 1,
                    Committed = 0,
                    SPReference = null,
                    AccountId = mainAccountId,
                    CustomerId = facture.MemberId > 1 && Settings.CurrentSetting.IsSendingCustomer ? customerToSend.Id : Settings.CurrentSetting.CustomerId,
                    AB0 = facture.MemberId > 1 && Settings.CurrentSetting.IsSendingCustomer ? customerToSend.FaccId : customer.FaccId,
                    AB1 = 0,
                    AB2 = Settings.CurrentSetting.SalesFloatingAccountId,
                    AB3 = 0,
                    AB4 = 0,
                    AB5 = 0,
                    Total = facture.TotalPrice,
                    Discount = facture.DiscountPrice,
                    Expense = facture.RoundAmount,
                    SPDesc = facture.Description + "; Sepand Factor ID " + facture.Id,
                    CustomerName = facture.MemberId > 1 && Settings.CurrentSetting.IsSendingCustomer ? customerToSend.Name : customer.Name,
                    CustomerPhoneNo = "",
                    CustomerEcCode = "",
                    CustomerAddress = "",
                    CntNo = "0",
                    BNo = "0",
                    RONo = 0,
                    LRes = 0,
                    DRes = 0,
                    TRes = "0",
                    UserId = 1,
                    TS = 0,
                    ETime = facture.Date,
                    EDate = facture.Date,
                    TSDate = facture.Date,
                    FPId = Settings.CurrentSetting.FiscalPeriodId,
                    BdgId = 0,
                    LId = 1,
                    SC = Settings.CurrentSetting.SalesCenterId,
                    BrokerId = 0,
                    BrokingId = 0,
                    FStatus = 0,
                    FactorSubType = 0,
                    C__SPCost__ = factureCosts,
                    C__SPArticle__ = factureArticles,
                });

                // The rounding sign rule is the same as in the accumulated path. Here Acc1 and
                // AB01 follow the member's account when one was matched.
                if (facture.RoundAmount < 0)
                    factureCosts.Add(new C__SPCost__
                    {
                        Amount = Math.Abs(facture.RoundAmount),
                        CostAccount = garnonoContext.C__Account__.Where(a => a.Id == Settings.CurrentSetting.RoundingCostAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.FullId,
                        AB0 = Settings.CurrentSetting.RoundingCostFloatingAccountId,
                        AB1 = 0,
                        AB2 = Settings.CurrentSetting.SalesFloatingAccountId,
                        AB3 = 0,
                        AB4 = 0,
                        Acc1 = garnonoContext.C__Account__.Where(a => a.FullId == mainAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.Id ?? 0,
                        AB01 = facture.MemberId > 1 && Settings.CurrentSetting.IsSendingCustomer ? customerToSend.FaccId : customer.FaccId,
                        AB11 = 0,
                        AB21 = 0,
                        AB31 = 0,
                        AB41 = 0,
                        SPCDesc = "rounding fee",
                        CurrencyVal = 0,
                        CurrencyId = 0,
                        EType = 0,
                        CType = 2,
                        MType = 0,
                        EKId = garnonoContext.C__CntAddetiveRates__.Where(a => a.AccId1 == Settings.CurrentSetting.RoundingCostAccountId).FirstOrDefault()?.AId,
                        FPId = Settings.CurrentSetting.FiscalPeriodId,
                        AB5 = 0,
                        AB51 = 0,
                    });
                else if (facture.RoundAmount > 0)
                    factureCosts.Add(new C__SPCost__
                    {
                        Amount = facture.RoundAmount,
                        CostAccount = garnonoContext.C__Account__.Where(a => a.Id == Settings.CurrentSetting.RoundingIncomeAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.FullId,
                        AB0 = Settings.CurrentSetting.RoundingIncomeFloatingAccountId,
                        AB1 = 0,
                        AB2 = Settings.CurrentSetting.SalesFloatingAccountId,
                        AB3 = 0,
                        AB4 = 0,
                        Acc1 = garnonoContext.C__Account__.Where(a => a.FullId == mainAccountId && a.FPId == Settings.CurrentSetting.FiscalPeriodId).FirstOrDefault()?.Id ?? 0,
                        AB01 = facture.MemberId > 1 && Settings.CurrentSetting.IsSendingCustomer ? customerToSend.FaccId : customer.FaccId,
                        AB11 = 0,
                        AB21 = 0,
                        AB31 = 0,
                        AB41 = 0,
                        SPCDesc = "rounding fee",
                        CurrencyVal = 0,
                        CurrencyId = 0,
                        EType = 0,
                        CType = 1,
                        MType = 0,
                        EKId = garnonoContext.C__CntAddetiveRates__.Where(a => a.AccId1 == Settings.CurrentSetting.RoundingIncomeAccountId).FirstOrDefault()?.AId,
                        FPId = Settings.CurrentSetting.FiscalPeriodId,
                        AB5 = 0,
                        AB51 = 0,
                    });

                // Items are copied one to one, with no merging and no 500-character cut on the
                // description.
                foreach (var item in facture.Items)
                {
                    garnonoSPArticleCounter++;

                    factureArticles.Add(new C__SPArticle__
                    {
                        AId = garnonoSPArticleCounter,
                        MerchandiseId = item.MerchandiseId,
                        Amount = item.Quantity,
                        StockRoomId = Settings.CurrentSetting.StockRoomId,
                        TCode = 0,
                        UnitId = 1,
                        UnitPrice = item.UnitPrice,
                        AuxAmount = 1,
                        ACC = item.SalesAccountId,
                        AB0 = 0,
                        AB1 = 0,
                        AB2 = Settings.CurrentSetting.SalesFloatingAccountId,
                        AB3 = 0,
                        AB4 = 0,
                        AB5 = 0,
                        SPADesc = item.Description,
                        CurrencyVal = item.UnitPrice,
                        CurrencyId = 0,
                        CRate = 1,
                        LRes = 0,
                        DRes = 0,
                        TRes = "0",
                        Remainder = item.DiscountPrice,
                        RCVal = 0,
                        VTax = item.TaxPrice,
                        VCharge = 0,
                        Percentage = 0,
                        LiquidDays = 0,
                        Guarantee = 0,
                        MId = 0,
                        ScheduleId = 0,
                        FPId = Settings.CurrentSetting.FiscalPeriodId,
                        ATotal = item.Quantity * item.UnitPrice,
                        ACTotal = item.Quantity * item.UnitPrice,
                    });
                }

                // The update is queued per facture inside the loop. It is saved only by
                // SendFacturesToGarnono, after the Garnono changes.
                FACTURE sepandFacture = new FACTURE()
                {
                    FACTURE_ID = facture.Id,
                    IsSynced = true,
                };

                sepandContext.FACTUREs.Attach(sepandFacture);
                sepandContext.Entry(sepandFacture).Property(x => x.IsSynced).IsModified = true;
            }
        }
    }
}
