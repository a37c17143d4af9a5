/*
 * Builds the list of items offered for syncing from the Sepand database. A fixed services category
 * comes first, then one category for each ware category holding its wares, then a single
 * descriptions category when any descriptions exist. The context is opened and disposed within the
 * one call. Items from rows tied to a branch get the branch name appended to their names.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Garnono.Hamgamsaz.DAL.Sepand.Model;
using Garnono.Hamgamsaz.DAL.Sepand.Viewmodels;
using Garnono.Hamgamsaz.Enums;

namespace Garnono.Hamgamsaz.Services.Sepand
{
    public class LoadSepandDataService
    {
        public List<SepandSyncCategoryViewModel> GetSepandSyncableProducts()
        {
            List<SepandSyncCategoryViewModel> sepandSyncCategoryViewModels = new List<SepandSyncCategoryViewModel>();
            using (SepandEntities context = new SepandEntities(ConnectionString.GetConnectionStringForSepand().ModelConnectionString))
            {
                // Include loads each category's wares and the branches of both in the same query,
                // so the name building below can read Branch without further loading.
                List<WARE_CATEGORY> wareCategories = context.WARE_CATEGORY.Include("Branch").Include("WAREs.Branch").ToList();

                List<DESCRIPTION> descriptions = context.DESCRIPTIONs.Include("Branch").ToList();

                // The two fixed services go first in a category with id 0 and price 0. Their ids are
                // the fixed ServiceVirtualId values and do not come from the database.
                SepandSyncCategoryViewModel serviceCategoryViewModel = new SepandSyncCategoryViewModel("خدمات", 0, 0, ProductTypes.ServiceCategory);

                serviceCategoryViewModel.SepandSyncProductViewModels.Add(new SepandSyncProductViewModel("هزینه حمل", (int)ServiceVirtualId.DeliveryPrice, 0, ProductTypes.Service));

                serviceCategoryViewModel.SepandSyncProductViewModels.Add(new SepandSyncProductViewModel("حق سرویس", (int)ServiceVirtualId.ServicePrice, 0, ProductTypes.Service));

                sepandSyncCategoryViewModels.Add(serviceCategoryViewModel);

                foreach (WARE_CATEGORY wareCategory in wareCategories)
                {
                    // A category tied to a branch gets the branch name after a dash, so "Drinks"
                    // with branch "North" becomes "Drinks-North". A category with no wares is
                    // still added, empty.
                    SepandSyncCategoryViewModel sepandSyncCategoryViewModel = new SepandSyncCategoryViewModel(wareCategory.BranchId!= null ? wareCategory.WARE_CATEGOR_NAME_VC + "-" + wareCategory.Branch.Name : wareCategory.WARE_CATEGOR_NAME_VC, wareCategory.WARE_CATEGORY_ID, 0, ProductTypes.WareCategory);

                    foreach (WARE ware in wareCategory.WAREs)
                    {
                        // A ware with no price gets 0 through GetValueOrDefault.
                        sepandSyncCategoryViewModel.SepandSyncProductViewModels.Add(new SepandSyncProductViewModel(ware.BranchId!=null ? ware.WARE_NAME_VC + "-" + ware.Branch.Name : ware.WARE_NAME_VC, ware.WARE_ID, ware.WARE_PRICE_IN.GetValueOrDefault(), ProductTypes.Ware));
                    }

                    sepandSyncCategoryViewModels.Add(sepandSyncCategoryViewModel);
                }


                // The descriptions category is added only when at least one description exists,
                // unlike ware categories, which appear even when empty.
                if (descriptions != null && descriptions.Count > 0)
                {
                    SepandSyncCategoryViewModel descriptionsCategory = new SepandSyncCategoryViewModel("توضیحات",0,0, ProductTypes.DescriptionCategory);

                    foreach (DESCRIPTION description in descriptions)
                    {
                        descriptionsCategory.SepandSyncProductViewModels.Add(new SepandSyncProductViewModel(description.BranchId!=null ? description.DESCRIPTION_VC + "-" + description.Branch.Name: description.DESCRIPTION_VC, description.DESCRIPTION_ID, description.DESCRIPTION_PRICE_IN, ProductTypes.Description));
                    }

                    sepandSyncCategoryViewModels.Add(descriptionsCategory);
                }
            }
            return sepandSyncCategoryViewModels;
        }
    }
}
