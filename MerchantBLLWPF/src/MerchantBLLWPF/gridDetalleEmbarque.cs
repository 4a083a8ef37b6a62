/*
 * Flat row of shipment values (tracking, carrier, warehouse, order, item and customer fields) with
 * no behavior of its own. Dates, avg_cost and is_kit are strings, so whatever fills the row
 * decides their format; only id and quantity are integers and chk is the only boolean.
 */
namespace MerchantBLLWPF
{
    public class gridDetalleEmbarque
    {
        public bool chk { get; set; }
        public int id { get; set; }
        public string tracking_number { get; set; }
        public string carrier_name { get; set; }
        public string batch { get; set; }
        public string warehouse_name { get; set; }
        public string user_name { get; set; }
        public string date_created { get; set; }
        public string date_printed { get; set; }
        public string date_sync { get; set; }
        public string sale_order_id { get; set; }
        public string seller_sku { get; set; }
        public string codebar { get; set; }
        public string avg_cost { get; set; }
        public string is_kit { get; set; }
        public int quantity { get; set; }
        public string return_name { get; set; }
        public string customer_name { get; set; }
    }
}
