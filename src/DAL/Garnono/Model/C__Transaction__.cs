/*
 * Entity class for a transaction header with numbers, dates, status fields and user ids. It owns a
 * collection of C__Article__ lines and points to one C__FiscalPeriod__. Nothing in the class
 * checks the Balanced flag against the lines' debits and credits.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    using System.Collections.Generic;
    
    public partial class C__Transaction__
    {
        public C__Transaction__()
        {
            // The line collection starts as an empty HashSet so that lines can be added right
            // away.
            this.C__Article__ = new HashSet<C__Article__>();
        }
    
        public int Id { get; set; }
        public int SanadNo { get; set; }
        public int DCode { get; set; }
        public int SCode { get; set; }
        public Nullable<System.DateTime> TDate { get; set; }
        public Nullable<System.DateTime> SDate { get; set; }
        public Nullable<short> TStatus { get; set; }
        public Nullable<short> Committed { get; set; }
        /// <summary>
        /// Balanced is a Nullable&lt;bool&gt; with three states. if (t.Balanced) will not compile;
        /// write t.Balanced == true, which treats null as false.
        /// </summary>
        public Nullable<bool> Balanced { get; set; }
        public Nullable<short> TCategory { get; set; }
        public Nullable<short> Type { get; set; }
        /// <summary>
        /// UserId and UserId1 are two separate nullable user references, and either may be null.
        /// </summary>
        public Nullable<int> UserId { get; set; }
        public Nullable<int> UserId1 { get; set; }
        public Nullable<short> FPId { get; set; }
        public string TDesc { get; set; }
        public Nullable<short> LRes { get; set; }
        public Nullable<double> DRes { get; set; }
        public string TRes { get; set; }
    
        public virtual ICollection<C__Article__> C__Article__ { get; set; }
        public virtual C__FiscalPeriod__ C__FiscalPeriod__ { get; set; }
    }
}
