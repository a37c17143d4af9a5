using System;
using System.Collections.Generic;

namespace Garnono.Hamgamsaz.DAL.Sepand.Viewmodels
{
    /// <summary>
    /// One invoice read from the point-of-sale database, with its lines, ready to be sent to the
    /// accounting system; the money fields are whole int amounts.
    /// </summary>
    public class SepandFacture
    {
        /// <summary>
        /// The line list starts empty, so lines can be added at once.
        /// </summary>
        public SepandFacture()
        {
            Items = new List<SepandFactureItems>();
        }

        public int Id { get; set; }
        public int BranchEntityId { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public bool IsDebit { get; set; }
        public bool IsPayoff { get; set; }
        public int DeliveryPrice { get; set; }
        public int DeliveryDiscountPrice { get; set; }
        public int DeliveryTaxPrice { get; set; }
        public int DiscountPrice { get; set; }

        /// <summary>
        /// گرد کردن؛ منفی هزینه و مثبت درآمد
        /// </summary>
        public int RoundAmount { get; set; }
        public int ServicePrice { get; set; }
        public int TaxPrice { get; set; }
        public int TotalDescriptionPrice { get; set; }
        public int TotalWarePrice { get; set; }
        public int TotalPrice { get; set; }
        public int MemberId { get; set; }
        public string MemberName { get; set; }
        public string MemberAddress { get; set; }
        public string MemberPhone { get; set; }
        public string MemberTell { get; set; }
        public List<SepandFactureItems> Items { get; set; }
    }
}
