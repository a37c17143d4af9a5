/*
 * Id and name entry for GarnonoSettingViewModel's RevenueFloatingAccount list.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class RevenueFloatingAccountViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
