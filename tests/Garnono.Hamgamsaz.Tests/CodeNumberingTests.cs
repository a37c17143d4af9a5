/*
 * Checks, without any catalog, how SyncCategory and SyncProduct set a merchandise's group and code
 * from the last group used and from whether the entry is already synced.
 */
using System;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Products;
using Garnono.Hamgamsaz.Enums;
using Xunit;

namespace Garnono.Hamgamsaz.Tests
{
    /// <summary>
    /// The merchandise code rule of SyncCategory and SyncProduct: G1+G2+G3, each new entry taking
    /// the next three-digit group.
    /// </summary>
    public class CodeNumberingTests
    {
        [Fact]
        public void NewEntriesTakeTheNextGroupAndSyncedOnesKeepTheirCode()
        {
            // An unsynced category given last group 004 takes 005, so its code is G1 plus G2: 2 +
            // 005 = 2005.
            SyncCategory category = new SyncCategory("پیتزا", 1, 0, ProductTypes.WareCategory, "2", "004", "0", "", false);
            // The product inherits its category's G2 and moves from 009 to 010, giving 2 + 005 +
            // 010 = 2005010.
            SyncProduct product = new SyncProduct("پیتزا مخصوص", 1, 250000, ProductTypes.Ware, "2", category.G2, "009", "", false);
            // An already synced product keeps the G3 and code it is given.
            SyncProduct synced = new SyncProduct("نوشابه", 2, 30000, ProductTypes.Ware, "2", "003", "001", "2003001", true);

            Assert.Equal(("005", "2005"), (category.G2, category.Code));
            Assert.Equal(("010", "2005010"), (product.G3, product.Code));
            Assert.Equal(("001", "2003001"), (synced.G3, synced.Code));
            // 999 has no three-digit successor, so construction is expected to throw.
            Assert.Throws<Exception>(() => new SyncProduct("x", 3, 0, ProductTypes.Ware, "2", "005", "999", "", false));
        }
    }
}
