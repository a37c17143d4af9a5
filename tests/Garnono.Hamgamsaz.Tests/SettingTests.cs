/*
 * Tests the connection-string checks, the option lists the settings service offers, and saving and
 * loading per-branch settings against the fresh sample catalogs CatalogTest prepares. Some checks
 * call SettingService and ConnectionString directly, while others go through Run and RunOk and
 * read the exit code and printed text. The connection test edits the process's app settings
 * through reflection and moves Ras.cfg aside. It restores both in finally blocks, so later tests
 * see the configuration they expect.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Settings;
using Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.Settings;
using Xunit;

namespace Garnono.Hamgamsaz.Tests
{
    /// <summary>
    /// The connection strings, the lists the settings screen shows, and the per-branch settings
    /// stored in the middle database.
    /// </summary>
    public class SettingTests : CatalogTest
    {
        [Fact]
        public void ConnectionStringsAreRefusedWithoutRasCfgOrADatabaseName()
        {
            Assert.Contains("initial catalog=Sepand;", ConnectionString.GetConnectionStringForSepand().ModelConnectionString);
            Assert.Contains("initial catalog=SepandGarnonoMiddle;", ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString);
            Assert.Equal("Garnono", ConnectionString.GetConnectionStringForGarnono().DatabaseName);

            NameValueCollection appSettings = ConfigurationManager.AppSettings;
            // AppSettings is read-only at run time; clearing the non-public IsReadOnly flag lets
            // the test overwrite entries in place for this process.
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(appSettings, false);
            // The original values are kept so the finally block can put them back even when an
            // assertion fails.
            string middleName = appSettings["SepandMiddleDatabaseName"];
            string garnonoString = appSettings["GarnonoConnectionString"];
            try
            {
                // A Garnono connection string that names its catalog is accepted: branches still
                // succeeds and the database name stays Garnono.
                appSettings["GarnonoConnectionString"] = "data source=localhost; Initial Catalog=Garnono;user id=sa;password=;";
                Assert.Contains("سال مالی", RunOk("branches"));
                Assert.Equal("Garnono", ConnectionString.GetConnectionStringForGarnono().DatabaseName);
                // Without an Initial Catalog the start exits with 1 and prints the
                // missing-database message instead of running the command.
                appSettings["GarnonoConnectionString"] = "data source=localhost;user id=sa;password=;";
                Assert.Equal((1, "لطفا نام دیتابیس پیوست و سپند - میانه را مشخص نمایید"), Trimmed(Run("branches")));
                appSettings["GarnonoConnectionString"] = garnonoString;
                // An empty middle database name gives the same refusal, so either missing name
                // stops the start.
                appSettings["SepandMiddleDatabaseName"] = "";
                Assert.Equal((1, "لطفا نام دیتابیس پیوست و سپند - میانه را مشخص نمایید"), Trimmed(Run("branches")));
            }
            finally
            {
                appSettings["SepandMiddleDatabaseName"] = middleName;
                appSettings["GarnonoConnectionString"] = garnonoString;
            }

            // Ras.cfg must sit in the test's base directory; moving it aside makes the start exit
            // with 1, and moving it back in finally keeps the other tests working.
            string rasCfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ras.cfg");
            File.Move(rasCfg, rasCfg + ".moved");
            try
            {
                Assert.Equal((1, "در مسیر نصب برنامه موجود نمی باشد RAS.cfg فایل"), Trimmed(Run("branches")));
            }
            finally
            {
                File.Move(rasCfg + ".moved", rasCfg);
            }
        }

        [Fact]
        public void BranchesAndFiscalPeriodsComeFromBothCatalogs()
        {
            // GetBaseSetting gathers branches and fiscal periods into one BaseSetting, both in
            // ascending id order in the sample data.
            BaseSetting baseSetting = new SettingService().GetBaseSetting();

            Assert.Equal(new[] { "1 شعبه مرکزی", "2 شعبه ونک" }, baseSetting.SepandBranches.Select(b => b.Id + " " + b.Name));
            Assert.Equal(new[] { 1, 2 }, baseSetting.FiscalPeriod.Select(p => p.Id));
            Assert.Equal(new DateTime(2026, 3, 21), baseSetting.FiscalPeriod[1].StartDate);
            Assert.Contains("شعبه 2: شعبه ونک", RunOk("branches"));
        }

        [Fact]
        public void OptionsAreListedPerFiscalPeriodAndNoneForAnIdOfZero()
        {
            SettingService settingService = new SettingService();
            // Fiscal period 2 filters the option lists to that period's rows; the customer list
            // holds two entries that share one account id.
            var options = settingService.GetGarnonoSetting(2);

            Assert.Equal(new[] { 1, 2 }, options.SalesCenter.Select(s => s.Id));
            Assert.Equal(new[] { "انبار رستوران" }, options.StockRoom.Select(s => s.Name));
            Assert.Equal(new[] { "15001", "15001" }, options.Customer.Select(c => c.AccFullId));
            Assert.Equal(new[] { 1, 2, 4 }, options.CostCenterFloatingAccount.Select(a => a.Id));
            Assert.Equal(new[] { 1, 2, 4 }, options.SalesFloatingAccount.Select(a => a.Id));
            // Sales accounts differ per period: period 2 offers 3 and 7, period 1 only 3.
            Assert.Equal(new[] { 3, 7 }, options.SalesAccount.Select(a => a.Id));
            Assert.Equal(7, options.Account.Count);
            Assert.Equal("1101 - صندوق - سطح3", options.Account[0].Name);
            Assert.Equal(5, options.FloatingAccount.Count);
            Assert.Equal(8, options.RevenueAccount.Count);
            Assert.Equal(new[] { 1, 2, 4 }, options.RevenueFloatingAccount.Select(a => a.Id));
            Assert.Equal(new[] { 3 }, settingService.GetGarnonoSetting(1).SalesAccount.Select(a => a.Id));

            // Id 0 matches no fiscal period, so the lists come back empty rather than throwing.
            var none = settingService.GetGarnonoSetting(0);
            Assert.Empty(none.SalesCenter);
            Assert.Empty(none.Customer);
            // The options command prints each list under its name as id: name lines; carriage
            // returns are removed so the check holds with either line ending.
            Assert.Contains("SalesAccount:\n  3: فروش غذا", RunOk("options", "2").Replace("\r", ""));
        }

        [Fact]
        public void BranchSettingsAreSavedUpdatedAndLoaded()
        {
            // With nothing saved yet, load-setting reports a first run and leaves IsSettingLoads
            // false.
            Assert.Contains("اولین اجرای برنامه", RunOk("load-setting"));
            Assert.False(CurrentSetting.IsSettingLoads);

            // Three saves touch two branches: the third overwrites branch 1's row, so the table
            // holds two rows and branch 1 ends with IsAccumulateSending false.
            SaveSetting(sepandBranchId: "2", fiscalPeriodId: "1");
            SaveSetting(isAccumulateSending: true);
            SaveSetting(isAccumulateSending: false);
            using (var middle = Middle())
            {
                Assert.Equal(2, middle.Settings.Count());
                Assert.False(middle.Settings.Single(s => s.SepandBranchId == 1).IsAccumulateSending);
            }

            // Loading branch 1 fills the static CurrentSetting from its row: fiscal period 2, sale
            // percentage 2, revenue account 6 and no revenue project.
            string output = RunOk("load-setting", "1");
            Assert.Contains("IsAccumulateSending: False", output);
            Assert.Equal(((int?)1, (short)2, (int?)2, (int?)6, (int?)null), (CurrentSetting.SepandBranchId, CurrentSetting.FiscalPeriodId, CurrentSetting.SalePercentage, CurrentSetting.RevenueAccountId, CurrentSetting.RevenueProjectId));
            // Loading branch 2 replaces those static values, so the fiscal period becomes 1.
            RunOk("load-setting", "2");
            Assert.Equal((short)1, CurrentSetting.FiscalPeriodId);
        }

        /// <summary>
        /// Surrounding newlines and spaces are dropped so printed messages compare exactly.
        /// </summary>
        private static (int, string) Trimmed((int Code, string Output) result) => (result.Code, result.Output.Trim());
    }
}
