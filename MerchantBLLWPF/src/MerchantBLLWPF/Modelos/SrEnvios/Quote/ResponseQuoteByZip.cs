namespace MerchantBLLWPF.Modelos.SrEnvios.Quote
{
    /// <summary>
    /// Clase que representa la respuesta de cotización por zip code del sistema de SkyDropx.
    /// </summary>
    public class ResponseQuoteByZip
    {
        /// <summary>
        /// Monto local de la cotización.
        /// </summary>
        public string amount_local { get; set; }

        /// <summary>
        /// Moneda local de la cotización.
        /// </summary>
        public string currency_local { get; set; }

        /// <summary>
        /// Proveedor de servicios logísticos.
        /// </summary>
        public string provider { get; set; }

        /// <summary>
        /// Nombre del nivel de servicio.
        /// </summary>
        public string service_level_name { get; set; }

        /// <summary>
        /// Código del nivel de servicio.
        /// </summary>
        public string service_level_code { get; set; }

        /// <summary>
        /// Número de días estimados para la entrega.
        /// </summary>
        public int days { get; set; }

        /// <summary>
        /// Recargo por servicio oculto.
        /// </summary>
        public double ferri_price { get; set; }

        /// <summary>
        /// Comisión por seguro.
        /// </summary>
        public double insurance_fee { get; set; }

        /// <summary>
        /// Indica si el servicio está fuera del área de cobertura.
        /// </summary>
        public bool out_of_area_service { get; set; }

        /// <summary>
        /// Precio por servicio fuera del área de cobertura.
        /// </summary>
        public double out_of_area_pricing { get; set; }

        /// <summary>
        /// Precio total de la cotización.
        /// </summary>
        public string total_pricing { get; set; }

        /// <summary>
        /// Indica si la cotización incluye un servicio de recolección en ocurre.
        /// </summary>
        public bool is_ocurre { get; set; }

        /// <summary>
        /// Precio adicional por exceder la dimensión máxima permitida.
        /// </summary>
        public double extra_dimension_price { get; set; }
    }
}
