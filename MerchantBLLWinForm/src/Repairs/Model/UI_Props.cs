/*
 * Holds window input; RepairsService.DGVAddRow trims Search in place.
 */
using System;

namespace MerchantBLLWinForm.Repairs.Model
{
    public class UI_Props
    {
        public String Workbench { get; set; }
        public String Repairer { get; set; }
        public String Search { get; set; }
        public String Batch { get; set; }
    }
}
