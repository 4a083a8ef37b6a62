/*
 * Posts fulfillments with tracking to a Shopify store configured by the *_CT rows of
 * m_configuration, with the same steps as mdlDordevio and mdlRalverix. token() caches the access
 * token in Token, and GetOrdersFul refreshes it and reads an order's fulfillment orders. PostFull
 * sends one fulfillment per line item with that cached Token, so it must follow a token() or
 * GetOrdersFul call on the same instance. URLcarrier turns a carrier code and tracking number into
 * a tracking link.
 */
using Newtonsoft.Json;
using RestSharp;
using System;

namespace MerchantBLLWPF.Modelos
{
    public class mdlTelrizo
    {
        /// <summary>
        /// Access token shared by GetOrdersFul and PostFull; it is null until token() succeeds.
        /// </summary>
        string Token;

        #region Metodos
        /// <summary>
        /// Reads ACCESS_TOKEN_SHOPIFY_CT into Token and returns it; on a missing row or a database
        /// error it returns null and keeps the previous Token.
        /// </summary>
        public string token()
        {
            clsConexion obj_conn = new clsConexion();
            try
            {
                System.Data.DataTable Source_DT;
                string query;
                query = " SELECT `value` FROM m_configuration WHERE `name`='ACCESS_TOKEN_SHOPIFY_CT'";
                Source_DT = obj_conn.TraeDataTable(query);
                System.Data.DataRow Source_DR;
                Source_DR = Source_DT.Rows[0];
                Token = Source_DR["value"].ToString();
                return Token;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public GetOrdersFul GetOrdersFul(string id)
        {
            // token() is called first and its result is ignored, so a failed lookup leaves the
            // header null or holding an earlier value.
            clsConexion obj_conn = new clsConexion(); token();
            try
            {
                System.Data.DataTable Source_DT;
                string query;
                query = " SELECT `value` FROM m_configuration WHERE `name`= 'ENDPOINT_SHOPIFY_CT';";
                Source_DT = obj_conn.TraeDataTable(query);
                System.Data.DataRow Source_DR;
                Source_DR = Source_DT.Rows[0];
                string url = Source_DR["value"].ToString();
                var client = new RestClient(url + "orders/" + id + "/fulfillment_orders.json");
                var request = new RestRequest("", Method.GET);
                request.AddHeader("X-Shopify-Access-Token", Token);
                IRestResponse response = client.Execute(request);
                // The status is not checked before deserializing; only an exception yields null.
                GetOrdersFul responseObj = JsonConvert.DeserializeObject<GetOrdersFul>(response.Content);
                return responseObj;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unknown codes and null go to the default and give an empty string; 99MINUTOS and 99MIN
        /// share one address, and IENVIOS gets a fixed page without the number.
        /// </summary>
        public string URLcarrier(string carrier, string tracking_number)
        {
            try
            {
                string url = string.Empty;
                switch (carrier)
                {
                    case "REDPACK":
                        url = "https://www.redpack.com.mx/es/rastreo/?guias=" + tracking_number;
                        break;
                    case "FEDEX":
                        url = "https://www.fedex.com/fedextrack/?trknbr=" + tracking_number;
                        break;
                    case "PAQUETEXPRESS":
                        url = "https://www.paquetexpress.com.mx/rastreo/" + tracking_number;
                        break;
                    case "IENVIOS":
                        url = "https://ienvios.mx/rastrea.html";
                        break;
                    case "99MINUTOS":
                        url = "https://tracking.99minutos.com/search/" + tracking_number;
                        break;
                    case "99MIN":
                        url = "https://tracking.99minutos.com/search/" + tracking_number;
                        break;
                    case "CODIGO ENVIO":
                        url = "https://codigoenvio.moova.io/external?id=" + tracking_number;
                        break;
                    default:
                        url = "";
                        break;
                }
                return url;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Posts one fulfillment for each line item of each fulfillment order, using the Token
        /// loaded by an earlier token() or GetOrdersFul call. It stops at the first reply that is
        /// not 201 Created and returns false, and it returns true only after every line item is
        /// accepted, or false when there are none.
        /// </summary>
        public bool PostFull(GetOrdersFul get, string tracking, string qty, string url)
        {
            clsConexion obj_conn = new clsConexion();
            // A null get or fulfillment_orders throws here, outside the try, so the exception
            // reaches the caller.
            int fulfillment = get.fulfillment_orders.Count;
            bool posteado = false;
            try
            {
                for (int i = 0; i < fulfillment; i++)
                {
                    int items = get.fulfillment_orders[i].line_items.Count;
                    for (int j = 0; items > j; j++)
                    {
                        long line_item_id = get.fulfillment_orders[i].line_items[j].id;
                        long fulfillment_order_id = get.fulfillment_orders[i].line_items[j].fulfillment_order_id;

                        // qty is written unquoted and must be numeric text; tracking and url go
                        // inside JSON strings without escaping, so neither may contain a quote or
                        // a backslash.
                        var bodyPost = "{\n" +
                                "\"fulfillment\":{\n" +
                                " \"line_items_by_fulfillment_order\":[\n" +
                                "{\n" +
                                "\"fulfillment_order_id\":" + fulfillment_order_id.ToString() + ",\n" +
                                "\"fulfillment_order_line_items\":[\n" +
                                "{\n" +
                                "\"id\":" + line_item_id.ToString() + ",\n" +
                                "\"quantity\":" + qty + "\n" +
                                "}\n" +
                                "]\n" +
                                "}\n" +
                                "]," + "" +
                                "\"tracking_info\":{\n" +
                                "\"company\":\"Other\",\n" +
                                "\"number\":\"" + tracking + "\",\n" +
                                "\"url\":\"" + url + "\"\n" +
                                "},\n" +
                                "\"notify_customer\":\"true\"\n" +
                                "}\n" +
                                "}";

                        System.Data.DataTable Source_DT;
                        string query;
                        // The endpoint row is read again for each line item.
                        query = "SELECT `value` FROM m_configuration WHERE `name`= 'ENDPOINT_SHOPIFY_CT';";
                        Source_DT = obj_conn.TraeDataTable(query);
                        System.Data.DataRow Source_DR;
                        Source_DR = Source_DT.Rows[0];
                        string UrlBase = Source_DR["value"].ToString();

                        string urlenvio = UrlBase + "fulfillments.json";
                        var client = new RestClient(urlenvio);
                        var request = new RestRequest("", Method.POST);
                        request.AddHeader("X-Shopify-Access-Token", Token);
                        request.AddJsonBody(bodyPost);
                        IRestResponse response = client.Execute(request);


                        // Only 201 Created counts; a refused line ends the method with false,
                        // otherwise the next line item is posted.
                        if (response.StatusCode.ToString() == "Created")
                            posteado = true;
                        else
                            return false;
                    }
                }
                return posteado;
            }
            catch (Exception)
            {
                // Any exception returns false, even when earlier line items were already posted.
                return false;
            }
        }
        #endregion
    }
}
