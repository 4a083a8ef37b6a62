using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos.IEnvios.Quotes
{
    /// <summary>
    /// Representa los atributos de la solicitud de cotización de zip code para IEnvios.
    /// </summary>
    public class AtributosRequestQuoteByZipIEnvios
    {
        /// <summary>
        /// Código postal de origen del envío.
        /// </summary>
        public string cp_origen { get; set; }

        /// <summary>
        /// Código postal de destino del envío.
        /// </summary>
        public string cp_destino { get; set; }

        /// <summary>
        /// Clave de autenticación.
        /// </summary>
        public string clave { get; set; }

        /// <summary>
        /// Lista de productos a enviar.
        /// </summary>
        public List<Producto> productos { get; set; }
    }

    /// <summary>
    /// Representa un producto a enviar.
    /// </summary>
    public class Producto
    {
        /// <summary>
        /// Nombre del producto.
        /// </summary>
        public string producto { get; set; }

        /// <summary>
        /// SKU del producto.
        /// </summary>
        public string sku { get; set; }

        /// <summary>
        /// Indica si el producto es asegurable.
        /// </summary>
        public bool asegurable { get; set; }

        /// <summary>
        /// Valor declarado del producto.
        /// </summary>
        public int valor_declarado { get; set; }

        /// <summary>
        /// Lista de medidas del producto.
        /// </summary>
        public List<Medida> medidas { get; set; }
    }
}
