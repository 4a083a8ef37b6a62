namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el peso del hielo seco.
    /// </summary>
    public class DryIceWeight
    {
        /// <summary>
        /// Unidades del peso del hielo seco.
        /// </summary>
        public string units { get; set; }

        /// <summary>
        /// Valor del peso del hielo seco.
        /// </summary>
        public int value { get; set; }
    }
}
