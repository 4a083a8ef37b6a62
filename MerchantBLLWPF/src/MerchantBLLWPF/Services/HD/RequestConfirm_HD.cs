using System.Collections.Generic;

namespace MerchantBLLWPF.Services.HD
{
    /// <summary>
    /// Cuerpo de la confirmación de envío a Home Depot (mdlHomeDepot.ConfirmHD).
    /// </summary>
    public class RequestConfirm_HD
    {
        public string poNumber { get; set; }
        public List<Shipment> shipments { get; set; }
    }

    /// <summary>
    /// Envío de la orden; shipDate va como texto yyyy-MM-ddTHH:mm:ssZ.
    /// </summary>
    public class Shipment
    {
        public List<LineItem_> lineItems { get; set; }
        public string trackingNumber { get; set; }
        public string shipCarrier { get; set; }
        public string shippingServiceLevelCode { get; set; }
        public string shipDate { get; set; }
    }

    /// <summary>
    /// Partida enviada, tomada de m_homedepot_orderitem.
    /// </summary>
    public class LineItem_
    {
        public int quantity { get; set; }
        public string dscoItemId { get; set; }
        public int lineNumber { get; set; }
        public string sku { get; set; }
    }
}
