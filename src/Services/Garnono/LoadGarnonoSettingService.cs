/*
 * Loads lookup lists from a database through an Entity Framework context and returns them as view
 * models. GetGarnonoSetting fills one settings model with lists of sales centers, stock rooms,
 * customers, accounts and floating accounts, most of them filtered by a fiscal period id.
 * GetGarnonoFiscalPeriod returns the fiscal periods themselves, so a caller can list the periods
 * first and then pass a chosen Id back in. Each method opens its own context from the connection
 * string helper and disposes it before returning, and every query is run with ToList inside that
 * using block.
 */
namespace Garnono.Hamgamsaz.Services.Garnono

{
    using System;
    using System.Data.Entity;
    using System.Linq;
    using global::Garnono.Hamgamsaz.DAL.Garnono.ViewModels;
    using System.Collections.Generic;
    using DAL.Garnono.Model;

    public class LoadGarnonoSettingService
    {
        /// <summary>
        /// A zero or negative period id returns an empty model without opening the database. Any
        /// other id runs ten separate queries on one context, one for each list property.
        /// </summary>
        public GarnonoSettingViewModel GetGarnonoSetting(Int16 fiscalPeriodId)
        {
            if (fiscalPeriodId <= 0)
            {
                return new GarnonoSettingViewModel();
            }

            // The ToList calls must stay inside this using block, because a query that has not run
            // yet would fail once the context is disposed.
            using (GarnonoEntities ctx = new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString))
            {
                GarnonoSettingViewModel newModel = new GarnonoSettingViewModel
                {
                    SalesCenter =
                        (from s in ctx.C__SleOrganization__
                            where s.FPId == fiscalPeriodId
                            select new SalesCenterViewModel
                            {
                                Id = s.Id,
                                Name = s.Name
                            }).ToList(),
                    StockRoom =
                        (from s in ctx.C__StockRoom__
                            where s.FPId == fiscalPeriodId && s.Id > 0
                            select new StockRoomViewModel
                            {
                                Id = s.Id,
                                Name = s.Name
                            }).ToList(),
                    Customer =
                        (from c in ctx.C__Customer__
                            where c.Id > 0
                            select new CustomerViewModel
                            {
                                // Customers are not filtered by fiscal period, only by a positive
                                // Id, and a null FAccId becomes 0.
                                Id = c.Id,
                                Name = c.Name,
                                AccFullId = c.AccId,
                                FaccId = c.FAccId ?? 0,
                                Mobile = c.CellPhone,
                                Tell = c.PhoneNo
                            }).ToList(),
                    CostCenterFloatingAccount =
                        (from c in ctx.C__AccBind__
                            where c.CLength == 0 && c.Id > 0
                            select new CostCenterFloatingAccountViewModel
                            {
                                // Cost center floating accounts are all AccBind rows with CLength
                                // 0 and a positive Id, with no period filter.
                                Id = c.Id,
                                Name = c.Name
                            }).ToList(),

                    SalesFloatingAccount =
                        (from c in ctx.C__AccBind__
                            where c.CLength == 0 && c.Id > 0
                            select new SalesFloatingAccountViewModel
                            {
                                // Uses the same filter as the cost center list, so both lists hold
                                // the same rows.
                                Id = c.Id,
                                Name = c.Name
                            }).ToList(),
                    SalesAccount =
                        (from t1 in ctx.C__AccSetDetail__
                            join t2 in ctx.C__Account__ on t1.AccId equals t2.FullId
                            where
                                t1.SetId == 3 && t1.FPId == fiscalPeriodId && t2.FPId == fiscalPeriodId && t1.Id > 0 &&
                                t2.Id > 0
                            select new SalesAccountViewModel
                            {
                                // An account counts as a sales account when its FullId matches the
                                // AccId of a set-detail row with SetId 3, with both rows in the
                                // given period. Because this is a join, an account matched by two
                                // such rows appears twice, and a null account Id becomes 0.
                                Id = t2.Id ?? 0,
                                Name = t2.Name
                            }).ToList(),
                    Account =
                        (from s in ctx.C__Account__
                            where s.FPId == fiscalPeriodId && s.AccLevel > 0
                            select new AccountViewModel
                            {
                                // Rows with a null or zero AccLevel are left out by the AccLevel >
                                // 0 test. Code carries the account's FullId.
                                Id = s.Id ?? 0,
                                Name = s.Name,
                                Level = s.AccLevel ?? 0,
                                Code = s.FullId
                            }).ToList(),

                    FloatingAccount =
                        (from c in ctx.C__AccBind__
                            where c.Id > 0
                            select new FloatingAccountViewModel
                            {
                                // Takes every AccBind row with a positive Id, whatever its CLength
                                // or period.
                                Id = c.Id,
                                Name = c.Name
                            }).ToList(),
                    RevenueAccount =
                        (from c in ctx.C__Account__
                            where c.FPId == fiscalPeriodId
                            select new RevenueAccountViewModel
                            {
                                // Lists every account in the period, with no level or Id filter,
                                // so null Ids show up as 0.
                                Id = c.Id ?? 0,
                                Name = c.Name
                            }).ToList(),

                    RevenueFloatingAccount =
                        (from a in ctx.C__AccBind__
                            where a.CLength == 0 && a.FPId == fiscalPeriodId && a.Id > 0
                            select new RevenueFloatingAccountViewModel
                            {
                                // Unlike the other AccBind lists, this one is also restricted to
                                // the given period.
                                Id = a.Id,
                                Name = a.Name
                            }).ToList(),
                };
                return newModel;
            }
        }

        public List<FiscalPeriodViewModel> GetGarnonoFiscalPeriod()
        {
            List<FiscalPeriodViewModel> model = new List<FiscalPeriodViewModel>();

            using (GarnonoEntities ctx = new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString))
            {
                model = (from p in ctx.C__FiscalPeriod__
                         where p.Id > 0
                         select new FiscalPeriodViewModel
                         {
                             Id = p.Id,
                             EndDate = p.EndDate ?? DateTime.Now,
                             StartDate = p.StartDate ?? DateTime.Now,
                             Name = p.Name
                         }).ToList();
            }

            return model;
        }
    }
}
