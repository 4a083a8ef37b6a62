namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el valor fiscal.
    /// </summary>
    public class CustomsValue
    {
        /// <summary>
        /// Monto del valor fiscal.
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// Divisa del valor fiscal.
        /// </summary>
        public string currency { get; set; }
    }
}
