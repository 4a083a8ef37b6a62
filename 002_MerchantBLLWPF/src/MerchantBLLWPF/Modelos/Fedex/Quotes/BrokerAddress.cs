using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre la dirección del bróker.
    /// </summary>
    public class BrokerAddress
    {
        /// <summary>
        /// Líneas de la calle.
        /// </summary>
        public List<string> streetLines { get; set; }

        /// <summary>
        /// Ciudad.
        /// </summary>
        public string city { get; set; }

        /// <summary>
        /// Código del estado o provincia.
        /// </summary>
        public string stateOrProvinceCode { get; set; }

        /// <summary>
        /// Código postal.
        /// </summary>
        public string postalCode { get; set; }

        /// <summary>
        /// Código del país.
        /// </summary>
        public string countryCode { get; set; }

        /// <summary>
        /// Indica si la dirección es residencial.
        /// </summary>
        public bool residential { get; set; }
    }
}
