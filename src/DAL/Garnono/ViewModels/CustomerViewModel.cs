/*
 * Customer entry with Id, Name, Mobile and Tell, plus AccFullId and FaccId;
 * GarnonoSettingViewModel holds a list of these.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class CustomerViewModel
    {
        public string AccFullId { get; set; }
        public int FaccId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Tell { get; set; }
    }
}
