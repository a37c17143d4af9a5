/*
 * Id and name entry for GarnonoSettingViewModel's StockRoom list.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class StockRoomViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
