using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre la mercancía peligrosa.
    /// </summary>
    public class HazardousCommodity
    {
        /// <summary>
        /// Descripción de la mercancía peligrosa.
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// Cantidad de la mercancía peligrosa.
        /// </summary>
        public int quantity { get; set; }

        /// <summary>
        /// Opciones de la mercancía peligrosa.
        /// </summary>
        public List<string> options { get; set; }
    }
}
