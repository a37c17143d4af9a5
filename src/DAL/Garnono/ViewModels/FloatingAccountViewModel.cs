/*
 * Id and name entry for GarnonoSettingViewModel's FloatingAccount list.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class FloatingAccountViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
