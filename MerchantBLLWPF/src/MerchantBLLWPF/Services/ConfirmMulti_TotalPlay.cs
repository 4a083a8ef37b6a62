using System.Collections.Generic;

namespace MerchantBLLWPF.Services
{
    /// <summary>
    /// Body of the Total Play shipment creation (shipments): one shipment per order with its tracking and lines.
    /// </summary>
    public class ConfirmMulti_TotalPlay
    {
        public List<Shipment> shipments { get; set; }
    }

    public class Shipment
    {
        public string order_id { get; set; }
        public Tracking tracking { get; set; }
        public List<ShipmentLine> shipment_lines { get; set; }
        public bool shipped { get; set; }
    }

    public class Tracking
    {
        public string carrier_name { get; set; }
        public string tracking_number { get; set; }
        public string tracking_url { get; set; }
    }

    public class ShipmentLine
    {
        public string offer_sku { get; set; }
        public int quantity { get; set; }
    }
}
