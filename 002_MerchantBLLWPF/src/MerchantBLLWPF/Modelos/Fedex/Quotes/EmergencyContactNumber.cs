namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el número de contacto de emergencia.
    /// </summary>
    public class EmergencyContactNumber
    {
        /// <summary>
        /// Código de área.
        /// </summary>
        public string areaCode { get; set; }

        /// <summary>
        /// Extensión.
        /// </summary>
        public string extension { get; set; }

        /// <summary>
        /// Código del país.
        /// </summary>
        public string countryCode { get; set; }

        /// <summary>
        /// Número local.
        /// </summary>
        public string localNumber { get; set; }
    }
}
