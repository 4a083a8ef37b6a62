using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre productos peligrosos.
    /// </summary>
    public class DangerousGoodsDetail
    {
        /// <summary>
        /// Propietario del producto peligroso.
        /// </summary>
        public string offeror { get; set; }

        /// <summary>
        /// Accesibilidad del producto peligroso.
        /// </summary>
        public string accessibility { get; set; }

        /// <summary>
        /// Número de contacto de emergencia del producto peligroso.
        /// </summary>
        public string emergencyContactNumber { get; set; }

        /// <summary>
        /// Opciones del producto peligroso.
        /// </summary>
        public List<string> options { get; set; }

        /// <summary>
        /// Contenedores del producto peligroso.
        /// </summary>
        public List<Container> containers { get; set; }

        /// <summary>
        /// Regulación del producto peligroso.
        /// </summary>
        public string regulation { get; set; }

        /// <summary>
        /// Embalaje del producto peligroso.
        /// </summary>
        public Packaging packaging { get; set; }
    }
}
