/*
 * Id and name pair; GarnonoSettingViewModel holds a list of these.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class CostCenterFloatingAccountViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
