namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el contacto.
    /// </summary>
    public class Contact
    {
        /// <summary>
        /// Nombre de la empresa.
        /// </summary>
        public string companyName { get; set; }

        /// <summary>
        /// Número de fax.
        /// </summary>
        public string faxNumber { get; set; }

        /// <summary>
        /// Nombre de la persona.
        /// </summary>
        public string personName { get; set; }

        /// <summary>
        /// Número de teléfono.
        /// </summary>
        public string phoneNumber { get; set; }

        /// <summary>
        /// Dirección de correo electrónico.
        /// </summary>
        public string emailAddress { get; set; }

        /// <summary>
        /// Extensión de teléfono.
        /// </summary>
        public string phoneExtension { get; set; }
    }
}
