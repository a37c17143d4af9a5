/*
 * Entity class for a customer or party record: names, contact fields, location codes, account
 * codes, prepayment values, credit, currency and audit fields. It declares no navigation
 * properties and no constructor, so it is reached only through the context's C__Customer__ set. It
 * is tied to other rows only by matching values. C__SPFactor__ holds a CustomerId and keeps its
 * own string copies of the customer's name, phone, EcCode and address, so editing a customer row
 * does not change those copies on existing factors.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    
    public partial class C__Customer__
    {
        public int Id { get; set; }
        public Nullable<int> ParentId { get; set; }
        public Nullable<System.DateTime> IDate { get; set; }
        public Nullable<System.DateTime> RegDate { get; set; }
        public string RegNo { get; set; }
        /// <summary>
        /// MType and Type are non-nullable shorts, so a new instance starts at 0 and can never hold
        /// null. Every other flag-like field here is nullable.
        /// </summary>
        public short MType { get; set; }
        public short Type { get; set; }
        /// <summary>
        /// AccId, PrePayAccId and PreRcvAccId are account codes held as strings, while FAccId is a
        /// nullable int. The two kinds cannot be compared directly without a conversion.
        /// </summary>
        public string AccId { get; set; }
        public Nullable<int> FAccId { get; set; }
        public string PrePayAccId { get; set; }
        public string PreRcvAccId { get; set; }
        public Nullable<double> PrePayDepr { get; set; }
        public Nullable<double> PreRcvDepr { get; set; }
        public Nullable<double> Credit { get; set; }
        public Nullable<int> CStatus { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string NameI { get; set; }
        public string Title { get; set; }
        public string CellPhone { get; set; }
        public string PhoneNo { get; set; }
        public string FaxNo { get; set; }
        public Nullable<int> RLoc { get; set; }
        public string SCode { get; set; }
        public string Email { get; set; }
        public string EcCode { get; set; }
        public string Address { get; set; }
        public string CDesc { get; set; }
        public Nullable<double> CurrencyVal { get; set; }
        public Nullable<int> CurrencyId { get; set; }
        public string ZipCode { get; set; }
        /// <summary>
        /// InitBal and Credit are doubles, while C__Article__ amounts are decimals. Moving values
        /// between them needs an explicit cast, and large or fractional values may round.
        /// </summary>
        public Nullable<double> InitBal { get; set; }
        public Nullable<int> UserId { get; set; }
        public Nullable<short> CGroup { get; set; }
        public Nullable<short> SecId { get; set; }
        /// <summary>
        /// ETime and EDate are two separate nullable DateTime values. Each can be null on its own,
        /// so combining them must handle a missing half.
        /// </summary>
        public Nullable<System.DateTime> ETime { get; set; }
        public Nullable<System.DateTime> EDate { get; set; }
        public Nullable<int> LRes { get; set; }
        public Nullable<double> DRes { get; set; }
        public string TRes { get; set; }
        public Nullable<int> Country { get; set; }
        public Nullable<int> Province { get; set; }
        public Nullable<int> Division { get; set; }
        public Nullable<int> District { get; set; }
        public Nullable<int> CPath { get; set; }
        public Nullable<int> CSC { get; set; }
        public Nullable<int> FDType { get; set; }
        public Nullable<int> OType { get; set; }
        public Nullable<int> CSex { get; set; }
        public string EName { get; set; }
        public string CBank { get; set; }
        public Nullable<int> AB1 { get; set; }
        public Nullable<int> AB2 { get; set; }
        public Nullable<int> AB3 { get; set; }
        public Nullable<int> AB4 { get; set; }
        public string Picture { get; set; }
        public Nullable<short> FPId { get; set; }
        public Nullable<System.DateTime> CVDate { get; set; }
        public Nullable<int> Nationality { get; set; }
    }
}
