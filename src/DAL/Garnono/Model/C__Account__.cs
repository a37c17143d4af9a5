/*
 * Data holder for an account record with scalar fields and navigation properties to related
 * C__StockRoom__, C__SPCost__ and C__Article__ items and one C__FiscalPeriod__. Its only logic is
 * in the constructor, which starts the collections empty.
 */
using System;
using System.Collections.Generic;

namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    public class C__Account__
    {
        /// <summary>
        /// The three collections start as empty HashSets, so code can add to a new instance without
        /// a null check. The single C__FiscalPeriod__ reference is not set here and stays null
        /// until it is assigned.
        /// </summary>
        public C__Account__()
        {
            this.C__StockRoom__ = new HashSet<C__StockRoom__>();
            this.C__SPCost__ = new HashSet<C__SPCost__>();
            this.C__Article__ = new HashSet<C__Article__>();
        }

        /// <summary>
        /// Id is nullable here, while FPId is a plain short, so FPId reads 0 until it is set.
        /// </summary>
        public Nullable<int> Id { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public Nullable<short> AccLevel { get; set; }
        public Nullable<short> Category { get; set; }
        public string ParentId { get; set; }
        public string FullId { get; set; }
        public Nullable<double> Debit { get; set; }
        public Nullable<double> Credit { get; set; }
        public string AccDesc { get; set; }
        public Nullable<double> Budget { get; set; }
        public Nullable<short> SType { get; set; }
        public short FPId { get; set; }
        public string GrParentId { get; set; }
        public Nullable<double> CurrencyBudget { get; set; }
        public Nullable<double> CurrencyVal { get; set; }
        public Nullable<int> CurrencyId { get; set; }
        public Nullable<short> Control { get; set; }
        public Nullable<bool> Blocked { get; set; }
        public Nullable<bool> Currency { get; set; }
        public Nullable<bool> Conversion { get; set; }
        public string FCode { get; set; }

        public virtual ICollection<C__StockRoom__> C__StockRoom__ { get; set; }
        public virtual C__FiscalPeriod__ C__FiscalPeriod__ { get; set; }
        public virtual ICollection<C__SPCost__> C__SPCost__ { get; set; }
        public virtual ICollection<C__Article__> C__Article__ { get; set; }
    }
}
