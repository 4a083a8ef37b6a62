using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.IEnvios.Quotes
{
    /// <summary>
    /// Representa los atributos de la respuesta de cotización de zip code para IEnvios.
    /// </summary>
    public class Cotizacion
    {
        /// <summary>
        /// Indica si la cotización fue exitosa.
        /// </summary>
        public bool respuesta { get; set; }

        /// <summary>
        /// Mensaje de error, si existe.
        /// </summary>
        public string error { get; set; }

        /// <summary>
        /// Servicio de envío cotizado.
        /// </summary>
        public string servicio { get; set; }

        /// <summary>
        /// Folio de la cotización.
        /// </summary>
        public int folio { get; set; }

        /// <summary>
        /// Destino del envío.
        /// </summary>
        public string destino { get; set; }

        /// <summary>
        /// Código postal de destino.
        /// </summary>
        public string cp_destino { get; set; }

        /// <summary>
        /// Tarifa del servicio de envío.
        /// </summary>
        public string tarifa { get; set; }

        /// <summary>
        /// Tarifa del servicio de envío en formato de texto.
        /// </summary>
        public string tarifa_string { get; set; }

        /// <summary>
        /// Lista de productos a enviar.
        /// </summary>
        public List<ProductoIEnvios> productos { get; set; }
    }

}
