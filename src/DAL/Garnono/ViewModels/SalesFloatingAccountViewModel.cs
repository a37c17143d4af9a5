/*
 * Id and name entry for GarnonoSettingViewModel's SalesFloatingAccount list.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class SalesFloatingAccountViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
