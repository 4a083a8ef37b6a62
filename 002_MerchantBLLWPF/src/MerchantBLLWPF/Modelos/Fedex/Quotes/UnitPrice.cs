namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el precio unitario.
    /// </summary>
    public class UnitPrice
    {
        /// <summary>
        /// Monto del precio unitario.
        /// </summary>
        public double amount { get; set; }

        /// <summary>
        /// Moneda del precio unitario.
        /// </summary>
        public string currency { get; set; }
    }
}
