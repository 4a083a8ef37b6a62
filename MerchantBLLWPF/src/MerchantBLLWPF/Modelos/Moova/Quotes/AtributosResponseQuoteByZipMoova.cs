namespace MerchantBLLWPF.Modelos.Moova.Quotes
{
    /// <summary>
    /// Representa los atributos de la respuesta de cotización de ZIP code para Moova.
    /// </summary>
    public class AtributosResponseQuoteByZipMoova
    {
        /// <summary>
        /// Identificador del tamaño de la caja.
        /// </summary>
        public int size_id { get; set; }

        /// <summary>
        /// Nombre del tamaño de la caja.
        /// </summary>
        public string size_name { get; set; }
       
        /// <summary>
        /// Precio del envío.
        /// </summary>
        public int price { get; set; }

        /// <summary>
        /// Información de facturación.
        /// </summary>
        public Billing billing { get; set; }

        /// <summary>
        /// Precio del envío formateado como texto.
        /// </summary>
        public string price_formatted { get; set; }

        /// <summary>
        /// Moneda del envío.
        /// </summary>
        public string currency { get; set; }

        /// <summary>
        /// Símbolo de moneda.
        /// </summary>
        public string symbol { get; set; }

        /// <summary>
        /// Identificador de la cotización.
        /// </summary>
        public int quote_id { get; set; }

        /// <summary>
        /// Identificador del presupuesto.
        /// </summary>
        public int budget_id { get; set; }

        /// <summary>
        /// Token de seguimiento del envío.
        /// </summary>
        public string token { get; set; }

        /// <summary>
        /// Estado de la cotización.
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// Mensaje adicional sobre la cotización o estado.
        /// </summary>
        public string message { get; set; }
    }

    /// <summary>
    /// Representa la información de facturación para envíos Moova.
    /// </summary>
    public class Billing
    {
        /// <summary>
        /// Precio neto del envío.
        /// </summary>
        public int net_price { get; set; }

        /// <summary>
        /// Impuestos aplicables al envío.
        /// </summary>
        public double taxes { get; set; }

        /// <summary>
        /// Precio bruto del envío.
        /// </summary>
        public double gross_price { get; set; }
    }
}
