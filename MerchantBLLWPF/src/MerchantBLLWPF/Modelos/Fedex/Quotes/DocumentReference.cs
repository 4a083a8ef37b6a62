namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre la referencia de documento.
    /// </summary>
    public class DocumentReference
    {
        /// <summary>
        /// Tipo de documento.
        /// </summary>
        public string documentType { get; set; }

        /// <summary>
        /// Referencia del cliente.
        /// </summary>
        public string customerReference { get; set; }

        /// <summary>
        /// Descripción del documento.
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// Identificador del documento.
        /// </summary>
        public string documentId { get; set; }
    }
}
