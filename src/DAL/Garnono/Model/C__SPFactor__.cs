/*
 * Entity class for a factor header: number, reference, date, type, customer details, totals,
 * status and audit fields. It owns collections of C__SPArticle__ item lines and C__SPCost__ cost
 * lines. It copies customer name, phone, EcCode and address into its own fields instead of
 * navigating to C__Customer__, which keeps those values as they were when written. The header
 * computes nothing from its lines, so Total, Discount and Expense stay as set until a caller
 * writes them.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    using System.Collections.Generic;
    
    public partial class C__SPFactor__
    {
        public C__SPFactor__()
        {
            // Both line collections start as empty HashSets, so lines can be added to a new header
            // right away.
            this.C__SPArticle__ = new HashSet<C__SPArticle__>();
            this.C__SPCost__ = new HashSet<C__SPCost__>();
        }
    
        public int Id { get; set; }
        public int FactorNo { get; set; }
        public string ReferenceNo { get; set; }
        /// <summary>
        /// SPDate is a non-nullable DateTime. A new instance holds DateTime.MinValue until it is
        /// set, which some databases reject as out of range.
        /// </summary>
        public System.DateTime SPDate { get; set; }
        public short FactorType { get; set; }
        /// <summary>
        /// Committed is a non-nullable short here but Nullable&lt;short&gt; on C__Transaction__.
        /// Copying from the transaction side needs a default value for null.
        /// </summary>
        public short Committed { get; set; }
        public Nullable<int> SPReference { get; set; }
        public string AccountId { get; set; }
        public Nullable<int> CustomerId { get; set; }
        public Nullable<int> AB0 { get; set; }
        public Nullable<int> AB1 { get; set; }
        public Nullable<int> AB2 { get; set; }
        public Nullable<int> AB3 { get; set; }
        public Nullable<int> AB4 { get; set; }
        public Nullable<int> AB5 { get; set; }
        /// <summary>
        /// Total is a non-nullable double, while Discount and Expense are nullable. A net figure
        /// such as Total - Discount turns null whenever Discount is null, so use ?? 0.
        /// </summary>
        public double Total { get; set; }
        public Nullable<double> Discount { get; set; }
        public Nullable<double> Expense { get; set; }
        public string SPDesc { get; set; }
        public string CustomerName { get; set; }
        public string CustomerPhoneNo { get; set; }
        public string CustomerEcCode { get; set; }
        public string CustomerAddress { get; set; }
        public string CntNo { get; set; }
        public string BNo { get; set; }
        public Nullable<int> RONo { get; set; }
        public Nullable<int> LRes { get; set; }
        public Nullable<double> DRes { get; set; }
        public string TRes { get; set; }
        /// <summary>
        /// UserId is non-nullable here, unlike the nullable UserId on the other entities, so it
        /// always holds a number, 0 if never set.
        /// </summary>
        public int UserId { get; set; }
        public Nullable<short> TS { get; set; }
        public Nullable<System.DateTime> ETime { get; set; }
        public Nullable<System.DateTime> EDate { get; set; }
        public Nullable<System.DateTime> TSDate { get; set; }
        public short FPId { get; set; }
        public Nullable<int> BdgId { get; set; }
        public short LId { get; set; }
        /// <summary>
        /// SC, BrokerId and BrokingId are non-nullable ints that default to 0, so 0 cannot be told
        /// apart from "not set".
        /// </summary>
        public int SC { get; set; }
        public int BrokerId { get; set; }
        public int BrokingId { get; set; }
        public Nullable<int> FStatus { get; set; }
        public Nullable<int> FactorSubType { get; set; }
    
        public virtual ICollection<C__SPArticle__> C__SPArticle__ { get; set; }
        public virtual ICollection<C__SPCost__> C__SPCost__ { get; set; }
    }
}
