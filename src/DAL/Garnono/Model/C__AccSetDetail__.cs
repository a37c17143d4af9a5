/*
 * Plain data holder with public get/set properties and no behavior. Id, SetId, SetEntityId, AOrder
 * and OEntity are non-nullable ints that read zero until set; the other numeric fields are
 * nullable and stay null when no value is given.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    public class C__AccSetDetail__
    {
        public int Id { get; set; }
        public int SetId { get; set; }
        public int SetEntityId { get; set; }
        public string Name { get; set; }
        public int? DCType { get; set; }
        public int? Disclosure { get; set; }
        public double? DisclosureThreshold { get; set; }
        public string NoteName { get; set; }
        public string AccId { get; set; }
        public int? AB0 { get; set; }
        public int? AB1 { get; set; }
        public int? AB2 { get; set; }
        public int? AB3 { get; set; }
        public int? AB4 { get; set; }
        public int? AB5 { get; set; }
        /// <summary>
        /// AccId1 is a string like AccId, and it is followed by its own run of six nullable int
        /// fields.
        /// </summary>
        public string AccId1 { get; set; }
        public int? AB10 { get; set; }
        public int? AB11 { get; set; }
        public int? AB12 { get; set; }
        public int? AB13 { get; set; }
        public int? AB14 { get; set; }
        public int? AB15 { get; set; }
        public int AOrder { get; set; }
        public int OEntity { get; set; }
        public short? FPId { get; set; }
    }
}
