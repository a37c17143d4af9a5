/*
 * Copies product categories and their products from the Sepand source into Garnono merchandise
 * rows for the current fiscal period, and records each newly mapped item in the middle database.
 * GetSyncedAndNotSyncedProducts first reads every mapping row from the middle database and turns
 * the Sepand categories into SyncCategory objects. Items already mapped keep their stored codes,
 * and new ones are built from the last used level-one and level-two codes.
 * StartSyncProductFromSepandToGarnono then checks the settings and the level-zero code, inserts
 * group and product rows whose code is not yet in Garnono, adds mapping rows for unsynced items,
 * and saves both databases inside one transaction scope.
 */
using Garnono.Hamgamsaz.DAL.Garnono.Model;
using Garnono.Hamgamsaz.DAL.Sepand.Viewmodels;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.Model;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels;
using Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Products;
using Garnono.Hamgamsaz.Enums;
using Garnono.Hamgamsaz.Services.Garnono;
using Garnono.Hamgamsaz.Services.Sepand;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;

namespace Garnono.Hamgamsaz.Services.SepandGarnonoMiddle.ProductService
{
    /// <summary>
    /// Holds only the two helper services made in the constructor; each sync call opens its own
    /// database contexts, so no database state is kept between calls.
    /// </summary>
    public class SyncProductService
    {
        /// <summary>
        /// Supplies the Sepand categories, each carrying its nested products, that drive the whole
        /// sync.
        /// </summary>
        private LoadSepandDataService loadSepandDataService;

        /// <summary>
        /// Supplies the level-zero code that is passed into every SyncCategory and SyncProduct and
        /// used to filter existing Garnono merchandise.
        /// </summary>
        private GarnonoLevelZeroService garnonoLevelZeroService;
        public SyncProductService()
        {
            loadSepandDataService = new LoadSepandDataService();

            garnonoLevelZeroService = new GarnonoLevelZeroService();
        }

