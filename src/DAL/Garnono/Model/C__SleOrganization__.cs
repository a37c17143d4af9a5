/*
 * Entity class for an organization tree node with a parent id, level and child flag. It has no
 * navigation properties.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.Model
{
    using System;
    
    public partial class C__SleOrganization__
    {
        /// <summary>
        /// SysId and Id are separate int fields, and the code shown enforces no link between them.
        /// </summary>
        public int SysId { get; set; }
        public int Id { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
        public int ParentId { get; set; }
        public byte ELevel { get; set; }
        public Nullable<byte> HaveChild { get; set; }
        public string ManagerName { get; set; }
        public string ODesc { get; set; }
        public Nullable<int> ABId { get; set; }
        public short FPId { get; set; }
    }
}
