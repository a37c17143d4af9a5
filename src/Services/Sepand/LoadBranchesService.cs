/*
 * Reads every branch from the Sepand database and returns each one as an id and name pair. A fresh
 * context is opened and disposed for each call.
 */
using System.Collections.Generic;
using System.Linq;
using Garnono.Hamgamsaz.DAL.Sepand.Model;
using Garnono.Hamgamsaz.DAL.Sepand.Viewmodels;

namespace Garnono.Hamgamsaz.Services.Sepand
{
    public class LoadBranchesService
    {
        public List<SepandBranches> GetSepandBranches()
        {
            List<SepandBranches> sepandBranches = new List<SepandBranches>();
            using (SepandEntities context = new SepandEntities(ConnectionString.GetConnectionStringForSepand().ModelConnectionString))
            {
                // ToList runs the query before the context is disposed. An empty table yields an
                // empty list.
                sepandBranches = context.Branches.Select(b => new SepandBranches
                {
                    Id = b.Id,
                    Name = b.Name
                }).ToList();
            }
            return sepandBranches;
        }
    }
}
