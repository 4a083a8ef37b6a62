namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Mercado Libre order reply (GET /orders/{id}): id, status and the shipment that carries it. The id is kept as
    /// text: it is matched against sale_order_header.reference_order_number.
    /// </summary>
    public class clsPedidoMercadoLibre
    {
        public string id { get; set; }
        public string status { get; set; }
        public ShippingMercadoLibre shipping { get; set; }
    }

    public class clsPedidoMercadoLibre2
    {
        public string id { get; set; }
        public string status { get; set; }
        public ShippingMercadoLibre shipping { get; set; }
    }

    public class ShippingMercadoLibre
    {
        public long id { get; set; }
    }
}
