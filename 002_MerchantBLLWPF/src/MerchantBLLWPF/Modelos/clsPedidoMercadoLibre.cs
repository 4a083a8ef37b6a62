namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Mercado Libre order reply (GET /orders/{id}): id, status and the shipment that carries it.
    /// </summary>
    public class clsPedidoMercadoLibre
    {
        public long? id { get; set; }
        public string status { get; set; }
        public ShippingMercadoLibre shipping { get; set; }
    }

    public class clsPedidoMercadoLibre2
    {
        public long id { get; set; }
        public string status { get; set; }
        public ShippingMercadoLibre shipping { get; set; }
    }

    public class ShippingMercadoLibre
    {
        public long id { get; set; }
    }
}
