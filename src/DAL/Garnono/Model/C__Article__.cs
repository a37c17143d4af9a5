/*
 * Entity class for one debit or credit line. Each instance carries its amounts, an account code
 * held as a string, six AB slots, links to check, cash and inventory records, currency data and
 * user data. It refers up to one C__Transaction__ and one C__Account__ through navigation
 * properties, and C__Transaction__ lists such lines in its own C__Article__ collection. It has no
 * logic of its own, so any balancing of Debit against Credit must be done by the caller.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    
    public partial class C__Article__
    {
        public int Id { get; set; }
        /// <summary>
        /// TransId is a plain scalar next to the C__Transaction__ navigation property, so code can
        /// read the id without loading the related object.
        /// </summary>
        public Nullable<int> TransId { get; set; }
        public Nullable<int> ANo { get; set; }
        /// <summary>
        /// Debit and Credit are nullable decimals, so an unset side is null and not zero. C# lifted
        /// arithmetic spreads the null: null + 5m gives null. Sums over many lines need
        /// GetValueOrDefault() or ?? 0m, or a single empty side blanks out the whole total.
        /// </summary>
        public Nullable<decimal> Debit { get; set; }
        public Nullable<decimal> Credit { get; set; }
        public string AccountId { get; set; }
        public Nullable<int> AB0 { get; set; }
        public Nullable<int> AB1 { get; set; }
        public Nullable<int> AB2 { get; set; }
        public Nullable<int> AB3 { get; set; }
        public Nullable<int> AB4 { get; set; }
        public Nullable<int> AB5 { get; set; }
        public Nullable<short> PayType { get; set; }
        public Nullable<int> CheckId { get; set; }
        public Nullable<int> CashTransId { get; set; }
        public Nullable<int> InvSPId { get; set; }
        public Nullable<int> InvSTId { get; set; }
        public Nullable<int> InvSTAId { get; set; }
        public Nullable<int> InvBalId { get; set; }
        public Nullable<int> InvResId { get; set; }
        public Nullable<int> InvMTId { get; set; }
        public Nullable<int> UserId { get; set; }
        public string ADesc { get; set; }
        public string ANote { get; set; }
        public Nullable<decimal> CurrencyVal { get; set; }
        public Nullable<int> CurrencyId { get; set; }
        public Nullable<short> FPId { get; set; }
        public Nullable<short> LRes { get; set; }
        public Nullable<double> DRes { get; set; }
        public string TRes { get; set; }
        public Nullable<short> DDiff { get; set; }
        public Nullable<double> Intrest { get; set; }
        public Nullable<double> CRate { get; set; }
        public Nullable<int> BdgId { get; set; }
    
        /// <summary>
        /// Both navigation properties are virtual. With lazy loading enabled, Entity Framework can
        /// load them on first access, but only while the owning context is still open.
        /// </summary>
        public virtual C__Account__ C__Account__ { get; set; }
        public virtual C__Transaction__ C__Transaction__ { get; set; }
    }
}
