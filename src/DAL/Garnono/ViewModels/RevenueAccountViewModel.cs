/*
 * Id and name entry for GarnonoSettingViewModel's RevenueAccount list.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class RevenueAccountViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
