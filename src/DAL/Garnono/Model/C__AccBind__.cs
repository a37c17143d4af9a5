/*
 * Plain data holder for one record: every property is a public get/set with no logic, so values
 * are kept exactly as assigned. The nullable short, double and bool fields can be null, while Id,
 * Code, CLength and ParentId read zero until set.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    public class C__AccBind__
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public double Code { get; set; }
        public string TCode { get; set; }
        public int CLength { get; set; }
        public int ParentId { get; set; }
        public short? CLevel { get; set; }
        public short? ALevel { get; set; }
        public short? EALevel { get; set; }
        public short? CType { get; set; }
        public short? Control { get; set; }
        public short? Separator { get; set; }
        public double? Credit { get; set; }
        public double? Debit { get; set; }
        public bool? Blocked { get; set; }
        public bool? Hidden { get; set; }
        public short? FPId { get; set; }
        public int? DCode { get; set; }
        public string CDesc { get; set; }
    }
}