        /// <summary>
        /// Settings must be loaded before calling; any failure throws, and no row is committed to
        /// either database.
        /// </summary>
        public void StartSyncProductFromSepandToGarnono()
        {
            // A positive fiscal period id is required because it filters existing merchandise and
            // units and is written as FPId on every new row.
            if (!DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.IsSettingLoads ||
                DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId <= 0)
            {
                throw new Exception("تنظمیات لود نشده است");
            }

            var sepandAllCategories = loadSepandDataService.GetSepandSyncableProducts();

            var levelZeroMainSepandCategoryCode = garnonoLevelZeroService.CreateOrGetLevelZeroSepandCodeForCurrentFiscalPeriod();

            // Convert.ToInt32 throws a FormatException for a non-numeric code instead of returning
            // a value, so only numeric codes reach the comparison; "0" or "-1" are rejected here.
            if (string.IsNullOrEmpty(levelZeroMainSepandCategoryCode) ||
                Convert.ToInt32(levelZeroMainSepandCategoryCode) <= 0)
            {
                throw new Exception("کد سطح صفر نامعتبر می باشد");
            }

            // Runs in its own middle-database context before the transaction opens, so all codes
            // are worked out before any write.
            var garnonoAllCategories = GetSyncedAndNotSyncedProducts(sepandAllCategories, levelZeroMainSepandCategoryCode);

            // Both contexts run inside this scope; if Complete is not reached, disposing the scope
            // rolls back the changes in both databases.
            using (TransactionScope transaction = new TransactionScope())
            {
                using (SepandGarnonoMiddleEntities middleContext = new SepandGarnonoMiddleEntities(ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString))
                {
                    using (GarnonoEntities garnonoContext = new GarnonoEntities(ConnectionString.GetConnectionStringForGarnono().ModelConnectionString))
                    {
                        try
                        {
                            int garnonoMerchandiseId = 0;

                            // The cast to int? makes Max return null on an empty table, giving 0
                            // so the first new row gets Id 1. Ids are assigned by hand from this
                            // counter: a max of 120 and three new rows give 121, 122 and 123.
                            garnonoMerchandiseId = garnonoContext.C__Merchandise__.Max(d => (int?)d.Id) ?? 0;

                            // Deferred query: each Any call below runs against the database and
                            // sees only saved rows, not the rows added earlier in this loop.
                            var existingGarnonoProducts = garnonoContext.C__Merchandise__.Where(m => m.FPId == DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId &&
                                                                                              m.G1 == levelZeroMainSepandCategoryCode);

                            // Group rows use the unit whose Id is 0 in this fiscal period; the
                            // result is null when that unit is missing.
                            short? pardisUnitId = garnonoContext.C__Unit__.FirstOrDefault(u => u.Id == 0 && u.FPId == DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId)?.Id;

                            // Product rows use the first unit of this fiscal period whose name
                            // contains the given text.
                            short? defaultUnitId = garnonoContext.C__Unit__.FirstOrDefault(u => u.Name.Contains("عدد") && u.FPId == DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId)?.Id;

                            // Both units must exist, which is why the short casts in the row
                            // initializers below cannot fail on null.
                            if (pardisUnitId == null || defaultUnitId == null)
                            {
                                throw new Exception("واحد شمارش عدد و یا پیش فرص در این دوره مالی در پیوست وجود ندارد");
                            }
                            foreach (var category in garnonoAllCategories)
                            {
                                // A category becomes a group row (MLevel 1, IsGroup 1) only when
                                // no merchandise with its code exists for this fiscal period and
                                // level-zero code; an existing row is left unchanged, not updated.
                                if (!existingGarnonoProducts.Any(m => m.Code == category.Code))
                                {
                                    garnonoMerchandiseId++;
                                    garnonoContext.C__Merchandise__.Add(new C__Merchandise__
                                    {
                                        Id = garnonoMerchandiseId,
                                        Code = category.Code,
                                        Name = category.Name,
                                        UnitId = (short)pardisUnitId,
                                        AuxUnitId = 0,
                                        MType = 0,
                                        ValuationId = 0,
                                        UnitPrice = 0,
                                        MaxPrice = 0,
                                        MinPrice = 0,
                                        MLevel = 1,
                                        IsGroup = 1,
                                        Blocked = 0,
                                        G1 = category.G1,
                                        G2 = category.G2,
                                        G3 = category.G3,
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
                                        G7 = "0"
                                    });
                                }

                                // Mapping rows depend only on IsSynced, not on the Garnono check
                                // above, so an item whose code is already in Garnono still gets
                                // its mapping recorded.
                                if (!category.IsSynced)
                                {
                                    middleContext.WareMerchandises.Add(new WareMerchandise
                                    {
                                        Code = category.Code,
                                        G1 = category.G1,
                                        G2 = category.G2,
                                        G3 = category.G3,
                                        MerchandiseTypeId = (byte)category.ProductType,
                                        SepandId = category.SepandId
                                    });
                                }


                                foreach (var product in category.Products)
                                {
                                    // Products become level-two, non-group rows priced from
                                    // Sepand; Ware items get AuxUnitId 1 and every other type 0.
                                    if (!existingGarnonoProducts.Any(m => m.Code == product.Code))
                                    {
                                        garnonoMerchandiseId++;
                                        garnonoContext.C__Merchandise__.Add(new C__Merchandise__
                                        {
                                            Id = garnonoMerchandiseId,
                                            Code = product.Code,
                                            Name = product.Name,
                                            UnitPrice = product.Price,
                                            MaxPrice = 0,
                                            MinPrice = 0,
                                            UnitId = (short)defaultUnitId,
                                            AuxUnitId = product.ProductType == ProductTypes.Ware ? (short)1 : (short)0,
                                            MType = GetMType(product.ProductType),
                                            ValuationId = 0,
                                            MLevel = 2,
                                            IsGroup = 0,
                                            Blocked = 0,
                                            G1 = product.G1,
                                            G2 = product.G2,
                                            G3 = product.G3,
                                            FPId = DAL.SepandGarnonoMiddle.ViewModels.Settings.CurrentSetting.FiscalPeriodId,
                                            LName = "",
                                            TNum = "",
                                            BarCode = "",
                                            IranCode = "",
                                            MDesc = "",
                                            MPicture = "",
                                            Control = 0,
                                            LRes = 0,
                                            DRes = 0,
                                            TRes = "0",
                                            AccountId = "0",
                                            NoVat = 0,
                                            ACode = "0",
                                            G4 = "0",
                                            G5 = "0",
                                            G6 = "0",
                                            G7 = "0"
                                        });
                                    }

                                    if (!product.IsSynced)
                                    {
                                        middleContext.WareMerchandises.Add(new WareMerchandise
                                        {
                                            Code = product.Code,
                                            G1 = product.G1,
                                            G2 = product.G2,
                                            G3 = product.G3,
                                            MerchandiseTypeId = (byte)product.ProductType,
                                            SepandId = product.SepandId
                                        });
                                    }
                                }
                            }

                            // Garnono is saved before the middle database; an exception in either
                            // save skips Complete, so neither set of changes is committed.
                            garnonoContext.SaveChanges();

                            middleContext.SaveChanges();

                            transaction.Complete();
                        }
                        catch (Exception)
                        {
                            // Rethrowing keeps the original stack trace, and the using blocks
                            // still dispose both contexts and the uncompleted scope.
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ware and any type not listed give 1; Description and Service both give 6.
        /// </summary>
        private short GetMType(ProductTypes productTypes)
        {
            short mType = 1;//عادی

            switch (productTypes)
            {
                case ProductTypes.Ware:
                    mType = 1;
                    break;
                case ProductTypes.Description:
                    mType = 6;
                    break;
                case ProductTypes.Service:
                    mType = 6;
                    break;
                default:
                    mType = 1;
                    break;
            }

            return mType;
        }


        /// <summary>
        /// Builds the sync list without writing anything: mapped items keep their stored G2, G3 and
        /// Code and are marked synced, while unmapped items get an empty Code and codes built from
        /// counters.
        /// </summary>
        private List<SyncCategory> GetSyncedAndNotSyncedProducts(List<SepandSyncCategoryViewModel> sepandAllProducts, string levelZeroMainSepandCategoryCode)
        {
            List<WareMerchandise> localProducts = new List<WareMerchandise>();

            using (SepandGarnonoMiddleEntities middleContext = new SepandGarnonoMiddleEntities(ConnectionString.GetConnectionStringForSepandMiddle().ModelConnectionString))
            {
                // Loads every mapping row at once, so all lookups below run in memory against this
                // list.
                localProducts = middleContext.WareMerchandises.ToList();
            }

            // Highest level-one code over all mapping rows, padded to three digits: G2 values
            // "001" and "004" give "004"; an empty table gives "000".
            var lastCategoryCodeInLevelOne = localProducts.Count == 0 ? "000" : localProducts.Max(p => Convert.ToInt32(p.G2)).ToString("000");

            var garnonoSyncCategory = new List<SyncCategory>();

            foreach (var category in sepandAllProducts)
            {
                // An item is matched by SepandId together with its product type, so equal
                // SepandIds of different types resolve to different mapping rows.
                var existingCategory = localProducts.FirstOrDefault(p => p.SepandId == category.SepandId && p.MerchandiseTypeId == (byte)category.ProductType);

                // For a mapped category this is the highest G3 among rows sharing its G2, e.g.
                // "000", "002" and "005" give "005"; an unmapped category starts its products from
                // "000".
                var lastCategoryCodeInLevelTwo = existingCategory == null ? "000" : localProducts.Where(p => p.G2 == existingCategory.G2).Max(p => Convert.ToInt32(p.G3)).ToString("000");

                SyncCategory garnonoCategory;

                if (existingCategory != null)
                {
                    garnonoCategory = new SyncCategory(category.Name, category.SepandId, category.Price, category.ProductType, levelZeroMainSepandCategoryCode, existingCategory.G2, existingCategory.G3, existingCategory.Code, true);
                }
                else
                {
                    // A new category is built from the last used level-one code, with G3 "0" and
                    // no stored code.
                    garnonoCategory = new SyncCategory(category.Name, category.SepandId, category.Price, category.ProductType, levelZeroMainSepandCategoryCode, lastCategoryCodeInLevelOne, "0", "", false);

                    // The new category's G2 becomes the base for the next unmapped category, so
                    // later categories build on it rather than on the same starting value.
                    lastCategoryCodeInLevelOne = garnonoCategory.G2;
                }

                foreach (var ware in category.SepandSyncProductViewModels)
                {
                    var existingWare = localProducts.FirstOrDefault(p => p.SepandId == ware.SepandId && p.MerchandiseTypeId == (byte)ware.ProductType);

                    SyncProduct garnonoProduct;
                    if (existingWare != null)
                    {
                        garnonoProduct = new SyncProduct(ware.Name, ware.SepandId, ware.Price, ware.ProductType, levelZeroMainSepandCategoryCode, existingWare.G2, existingWare.G3, existingWare.Code, true);
                    }
                    else
                    {
                        // A new product is placed under its category's G2 and built from the last
                        // used level-two code of that category.
                        garnonoProduct = new SyncProduct(ware.Name, ware.SepandId, ware.Price, ware.ProductType, levelZeroMainSepandCategoryCode, garnonoCategory.G2, lastCategoryCodeInLevelTwo, "", false);

                        // Carrying the G3 forward makes the next unmapped product in this category
                        // build on this one's code.
                        lastCategoryCodeInLevelTwo = garnonoProduct.G3;
                    }

                    garnonoCategory.Products.Add(garnonoProduct);
                }


                // Categories keep the Sepand order, and the insert loop assigns merchandise ids in
                // that order.
                garnonoSyncCategory.Add(garnonoCategory);
            }



            return garnonoSyncCategory;
        }
    }

}
