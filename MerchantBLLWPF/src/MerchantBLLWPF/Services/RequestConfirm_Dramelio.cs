using System.Collections.Generic;

namespace MerchantBLLWPF.Services
{
    /// <summary>
    /// Cuerpo de la confirmación de envío a Dramelio (mdlDramelio.ConfirmDramelio).
    /// </summary>
    public class RequestConfirm_Dramelio
    {
        public string courier { get; set; }
        public string trackingUrl { get; set; }
        public string trackingNumber { get; set; }
        public List<Item> items { get; set; }
        public string invoiceNumber { get; set; }
    }

    /// <summary>
    /// Partida confirmada: id del artículo en Dramelio y cantidad enviada.
    /// </summary>
    public class Item
    {
        public string id { get; set; }
        public int quantity { get; set; }
    }
}
