/*
 * Id and name entry for GarnonoSettingViewModel's SalesAccount list.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class SalesAccountViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
