namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre alcohol.
    /// </summary>
    public class AlcoholDetail
    {
        /// <summary>
        /// Tipo de recipiente de alcohol.
        /// </summary>
        public string alcoholRecipientType { get; set; }

        /// <summary>
        /// Tipo de acuerdo del shipper para alcohol.
        /// </summary>
        public string shipperAgreementType { get; set; }
    }
}
