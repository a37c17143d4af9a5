/*
 * Entity class for a stock room node in a tree: parent id, level, child flag, manager, account
 * code and SAB slots. It refers to one C__Account__ and lists the C__SPArticle__ lines stored in
 * it.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    using System.Collections.Generic;
    
    public partial class C__StockRoom__
    {
        public C__StockRoom__()
        {
            // The line collection starts as an empty HashSet, so it is never null on a new
            // instance.
            this.C__SPArticle__ = new HashSet<C__SPArticle__>();
        }
    
        public int Id { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ParentId is a plain int and not a navigation property, so walking the tree means looking
        /// up each parent by id. ELevel is a byte, limited to 0–255. HaveChild is a nullable byte.
        /// </summary>
        public int ParentId { get; set; }
        public byte ELevel { get; set; }
        public Nullable<byte> HaveChild { get; set; }
        public string ManagerName { get; set; }
        public string SRDesc { get; set; }
        public Nullable<short> LRes { get; set; }
        public Nullable<double> DRes { get; set; }
        public string TRes { get; set; }
        public string AccountId { get; set; }
        /// <summary>
        /// SAB0–SAB5 are nullable ints, separate from the AB fields on the line entities.
        /// </summary>
        public Nullable<int> SAB0 { get; set; }
        public Nullable<int> SAB1 { get; set; }
        public Nullable<int> SAB2 { get; set; }
        public Nullable<int> SAB3 { get; set; }
        public Nullable<int> SAB4 { get; set; }
        public Nullable<int> SAB5 { get; set; }
        public short FPId { get; set; }
    
        public virtual C__Account__ C__Account__ { get; set; }
        public virtual ICollection<C__SPArticle__> C__SPArticle__ { get; set; }
    }
}
