using Newtonsoft.Json;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Reply of the Coppel order query (orders?order_ids=...): the list of orders with their shipping data.
    /// </summary>
    public class ClsRespuestaGetOrdersCoppel
    {
        [JsonProperty("orders")]
        public List<OrderCoppel> Orders { get; set; }
    }

    public class OrderCoppel
    {
        [JsonProperty("shipping_tracking")]
        public string ShippingTracking { get; set; }

        [JsonProperty("shipping_type_code")]
        public string ShippingTypeCode { get; set; }

        [JsonProperty("shipping_company")]
        public string ShippingCompany { get; set; }
    }
}
