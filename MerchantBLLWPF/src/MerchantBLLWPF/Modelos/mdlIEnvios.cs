/*
 * Calls the iEnvios API. Cotiza, CreaGuia and Estatus use endpoints stored in m_configuration and
 * rethrow every failure. GenerateRatesRequest builds the request object that QuoteByZip takes;
 * QuoteByZip sends it to a fixed address and returns null on any failure.
 */
using MerchantBLLWPF.Modelos.IEnvios.Quotes;
using Newtonsoft.Json;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Net;
using MerchantBLLWPF.Services;
using RestSharp;

namespace MerchantBLLWPF.Modelos
{
    public class mdlIEnvios
    {
        /// <summary>
        /// Posts the shipment as JSON and returns the parsed reply. A reply without cotizacion is
        /// thrown as an Exception whose message is the raw response body, and the catch rethrows
        /// everything to the caller.
        /// </summary>
        public clsRespuestaIEnvios Cotiza(clsIEnvios envio)
        {
            string respuesta = string.Empty;

            try
            {
                clsConexion conexion = new clsConexion();
                DataTable resURL = conexion.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_iENVIOSQUOTE';", new MySqlParameter[] { }, CommandType.Text);

                var client = new RestClient(resURL.Rows[0]["value"].ToString());
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "YOUR_IENVIOS_API_KEY");
                request.AddJsonBody(envio);
                IRestResponse response = client.Execute(request);
                respuesta = response.Content;

                clsRespuestaIEnvios oRespuesta = JsonConvert.DeserializeObject<clsRespuestaIEnvios>(respuesta);

                if (oRespuesta.cotizacion == null)
                {
                    throw new Exception(respuesta);
                }
                return oRespuesta;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }


        /// <summary>
        /// Needs seven keys: ToPostalcode, FromPostalcode, WarehouseName, Height, Width, Length and
        /// Weight. A missing key throws KeyNotFoundException and the method returns null. The
        /// product name, SKU, quantity and piece type are fixed values, giving one product with one
        /// piece.
        /// </summary>
        public AtributosRequestQuoteByZipIEnvios GenerateRatesRequest(Dictionary<string, string> quoteData)
        {
            try
            {
                AtributosRequestQuoteByZipIEnvios requestObj = new AtributosRequestQuoteByZipIEnvios
                {
                    cp_destino = quoteData["ToPostalcode"],
                    cp_origen = quoteData["FromPostalcode"],
                    clave = quoteData["WarehouseName"],
                    productos = new List<Producto>
                    {
                        new Producto
                        {
                            sku = "", //SKU DEL PRODUCTO
                            producto = "Produxto X", //NOMBRE DEL PRODUCTO
                            medidas = new List<Medida>
                            {
                                new Medida
                                {
                                    alto = quoteData["Height"], //ALTURA EN CM
                                    ancho = quoteData["Width"], //ANCHURA EN CM
                                    largo = quoteData["Length"], //LARGO EN CM
                                    peso = quoteData["Weight"], //PESO EN KG
                                    cantidad = "1", //CANTIDAD DE ENVÍOS DE ESTA PIEZA
                                    pieza = "XXXXXX: 1" //TIPO DE PRODUCTO
                                }
                            }
                        }
                    }

                };
                return requestObj;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Returns a four-element summary of the first quote, or null for a non-200 status, an
        /// error reply or any exception.
        /// </summary>
        public string[] QuoteByZip(AtributosRequestQuoteByZipIEnvios requestObj)
        {
            

            try
            {
                string url = "https://ienvios.app/api/cotizacion";
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                // The authorization value comes from the AuthorizationIEnvios app setting, not
                // from the constant header the other calls use.
                request.AddHeader("Authorization", ConfigurationManager.AppSettings["AuthorizationIEnvios"]);
                request.AddJsonBody(JsonConvert.SerializeObject(requestObj));
                IRestResponse response = client.Execute(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // A 200 reply can still report an error, so the raw text is checked with a
                    // plain substring match that depends on that exact spacing.
                    if (!response.Content.Contains("\"error\":true"))
                    {
                        AtributosResponseQuoteByZipIEnvios cotizacionObj = JsonConvert.DeserializeObject<AtributosResponseQuoteByZipIEnvios>(response.Content);
                        // Only the first quote is used: a first entry with servicio S and tarifa
                        // 150 gives {IEnvios, S, 5, 150}. An empty cotizacion list throws and
                        // yields null.
                        return new[] {"IEnvios", cotizacionObj.cotizacion[0].servicio, "5", cotizacionObj.cotizacion[0].tarifa};
                    }
                    return null;
                }
                return null;


            }
            catch (Exception)
            {

                return null;
            }
        }


        /// <summary>
        /// Follows Cotiza's pattern but returns the parsed reply without checking its content.
        /// </summary>
        public clsRespuestaEnviaIEnvios CreaGuia(clsEnviaIEnvios envio)
        {
            string respuesta = string.Empty;

            try
            {
                clsConexion conexion = new clsConexion();
                DataTable resURL = conexion.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_iENVIOSLabel';", new MySqlParameter[] { }, CommandType.Text);

                var client = new RestClient(resURL.Rows[0]["value"].ToString());
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "YOUR_IENVIOS_API_KEY");
                request.AddJsonBody(envio);
                IRestResponse response = client.Execute(request);
                // Null content throws here, and the catch passes the exception on.
                respuesta = response.Content.ToString();

                clsRespuestaEnviaIEnvios oRespuesta = JsonConvert.DeserializeObject<clsRespuestaEnviaIEnvios>(respuesta);

                return oRespuesta;


            }
            catch (Exception ex)
            {

                throw ex;
            }
        }


        public clsRespuestaEstatusIEnvios Estatus(int folio)
        {
            string respuesta = string.Empty;

            try
            {
                clsConexion conexion = new clsConexion();
                DataTable resURL = conexion.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_iENVIOSStatus';", new MySqlParameter[] { }, CommandType.Text);

                var client = new RestClient(resURL.Rows[0]["value"].ToString());
                // The folio is appended as a query string to the configured base; e.g. folio 512
                // requests ?folio_orden=512.
                var request = new RestRequest("?folio_orden=" + folio, Method.GET);
                request.AddHeader("Authorization", "YOUR_IENVIOS_API_KEY");
                IRestResponse response = client.Execute(request);
                respuesta = response.Content.ToString();

                clsRespuestaEstatusIEnvios oRespuesta = JsonConvert.DeserializeObject<clsRespuestaEstatusIEnvios>(respuesta);

                return oRespuesta;


            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
    }
}
