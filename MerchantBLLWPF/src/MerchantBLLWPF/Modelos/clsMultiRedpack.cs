/*
 * Requests Redpack multi-parcel labels, with configuration and order data drawn from MySQL through
 * clsConexion. _Redpack_GetAccessToken obtains an access and refresh token with a password grant,
 * writes both into m_configuration and logs the exchange to pcg_request. _MultiPack_Redpack takes
 * a bearer token as an argument. It gathers the endpoint, a folio, the client id, and the
 * warehouse, order and product rows, then builds a JSON array by string concatenation, posts it
 * and deserializes the reply. Both methods return null when the HTTP, parse or logging steps fail,
 * but exceptions from the lookups placed before their try blocks reach the caller.
 */
using MerchantBLLWPF.Modelos;
using MySqlConnector;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Data;

namespace MerchantBLLWPF.Modelos
{
    //MultiPack Redpack

    public class clsMultiRedpack
    {
       
       
        public AttributosResponseTokenRedpack _Redpack_GetAccessToken(string username, string password, string reference_order_number, string sale_order_id)
        {
            clsConexion coneccion = new clsConexion();

            string URL_Base = string.Empty;
            string _refreshToken = string.Empty;

            String bodyEtiqueta = string.Empty;
            string _token = string.Empty;

            // The endpoint comes from configuration. This lookup sits outside the try, so a
            // missing row makes Rows[0] throw to the caller instead of returning null.
            DataTable dtURL = coneccion.TraeDataTable("select value from m_configuration WHERE name = 'ACCES-TOKEN-URL-REDPACK';", new MySqlParameter[0], CommandType.Text);
            DataRow drURL = dtURL.Rows[0];
            URL_Base = drURL["value"].ToString();

        

            try
            {
                var clientToken = new RestClient(URL_Base);
                // A Timeout of -1 removes the client-side time limit, so an endpoint that never
                // answers blocks this thread.
                clientToken.Timeout = -1;
                var request = new RestRequest(Method.POST);
                // The body is form-encoded: the AddParameter calls below become the grant_type,
                // username and password fields of an OAuth password grant, sent with the fixed
                // Basic header.
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("Authorization", "Basic <REDPACK_CLIENT_CREDENTIALS>");
                request.AddHeader("Cache-Control", "no-cache");
                request.AddParameter("grant_type", "password");
                request.AddParameter("username", username);
                request.AddParameter("password", password);
                IRestResponse responseToken = clientToken.Execute(request);
                bodyEtiqueta = responseToken.Content;
           
                // If the content is empty, DeserializeObject yields null and the next line throws.
                // Control then reaches the catch, the method returns null and no token is stored.
                AttributosResponseTokenRedpack respuestaToken = JsonConvert.DeserializeObject<AttributosResponseTokenRedpack>(bodyEtiqueta);
                _token = respuestaToken.AccessToken;
                _refreshToken = respuestaToken.RefreshToken;

                // Both tokens overwrite their configuration rows, and a null value is written as
                // empty text rather than NULL.
                coneccion.EjecutaConsulta("UPDATE m_configuration set VALUE = @value where name='ACCESSTOKE-REDPACK';", new MySqlParameter[] { new MySqlParameter("@value", _token ?? string.Empty) }, CommandType.Text);
                coneccion.EjecutaConsulta("UPDATE m_configuration set VALUE = @value where name='TOKEN-REFRESH-REDPACK';", new MySqlParameter[] { new MySqlParameter("@value", _refreshToken ?? string.Empty) }, CommandType.Text);

                // The audit row records only the token URL as the request, so the posted username
                // and password are not written there. response_str holds the raw reply.
                coneccion.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[] {
                                      new MySqlParameter("@request_str", clientToken.BaseUrl.AbsoluteUri), new MySqlParameter("@response_str", bodyEtiqueta), new MySqlParameter("@purchase_order_id", reference_order_number),
                                       new MySqlParameter ("@sale_order_id",sale_order_id),new MySqlParameter("@date_created", DateTime.Now), new MySqlParameter("@source", "Redpack_multiguia- Token ") }, CommandType.Text);

                // The caller gets the whole deserialized reply, including the refresh token, not
                // just the access token.
                return respuestaToken;

            }
            catch (Exception ex)
            {
                // Any failure in the request, the parse or the database writes ends here. The
                // exception is discarded and callers see only null.
                return null;
            }
        }

