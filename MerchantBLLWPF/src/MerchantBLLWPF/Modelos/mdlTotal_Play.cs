using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using MerchantBLLWPF.Services;
using Newtonsoft.Json;
using RestSharp;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Esta clase representa un modelo de datos para interactuar con la API de Total Play.
    /// </summary>
    public class mdlTotal_Play
    {

        /// <summary>
        /// Credenciales para autenticación con la API de Total Play.
        /// </summary>
        private string authorization { get; set; }

        /// <summary>
        /// Identificador del paquete asociado a la transacción.
        /// </summary>
        private string pack_id { get; set; }

        /// <summary>
        /// Obtiene las credenciales y el identificador del paquete asociado a una orden de venta.
        /// </summary>
        /// <param name="so">Identificador de la orden de venta.</param>
        private void GetCredentials(string so)
        {
            // Any failure here, including no matching row, is swallowed, so authorization and
            // pack_id keep their previous values (null on a fresh instance) and callers still go
            // on to send the request.
            clsConexion clsConexion = new clsConexion();
            try
            {
                /// 1. Obtener las credenciales de autenticación de la tabla "m_configuration".
                DataTable dtConfiguration = clsConexion.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENPOINT_ACCESS_TOKEN_TOTALPLAY'");
                /// 2. Asignar las credenciales a la variable "authorization".
                authorization = dtConfiguration.Rows[0]["value"].ToString();
                
                /// 3. Obtener el identificador del paquete asociado a la orden de venta de la tabla "sale_order_header".
                DataTable dtsales = clsConexion.TraeDataTable("SELECT pack_id FROM sale_order_header WHERE sale_order_id=@so",
                    new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@so", so) });
                /// 4. Asignar el identificador del paquete a la variable "pack_id".
                pack_id = dtsales.Rows[0]["pack_id"].ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Obtiene el enlace de seguimiento de una transportadora específica.
        /// </summary>
        /// <param name="tracking_number">Número de guía de la transacción.</param>
        /// <param name="carrier">Nombre de la transportadora.</param>
        /// <returns>Enlace de seguimiento correspondiente a la transportadora y número de guía.</returns>
        private string GetLinkByCarrier(string tracking_number, string carrier)
        {
            clsConexion clsConexion = new clsConexion();
            /// 1. Obtiene el enlace de seguimiento base de la tabla "carrier".
            DataTable dtCarrier = clsConexion.TraeDataTable("SELECT tracking_url FROM carrier WHERE carrier_name =@carrier_name",
                new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@carrier_name", carrier) });
            // Throws IndexOutOfRangeException when no carrier row matches; callers rely on their
            // own catch to turn that into "ALERT".
            string EndointBase = dtCarrier.Rows[0]["tracking_url"].ToString();
            /// 2. Reemplaza el marcador "#tracking" en el enlace de seguimiento por el número de guía.
            string EndpointLink = EndointBase.Replace("#tracking", tracking_number);
            /// 3. Retorna el enlace de seguimiento correspondiente a la transportadora y número de guía.
            return EndpointLink;
        }

        /// <summary>
        /// Confirma el envío de una orden de venta a la API de Total Play.
        /// </summary>
        /// <param name="carrier_name">Nombre de la transportadora que realizó el envío.</param>
        /// <param name="tracking">Número de guía de la transacción.</param>
        /// <param name="reference">Referencia de la orden de venta.</param>
        /// <param name="so">Identificador de la orden de venta.</param>
        /// <returns>Retorna un mensaje indicando el resultado de la confirmación del envío.</returns>
        public string ConfirmTracking(string carrier_name, string tracking, string reference, string so)
        {
            clsConexion clsConexion = new clsConexion();

            // Every failure path, including exceptions from the lookups, collapses to the single
            // "ALERT" string, so callers cannot tell a network error from a rejected request.
            try
            {
                /// 1. Obtener las credenciales y el identificador del paquete asociado a la orden de venta.
                GetCredentials(so);

                /// 2. Crear una instancia de RestClient para realizar la solicitud HTTP a la API de Total Play.
                RestClient restClient = new RestClient("https://totalplaymx-prod.mirakl.net/api/");
                // The shop_id query value is pack_id, which stays null when GetCredentials
                // swallowed an error; reference is concatenated into the path unescaped.
                RestRequest restRequest = new RestRequest("orders/" + reference + "/tracking?shop_id=" + pack_id, Method.PUT);
                restRequest.AddHeader("Authorization", authorization);
                restRequest.AddHeader("Accept", "application/json");
                restRequest.AddHeader("Content-Type", "application/json");
                ConfirmShipping confirmShipping = null;

                /// 3. Crear un objeto ConfirmShipping con la información de confirmación del envío.
                DataTable dtShippingInfo = clsConexion.TraeDataTable("SELECT tracking_number, carrier_name FROM shipping_label_info WHERE sale_order_id = @so",
                    new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@so", so) });

                /// 4. Evalua si existe mas de un numero de guia y lo cambia por "," y de redpck %2C.
                if (dtShippingInfo.Rows.Count > 1)
                {
                    // Two parallel lists are built: the body list always uses "," between numbers,
                    // while the URL list uses a carrier-specific separator so the link accepts
                    // several numbers at once.
                    var TragetResponseList = "";
                    var TragetUrlResponseList = "";
                    string[] InvalidsCarriers = { "99MINUTOS", "99MIN", "CODIGO ENVIO" };
                    string transportista = dtShippingInfo.Rows[0]["carrier_name"].ToString().ToUpper();

                    // For these carriers only the first tracking number is sent, even when the
                    // sale order has several labels.
                    if (InvalidsCarriers.Contains(transportista))
                    {
                        TragetUrlResponseList = dtShippingInfo.Rows[0]["tracking_number"].ToString();
                        TragetResponseList = dtShippingInfo.Rows[0]["tracking_number"].ToString();
                    }
                    else
                    {
                        for (int i = 0; i < dtShippingInfo.Rows.Count; i++)
                        {
                            TragetUrlResponseList += dtShippingInfo.Rows[i]["tracking_number"].ToString();
                            TragetResponseList += dtShippingInfo.Rows[i]["tracking_number"].ToString();

                            if (i < dtShippingInfo.Rows.Count - 1)
                            {
                                TragetResponseList += ",";

                                // The separator is chosen by the carrier of row i, not by the
                                // carrier_name argument. Example with Redpack rows "A","B": body
                                // "A,B", URL part "A%2CB"; with Paquetexpress, URL part "A-B".
                                switch (dtShippingInfo.Rows[i]["carrier_name"].ToString().ToUpper())
                                {
                                    case "PAQUETEXPRESS":
                                        TragetUrlResponseList += "-";
                                        break;
                                    case "REDPACK":
                                        TragetUrlResponseList += "%2C";
                                        break;
                                    default:
                                        TragetUrlResponseList += ",";
                                        break;
                                }
                            }
                        }
                    }

                    // The link lookup uses the carrier_name argument, so the separator and the URL
                    // template can come from different carriers if rows disagree.
                    ConfirmShipping objMultiSucursalParaTracking = new ConfirmShipping
                    {
                        carrier_name = carrier_name,
                        carrier_url = GetLinkByCarrier(TragetUrlResponseList, carrier_name.ToUpper()),
                        tracking_number = TragetResponseList
                    };

                    confirmShipping = objMultiSucursalParaTracking;
                }
                else
                {
                    // Zero or one shipping_label_info row falls here and uses the tracking
                    // argument, not the stored number.
                    ConfirmShipping confirmShippingTracking = new ConfirmShipping
                    {
                        carrier_name = carrier_name,
                        carrier_url = GetLinkByCarrier(tracking, carrier_name.ToUpper()),
                        tracking_number = tracking
                    };

                    confirmShipping = confirmShippingTracking;
                }

                // Only 204 No Content counts as success; any other status, including 200, yields
                // "ALERT".
                restRequest.AddJsonBody(confirmShipping);

                /// 5. Ejecutar la solicitud HTTP a la API de Total Play.
                IRestResponse restResponse = restClient.Execute(restRequest);
                /// 6. Verificar el código de respuesta de la solicitud HTTP.
                if (restResponse.StatusCode == HttpStatusCode.NoContent)
                    return "OK";
                else
                    return "ALERT";
            }
            catch (Exception)
            {
                return "ALERT";
            }
        }

        /// <summary>
        /// Confirma el envío de una orden de venta a la API de Total Play.
        /// </summary>
        /// <param name="reference">Referencia de la orden de venta.</param>
        /// <param name="so">Identificador de la orden de venta.</param>
        /// <returns>Retorna un mensaje indicando el resultado de la confirmación del envío.</returns>
        public string ConfirtmShipping(string reference, string so)
        {
            try
            {
                GetCredentials(so);
                var client = new RestClient("https://totalplaymx-prod.mirakl.net/api/");
                var request = new RestRequest("orders/" + reference + "/ship?shop_id=" + pack_id, Method.PUT);
                request.AddHeader("Authorization", authorization);
                request.AddHeader("Accept", "application/json");
                request.AddHeader("Content-Type", "application/json");
                var responsetp = client.Execute(request);
                // A response described as "Bad Request" is also treated as "OK", so this call can
                // be repeated for an order and still report success.
                if (responsetp.StatusCode == HttpStatusCode.NoContent)
                    return "OK";
                else if (responsetp.StatusDescription == "Bad Request")
                {
                    return "OK";
                }
                else
                    return "ALERT";
            }
            catch (Exception ex)
            {
                return "ALERT";
            }
        }

        /// <summary>
        /// Confirma el envío de una orden de venta, en el caso de multiples numeros de orden, a la API de Total Play.
        /// </summary>
        /// <param name="reference">Referencia de la orden de venta.</param>
        /// <param name="so">Identificador de la orden de venta.</param>
        /// <param name="carrier">Nombre de la transportadora que realizó el envío.</param>
        /// <param name="tracking">Número de guía de la transacción.</param>
        /// <param name="seller_Sku">SKU del vendedor.</param>
        /// <param name="quantity">Cantidad de productos enviados.</param>
        /// <returns>Retorna un mensaje indicando el resultado de la confirmación del envío.</returns>
        public string ConfirmMulti(string reference, string so, string carrier, string tracking, string seller_Sku, int quantity)
        {
            try
            {
                GetCredentials(so);

                var client = new RestClient("https://totalplaymx-prod.mirakl.net/api/");
                // The body is serialized to a string before AddJsonBody; RestSharp sends a string
                // as-is, so the payload is the plain JSON object.
                var request = new RestRequest("shipments?shop_id=" + pack_id, Method.POST);

                request.AddHeader("Authorization", authorization);
                request.AddHeader("Accept", "application/json");

                var Lista = new List<Shipment>
                {
                    new Shipment
                    {
                        order_id = reference,
                        tracking = new Tracking
                        {
                            carrier_name = carrier,
                            tracking_number = tracking,
                            tracking_url = GetLinkByCarrier(tracking, carrier.ToUpper())
                        },
                        shipment_lines = new List<ShipmentLine>
                        {
                            new ShipmentLine
                            {
                                offer_sku = seller_Sku,
                                quantity = quantity
                            }
                        },
                        shipped = true
                    }
                };

                var payload = new ConfirmMulti_TotalPlay()
                {
                    shipments = Lista
                };

                var Body = JsonConvert.SerializeObject(payload);

                request.AddJsonBody(Body);

                var ResponseTP = client.Execute(request);

                // Success is judged by the reason phrase "Created", not the numeric status, so a
                // server that sends a different phrase with 201 reports "ALERT".
                if (ResponseTP.StatusDescription == "Created")
                {
                    return "OK";
                }
                else
                    return "ALERT";
            }
            catch (Exception ex)
            {
                return "ALERT";
            }
        }

    }
}
