namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el embalaje.
    /// </summary>
    public class Packaging
    {
        /// <summary>
        /// Número de piezas del embalaje.
        /// </summary>
        public int count { get; set; }

        /// <summary>
        /// Unidades del embalaje.
        /// </summary>
        public string units { get; set; }
    }
}
