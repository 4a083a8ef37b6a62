namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Mercado Libre shipment reply (GET /shipments/{id}).
    /// </summary>
    public class clsShipmentMercadoLibre
    {
        public string status { get; set; }
        public string substatus { get; set; }
        public string tracking_number { get; set; }
        public string logistic_type { get; set; }
    }
}
