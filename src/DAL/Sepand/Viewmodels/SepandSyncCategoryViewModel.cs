/*
 * Builds a two-level tree for syncing: a category that carries a name, an id, a price and a
 * product type holds a list of products that carry the same four values. Those values are set only
 * through the constructors and cannot change afterward, while the product list starts empty.
 */
using Garnono.Hamgamsaz.Enums;
using System.Collections.Generic;

namespace Garnono.Hamgamsaz.DAL.Sepand.Viewmodels
{
    public class SepandSyncCategoryViewModel
    {
        public SepandSyncCategoryViewModel(string name, int sepandId, int price, ProductTypes productType)
        {
            Name = name;
            SepandId = sepandId;
            Price = price;
            ProductType = productType;
            SepandSyncProductViewModels = new List<SepandSyncProductViewModel>();
        }

        public string Name { get; private set; }
        public int SepandId { get; private set; }


        /// <summary>
        /// تومان
        /// </summary>
        public int Price { get; private set; }

        /// <summary>
        /// نادیده
        /// </summary>
        public ProductTypes ProductType { get; private set; }
        /// <summary>
        /// Publicly settable, unlike the four values: assigning null replaces the empty list from
        /// the constructor, and later adds will then throw.
        /// </summary>
        public List<SepandSyncProductViewModel> SepandSyncProductViewModels { get; set; }


    }


    /// <summary>
    /// Has the same four read-only values as the category but no children, and holds no link back
    /// to the category it is listed under.
    /// </summary>
    public class SepandSyncProductViewModel
    {
        public SepandSyncProductViewModel(string name, int sepandId, int price, ProductTypes productType)
        {
            Name = name;
            SepandId = sepandId;
            Price = price;
            ProductType = productType;
        }

        public string Name { get; private set; }
        public int SepandId { get; private set; }

        /// <summary>
        /// تومان
        /// </summary>
        public int Price { get; private set; }

        /// <summary>
        /// نادیده
        /// </summary>
        public ProductTypes ProductType { get; private set; }
    }
}
