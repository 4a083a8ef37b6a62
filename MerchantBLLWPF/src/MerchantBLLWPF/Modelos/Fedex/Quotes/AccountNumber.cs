namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el número de cuenta.
    /// </summary>
    public class AccountNumber
    {
        /// <summary>
        /// Valor del número de cuenta.
        /// </summary>
        public string value { get; set; }
    }
}
