using System;
using System.IO;
using Garnono.Hamgamsaz.DAL.Garnono.Model;
using Garnono.Hamgamsaz.DAL.Sepand.Model;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.Model;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Settings;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garnono.Hamgamsaz.Tests
{
    /// <summary>
    /// Gives each test fresh catalogs, made from the sample scripts in a folder of its own, and
    /// runs the program's start as the command line does.
    /// </summary>
    public abstract class CatalogTest : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "hamgamsaz-" + Guid.NewGuid().ToString("N"));

        protected CatalogTest()
        {
            Environment.SetEnvironmentVariable("HAMGAMSAZ_DATA", folder);
            CurrentSetting.ResetSetting();
            ConnectionString.SetConnectionString();
        }

        public void Dispose()
        {
            SqliteConnection.ClearAllPools();
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Runs Program.Main and returns its exit code with what it printed.
        /// </summary>
        protected static (int Code, string Output) Run(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                return (Program.Main(args), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>
        /// Saves branch 1's settings in fiscal period 2 of the sample catalogs through the start.
        /// </summary>
        protected static void SaveSetting(bool isAccumulateSending = true, bool isSendingCustomer = true, string fiscalPeriodId = "2", string sepandBranchId = "1")
        {
            var result = Run("save-setting", "sepandBranchId=" + sepandBranchId, "salesCenterId=1", "fiscalPeriodId=" + fiscalPeriodId, "stockRoomId=1", "isAccumulateSending=" + isAccumulateSending,
                "customerId=1", "costCenterFloatingAccountId=1", "salesFloatingAccountId=2", "salesAccountId=3", "roundingCostAccountId=5", "roundingCostFloatingAccountId=1",
                "roundingIncomeAccountId=4", "roundingIncomeFloatingAccountId=2", "salePercentage=2", "revenueAccountId=6", "revenueDebitFloatingAccountId=4",
                "revenueCreditFloatingAccountId=4", "deliveryPriceAccountId=7", "servicePriceAccountId=7", "isSendingCustomer=" + isSendingCustomer);
            Assert.True(result.Code == 0, result.Output);
        }

        /// <summary>
        /// Runs a command and fails the test with its output when it does not succeed.
        /// </summary>
        protected static string RunOk(params string[] args)
        {
            var result = Run(args);
            Assert.True(result.Code == 0, result.Output);
            return result.Output;
        }

        protected static GarnonoEntities Garnono() => new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString);

        protected static SepandEntities Sepand() => new SepandEntities(ConnectionString.GetConnectionStringForSepand().ModelConnectionString);

        protected static SepandGarnonoMiddleEntities Middle() => new SepandGarnonoMiddleEntities(ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString);
    }
}
