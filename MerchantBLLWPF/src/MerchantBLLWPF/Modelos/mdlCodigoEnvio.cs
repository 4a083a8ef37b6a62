/*
 * Creates shipping labels through a REST shipping API, downloads each label file as Base64, quotes
 * rates by postal code, and logs each exchange to MySQL tables. The constructor reads the
 * Authorization header value from m_configuration once, and every outbound call on the instance
 * reuses it. Crea_Guia is the main path: it posts the creation request, logs it, resets an error
 * counter, gets the label through Get_Label_Moova (which calls download_label_mova), then records
 * tracking and label data through Cotizaciones. GenerateRatesRequest builds the body that
 * QuoteByZip sends. Exceptions are caught and turned into null, or into "0" in the constructor.
 */
using MerchantBLLWPF.Modelos.Moova.Quotes;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    public class mdlCodigoEnvio
    {
        /// <summary>
        /// Header value sent on every request from this instance; it is set once by the constructor
        /// and holds "0" when the configuration row could not be read.
        /// </summary>
        private string Authorization { get; set; }

        public mdlCodigoEnvio()
        {
            clsConexion obj_conn = new clsConexion();
            try
            {
                System.Data.DataTable Source_DT;
                string query;
                query = "SELECT value FROM m_configuration WHERE name = 'AUTHORIZATION_MOVA'";

                Source_DT = obj_conn.TraeDataTable(query);
                System.Data.DataRow Source_DR;
                // Rows[0] throws when the query returns no row, and the catch below then supplies
                // the fallback value.
                Source_DR = Source_DT.Rows[0];
                Authorization = Source_DR["value"].ToString();
            }
            catch (Exception)
            {
                // The object stays usable after this fallback; later calls still run and send "0"
                // in the Authorization header.
                Authorization = "0";
            }
        }
        /// <summary>
        /// Sets the m_configuration value for the given name to 0, so the named counter starts
        /// again; it runs after each successful remote call. The name is bound as a parameter, and
        /// exceptions are not caught here, so they reach the caller.
        /// </summary>
        public void reseteaContador(string name)
        {
            clsConexion obj_conn = new clsConexion();
            string query;
            query = "UPDATE m_configuration SET value = 0 where name=@name";
            MySqlConnector.MySqlParameter[] parameters = new MySqlConnector.MySqlParameter[]
            {
                new MySqlConnector.MySqlParameter("@name", name)
            };
            obj_conn.EjecutaConsulta(query, parameters);
        }

        /// <summary>
        /// Returns the tracking key chk after a 201 reply, or null for any other status or any
        /// exception, including failures in the logging and tracking steps that run after the
        /// remote label already exists. ron and so go into the request log as purchase and sale
        /// order ids, and amount acts as the minimum charge that is recorded.
        /// </summary>
        public string Crea_Guia(Services.Request_Creacion_CodEnvio Creacion,string toke_cotizacion,string ron,string so,string user_id,string amount)
        {
            string responseObj = "";

            clsConexion obj_conn = new clsConexion();
            Cotizaciones obj_conn_sp= new Cotizaciones();
            try
            {
                System.Data.DataTable Source_DT;
                string query;
                // The URL and appId are read again on every call; a missing row throws and the
                // method returns null.
                query = "SELECT value FROM m_configuration WHERE name = 'URL_CREA_MOVA'";

                Source_DT = obj_conn.TraeDataTable(query);
                System.Data.DataRow Source_DR;
                Source_DR = Source_DT.Rows[0];
                string url = Source_DR["value"].ToString();
                query = "SELECT value FROM m_configuration WHERE name = 'APPID_MOVA_CREA'";

                Source_DT = obj_conn.TraeDataTable(query);
                Source_DR = Source_DT.Rows[0];
                string appId = Source_DR["value"].ToString();

                var client = new RestClient(url);
                // appId travels as a query string on the resource, so the final address is url +
                // "?appId=" + appId.
                var request = new RestRequest("?appId=" + appId, Method.POST);
                request.AddHeader("Accept", "application/json");
                request.AddHeader("Authorization", Authorization);
                request.AddHeader("Content-Type", "application/json");
                request.AddJsonBody(JsonConvert.SerializeObject(Creacion));
                IRestResponse response = client.Execute(request);
                // Only the enum name Created (HTTP 201) counts as success; any other status
                // returns null without writing a log row.
                if (response.StatusCode.ToString()== "Created")
                {
                    // The response content is serialized a second time, so the log stores it as a
                    // quoted JSON string rather than as the raw body.
                    AgregaPcgRequest(JsonConvert.SerializeObject(Creacion),JsonConvert.SerializeObject(response.Content),ron,so, "Merch CreatedLabel Codigo Envio",user_id);
                    responseObj = response.Content.ToString();
                    global::Services.ResponseCodigoEnvio.ResponseCodigoEnvio responseObjCotiza = JsonConvert.DeserializeObject<global::Services.ResponseCodigoEnvio.ResponseCodigoEnvio>(responseObj);
                    reseteaContador("CONTADOR-ERRORES-CODIGOENVIAME");
                    string chk = string.Empty;
                    string slip = string.Empty;
                    string name_service = string.Empty;
                    string Sservice = string.Empty;
                    string Amount = string.Empty;

                    // The label is fetched before the tracking key is read; a failed download
                    // gives a null slip, which is still passed to the tracking log below.
                    slip= Get_Label_Moova(responseObjCotiza.id, ron, so, user_id);
                    // The tracking key comes from the first active setting; an empty
                    // activeSettings list throws, and the method returns null even though the
                    // shipment was created remotely.
                    chk = responseObjCotiza.activeSettings[0].laravel_through_key;
                    name_service = "CODIGO ENVIO";
                    Sservice = responseObjCotiza.type;
                    Amount = responseObjCotiza.price.ToString();
                    // The recorded charge is the larger of the API price and the caller's amount:
                    // a price of 85.5 with amount "100" records "100", while a price of 120 keeps
                    // "120". An amount that double.Parse rejects throws into the catch.
                    if (Amount ==null || Amount == "" || double.Parse(Amount)< double.Parse(amount))
                    {
                        Amount = amount;
                    }
                    
                    obj_conn_sp.SaleOrderTrackingNumber_addlog(so, chk, slip);

                    System.Data.DataTable Source_DT_carrier;
                    string query_carrier;
                    // name_service is fixed to "CODIGO ENVIO" above, so this always looks up that
                    // one carrier row; a missing row throws into the catch.
                    query_carrier = "SELECT * FROM carrier WHERE carrier_name='" + name_service + "'";

                    Source_DT_carrier = obj_conn.TraeDataTable(query_carrier);
                    string carrier_id = Source_DT_carrier.Rows[0]["carrier_id"].ToString();

                    // Amount is parsed again from the string chosen by the comparison above, and
                    // user_id must be an integer string or the catch returns null.
                    obj_conn_sp.ShippingLabelInfo_addlog(so, chk, name_service, Sservice, double.Parse(Amount),"1",int.Parse(user_id), "Creador .Net "+name_service);




                    return chk;
                }else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Fetches label metadata for a created shipment id, logs the exchange, resets the error
        /// counter and returns the downloaded label file as Base64. It returns null on a status
        /// other than 200, on any exception, or when the download fails.
        /// </summary>
        public string Get_Label_Moova(string id,string ron, string so, string user_id)
        {
            string responseObj = "";

            clsConexion obj_conn = new clsConexion();
            try
            {
                System.Data.DataTable Source_DT;
                string query;
                query = "SELECT value FROM m_configuration WHERE name = 'URL_CREA_MOVA'";

                Source_DT = obj_conn.TraeDataTable(query);
                System.Data.DataRow Source_DR;
                Source_DR = Source_DT.Rows[0];
                string url = Source_DR["value"].ToString();

                query = "SELECT value FROM m_configuration WHERE name = 'APPID_MOVA_CREA'";

                Source_DT = obj_conn.TraeDataTable(query);
                Source_DR = Source_DT.Rows[0];
                string appId = Source_DR["value"].ToString();

                // Uses the same base URL and appId as creation, with the shipment id inserted as a
                // path segment before /label.
                var client = new RestClient(url + "/" + id + "/label");
                var request = new RestRequest("?appId=" + appId, Method.GET);
                request.AddHeader("Accept", "application/json");
                request.AddHeader("Authorization", Authorization);
                IRestResponse response = client.Execute(request);
                if (response.StatusCode.ToString() == "OK")
                {
                    AgregaPcgRequest(JsonConvert.SerializeObject(id), JsonConvert.SerializeObject(response.Content), ron, so, "Merchant Getlabel Codigo Envio", user_id);
                    responseObj = response.Content.ToString();
                    Services.Label_moova responseObjCotiza = JsonConvert.DeserializeObject<Services.Label_moova>(responseObj);
                    reseteaContador("CONTADOR-ERRORES-CODIGOENVIAME");

                    // The label field holds a URL, which download_label_mova fetches as raw bytes.
                    return download_label_mova(responseObjCotiza.label);
                }   
                else
                    return null;
            }
            catch (Exception )
            {
                return null;
            }
        }
        /// <summary>
        /// Downloads any URL with GET and returns the body as Base64, so bytes {1, 2, 3} become
        /// "AQID". When IsSuccessful is false, an exception is thrown and the catch below turns it
        /// into null, so callers only ever see null on failure.
        /// </summary>
        public string download_label_mova(string url)
        {
            
                try
                {
                    var client = new RestClient(url);
                    var request = new RestRequest(Method.GET);
                    var response = client.Execute(request);

                    if (response.IsSuccessful)
                    {
                        var contenidoArchivo = response.RawBytes;


                        string base64 = Convert.ToBase64String(contenidoArchivo);

                        return base64;
                    }
                    else
                    {
                        throw new Exception(string.Format("Error al descargar el archivo. Código de estado: {0}", response.StatusCode));
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            
        }
        #region Log
        /// <summary>
        /// Inserts one pcg_request row with every value bound as a parameter and the database's
        /// NOW() as date_created. Exceptions reach the caller; in Crea_Guia and Get_Label_Moova
        /// they end in a null result.
        /// </summary>
        public void AgregaPcgRequest(string request_str, string response_str, string purchase_order_id, string sale_order_id, string source, string user_id)
        {
            clsConexion obj_conn_sp = new clsConexion();
            
            string query = "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source, user_id)" +
                            " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source, @user_id)";

            MySqlConnector.MySqlParameter[] parameters = new MySqlConnector.MySqlParameter[]
            {
                new MySqlConnector.MySqlParameter("@request_str", request_str),
                new MySqlConnector.MySqlParameter("@response_str", response_str),
                new MySqlConnector.MySqlParameter("@purchase_order_id", purchase_order_id),
                new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                new MySqlConnector.MySqlParameter("@source", source),
                new MySqlConnector.MySqlParameter("@user_id", user_id)
            };

            obj_conn_sp.EjecutaConsulta(query, parameters);
        }
        #endregion

        /// <summary>
        /// Maps a flat dictionary onto the quote request body. The keys FromStreetlines, FromCity,
        /// FromStateorprovincecode, FromPostalcode, ToPostalcode, Weight, Length, Width and Height
        /// must all be present. A missing key, or a measurement that double.Parse rejects, is
        /// written to the console and null is returned.
        /// </summary>
        public AtributosRequestQuoteByZipMoova GenerateRatesRequest(Dictionary<string, string> quoteData)
        {
            try
            {
                var RequestBody =
                new AtributosRequestQuoteByZipMoova()
                {
                    from = new From()
                    {
                        street = quoteData["FromStreetlines"],
                        number = "CUAUTITLáN IZCALLI",
                        floor = "",
                        apartment = "",
                        city = quoteData["FromCity"],
                        state = quoteData["FromStateorprovincecode"],
                        postalCode = quoteData["FromPostalcode"],
                        country = "MX"
                    },
                    to = new To()
                    {
                        postalCode = quoteData["ToPostalcode"],
                        country = "MX"
                    },
                    conf = new Conf()
                    {
                        assurance = false,
                        backAndForth = false
                    },
                    items = new List<Item_m>()
                        {
                            new Item_m()
                            {
                                // The street number, item description, reference code and zero
                                // price are fixed values; only the four measurements come from
                                // quoteData.
                                description = "Product X",
                                referenceCode = "XXXX",
                                serialNumber = "",
                                price = 0,
                                currency = "mx",
                                weight = Double.Parse(quoteData["Weight"]),
                                length = Double.Parse(quoteData["Length"]),
                                width = Double.Parse(quoteData["Width"]),
                                height = Double.Parse(quoteData["Height"]),
                                quantity = 1
                            }
                        },
                    shipping_type_id = 1
                };

                return RequestBody;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ocurrió un error al generar la solicitud de tarifas: \n" + ex.Message);

                return null;
            }
        }
        /// <summary>
        /// Posts the request to a fixed estimate endpoint and, on a 200 reply, returns four strings
        /// whose last one is billing.gross_price with two decimals in the current culture, so 152.5
        /// becomes "152.50". Any other status or exception yields null.
        /// </summary>
        public string[] QuoteByZip(AtributosRequestQuoteByZipMoova requestObj)
        {
            try
            {
                clsConexion obj_conn_sp = new clsConexion();
                System.Data.SqlClient.SqlCommand objComando = new System.Data.SqlClient.SqlCommand();
                string url = "https://api-prod.moova.io/b2b/budgets/estimate";

                System.Data.DataTable Source_DT;
                string query;
                // This reads APPID_MOVA, a different key from APPID_MOVA_CREA, which creation and
                // label download use.
                query = "SELECT value FROM m_configuration WHERE name = 'APPID_MOVA'";

                Source_DT = obj_conn_sp.TraeDataTable(query);
                System.Data.DataRow Source_DR;
                Source_DR = Source_DT.Rows[0];
                string appId = Source_DR["value"].ToString();

                var client = new RestClient(url);
                var request = new RestRequest("?appId=" + appId, Method.POST);
                request.AddHeader("Accept", "application/json");
                request.AddHeader("Authorization", Authorization);
                request.AddHeader("Content-Type", "application/json");
                request.AddJsonBody(JsonConvert.SerializeObject(requestObj));

                IRestResponse response = client.Execute(request);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Deserializes only on 200; a reply without billing makes the next line throw,
                    // and the catch returns null.
                    AtributosResponseQuoteByZipMoova responseObj = JsonConvert.DeserializeObject<AtributosResponseQuoteByZipMoova>(response.Content);

                    string[] param_cotiza =
                    {
                        "Codigo Envio", "x1", "5", responseObj.billing.gross_price.ToString("F2")
                    };
                    return param_cotiza;
                }
                else
                    return null;
            }
            catch (Exception )
            {
                return null;
            }
        }
    }
}
