/*
 * Carries only a branch's id and name, without Branch's collections.
 */
namespace Garnono.Hamgamsaz.DAL.Sepand.Viewmodels
{
    public class SepandBranches
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
