namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el valor declarado.
    /// </summary>
    public class DeclaredValue
    {
        /// <summary>
        /// Monto del valor declarado.
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// Divisa del valor declarado.
        /// </summary>
        public string currency { get; set; }
    }
}
