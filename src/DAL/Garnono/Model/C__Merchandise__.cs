/*
 * Entity class for a merchandise item: codes, names, main and auxiliary unit ids, price limits,
 * barcodes, grouping fields G1–G7 and flag fields. It links to one C__Unit__ and to the
 * C__SPArticle__ lines that use the item. The class enforces no rule between UnitPrice, MinPrice
 * and MaxPrice, so any range check is the caller's job.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    using System.Collections.Generic;
    
    public partial class C__Merchandise__
    {
        public C__Merchandise__()
        {
            // The collection is set to an empty HashSet so that a new item can take lines without
            // a null check.
            this.C__SPArticle__ = new HashSet<C__SPArticle__>();
        }
    
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public string TNum { get; set; }
        /// <summary>
        /// UnitId and AuxUnitId are non-nullable shorts, the same type as C__Unit__.Id. A new
        /// instance therefore starts at 0 in both fields.
        /// </summary>
        public short UnitId { get; set; }
        public short AuxUnitId { get; set; }
        public short MType { get; set; }
        public short ValuationId { get; set; }
        /// <summary>
        /// The prices are nullable doubles. Comparisons with null are false in C#: with UnitPrice 5
        /// and MinPrice null, both 5 &lt; MinPrice and 5 &gt;= MinPrice are false. Range checks
        /// must test HasValue first.
        /// </summary>
        public Nullable<double> UnitPrice { get; set; }
        public Nullable<double> MaxPrice { get; set; }
        public Nullable<double> MinPrice { get; set; }
        public string BarCode { get; set; }
        public string IranCode { get; set; }
        public string MDesc { get; set; }
        public string MPicture { get; set; }
        public Nullable<short> LRes { get; set; }
        /// <summary>
        /// DRes is a float here, while the same name is a double on most of the other entities.
        /// Copying a value between them can lose precision.
        /// </summary>
        public Nullable<float> DRes { get; set; }
        public string TRes { get; set; }
        public string AccountId { get; set; }
        public Nullable<short> MLevel { get; set; }
        /// <summary>
        /// IsGroup, Blocked and NoVat are nullable shorts, not bools. Tests must compare against a
        /// number and must also treat null.
        /// </summary>
        public Nullable<short> IsGroup { get; set; }
        public Nullable<short> Blocked { get; set; }
        public Nullable<short> NoVat { get; set; }
        public string ACode { get; set; }
        public Nullable<int> Control { get; set; }
        public Nullable<int> TTMS { get; set; }
        public string G1 { get; set; }
        public string G2 { get; set; }
        public string G3 { get; set; }
        public string G4 { get; set; }
        public string G5 { get; set; }
        public string G6 { get; set; }
        public string G7 { get; set; }
        public short FPId { get; set; }
    
        public virtual ICollection<C__SPArticle__> C__SPArticle__ { get; set; }
        public virtual C__Unit__ C__Unit__ { get; set; }
    }
}
