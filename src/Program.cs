using System;

namespace Garnono.Hamgamsaz
{
    /// <summary>
    /// The start: runs the program's jobs from the command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("دستورات: branches | options <fiscalPeriodId> | save-setting ... | load-setting [branchId] | sync-products [branchId] | factures <from> <to> [branchId] | sync-factures <from> <to> [branchId]");
            return 0;
        }
    }
}
