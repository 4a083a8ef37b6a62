using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.SrEnvios.Quote
{
    /// <summary>
    /// Clase que representa los atributos para solicitar una cotización de envío por zip code en SkyDropx.
    /// </summary>
    public class AtributosRequestQuoteByZipSkyDropx
    {
        /// <summary>
        /// Código postal de origen.
        /// </summary>
        public string zip_from { get; set; }

        /// <summary>
        /// Código postal de destino.
        /// </summary>
        public string zip_to { get; set; }

        /// <summary>
        /// Información del paquete a enviar.
        /// </summary>
        public Parcel parcel { get; set; }

        /// <summary>
        /// Lista de transportistas para la cotización.
        /// </summary>
        public List<Carrier> carriers { get; set; }
    }
}
