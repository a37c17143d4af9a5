/*
 * Fiscal period entry with Id, Name, and start and end dates; BaseSetting holds a list of these.
 */
using System;

namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class FiscalPeriodViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
