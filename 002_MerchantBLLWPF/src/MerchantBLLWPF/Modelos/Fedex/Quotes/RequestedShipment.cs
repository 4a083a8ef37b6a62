using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el envío solicitado.
    /// </summary>
    public class RequestedShipment
    {
        /// <summary>
        /// Destinatario del envío.
        /// </summary>
        public Recipient recipient { get; set; }

        /// <summary>
        /// Tipo de servicio.
        /// </summary>
        public string serviceType { get; set; }

        /// <summary>
        /// Tipo de recolección.
        /// </summary>
        public string pickupType { get; set; }

        /// <summary>
        /// Tipo de empaque.
        /// </summary>
        public string packagingType { get; set; }

        /// <summary>
        /// Tipos de tarifa solicitados.
        /// </summary>
        public List<string> rateRequestType { get; set; }

        /// <summary>
        /// Fecha de envío.
        /// </summary>
        public string shipDateStamp { get; set; }
    }
}
