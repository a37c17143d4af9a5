/*
 * Finds or creates the top-level merchandise group (MLevel 0, G2 and G3 "0") whose name contains
 * the configured fragment followed by "(", and returns its G1 code for the current fiscal period.
 * A first lookup ignores the period and decides whether the group exists at all; a second one,
 * restricted to Settings.CurrentSetting.FiscalPeriodId, decides whether this period already has
 * its own row. The create-or-get method adds whichever row is missing and saves; the get method
 * only reads and throws when either lookup finds nothing. Each call opens and disposes its own
 * context.
 */
using Garnono.Hamgamsaz.DAL.Garnono.Model;
using System;
using System.Configuration;
using System.Linq;

namespace Garnono.Hamgamsaz.Services.Garnono
{
    public class GarnonoLevelZeroService
    {
        /// <summary>
        /// Built once per instance from app settings; if the key is missing, concatenating null
        /// leaves only the fixed prefix.
        /// </summary>
        private readonly string sepandLevelZeroCodeName = "سپند" + ConfigurationManager.AppSettings["SepandDistinctBranchId"];

        /// <summary>
        /// The fragment with the "(" that follows it in the group's name, so that branch 1 does not
        /// take branch 10's group.
        /// </summary>
        private string SepandLevelZeroNamePart => sepandLevelZeroCodeName + "(";

        public string CreateOrGetLevelZeroSepandCodeForCurrentFiscalPeriod()
        {
            using (var ctx = new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString))
            {
                // Matched by name because the row carries no other marker. FirstOrDefault has no
                // ordering, so when several periods hold copies, any one of them can come back;
                // only its Code, Name and G1 are used afterward.
                var primarySepandLevelZero = ctx.C__Merchandise__.FirstOrDefault(m => m.G2 == "0" && m.G3 == "0" && m.MLevel == 0 && m.Name.Contains(SepandLevelZeroNamePart));
                if (primarySepandLevelZero == null)
                {
                    // Ids are assigned by hand as max + 1 across the whole table; the int? cast
                    // makes Max return null on an empty table, which gives id 1.
                    var maxId = ctx.C__Merchandise__.Max(d => (int?)d.Id) ?? 0;
                    var id = maxId + 1;
                    // G1 is a string, so the level-zero rows are loaded with ToList before
                    // Convert.ToInt32 parses them. For example, G1 values "3" and "12" give maxG1
                    // 12 and code "13". A non-numeric G1 throws FormatException.
                    var maxG1 = ctx.C__Merchandise__.Where(m => m.G2 == "0" && m.G3 == "0" && m.MLevel == 0).ToList().Max(p => (int?)Convert.ToInt32(p.G1)) ?? 0;
                    var g1 = maxG1 + 1;
                    var code = g1.ToString();
                    // The new group's Code and G1 are equal, and its name is built from the same
                    // fragment plus "(", so later lookups through SepandLevelZeroNamePart find it.
                    ctx.C__Merchandise__.Add(new C__Merchandise__()
                    {
                        Id = id,
                        Code = code,
                        Name = "غذاهای " + sepandLevelZeroCodeName + "(هشدار : تغییر نام ندهید)",
                        UnitPrice = 0,
                        MaxPrice = 0,
                        MinPrice = 0,
                        UnitId = 0,
                        AuxUnitId = 0,
                        MType = 0,
                        ValuationId = 0,
                        MLevel = 0,
                        IsGroup = 1,
                        Blocked = 0,
                        G1 = code,
                        G2 = "0",
                        G3 = "0",
                        FPId = DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId,
                        LRes = 0,
                        DRes = 0,
                        TRes = "0",
                        AccountId = "0",
                        NoVat = 0,
                        ACode = "0",
                        G4 = "0",
                        G5 = "0",
                        G6 = "0",
                        G7 = "0",
                    });
                    ctx.SaveChanges();
                    return code;
                }
                else
                {
                    // The same filter plus the current period, because the row found above may
                    // belong to another period.
                    var sepandLevelZero = ctx.C__Merchandise__.FirstOrDefault(m => m.G2 == "0" && m.G3 == "0" && m.MLevel == 0 && m.FPId == DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId && m.Name.Contains(SepandLevelZeroNamePart));
                    if (sepandLevelZero == null)
                    {
                        var maxId = ctx.C__Merchandise__.Max(d => (int?)d.Id) ?? 0;
                        var id = maxId + 1;
                        // Copies Code, Name and G1 from the row found first, so the group keeps
                        // one code across periods while this period gets its own Id.
                        ctx.C__Merchandise__.Add(new C__Merchandise__()
                        {
                            Id = id,
                            Code = primarySepandLevelZero.Code,
                            Name = primarySepandLevelZero.Name,
                            UnitPrice = 0,
                            MaxPrice = 0,
                            MinPrice = 0,
                            UnitId = 0,
                            AuxUnitId = 0,
                            MType = 0,
                            ValuationId = 0,
                            MLevel = 0,
                            IsGroup = 1,
                            Blocked = 0,
                            G1 = primarySepandLevelZero.G1,
                            G2 = "0",
                            G3 = "0",
                            FPId = DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId,
                            LRes = 0,
                            DRes = 0,
                            TRes = "0",
                            AccountId = "0",
                            NoVat = 0,
                            ACode = "0",
                            G4 = "0",
                            G5 = "0",
                            G6 = "0",
                            G7 = "0",
                        });
                        ctx.SaveChanges();
                        // Returns the G1 just copied into the new row.
                        return primarySepandLevelZero.G1;
                    }
                    else
                        return sepandLevelZero.G1;

                }
            }
        }

        /// <summary>
        /// Runs the same two lookups but creates nothing, so a period that has not been set up yet
        /// ends in the exception. Both failures throw the same message, whether the group is
        /// missing everywhere or only in the current period.
        /// </summary>
        public string GetLevelZeroSepandCodeForCurrentFiscalPeriod()
        {
            using (var ctx = new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString))
            {
                var primarySepandLevelZero = ctx.C__Merchandise__.FirstOrDefault(m => m.G2 == "0" && m.G3 == "0" && m.MLevel == 0 && m.Name.Contains(SepandLevelZeroNamePart));
                if (primarySepandLevelZero == null)
                {
                    throw new Exception("کد سطح صفر نامعتبر می باشد");
                }
                else
                {
                    var sepandLevelZero = ctx.C__Merchandise__.FirstOrDefault(m => m.G2 == "0" && m.G3 == "0" && m.MLevel == 0 && m.FPId == DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId && m.Name.Contains(SepandLevelZeroNamePart));
                    if (sepandLevelZero == null)
                    {
                        throw new Exception("کد سطح صفر نامعتبر می باشد");
                    }
                    else
                        return sepandLevelZero.G1;

                }
            }
        }
    }
}
