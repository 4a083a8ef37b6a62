using RestSharp;
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Clase que proporciona métodos auxiliares para operaciones de la API.
    /// </summary>
    public class UtilsHelper
    {
        /// <summary>
        /// Método que envía una solicitud a una API y devuelve la respuesta.
        /// </summary>
        /// <param name="url">La URL de la API.</param>
        /// <param name="method">El método HTTP utilizado en la solicitud.</param>
        /// <param name="Headers">Un diccionario de cabeceras HTTP a incluir en la solicitud.</param>
        /// <param name="Parameters">Un diccionario de parámetros de consulta a incluir en la solicitud.</param>
        /// <param name="body">El cuerpo de la solicitud en formato JSON.</param>
        /// <returns>La respuesta de la API en un objeto <see cref="IRestResponse"/>.</returns>
        /// <remarks>
        /// Este método realiza una solicitud a la API utilizando RestSharp y devuelve la respuesta en un objeto <see cref="IRestResponse"/>.
        /// Puede ser utilizado para realizar llamadas a APIs que requieran cabeceras HTTP personalizadas o parámetros de consulta.
        /// </remarks>
        public static IRestResponse ApiManager(string url, Method method, Dictionary<string, string> Headers = null, Dictionary<string, string> Parameters = null, string body = null)
        {
            try
            {
                var client = new RestClient(url);
                // The whole URL goes into the client base and the resource is empty, so query
                // strings already in the url are kept.
                var request = new RestRequest("", method);

                if (Headers != null)
                {
                    foreach (var a in Headers)
                    {
                        request.AddHeader(a.Key, a.Value);
                    }
                }

                if (Parameters != null)
                {
                    foreach (var a in Parameters)
                    {
                        // AddParameter without a type sends the values as query string for GET and
                        // as form body for POST; combined with a JSON body, the result depends on
                        // RestSharp's rules.
                        request.AddParameter(a.Key, a.Value);
                    }
                }

                if (body != null)
                {
                    // body is JSON already, so it goes out as it is.
                    request.AddParameter("application/json", body, ParameterType.RequestBody);
                }

                IRestResponse response = client.Execute(request);

                // Non-success HTTP statuses are returned, not thrown; null appears only when
                // building or executing the request threw, so callers must check both.
                return response;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                return null;
            }
        }
    }
}
