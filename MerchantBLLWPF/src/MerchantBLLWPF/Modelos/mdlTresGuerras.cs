using MerchantBLLWPF.Modelos.TresGuerras;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Clase encargada de gestionar la cotización de envíos mediante la API de Tres Guerras.
    /// </summary>
    public class mdlTresGuerras
    {
        /// <summary>
        /// Nombre de usuario para autenticarse en la API de Tres Guerras.
        /// </summary>
        private string _apiUser;

        /// <summary>
        /// Contraseña para autenticarse en la API de Tres Guerras.
        /// </summary>
        private string _apiPass;

        /// <summary>
        /// DataTable que almacena temporalmente los datos obtenidos de la base de datos.
        /// </summary>
        private DataTable _transientDt;

        /// <summary>
        /// Diccionario que contiene los datos necesarios para realizar la cotización.
        /// </summary>
        private Dictionary<string, string> _order;

        /// <summary>
        /// Constructor de la clase mdlTresGuerras.
        /// </summary>
        /// <param name="order">Diccionario que contiene los datos necesarios para realizar la cotización.</param>
        public mdlTresGuerras(Dictionary<string, string> order)
        {
            // Credentials load before the order is stored; a lookup failure leaves both as empty
            // strings, and the quote request is still built and sent with them.
            Login();
            _order = order;
        }

        /// <summary>
        /// Método encargado de obtener las credenciales de autenticación desde la base de datos.
        /// </summary>
        private void Login()
        {
            try
            {
                clsConexion clsConexion = new clsConexion();
                //Obteniendo credenciales para autenticarse en la API de Tres Guerras.
                _transientDt = clsConexion.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'USERNAME_TRES_GUERRAS';");
                _apiUser = _transientDt.Rows[0]["value"].ToString();

                _transientDt = clsConexion.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'PASSWORD_TRES_GUERRAS';");
                _apiPass = _transientDt.Rows[0]["value"].ToString();
            }
            catch (Exception)
            {
                _apiUser = "";
                _apiPass = "";
            }
        }

        /// <summary>
        /// Método encargado de generar el objeto AtributosRequestQuoteByZipTresGuerras para realizar la solicitud de cotización.
        /// </summary>
        /// <returns>Objeto AtributosRequestQuoteByZipTresGuerras con los datos necesarios para la solicitud de cotización.</returns>
        public AtributosRequestQuoteByZipTresGuerras GenerateRatesRequest()
        {
            try
            {
                //Se calcula el peso volumetrico.
                double volumetrico = ((double.Parse(_order["Height"]) / 100) * (double.Parse(_order["Length"]) / 100) * (double.Parse(_order["Width"]) / 100)) * 400;
                //Se obtiene el peso a manejar entre el volumetrico y el peso unitario.
                double amountToHandle = double.Parse(_order["Weight"]) >= volumetrico ? double.Parse(_order["Weight"]) : volumetrico;

                // Anything over 50 is not quoted, so only the first class ever matches; values
                // between 50 and 51 do not occur here.
                if (amountToHandle > 50) return null;
                // Determina la clase de bultos basada en el peso.
                string ClaseBultos = "4790";

                //Validar el rango de pesos y asignar la clase de bultos correspondiente.
                List<(double min, double max, string claseBultos)> weightClasses = new List<(double, double, string)>
                {
                    (0, 50, "4787"),
                    (51, 99, "4788"),
                    (100, 200, "4789"),
                    (201, 300, "4790")
                };

                // Ranges are inclusive at both ends and tried in order; the default "4790" applies
                // only if no range matches.
                foreach (var (min, max, claseBultos) in weightClasses)
                {
                    if (amountToHandle >= min && amountToHandle <= max)
                    {
                        ClaseBultos = claseBultos;
                        break;
                    }
                }

                //Se arma el objeto AtributosRequestQuoteByZipTresGuerras con los datos necesarios.
                var payload = new AtributosRequestQuoteByZipTresGuerras()
                {
                    no_bultos_1 = "1",
                    contenido_1 = "Producto X",
                    clase_bultos_1 = ClaseBultos, //Tipo de embalaje (Caja carton).
                    cp_origen = _order["FromPostalcode"], //Codigo postal origen.
                    cp_destino = _order["ToPostalcode"], //Codigo postal destino.
                    bandera_recoleccion = "S", //Si el envío requiere recolección.
                    bandera_ead = "S", //Seguro por zona extendida.
                    retencion_iva_cliente = "N", //si la api genera documentacion para cancelar iva.
                    Access_Usr = _apiUser, //Usuario de acceso a la API de Tres Guerras.
                    Access_Pass = _apiPass, //Contraseña de acceso a la API de Tres Guerras.
                };

                return payload;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Método encargado de obtener la cotización de un envío mediante la API de Tres Guerras. 
        /// </summary>
        /// <returns>Arreglo de cadenas con la cotización del envío.</returns>
        public string[] QuoteByZip()
        {
            try
            {
                clsConexion clsConexion = new clsConexion();

                //Generar el objeto con la información necesaria para la solicitud de cotización.

                AtributosRequestQuoteByZipTresGuerras Orden = GenerateRatesRequest();

                if (Orden == null) return null;

                //Obteniendo endpoint de cotización de Tres Guerras.
                var EndpointTable = clsConexion.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_TRES_GUERRAS_QUOTE';");

                var Endpoint = EndpointTable.Rows[0]["value"].ToString();

                //Se crea el cliente que hará la petición POST al endpoint de Tres Guerras.

                RestClient client = new RestClient(Endpoint);
                RestRequest request = new RestRequest("", Method.POST);

                // A parse failure in any _order value, or a missing key, makes
                // GenerateRatesRequest return null and this method return null with no request
                // sent.
                request.AddJsonBody(JsonConvert.SerializeObject(Orden));

                IRestResponse response = client.Execute(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var Parse = JsonConvert.DeserializeObject<AtributosResponseQuoteByZipTresGuerras>(response.Content);

                    if (!string.IsNullOrEmpty(Parse.error))
                    {
                        Console.WriteLine(Parse.error);
                        return null;
                    }

                    // The array layout is carrier name, service level, a fixed "5", then the total
                    // as returned; callers read these by position.
                    return new string[] { "Tres Guerras", "Regular", "5", Parse.total };
                }
                else
                    return null;
            }
            catch (Exception)
            {

                return null;
            }
        }
    }
}
