using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex.
    /// </summary>
    public class AtributosRequestQuoteByZipFedex
    {
        /// <summary>
        /// Número de cuenta de Fedex.
        /// </summary>
        public AccountNumber accountNumber { get; set; }

        /// <summary>
        /// Parámetros de control para la solicitud de cotización.
        /// </summary>
        public RateRequestControlParameters rateRequestControlParameters { get; set; }

        /// <summary>
        /// Información sobre el envío solicitado.
        /// </summary>
        public RequestedShipment requestedShipment { get; set; }

        /// <summary>
        /// Lista de códigos de transportistas para los cuales se solicita la cotización.
        /// </summary>
        public List<string> carrierCodes { get; set; }
    }
}
