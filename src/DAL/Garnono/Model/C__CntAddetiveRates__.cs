/*
 * Entity row that pairs a rate (ARate) with an optional effective date and two account groups. It
 * has no navigation properties and no logic, so callers find related rows by matching the id
 * values themselves.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    
    public partial class C__CntAddetiveRates__
    {
        public int Id { get; set; }
        public Nullable<int> AId { get; set; }
        public Nullable<double> ARate { get; set; }
        public Nullable<System.DateTime> EffDate { get; set; }
        /// <summary>
        /// AccId1 with AB10–AB14 and AccId2 with AB20–AB24 form two parallel groups of one account
        /// id plus five slots. All of them are nullable, so either group may be left empty.
        /// </summary>
        public Nullable<int> AccId1 { get; set; }
        public Nullable<int> AB10 { get; set; }
        public Nullable<int> AB11 { get; set; }
        public Nullable<int> AB12 { get; set; }
        public Nullable<int> AB13 { get; set; }
        public Nullable<int> AB14 { get; set; }
        public Nullable<int> AccId2 { get; set; }
        public Nullable<int> AB20 { get; set; }
        public Nullable<int> AB21 { get; set; }
        public Nullable<int> AB22 { get; set; }
        public Nullable<int> AB23 { get; set; }
        public Nullable<int> AB24 { get; set; }
    }
}
