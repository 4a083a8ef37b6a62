namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el pago de aduanas.
    /// </summary>
    public class DutiesPayment
    {
        /// <summary>
        /// Pagador del impuesto de aduanas.
        /// </summary>
        public Payor payor { get; set; }

        /// <summary>
        /// Tipo de pago del impuesto de aduanas.
        /// </summary>
        public string paymentType { get; set; }
    }
}
