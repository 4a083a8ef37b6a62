namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre otro bróker.
    /// </summary>
    public class Broker2
    {
        /// <summary>
        /// Número de cuenta del bróker.
        /// </summary>
        public AccountNumber accountNumber { get; set; }

        /// <summary>
        /// Dirección del bróker.
        /// </summary>
        public object address { get; set; }

        /// <summary>
        /// Datos de contacto del bróker.
        /// </summary>
        public object contact { get; set; }
    }
}
