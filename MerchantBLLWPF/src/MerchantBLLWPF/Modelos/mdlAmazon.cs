/*
 * Confirms a shipment with the Amazon selling API, using rows in m_configuration for the token
 * endpoint, client credentials, refresh token, marketplace id and a confirm URL template.
 * ShipmentConfirmation looks up the order's shipping_id_number and calls GetTokenAZ to put an
 * access token in Token. It then calls Login to load ID and URL_CUSTOM, maps the carrier id
 * through HomologateCarrier and posts a JSON package confirmation. Token, ID and URL_CUSTOM are
 * instance state shared by these calls, so the token and login steps must run before the request
 * is built.
 */
using MerchantBLLWPF.Services;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;

namespace MerchantBLLWPF.Modelos
{
    public class mdlAmazon
    {
        public string ID { get; set; }
        public string URL_CUSTOM { get; set; }
        public string Token { get; set; }

        /// <summary>
        /// Loads the marketplace id into ID and the confirm URL template into URL_CUSTOM. There is
        /// no try/catch, so a missing configuration row makes Rows[0] throw to the caller.
        /// </summary>
        public void Login()
        {
            clsConexion cl = new clsConexion();

            System.Data.DataTable dtID = cl.TraeDataTable(@"SELECT `value` FROM m_configuration WHERE name = 'MarketplaceIds_AMZ'",
                new MySqlConnector.MySqlParameter[] { }, System.Data.CommandType.Text);
            System.Data.DataRow drID = dtID.Rows[0];
            this.ID = drID["value"].ToString();


            System.Data.DataTable dtCUS = cl.TraeDataTable(@"SELECT `value` FROM m_configuration WHERE name = 'ENDPOINT_AMZ_CONFIRM';",
                new MySqlConnector.MySqlParameter[] { }, System.Data.CommandType.Text);
            System.Data.DataRow drCUS = dtCUS.Rows[0];
            this.URL_CUSTOM = drCUS["value"].ToString();
        }
        /// <summary>
        /// Exchanges the stored refresh token for an access token with a form-encoded refresh_token
        /// grant that carries the client id and secret. On HTTP 200 it sets Token, writes the
        /// access token to the row named refresh_token_AMZ, and returns the parsed response;
        /// token_AMZ, where the refresh token is read from, is not changed. Any other status, a
        /// missing row or any exception returns null and leaves Token as it was.
        /// </summary>
        public ResponseTokenAZ GetTokenAZ()
        {
            string endpoint = string.Empty;
            clsConexion cl = new clsConexion();
            RestClient cliente = new RestClient();
            try
            {
                System.Data.DataTable dt = cl.TraeDataTable(@"select `value` from m_configuration where name='ENPOINT-API-TOKEN-AMZ'", new MySqlConnector.MySqlParameter[] { }, System.Data.CommandType.Text);
                System.Data.DataRow dr = dt.Rows[0];
                endpoint = dr["value"].ToString();
                System.Data.DataTable dt1 = cl.TraeDataTable(@"SELECT `value` FROM m_configuration WHERE name= 'client_id_AMZ'", new MySqlConnector.MySqlParameter[] { }, System.Data.CommandType.Text);
                System.Data.DataRow dr1 = dt1.Rows[0];
                string client_id = dr1["value"].ToString();
                System.Data.DataTable dt2 = cl.TraeDataTable(@"SELECT `value` FROM m_configuration WHERE name= 'client_secret_AMZ'", new MySqlConnector.MySqlParameter[] { }, System.Data.CommandType.Text);
                System.Data.DataRow dr2 = dt2.Rows[0];
                string client_secret = dr2["value"].ToString();
                System.Data.DataTable dt3 = cl.TraeDataTable(@"SELECT `value` FROM m_configuration WHERE name= 'token_AMZ'", new MySqlConnector.MySqlParameter[] { }, System.Data.CommandType.Text);
                System.Data.DataRow dr3 = dt3.Rows[0];
                string token = dr3["value"].ToString();

                var body = new Dictionary<string, string>
                {
                    { "grant_type", "refresh_token" },
                    { "refresh_token", token},
                    { "client_id", client_id },
                    { "client_secret", client_secret }
                };
                var headers = new Dictionary<string, string>
                {
                    { "Content-Type", "application/x-www-form-urlencoded" },
                };
                var resp = UtilsHelper.ApiManager(endpoint, Method.POST, headers, body, null);
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    var montoDs = JsonConvert.DeserializeObject<ResponseTokenAZ>(resp.Content);
                    this.Token = montoDs.access_token;
                    cl.EjecutaConsulta($"UPDATE m_configuration SET `value` = @response WHERE name = 'refresh_token_AMZ'; ",
                        new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@response", montoDs.access_token) },
                        System.Data.CommandType.Text);
                    return montoDs;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string ShipmentConfirmation(string reference, string so, string carrier_name, string tracking_number, int qty, int carrierid)
        {
            clsConexion cl = new clsConexion();
            try
            {
                System.Data.DataTable dt = cl.TraeDataTable(@"SELECT shipping_id_number FROM sale_order_header WHERE reference_order_number=@reference;",
                new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@reference", reference) }, System.Data.CommandType.Text);
                // If no header row matches, Rows[0] throws and the catch turns it into "ALERT".
                // This value is sent as orderItemId below.
                string orderIdNumber = dt.Rows[0]["shipping_id_number"].ToString();

                string shippingM = "SHIPPING";
                // The result of GetTokenAZ is not checked: if it fails, Token keeps its earlier
                // value (null on a new instance) and the request is still sent. Login must run
                // before ID and URL_CUSTOM are read below.
                GetTokenAZ();
                Login();

                string URL = URL_CUSTOM.Replace("@orderId", reference);
                var headers = new Dictionary<string, string>
                    {
                        
                        { "Content-Type", "application/json" },
                        { "Accept", "application/json" },
                        { "x-amz-access-token", Token },

                    };

                string carrierName;
                // carrN keeps the caller's name before carrier_name is replaced by the mapped one,
                // and it is sent as carrierName when the mapping gives "Other".
                var carrN = carrier_name;
                DateTime currentDateTime = DateTime.UtcNow;
                // Current UTC time with milliseconds; T and Z are not format specifiers here, so
                // they appear literally.
                string formattedDateTime = currentDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
                var carrierN = HomologateCarrier(carrierid);
                if (carrierN != null)
                {
                    carrier_name = carrierN;
                }
                else
                {
                    carrier_name = carrier_name;
                }
                // For example, carrierid 52 maps to "Paquetexpress", which gives shippingMethod
                // "PQEX Standard" and sets carrierCode and carrierName to "Paquetexpress".
                // carrierid 99 maps to "Other", which gives carrierCode "Other", the passed-in
                // name as carrierName, and shippingMethod "SHIPPING".
                if (carrier_name == "Paquetexpress")
                {
                    shippingM = "PQEX Standard";
                }
                else
                {
                    shippingM = shippingM;
                }
                if (carrier_name == "Other")
                {
                    carrierName = carrN;
                }
                else
                {
                    carrierName = carrier_name;
                }
                var request = new requestConfirmAMZ
                {
                    marketplaceId = ID,
                    packageDetail = new PackageDetail
                    {
                        packageReferenceId = so,
                        carrierCode = carrier_name,
                        carrierName = carrierName,
                        shippingMethod = shippingM,
                        trackingNumber = tracking_number,
                        shipDate = formattedDateTime,
                        orderItems = new List<OrderItem_>()
                        {
                            new OrderItem_()
                            {
                                orderItemId = orderIdNumber,
                                quantity = qty
                            }
                        }
                    }
                };

                var urlEstado = UtilsHelper.ApiManager(URL, Method.POST, headers, null, JsonConvert.SerializeObject(request));
                // Only 204 counts as success; a 200 or any error status gives "ALERT".
                if (urlEstado.StatusCode == HttpStatusCode.NoContent)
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
        /// Maps nine carrier ids to six names, for example both 1 and 50 give FedEx. Every other
        /// id, including 0 and negative values, gives "Other".
        /// </summary>
        public string HomologateCarrier(int carrierId)
        {
            try
            {
                // FedEx
                if (carrierId == 1 || carrierId == 50)
                    return "FedEx";
                // Redpack
                if (carrierId == 6)
                    return "Redpack";
                // Estafeta
                if (carrierId == 7 || carrierId == 61)
                    return "Estafeta";
                // Paquetexpress
                if (carrierId == 13 || carrierId == 52)
                    return "Paquetexpress";
                // DHL
                if (carrierId == 49)
                    return "DHL";
                // UPS
                if (carrierId == 51)
                    return "UPS";

                // Otro -> Cualquier otro valor
                return "Other";
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
