/*
 * Sends shipment fulfillments to a Shopify store whose access token and base endpoint come from
 * m_configuration rows ending in _JM. token() stores the access token in the Token field.
 * GetOrdersFul calls it before fetching one order's fulfillment orders. PostFull then posts one
 * fulfillment per line item of that result. PostFull reads Token without reloading it, so
 * GetOrdersFul or token() must be called first on the same instance. URLcarrier maps a carrier
 * name to a tracking link from a fixed list.
 */
using System;
using System.Data;
using MySqlConnector;
using RestSharp;
using Newtonsoft.Json;

namespace MerchantBLLWPF.Modelos
{
    public class mdlFenvoria
    {
        /// <summary>
        /// Get code of extern Fenvoria Merchant.
        /// </summary>
        string Token;
        /// <summary>
        /// Gives back the token, or null if the query throws or returns no row. After a failure
        /// Token still holds its earlier value, null on a fresh instance.
        /// </summary>
        public string token()
        {
            clsConexion c2 = new clsConexion();
            try
            {
                DataTable dt2 = c2.TraeDataTable("SELECT `value` FROM m_configuration WHERE `name`='ACCESS_TOKEN_SHOPIFY_JM'", new MySqlParameter[] { }, CommandType.Text);

                DataRow row = dt2.Rows[0];
                Token = row["value"].ToString();
                return Token;
            }
            catch (Exception)
            {

                return null;
            }
        }



        /// <summary>
        /// Get data from Fenvoria Merchant, using FulOrderss and Shopify API
        /// </summary>
        /// <param name="id"></param>
        /// <returns>GetOrdersFul</returns>
        public GetOrdersFul GetOrdersFul(string id)
        {
            clsConexion c = new clsConexion();
            // Fills Token for the request below and for later PostFull calls; the returned value
            // is not used.
            token();
            try
            {
                DataTable dt_2 = c.TraeDataTable("SELECT `value` FROM m_configuration WHERE `name`= 'ENDPOINT_SHOPIFY_JM';", new MySqlParameter[] { }, CommandType.Text);

                DataRow row = dt_2.Rows[0];
                var url = row["value"].ToString();
                // The path is appended straight to the stored endpoint, which therefore needs a
                // trailing slash; e.g. id 4501 requests orders/4501/fulfillment_orders.json under
                // it.
                var client = new RestClient(url + "orders/" + id + "/fulfillment_orders.json");
                var request = new RestRequest("", Method.GET);
                request.AddHeader("X-Shopify-Access-Token", Token);
                IRestResponse response = client.Execute(request);
                // No status check is made; only an exception, such as a missing endpoint row or
                // body text that is not valid JSON, leads to the null return.
                GetOrdersFul infoget = JsonConvert.DeserializeObject<GetOrdersFul>(response.Content);

                return infoget;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Get and create URL carrier for Tracking system.
        /// </summary>
        /// <param name="carrier"></param>
        /// <returns>URL con número de seguimiento agregado.</returns>
        public string URLcarrier(string carrier, string tracking_number)
        {
            try
            {
                string URLshopify = string.Empty;

                // Exact, case-sensitive matching. Null or unknown names fall to default and return
                // an empty string; 99MINUTOS and 99MIN share one link.
                switch (carrier)
                {
                    case "REDPACK":
                        URLshopify = "https://www.redpack.com.mx/es/rastreo/?guias=" + tracking_number;
                        break;
                    case "FEDEX":
                        URLshopify = "https://www.fedex.com/fedextrack/?trknbr=" + tracking_number;
                        break;
                    case "PAQUETEXPRESS":
                        URLshopify = "https://www.paquetexpress.com.mx/rastreo/" + tracking_number;
                        break;
                    case "IENVIOS":
                        // Fixed page; the tracking number is not added.
                        URLshopify = "https://ienvios.mx/rastrea.html";
                        break;
                    case "99MINUTOS":
                        URLshopify = "https://tracking.99minutos.com/search/" + tracking_number;
                        break;
                    case "99MIN":
                        URLshopify = "https://tracking.99minutos.com/search/" + tracking_number;
                        break;
                    case "CODIGO ENVIO":
                        URLshopify = "https://codigoenvio.moova.io/external?id=" + tracking_number;
                        break;
                    default:
                        URLshopify = "";
                        break;
                }
                return URLshopify;

            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Sending information complete to Shopify
        /// </summary>
        /// <param name="get"></param>
        /// <param name="tracking"></param>
        /// <param name="qty"></param>
        /// <param name="url"></param>
        /// <returns>Bool</returns>
        public bool PostFull(GetOrdersFul get, string tracking, string qty, string url)
        {
            clsConexion c = new clsConexion();
            // Runs outside the try, so a null get or a null list throws to the caller rather than
            // producing false.
            int arlenshop = get.fulfillment_orders.Count;
            bool posteado = false;

            try
            {
                // Posts line items one at a time. With 2 and 2 line items, 4 requests are sent; a
                // refusal on the second returns false with the first already posted.
                for (int shopar = 0; shopar < arlenshop; shopar++)
                {


                    int MitadArrayShopify = get.fulfillment_orders[shopar].line_items.Count;
                    int numarrayshopify = 0;

                    while (MitadArrayShopify > numarrayshopify)
                    {
                        var id = get.fulfillment_orders[shopar].line_items[numarrayshopify].id;
                        var fulor_id = get.fulfillment_orders[shopar].line_items[numarrayshopify].fulfillment_order_id;



                        // Assembled as text. qty is inserted without quotes and so must be
                        // numeric, tracking and url go inside quotes unchanged, company is always
                        // Other, and only one line item is sent per request.
                        string cuerpofull =
                                            @"{
""fulfillment"":{
 ""line_items_by_fulfillment_order"":[
{
""fulfillment_order_id"":" + fulor_id.ToString() + @",
""fulfillment_order_line_items"":[
{
""id"":" + id.ToString() + @",
""quantity"":" + qty + @"
}
]
}
],
""tracking_info"":{
""company"":""Other"",
""number"":""" + tracking + @""",
""url"":""" + url + @"""
},
""notify_customer"":""true""
}
}";


                        // The endpoint is queried again on every pass; a missing row throws and
                        // the catch returns false.
                        DataTable obtiene_conf = c.TraeDataTable("SELECT `value` FROM m_configuration WHERE `name`= 'ENDPOINT_SHOPIFY_JM';", new MySqlParameter[] { }, CommandType.Text);
                        DataRow row = obtiene_conf.Rows[0];
                        string ulr = row["value"].ToString();
                        string url1 = ulr + "fulfillments.json";
                        var client = new RestClient(url1);
                        var request = new RestRequest("", Method.POST);
                        // Token is whatever the most recent token() call on this instance stored.
                        request.AddHeader("X-Shopify-Access-Token", Token);
                        request.AddJsonBody(cuerpofull);
                        IRestResponse response = client.Execute(request);

                        // The status enum's name is compared, so only HTTP 201 counts as success. A
                        // refused line ends the method with false; otherwise the next line is posted.
                        if (response.StatusCode.ToString() == "Created")
                        {
                            posteado = true;
                        }
                        else
                        {
                            return false;
                        }
                        numarrayshopify++;


                    }
                }

                // True once every line item of every fulfillment order is posted; false when there
                // are none.
                return posteado;
            }
            catch (Exception)
            {

                return false;
            }
        }
    }
}
