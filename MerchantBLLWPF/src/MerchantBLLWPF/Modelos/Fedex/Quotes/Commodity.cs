namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre la mercancía.
    /// </summary>
    public class Commodity
    {
        /// <summary>
        /// Descripción de la mercancía.
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// Peso de la mercancía.
        /// </summary>
        public Weight weight { get; set; }

        /// <summary>
        /// Cantidad de mercancía.
        /// </summary>
        public int quantity { get; set; }

        /// <summary>
        /// Valor aduanero de la mercancía.
        /// </summary>
        public CustomsValue customsValue { get; set; }

        /// <summary>
        /// Precio unitario de la mercancía.
        /// </summary>
        public UnitPrice unitPrice { get; set; }

        /// <summary>
        /// Número de piezas de la mercancía.
        /// </summary>
        public int numberOfPieces { get; set; }

        /// <summary>
        /// País de fabricación de la mercancía.
        /// </summary>
        public string countryOfManufacture { get; set; }

        /// <summary>
        /// Unidades de cantidad de la mercancía.
        /// </summary>
        public string quantityUnits { get; set; }

        /// <summary>
        /// Nombre de la mercancía.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Código aduanero de la mercancía.
        /// </summary>
        public string harmonizedCode { get; set; }

        /// <summary>
        /// Número de parte de la mercancía.
        /// </summary>
        public string partNumber { get; set; }
    }
}
