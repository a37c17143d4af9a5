/*
 * Row pairing a SepandId and a type id with the string code parts G1, G2, G3 and Code.
 */
namespace Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.Model
{
    public class WareMerchandise
    {
        public int Id { get; set; }
        public int SepandId { get; set; }
        public short MerchandiseTypeId { get; set; }
        public string G1 { get; set; }
        public string G2 { get; set; }
        public string G3 { get; set; }
        public string Code { get; set; }
    }
}
