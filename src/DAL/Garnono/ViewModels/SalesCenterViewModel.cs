/*
 * Id and name entry for GarnonoSettingViewModel's SalesCenter list.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class SalesCenterViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
