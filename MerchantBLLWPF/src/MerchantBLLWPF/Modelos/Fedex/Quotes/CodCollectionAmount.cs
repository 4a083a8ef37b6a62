namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre la cantidad de cobro.
    /// </summary>
    public class CodCollectionAmount
    {
        /// <summary>
        /// Monto del cobro.
        /// </summary>
        public double amount { get; set; }

        /// <summary>
        /// Moneda del monto.
        /// </summary>
        public string currency { get; set; }
    }
}
