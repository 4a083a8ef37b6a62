namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre la factura comercial.
    /// </summary>
    public class CommercialInvoice
    {
        /// <summary>
        /// Propósito del envío.
        /// </summary>
        public string shipmentPurpose { get; set; }
    }
}
