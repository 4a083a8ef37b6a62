using System.Collections.Generic;
using MerchantBLLWPF.Modelos.Moova.Quotes;

namespace MerchantBLLWPF.Services
{
    /// <summary>
    /// Cuerpo para crear un envío en Código Envío (mdlCodigoEnvio.Crea_Guia): el origen, la configuración y los
    /// artículos de la cotización (GenerateRatesRequest), el servicio cotizado, la dirección del destino, quien recibe
    /// y la referencia de la orden.
    /// </summary>
    public class Request_Creacion_CodEnvio
    {
        public string type { get; set; }
        public string internalCode { get; set; }
        public string description { get; set; }
        public From from { get; set; }
        public From to { get; set; }
        public Contacto_CodEnvio contact { get; set; }
        public Conf conf { get; set; }
        public List<Item_m> items { get; set; }
    }

    /// <summary>
    /// Quien recibe el envío.
    /// </summary>
    public class Contacto_CodEnvio
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
    }
}
