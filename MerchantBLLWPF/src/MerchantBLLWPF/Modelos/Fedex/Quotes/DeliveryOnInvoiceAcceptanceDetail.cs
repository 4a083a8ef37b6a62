namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el detalle de entrega en aceptación de factura.
    /// </summary>
    public class DeliveryOnInvoiceAcceptanceDetail
    {
        /// <summary>
        /// Destinatario del detalle de entrega en aceptación de factura.
        /// </summary>
        public Recipient recipient { get; set; }
    }
}
