namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el peso.
    /// </summary>
    public class Weight
    {
        /// <summary>
        /// Unidades del peso.
        /// </summary>
        public string units { get; set; }

        /// <summary>
        /// Valor del peso.
        /// </summary>
        public double value { get; set; }
    }
}
