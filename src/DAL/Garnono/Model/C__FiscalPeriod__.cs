/*
 * Entity class for a period record with a number, a name and optional start and end dates. Through
 * collection navigation properties it owns the C__Account__, C__Unit__ and C__Transaction__ rows
 * that point back to it.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    using System.Collections.Generic;
    
    public partial class C__FiscalPeriod__
    {
        /// <summary>
        /// The collections start out as empty HashSets, so code can call Add on a new period
        /// without checking for null first.
        /// </summary>
        public C__FiscalPeriod__()
        {
            this.C__Account__ = new HashSet<C__Account__>();
            this.C__Unit__ = new HashSet<C__Unit__>();
            this.C__Transaction__ = new HashSet<C__Transaction__>();
        }
    
        /// <summary>
        /// Id is a short, the same type as the FPId field on the other entities, so values compare
        /// without conversion.
        /// </summary>
        public short Id { get; set; }
        public short FPNo { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> StartDate { get; set; }
        public Nullable<System.DateTime> EndDate { get; set; }
        public string FPDesc { get; set; }
        public Nullable<short> SType { get; set; }
        public Nullable<short> LRes { get; set; }
        public Nullable<double> DRes { get; set; }
        public string TRes { get; set; }
    
        public virtual ICollection<C__Account__> C__Account__ { get; set; }
        public virtual ICollection<C__Unit__> C__Unit__ { get; set; }
        public virtual ICollection<C__Transaction__> C__Transaction__ { get; set; }
    }
}
