/*
 * Posts an order, already encoded as a form-urlencoded string, to a sales API with fixed header
 * values and turns the JSON reply into a RespuestaAutoFactura. Any failure, whether in the network
 * call or in the JSON parse, becomes a reply with success false and the exception message in msg,
 * so Enviar never throws.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;

namespace MerchantBLLWPF.Modelos
{
    public class clsAutoFactura
    {
        public RespuestaAutoFactura Enviar(string pedido)
        {
            RespuestaAutoFactura respuesta;

            try
            {
                using (HttpClient apifac = new HttpClient())
                {
                    apifac.DefaultRequestHeaders.Add("Company", "<COMPANY_ID>");
                    apifac.DefaultRequestHeaders.Add("Password", "<PASSWORD>");
                    apifac.DefaultRequestHeaders.Add("User", "<USER>");

                    // Both the post and the body read block on Result, so the calling thread waits
                    // for the whole exchange.
                    using (HttpResponseMessage responsefac = apifac.PostAsync("https://pos-sales.example/modules/PDV/api_pdv/pdv/sales/", new StringContent(pedido, Encoding.UTF8, "application/x-www-form-urlencoded")).Result)
                        respuesta = JsonConvert.DeserializeObject<RespuestaAutoFactura>(responsefac.Content.ReadAsStringAsync().Result);
                }

            }
            catch (Exception ex)
            {
                respuesta = new RespuestaAutoFactura() { msg = ex.Message, success = false };
            }

            return respuesta;
        }
    }

    public class RespuestaAutoFactura
    {
        /// <summary>
        /// success and trans_no are object so they accept whichever JSON type the reply carries.
        /// </summary>
        public Object success { get; set; }
        public string msg { get; set; }
        public Object trans_no { get; set; }
        public string @ref { get; set; }

    }
}
