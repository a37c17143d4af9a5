/*
 * Gathers ten lists of choices into a single object: sales centers, stock rooms, customers, and
 * the several account and floating account kinds. Each item pairs an Id with a Name.
 * CustomerViewModel adds contact and account fields, and AccountViewModel's Name is composed from
 * its code and level.
 */
using System.Collections.Generic;

namespace Garnono.Hamgamsaz.DAL.Garnono.ViewModels
{
    public class GarnonoSettingViewModel
    {
        /// <summary>
        /// Every list starts empty, so a new instance can be filled with Add or enumerated without
        /// null checks. The public setters still let a caller replace a list, including with null.
        /// </summary>
        public GarnonoSettingViewModel()
        {
            SalesCenter = new List<SalesCenterViewModel>();
            StockRoom = new List<StockRoomViewModel>();
            Customer = new List<CustomerViewModel>();
            CostCenterFloatingAccount = new List<CostCenterFloatingAccountViewModel>();
            SalesFloatingAccount = new List<SalesFloatingAccountViewModel>();
            SalesAccount = new List<SalesAccountViewModel>();
            Account = new List<AccountViewModel>();
            FloatingAccount = new List<FloatingAccountViewModel>();
            RevenueAccount = new List<RevenueAccountViewModel>();
            RevenueFloatingAccount = new List<RevenueFloatingAccountViewModel>();
        }
        public List<SalesCenterViewModel> SalesCenter { get; set; }
        public List<StockRoomViewModel> StockRoom { get; set; }
        public List<CustomerViewModel> Customer { get; set; }
        public List<CostCenterFloatingAccountViewModel> CostCenterFloatingAccount { get; set; }
        public List<SalesFloatingAccountViewModel> SalesFloatingAccount { get; set; }
        public List<SalesAccountViewModel> SalesAccount { get; set; }
        public List<AccountViewModel> Account { get; set; }
        public List<FloatingAccountViewModel> FloatingAccount { get; set; }
        public List<RevenueAccountViewModel> RevenueAccount { get; set; }
        public List<RevenueFloatingAccountViewModel> RevenueFloatingAccount { get; set; }
    }
}