        /// <summary>
        /// Posts one shipment made of numguias identical parcels and returns the parsed reply, or
        /// null on failure. token is sent as given, for example the AccessToken returned by
        /// _Redpack_GetAccessToken.
        /// </summary>
        public AttributeRespuestaMultiPackRedpack _MultiPack_Redpack(string sale_order_id, string token, string warehouse_id, int numguias,string product_id, string user_id_assigned)
        {
            clsConexion coneccion = new clsConexion();

            string URL_Base = string.Empty;
            string Api_ACCESS_TOKEN = string.Empty;
            String bodyEtiqueta = string.Empty;
            string bodyMultiguias = string.Empty;
            string _token= string.Empty;
            String jsonParcelMulti = string.Empty;
            string idParcels = string.Empty;
            string comaSIMO = string.Empty;
            string bodyframe = "";
            string ordenEtiqueta = "";

            DataTable dtURL = coneccion.TraeDataTable("select value from m_configuration WHERE name = 'ENPOINT-GETLABE-REDPACK';", new MySqlParameter[0], CommandType.Text);
            DataRow drURL = dtURL.Rows[0];
            URL_Base = drURL["value"].ToString();

            // Picks one folio for carrier 6 with estatus 1 that is assigned either to this user or
            // to 0. Descending order puts the user's own folio first: with folios for user 12 and
            // user 0, the user-12 folio wins. The folio is only read here.
            DataTable dtFolioUP = coneccion.TraeDataTable("SELECT folio FROM sale_order_folio WHERE estatus=1 AND carrier_id=6 and (user_id_assigned=@user_id_assigned or user_id_assigned=0) order by user_id_assigned desc limit 1 ;", new MySqlParameter[] { new MySqlParameter("@user_id_assigned", user_id_assigned) }, CommandType.Text);
            DataRow drFolioup = dtFolioUP.Rows[0];
            string folio = drFolioup["folio"].ToString();

            DataTable dtClienteUP = coneccion.TraeDataTable("SELECT value FROM m_configuration WHERE name='RedPack_Cliente';", new MySqlParameter[0], CommandType.Text);
            DataRow drClienteup = dtClienteUP.Rows[0];
            string cliente = drClienteup["value"].ToString();

            // The warehouse, order and product lookups also sit outside the try, so a missing row
            // throws rather than returning null.
            DataTable dtWarehouse = coneccion.TraeDataTable("select * from warehouse where warehouse_id = @warehouse_id;", new MySqlParameter[] { new MySqlParameter("@warehouse_id", warehouse_id) }, CommandType.Text);
            DataRow drW = dtWarehouse.Rows[0];

            // The left join to sale_order_detail returns one row per detail line. Only the first
            // row is read, so per-line values come from that row alone.
            DataTable dtOrder = coneccion.TraeDataTable(@"SELECT a.sale_order_id,a.shipping_recipient,a.shipping_address1,a.shipping_address2,
                            a.shipping_city,a.shipping_state,a.shippinig_statecode,a.shipping_zipcode,a.shipping_neighborhood,a.shipping_municipality,
                            a.shipping_phone,a.shipping_cost,a.comments,a.total_cost_tax_inc,zs.zipcode,zs.state,sod.quantity,a.reference_order_number
                            FROM sale_order_header AS a left outer join zipcode_state zs on a.shipping_zipcode = zs.zipcode 
                            left outer join sale_order_detail as sod on a.sale_order_id = sod.sale_order_id 
                            WHERE a.sale_order_id = @sale_order_id ;", new MySqlParameter[] { new MySqlParameter("@sale_order_id", sale_order_id) }, CommandType.Text);
            DataRow drO = dtOrder.Rows[0];

            DataTable dtProducto = coneccion.TraeDataTable("select product_id,product_name,weight,height,width,length,seller_sku,is_kit from product where product_id = @product_id;", new MySqlParameter[] { new MySqlParameter("@product_id", product_id) }, CommandType.Text);
            DataRow drProduct = dtProducto.Rows[0];

            // Dimensions are parsed from text and rounded with Math.Round's default to-even rule:
            // 12.5 becomes 12, 13.5 becomes 14 and 12.4 becomes 12. An empty or non-numeric value
            // throws FormatException before the try.
            double pheight = Math.Round(double.Parse(drProduct["height"].ToString()));
            double plength = Math.Round(double.Parse(drProduct["length"].ToString()));
            double pweight = Math.Round(double.Parse(drProduct["weight"].ToString()));
            double pwidth = Math.Round(double.Parse(drProduct["width"].ToString()));
            string pReferenceOrder = drO["reference_order_number"].ToString();
            // Line breaks are removed from the order comments so reference1 is single-line text.
            // Other special characters are escaped later by TextoJson.
            string reference = drO["comments"].ToString().Replace("\r\n", "").Replace("\n", "").Replace("\r", "");

            try
            {
               
                // Builds numguias parcel objects with the same product dimensions, each numbered
                // by piece starting at 1. With numguias = 3 this yields pieces 1, 2 and 3 joined
                // as {..},{..},{..}. With 0 or less the loop never runs and parcels is sent as an
                // empty array.
                for (int i = 0; i < numguias; i++)
                {
                    int ida = i + 1;
                    jsonParcelMulti = "{\n" +
                                " \"description\":\"" + TextoJson(drProduct["product_name"]) + "\",\n" +
                                " \"high\":" + pheight + ",\n" +
                                " \"length\":" + plength + ",\n" +
                                " \"piece\":" + ida + ",\n" +
                                " \"weigth\":" + pweight + ",\n" +
                                " \"width\":" + pwidth + "\n" +
                                " }";

                    // A comma goes only between parcels and never after the last one, so the
                    // concatenated text stays a valid JSON array.
                    if (ida < numguias)
                    { comaSIMO = ",\n"; }
                    else
                    {
                        comaSIMO = "";
                    }
                    idParcels = idParcels + jsonParcelMulti + comaSIMO;
                }
                var clientMulti = new RestClient(URL_Base);
                clientMulti.Timeout = -1;
                var request = new RestRequest(Method.POST);
                // No refresh is tried here, so an expired token simply produces whatever reply the
                // endpoint returns.
                request.AddHeader("Authorization", "Bearer " + token);
                request.AddHeader("Accept", "application/json");
                // The request body is a JSON array holding one shipment: the origin comes from the
                // warehouse row, the target from the order row, the parcels from the loop, and the
                // folio becomes the trackingNumber. Database values pass through TextoJson, so
                // quotes and backslashes in them cannot break the JSON. The warehouse's address_2
                // fills both the origin city and the suburb.
                bodyframe = "[ \n" +
               " {\n" +
               " \"deliveryType\":{\n" +
               " \"id\":1\n" +
               " },\n" +
               " \"idClient\":\"" + TextoJson(cliente) + "\",\n" +
               "\"nationalCurrency\":\"MXN\",\n" +
               "\"origin\":{\n" +
               " \"city\":\"" + TextoJson(drW["address_2"]) + "\",\n" +
               "\"company\":\"" + TextoJson(drW["company"]) + "\",\n" +
               "\"country\":\"" + TextoJson(drW["country"]) + "\",\n" +
               " \"email\":\"" + TextoJson(drW["contact_email"]) + "\",\n" +
               " \"externalNumber\":\"SN\",\n" +
               " \"internalNumber\":\"SN\",\n" +
               " \"name\":\"" + TextoJson(drW["contact_name"]) + "\",\n" +
               " \"originRfc\":\" \",\n" +
               " \"phones\":[\n" +
               " {\n" +
               " \"areaCode\":\"NA\",\n" +
               "\"extension\":\"NA\",\n" +
               " \"phone\":\"" + TextoJson(drW["contact_phone"]) + "\"\n" +
               " }\n" +
               " ],\n" +
               " \"reference3\":\" \",\n" +
               " \"state\":\"" + TextoJson(drW["state"]) + "\",\n" +
               " \"street\":\"" + TextoJson(drW["address_1"]) + "\",\n" +
               " \"suburb\":\"" + TextoJson(drW["address_2"]) + "\",\n" +
               " \"zipCode\":\"" + TextoJson(drW["zipcode"]) + "\"\n" +
               " },\n" +
               " \"parcels\":[\n" +
               " " + idParcels + "],\n" +
               " \"printType\":3,\n" +
               " \"reference2\":\"Referencia1\",\n" +
               " \"serviceType\":{\n" +
               " \"id\":1\n" +
               " },\n" +
               " \"shippingType\":{\n" +
               " \"id\":1\n" +
               " },\n" +
               " \"shippingValue\":0,\n" +
               " \"target\":{\n" +
               " \"city\":\"" + TextoJson(drO["shipping_city"]) + "\",\n" +
               " \"company\":\"" + TextoJson(drO["shipping_recipient"]) + "\",\n" +
               " \"country\":\"Mexico\",\n" +
               " \"email\":\" \",\n" +
               " \"externalNumber\":\"" + TextoJson(drO["shipping_address2"]) + "\",\n" +
               " \"internalNumber\":\"\",\n" +
               " \"name\":\"" + TextoJson(drO["shipping_recipient"]) + "\",\n" +
               " \"phones\":[\n" +
               " {\n" +
               " \"areaCode\":\"NA\",\n" +
               " \"extension\":\"NA\",\n" +
               " \"phone\":\"" + TextoJson(drO["shipping_phone"]) + "\"\n" +
               " }\n" +
               " ],\n" +
               " \"reference1\":\"" + TextoJson(reference) + "\",\n" +
               " \"state\":\"" + TextoJson(drO["shipping_state"]) + "\",\n" +
               " \"street\":\"" + TextoJson(drO["shipping_address1"]) + "\",\n" +
               " \"suburb\":\"" + TextoJson(drO["shipping_neighborhood"]) + "\"\n" +
               ", \"targetRfc\":\"NA\"\n" +
               ", \"zipCode\":\"" + TextoJson(drO["shipping_zipcode"]) + "\"\n" +
               " },\n" +
               " \"trackingNumber\":\"" + TextoJson(folio) + "\"\n" +
               " }\n" +
               " ]\n";

                request.AddParameter("application/json", bodyframe, ParameterType.RequestBody);
                IRestResponse response = clientMulti.Execute(request);
                bodyEtiqueta = response.Content;
              


                // The reply is read as a one-element JSON array. Dropping its first and last
                // characters turns [{...}] into {...}, which is then deserialized as a single
                // object. An empty reply makes length negative, so Substring throws and the method
                // returns null.
                string body = response.Content;
                int length = body.Length - 2;
                string _body = body.Substring(1, length);

                

             
                AttributeRespuestaMultiPackRedpack respuestaMultiguia = JsonConvert.DeserializeObject<AttributeRespuestaMultiPackRedpack>(_body);
             

                // Logged only after a successful parse, so failed calls leave no pcg_request row.
                coneccion.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[] {
                                      new MySqlParameter("@request_str", bodyframe), new MySqlParameter("@response_str", _body), new MySqlParameter("@purchase_order_id", pReferenceOrder),
                                       new MySqlParameter ("@sale_order_id",sale_order_id),new MySqlParameter("@date_created", DateTime.Now), new MySqlParameter("@source", "Merch multipack  RedPack") }, CommandType.Text);

                return respuestaMultiguia;
            }
            catch (Exception ex)
            {
                // Exceptions from building, sending, parsing or logging are dropped here, and the
                // caller sees only null.
                return null;
            }
        }

        /// <summary>
        /// Escapes a value so it can sit inside a pair of JSON quotes already present in the
        /// template. JsonConvert.ToString returns a quoted, escaped literal, and the Substring
        /// strips its outer quotes: the text a"b becomes the literal "a\"b", and a\"b is returned.
        /// Null and DBNull become empty text through Convert.ToString.
        /// </summary>
        private static string TextoJson(object valor)
        {
            string texto = JsonConvert.ToString(Convert.ToString(valor));
            return texto.Substring(1, texto.Length - 2);
        }

    }
}
