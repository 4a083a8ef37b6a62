using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.Moova.Quotes
{
    /// <summary>
    /// Representa los atributos de la solicitud de cotización de ZIP code para Moova.
    /// </summary>
    public class AtributosRequestQuoteByZipMoova
    {
        /// <summary>
        /// Información sobre el origen del envío.
        /// </summary>
        public From from { get; set; }

        /// <summary>
        /// Información sobre el destino del envío.
        /// </summary>
        public To to { get; set; }

        /// <summary>
        /// Detalles adicionales de la configuración del envío.
        /// </summary>
        public Conf conf { get; set; }

        /// <summary>
        /// Lista detallada de los artículos a enviar.
        /// </summary>
        public List<Item_m> items { get; set; }

        /// <summary>
        /// Tipo de envío seleccionado.
        /// </summary>
        public int shipping_type_id { get; set; }
    }

    /// <summary>
    /// Representa información adicional de configuración del envío.
    /// </summary>
    public class Conf
    {
        /// <summary>
        /// Indica si el envío tiene seguro o no.
        /// </summary>
        public bool assurance { get; set; }

        /// <summary>
        /// Indica si la carga puede ser llevada en ida y vuelta.
        /// </summary>
        public bool backAndForth { get; set; }
    }

    /// <summary>
    /// Representa la información de destino del envío.
    /// </summary>
    public class To
    {
        /// <summary>
        /// Código postal del destino.
        /// </summary>
        public string postalCode { get; set; }

        /// <summary>
        /// País del destino.
        /// </summary>
        public string country { get; set; }
    }
}
