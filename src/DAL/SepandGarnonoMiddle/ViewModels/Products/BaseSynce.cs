/*
 * Models categories and products being prepared for sync, each with a name, price, type and a code
 * built from three string parts. When an item is not yet synced, its constructor replaces the
 * given code. A category gets the next G2 value and Code = G1 + G2; a product gets the next G3
 * value and Code = G1 + G2 + G3. A category also holds a list of its products.
 */
using System;
using System.Collections.Generic;
using Garnono.Hamgamsaz.Enums;

namespace Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Products
{
    public abstract class BaseSynce
    {
        public BaseSynce(string name, int sepandId, int price, ProductTypes productType, string g1, string g2, string g3
            , string code, bool isSynced)
        {
            Name = name;
            SepandId = sepandId;
            Price = price;
            ProductType = productType;
            G1 = g1;
            G2 = g2;
            G3 = g3;
            Code = code;
            IsSynced = isSynced;
        }

        public string Name { get; private set; }
        public int SepandId { get; private set; }
        public int Price { get; private set; }
        public string Code { get; private set; }
        public string G1 { get; private set; }
        public string G2 { get; private set; }
        public string G3 { get; private set; }
        public bool IsSynced { get; private set; }
        public ProductTypes ProductType { get; private set; }

        protected void SetCodeForCategory()
        {
            // For example, G1 "12" and G2 "004" give G2 "005" and Code "12005".
            G2 = IncreaseCode(G2);
            Code = G1 + G2;
        }
        protected void SetCodeForProduct()
        {
            G3 = IncreaseCode(G3);
            Code = G1 + G2 + G3;
        }
        /// <summary>
        /// Parses the part as an int and returns the next value padded to three digits, so "007"
        /// becomes "008". A null part parses as 0 and gives "001". An empty or non-numeric string
        /// throws FormatException. A value of 999 or more throws an Exception, because the next
        /// value would need four digits.
        /// </summary>
        private string IncreaseCode(string code)
        {
            var c = Convert.ToInt32(code);
            if (c >= 999)
            {
                throw new Exception("طول کد 3 (تا 999) به اتمام رسیده است");
            }
            return (c + 1).ToString("000");
        }
    }
    public class SyncCategory : BaseSynce
    {
        public SyncCategory(string name, int sepandId, int price, ProductTypes productType, string g1, string g2, string g3
           , string code
            , bool isSynced)
            : base(name, sepandId, price, productType, g1, g2, g3, code, isSynced)
        {
            Products = new List<SyncProduct>();
            if (!isSynced)
            {
                SetCodeForCategory();
            }
        }
        public List<SyncProduct> Products { get; set; }
    }

    public class SyncProduct : BaseSynce
    {
        public SyncProduct(string name, int sepandId, int price, ProductTypes productType, string g1, string g2, string g3
            , string code
            , bool isSynced)
            : base(name, sepandId, price, productType, g1, g2, g3, code, isSynced)
        {
            if (!isSynced)
            {
                SetCodeForProduct();
            }
        }
    }
}
