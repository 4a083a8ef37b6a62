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

    /// <summary>
    /// Representa la dirección de origen del envío.
    /// </summary>
    public class From
    {
        /// <summary>
        /// Calle del origen.
        /// </summary>
        public string street { get; set; }

        /// <summary>
        /// Número exterior del origen.
        /// </summary>
        public string number { get; set; }

        /// <summary>
        /// Piso del origen.
        /// </summary>
        public string floor { get; set; }

        /// <summary>
        /// Departamento del origen.
        /// </summary>
        public string apartment { get; set; }

        /// <summary>
        /// Ciudad del origen.
        /// </summary>
        public string city { get; set; }

        /// <summary>
        /// Estado del origen.
        /// </summary>
        public string state { get; set; }

        /// <summary>
        /// Código postal del origen.
        /// </summary>
        public string postalCode { get; set; }

        /// <summary>
        /// País del origen.
        /// </summary>
        public string country { get; set; }
    }

    /// <summary>
    /// Representa un artículo a enviar con su peso (kg) y medidas (cm).
    /// </summary>
    public class Item_m
    {
        /// <summary>
        /// Descripción del artículo.
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// Código de referencia del artículo.
        /// </summary>
        public string referenceCode { get; set; }

        /// <summary>
        /// Número de serie del artículo.
        /// </summary>
        public string serialNumber { get; set; }

        /// <summary>
        /// Precio del artículo.
        /// </summary>
        public double price { get; set; }

        /// <summary>
        /// Moneda del precio.
        /// </summary>
        public string currency { get; set; }

        /// <summary>
        /// Peso del artículo.
        /// </summary>
        public double weight { get; set; }

        /// <summary>
        /// Largo del artículo.
        /// </summary>
        public double length { get; set; }

        /// <summary>
        /// Ancho del artículo.
        /// </summary>
        public double width { get; set; }

        /// <summary>
        /// Alto del artículo.
        /// </summary>
        public double height { get; set; }

        /// <summary>
        /// Cantidad de piezas.
        /// </summary>
        public int quantity { get; set; }
    }
}
