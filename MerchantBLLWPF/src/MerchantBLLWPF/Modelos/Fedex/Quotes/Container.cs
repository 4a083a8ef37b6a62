using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el contenedor.
    /// </summary>
    public class Container
    {
        /// <summary>
        /// Propietario del contenedor.
        /// </summary>
        public string offeror { get; set; }

        /// <summary>
        /// Mercancías peligrosas contenidas en el contenedor.
        /// </summary>
        public List<HazardousCommodity> hazardousCommodities { get; set; }

        /// <summary>
        /// Número de contenedores.
        /// </summary>
        public int numberOfContainers { get; set; }

        /// <summary>
        /// Tipo de contenedor.
        /// </summary>
        public string containerType { get; set; }

        /// <summary>
        /// Número de contacto de emergencia del contenedor.
        /// </summary>
        public EmergencyContactNumber emergencyContactNumber { get; set; }

        /// <summary>
        /// Embalaje de la información del contenedor.
        /// </summary>
        public Packaging packaging { get; set; }

        /// <summary>
        /// Tipo de embalaje del contenedor.
        /// </summary>
        public string packingType { get; set; }

        /// <summary>
        /// Clase de material radioactivo del contenedor.
        /// </summary>
        public string radioactiveContainerClass { get; set; }
    }
}
