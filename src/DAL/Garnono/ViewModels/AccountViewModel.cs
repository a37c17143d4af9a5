/*
 * Display item for an account whose Name returns a composed label.
 */
namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class AccountViewModel
    {
        private string _name;
        public string Code { get; set; }
        public int Level { get; set; }

        public int Id { get; set; }
        public string Name
        {
            // For example, Code 101, name Cash and Level 2 give "101 - Cash - سطح2".
            get { return $"{Code} - {_name} - سطح{Level}"; }
            set { _name = value; }
        }
    }
}
