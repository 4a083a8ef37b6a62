/*
 * Confirms a shipped item to Dramelio by reading endpoints and credentials from m_configuration
 * and posting a JSON confirmation. ConfirmDramelio drives the flow. It fills the order id into the
 * confirm endpoint, gets the tracking link through URLTraking and a token through TokenDramelio,
 * then reports OK or ALERT. Both outgoing requests go through UtilsHelper.ApiManager.
 */
using MerchantBLLWPF;
using MerchantBLLWPF.Services;
using MySqlConnector;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Sends shipment confirmations to Dramelio. Each confirmation first gets a fresh access token
    /// and then looks up the carrier's tracking link in the carrier table.
    /// </summary>
    public class mdlDramelio
    {
        

        /// <summary>
        /// Obtener Token de Dramelio
        /// </summary>
        /// <returns>Token</returns>
        public string TokenDramelio()
        {
            clsConexion c = new clsConexion();
            try
            {
                // Four configuration rows are needed; if any is missing, Rows[0] throws and the
                // method returns null.
                DataTable dt = c.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'USERNAME_DRAMELIO';", new MySqlParameter[] { }, CommandType.Text);
                string username = dt.Rows[0]["value"].ToString();

                DataTable dt2 = c.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'PASSWORD_DRAMELIO';", new MySqlParameter[] { }, CommandType.Text);
                string password = dt2.Rows[0]["value"].ToString();


                DataTable dt_auth = c.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'AUTHORIZATION_DRAMELIO';", new MySqlParameter[] { }, CommandType.Text);
                string url_auth = dt_auth.Rows[0]["value"].ToString();

                DataTable dt3 = c.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_DRAMELIO_URL';", new MySqlParameter[] { }, CommandType.Text);
                string urlapi = dt3.Rows[0]["value"].ToString();

                // The stored endpoint holds @user and @password placeholders, so the credentials
                // are carried in the URL rather than in a body.
                string urlget = urlapi.Replace("@user", username).Replace("@password", password);
                
                Dictionary<string, string> headers = new Dictionary<string, string>() { { "Authorization", url_auth } };
                // Sent with no body; the only header is the stored Authorization value.
                IRestResponse response = UtilsHelper.ApiManager(urlget, Method.POST, headers, null, null);

                // Any status other than 200 gives null. ConfirmDramelio still sends that null, so
                // its header becomes just the Bearer prefix.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    ResponseToken_Dramelio r = JsonConvert.DeserializeObject<ResponseToken_Dramelio>(response.Content);
                    return r.access_token;
                }
                else
                {
                    return null;
                }

            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Envío de información de guía a Dramelio
        /// </summary>
        /// <param name="tracking"></param>
        /// <param name="carrier_name"></param>
        /// <param name="reference"></param>
        /// <param name="qty"></param>
        /// <param name="item_id"></param>
        /// <param name="so"></param>
        /// <returns>
        /// OK - Información enviada a Dramelio.
        /// ALERT - Información no enviada.
        /// </returns>
        public string ConfirmDramelio(string tracking, string carrier_name, string reference, int qty, string item_id, string so)
        {
            clsConexion c = new clsConexion();
            try
            {
                DataTable dt2 = c.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_DRAMELIO_CONFIRM';", new MySqlParameter[] { }, CommandType.Text);
                string urlconsole = dt2.Rows[0]["value"].ToString();

                // The confirm endpoint carries an @order_id placeholder, which reference replaces.
                string urlconsolereemplaza = urlconsole.Replace("@order_id", reference);
                // A carrier absent from the carrier table makes URLTraking throw; that exception
                // lands in this method's catch and becomes ALERT.
                string traki_url = URLTraking(tracking, carrier_name);
                string tokensito = TokenDramelio();

                // Each confirmation carries a single item. invoiceNumber prefixes the sale order,
                // e.g. so 9012 gives inv-9012.
                RequestConfirm_Dramelio r = new RequestConfirm_Dramelio()
                {
                    courier = "LORMELIX",
                    trackingUrl = traki_url,
                    trackingNumber = tracking,
                    items = new List<Item>() { new Item() { id = item_id, quantity = qty } },
                    invoiceNumber = "inv-" + so
                };

                Dictionary<string, string> headers = new Dictionary<string, string>() 
                { 
                    { "Authorization", "Bearer "+tokensito }, 
                    { "Accept", "application/json" } 
                };
                IRestResponse response = UtilsHelper.ApiManager(urlconsolereemplaza, Method.POST, headers, null, JsonConvert.SerializeObject(r));

                // Only 200 counts as OK; every other status, other 2xx codes included, yields
                // ALERT.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return "OK";
                }
                else
                {
                    return "ALERT";
                }


            }
            catch (Exception)
            {
                return "ALERT";
            }

        }

        /// <summary>
        /// Looks up the carrier's stored template through a query parameter, with null sent as an
        /// empty string, and replaces #tracking with the number. It has no try block, so an unknown
        /// carrier throws to the caller. The number comes first, the carrier second.
        /// </summary>
        public string URLTraking(string tracking_number, string carrier)
        {
            clsConexion c = new clsConexion();
            DataTable dt = c.TraeDataTable("SELECT tracking_url FROM carrier WHERE carrier_name = @carrier_name", new MySqlParameter[] { new MySqlParameter("@carrier_name", carrier ?? string.Empty) }, CommandType.Text);
            string url = dt.Rows[0]["tracking_url"].ToString();
            string urlcompletar = url.Replace("#tracking", tracking_number);
            return urlcompletar;

        }
    }
}
