/*
 * Holds two lists, SepandBranches and FiscalPeriod; both stay null until assigned, since nothing
 * initializes them.
 */
using System.Collections.Generic;
using Garnono.Hamgamsaz.DAL.Garnono.ViewModels;
using Garnono.Hamgamsaz.DAL.Sepand.Viewmodels;

namespace Garnono.Hamgamsaz.DAL.SepandGarnonoMiddle.ViewModels.Settings
{
    public class BaseSetting
    {
        public List<SepandBranches> SepandBranches { get; set; }
        public List<FiscalPeriodViewModel> FiscalPeriod { get; set; }
    }
}
