/*
 * Carries one repair or pallet line between stored procedure results, grids and stored procedure
 * calls. Identifiers, quantity and costs are strings; only the three dates are DateTime.
 */
using System;

namespace MerchantBLLWinForm.Repairs.Model
{
    public class DB_Repairs
    {
        public String repair_id { get; set; }
        public String sale_order_id { get; set; }
        public String part_id { get; set; }
        public String status_id { get; set; }
        public String user_id { get; set; }
        public String workbench_id { get; set; }
        public String product_id { get; set; }
        public String seller_sku { get; set; }
        public String quantity { get; set; }
        public String reason_id { get; set; }
        public String comment { get; set; }
        public String repairer_name { get; set; }
        public String repairer_id { get; set; }
        public String provider { get; set; }
        public String product_name { get; set; }
        /// <summary>
        /// The search services set this to "0" when the lookup returns a database NULL; the same
        /// holds for ultimo_costo.
        /// </summary>
        public String id_costo { get; set; }
        public String ultimo_costo { get; set; }
        public String codebar { get; set; }
        public String pallet_id { get; set; }
        public DateTime date_created { get; set; }
        public DateTime date_assigned { get; set; }
        public DateTime date_end { get; set; }
    }
}
