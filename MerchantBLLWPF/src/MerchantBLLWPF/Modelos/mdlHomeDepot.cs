/*
 * Confirms the shipment of a purchase order line to a retailer's confirmation endpoint. Login
 * reads a stored credential and keeps it in Token with a "bearer " prefix. ConfirmHD calls Login,
 * looks up the order's stored line in m_homedepot_orderitem, builds a single-shipment confirmation
 * stamped with the current UTC time and sends it through UtilsHelper.ApiManager. It returns "OK"
 * only when the reply's status description is "Created", and null otherwise.
 */
using MerchantBLLWPF.Services.HD;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    public class mdlHomeDepot
    {
        /// <summary>
        /// Set by Login; it is null when the credential row could not be read.
        /// </summary>
        public string Token { get; set; }
            
        public string Login()
        {
            try
            {
                clsConexion obj_conn = new clsConexion();

                System.Data.DataTable Source_DT;
                string query;
                query = "SELECT `value` FROM m_configuration WHERE name = 'AUTHORIZATION_HOME_DEPOT';";

                Source_DT = obj_conn.TraeDataTable(query);
                System.Data.DataRow Source_DR;
                Source_DR = Source_DT.Rows[0];
                string Conf_token = Source_DR["value"].ToString();

                // A stored value abc becomes "bearer abc", which ConfirmHD sends as the
                // Authorization header.
                Token = "bearer " + Conf_token;
            }
            catch (Exception )
            {
                Token = null;
            }
            return Token;
        }
        /// <summary>
        /// reference serves as the poNumber for both the database lookup and the request, and
        /// carrier fills both shipCarrier and shippingServiceLevelCode. Any exception returns null.
        /// </summary>
        public string ConfirmHD(int qty,string carrier,string Tracking,string reference)
        {
            clsConexion obj_conn = new clsConexion();
            Login();

            try
            {
                if (carrier == "CODIGO ENVIO")
                {
                    // For this carrier only the first eight characters are sent, so ABCD1234XYZ
                    // becomes ABCD1234; a shorter or null value throws and the method returns
                    // null.
                    Tracking = Tracking.Substring(0,8);
                }

                System.Data.DataTable Source_DT;
                string query;
                query = "SELECT * FROM m_homedepot_orderitem WHERE poNumber=@poNumber";
                MySqlConnector.MySqlParameter[] parameters = new MySqlConnector.MySqlParameter[]
                {
                    new MySqlConnector.MySqlParameter("@poNumber", reference)
                };


                Source_DT = obj_conn.TraeDataTable(query, parameters);
                System.Data.DataRow Source_DR;
                // Only the first matching row is used, so an order with several stored lines
                // confirms just that one line, with the caller's qty.
                Source_DR = Source_DT.Rows[0];
                string dscoItemId = Source_DR["dscoItemId"].ToString();
                int lineNumber = int.Parse(Source_DR["lineNumber"].ToString());
                string sku = Source_DR["sku"].ToString();

                // UTC time to the second, with a literal Z suffix.
                var fecha = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");

                System.Data.DataTable Source_DT_E;
                string query_E;
                query_E = "SELECT `value` FROM m_configuration WHERE name = 'ENDPOINT_HOME_DEPOT_CONFIRM';";

                Source_DT_E = obj_conn.TraeDataTable(query_E);
                System.Data.DataRow Source_DR_E;
                Source_DR_E = Source_DT_E.Rows[0];
                string url = Source_DR_E["value"].ToString();

                Dictionary<string, string> header_doc = new Dictionary<string, string>()
                {
                    { "Authorization", Token}
                };


                RequestConfirm_HD requestObj = new RequestConfirm_HD()
                {
                    poNumber= reference,
                    shipments = new List<Shipment>()
                    {
                        new Shipment()
                        {
                            lineItems= new List<LineItem_>()
                            {
                                new LineItem_()
                                {
                                    quantity = qty,
                                    dscoItemId = dscoItemId,
                                    lineNumber= lineNumber,
                                    sku = sku
                                }

                            },
                            trackingNumber = Tracking,
                            shipCarrier = carrier,
                            shippingServiceLevelCode = carrier,
                            shipDate = fecha
                        }
                    }
                };

                IRestResponse response = UtilsHelper.ApiManager(url, Method.POST, header_doc, null, JsonConvert.SerializeObject(requestObj));


                // This compares the reason phrase text rather than the numeric code, so success
                // depends on the server returning exactly "Created".
                if (response.StatusDescription == "Created")
                    return "OK";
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
