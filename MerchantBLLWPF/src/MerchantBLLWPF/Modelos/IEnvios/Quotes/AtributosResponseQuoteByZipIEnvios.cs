using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.IEnvios.Quotes
{
    /// <summary>
    /// Representa los atributos de la respuesta de cotización de zip code para IEnvios.
    /// </summary>
    public class AtributosResponseQuoteByZipIEnvios
    {
        /// <summary>
        /// Respuesta de la cotización con los detalles de los servicios de envío disponibles.
        /// </summary>
        public List<Cotizacion> cotizacion { get; set; }
    }
}
