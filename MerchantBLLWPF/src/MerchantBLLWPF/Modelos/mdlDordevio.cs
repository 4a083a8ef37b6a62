/*
 * Posts fulfillments with tracking to a Shopify store whose access token and endpoint come from
 * the *_AK rows of m_configuration. token() loads the access token into the Token field;
 * GetOrdersFul calls it and then reads an order's fulfillment orders. PostFull sends one
 * fulfillment per line item with that same Token, so it depends on an earlier token() or
 * GetOrdersFul call on the same instance. URLcarrier maps a carrier code and tracking number to a
 * public tracking link.
 */
using Newtonsoft.Json;
using RestSharp;
using System;

namespace MerchantBLLWPF.Modelos
{
    public class mdlDordevio
    {
        /// <summary>
        /// Shared by GetOrdersFul and PostFull; it stays null until token() succeeds.
        /// </summary>
        string Token;

        #region Metodos
        /// <summary>
        /// Returns the token and caches it. On a missing row or a database error it returns null
        /// and leaves Token unchanged.
        /// </summary>
        public string token()
        {
            clsConexion obj_conn = new clsConexion();
            try
            {
                System.Data.DataTable Source_DT;
                string query;
                query = " SELECT `value` FROM m_configuration WHERE `name`='ACCESS_TOKEN_SHOPIFY_AK'";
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
            // token() runs first so that the header below carries the current value; its result is
            // not checked, so the request can go out with a null or earlier Token.
            clsConexion obj_conn = new clsConexion(); token();
            try
            {
                System.Data.DataTable Source_DT;
                string query;
                query = " SELECT `value` FROM m_configuration WHERE `name`= 'ENDPOINT_SHOPIFY_AK';";
                Source_DT = obj_conn.TraeDataTable(query);
                System.Data.DataRow Source_DR;
                Source_DR = Source_DT.Rows[0];
                string url = Source_DR["value"].ToString();
                var client = new RestClient(url + "orders/" + id + "/fulfillment_orders.json");
                var request = new RestRequest("", Method.GET);
                request.AddHeader("X-Shopify-Access-Token", Token);
                IRestResponse response = client.Execute(request);
                // The status is not checked, so an error reply is still deserialized; only an
                // exception leads to null.
                GetOrdersFul responseObj = JsonConvert.DeserializeObject<GetOrdersFul>(response.Content);
                return responseObj;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Maps carrier codes to tracking pages and appends the number where the page accepts it.
        /// IENVIOS gets a fixed page without the number, 99MINUTOS and 99MIN give the same address,
        /// and any other code, null included, gives an empty string.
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
        /// Posts one fulfillment for each line item of each fulfillment order, stopping at the first
        /// that is refused.
        /// </summary>
        public bool PostFull(GetOrdersFul get, string tracking, string qty, string url)
        {
            clsConexion obj_conn = new clsConexion();
            // get and its fulfillment_orders must be non-null, because this count is read outside
            // the try and a null reaches the caller as an exception.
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

                        // The body is built by concatenation. qty goes in unquoted and must be a
                        // numeric string, while tracking and url are placed inside JSON strings as
                        // they are, so neither may contain a quote or a backslash. notify_customer
                        // is sent as the string "true".
                        var bodyPost = "{\n" +
                                "\"fulfillment\":{\n" +
                                " \"line_items_by_fulfillment_order\":[\n" +
                                "{\n" +
                                "\"fulfillment_order_id\":" + fulfillment_order_id.ToString() + ",\n" +
                                "\"fulfillment_order_line_items\":[\n" +
                                "{\n" +
                                "\"id\":" + line_item_id.ToString() + ",\n" +
                                "\"quantity\":"+qty+"\n" +
                                "}\n" +
                                "]\n" +
                                "}\n" +
                                "],"+"" +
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
                        // The endpoint row is read again for every line item.
                        query = "SELECT `value` FROM m_configuration WHERE `name`= 'ENDPOINT_SHOPIFY_AK';";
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
                // True once every line item is posted; false when there are none.
                return posteado;
            }
            catch (Exception)
            {
                // Any exception returns false, including one thrown partway through the loop after
                // earlier line items were already posted.
                return false;
            }
        }
        #endregion
    }
}
