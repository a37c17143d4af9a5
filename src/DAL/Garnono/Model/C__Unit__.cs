/*
 * Entity class for a unit of measure. It belongs to a C__FiscalPeriod__ and lists the
 * C__Merchandise__ items that use it.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System.Collections.Generic;
    
    public partial class C__Unit__
    {
        public C__Unit__()
        {
            this.C__Merchandise__ = new HashSet<C__Merchandise__>();
        }
    
        /// <summary>
        /// Id is a short, the same type as Merchandise UnitId and AuxUnitId.
        /// </summary>
        public short Id { get; set; }
        public string Name { get; set; }
        public string LName { get; set; }
        public string UDesc { get; set; }
        public short FPId { get; set; }
    
        public virtual C__FiscalPeriod__ C__FiscalPeriod__ { get; set; }
        public virtual ICollection<C__Merchandise__> C__Merchandise__ { get; set; }
    }
}
