/*
 * Entity class for one cost line attached to a C__SPFactor__. It holds an amount, a cost account
 * code and a second account with its own slots. It navigates to the owning factor and to a
 * C__Account__.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    
    public partial class C__SPCost__
    {
        public int Id { get; set; }
        public int SPId { get; set; }
        public double Amount { get; set; }
        public string CostAccount { get; set; }
        /// <summary>
        /// AB0–AB5 and AB01–AB51 are non-nullable ints, unlike the nullable AB fields on
        /// C__Article__. An unset slot here reads 0, and copying from a nullable source needs ?? or
        /// GetValueOrDefault.
        /// </summary>
        public int AB0 { get; set; }
        public int AB1 { get; set; }
        public int AB2 { get; set; }
        public int AB3 { get; set; }
        public int AB4 { get; set; }
        public int AB5 { get; set; }
        public int Acc1 { get; set; }
        public int AB01 { get; set; }
        public int AB11 { get; set; }
        public int AB21 { get; set; }
        public int AB31 { get; set; }
        public int AB41 { get; set; }
        public int AB51 { get; set; }
        public string SPCDesc { get; set; }
        public Nullable<double> CurrencyVal { get; set; }
        public Nullable<int> CurrencyId { get; set; }
        public Nullable<int> EType { get; set; }
        public Nullable<int> CType { get; set; }
        public Nullable<int> MType { get; set; }
        public Nullable<int> EKId { get; set; }
        public short FPId { get; set; }
    
        /// <summary>
        /// CostAccount is a string code next to the C__Account__ navigation property. Reading it
        /// does not require loading the account.
        /// </summary>
        public virtual C__Account__ C__Account__ { get; set; }
        public virtual C__SPFactor__ C__SPFactor__ { get; set; }
    }
}
