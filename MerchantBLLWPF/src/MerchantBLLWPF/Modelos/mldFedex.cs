using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Clase que contiene métodos para interactuar con la API de FedEx.
    /// </summary>
    public class mldFedex
    {
        /// <summary>
        /// Propiedad para almacenar la respuesta del servicio.
        /// </summary>
        public string res { get; set; }

        /// <summary>
        /// Método para obtener la referencia del remitente desde la respuesta del servicio de FedEx.
        /// </summary>
        /// <param name="response">Respuesta del servicio de FedEx.</param>
        /// <returns>Referencia numérica del remitente.</returns>
        public string GetFedex(object response)
        {
            try
            {
                string dtfinal = "";
                string horafinal = "";
                string dt = string.Empty;
                string d = string.Empty;

                // Only the first completeTrackResults and first trackResults entries are read;
                // null-conditional indexing yields null instead of throwing when a level is
                // missing.
                JObject jsonObject = JObject.Parse(response.ToString());

                //Número de seguimiento, sección "trackingNumberInfo".
                var TrackinNumber = jsonObject["output"]?["completeTrackResults"]?[0]?["trackResults"]?[0]?["trackingNumberInfo"]?["trackingNumber"]?.ToString();

                //info mastertracking
                var OtherIdentifiers = jsonObject["output"]?["completeTrackResults"]?[0]?["trackResults"]?[0]?["additionalTrackingInfo"]?["packageIdentifiers"];
                var Dateandtimes = jsonObject["output"]?["completeTrackResults"]?[0]?["trackResults"]?[0]?["dateAndTimes"];

                if (Dateandtimes != null)
                {
                    foreach (var item in Dateandtimes)
                    {
                        dtfinal = item["type"]?.ToString(); //Obtenemos type
                        if (dtfinal == "ACTUAL_TENDER")
                        {
                            // The tender date is computed but never returned; only the shipper
                            // reference leaves this method.
                            horafinal = ((DateTime)item["dateTime"]).ToString("yyyy-MM-dd"); //Obtenemos date en formato date
                        }
                    }

                }

                if (OtherIdentifiers != null)
                {
                    foreach (var item in OtherIdentifiers)
                    {
                        dt = item["type"]?.ToString(); //Obtenemos type

                        if (dt == "SHIPPER_REFERENCE")
                        {
                            // If several SHIPPER_REFERENCE entries exist, the last one wins.
                            // values is an array, so ToString yields its JSON text before the
                            // digits are extracted.
                            d = item["values"].ToString().Trim(); //Obtenemos data

                            if (d != null)
                            {
                                // Whitespace is removed first so that only the first run of digits
                                // is kept. Example: ["  12 34 "] gives "1234". No digits gives "".
                                d = Regex.Replace(d, @"\s+", "");
                                d = Regex.Match(d, @"\d+").Value;
                            }
                        }
                    }
                }

                return d;
            }
            catch (Exception e)
            {
                // Any parse error returns null, while a reply without a shipper reference returns
                // "", so callers must treat the two differently.
                return null;
            }
        }

        /// <summary>
        /// Método para agregar una orden de venta en la tabla "returns_orders_sync".
        /// </summary>
        /// <param name="tracking_number">Número de seguimiento.</param>
        /// <param name="carrier_name">Nombre de la transportadora.</param>
        /// <param name="otheridentifiers">Identificadores adicionales.</param>
        /// <param name="date_return">Fecha de devolución.</param>
        /// <param name="events">Eventos relacionados.</param>
        public void AddSaleOrderTracking(string tracking_number, string carrier_name, string otheridentifiers, string date_return, string events)
        {
            clsConexion clsConexion = new clsConexion();
            // date_create comes from the local clock of this machine, and comments is always
            // "Sync_Fedex" to mark rows written by this class.
            clsConexion.EjecutaConsulta("INSERT INTO returns_orders_sync (tracking_return, carrier_return, date_create, otherIdentifiers, date_return, events_descripcion, comments) " +
                "VALUES (@tracking_return,@carrier_name,@date_create,@otherIdentifiers,@date_return,@descripcion,@comments )",
                 new MySqlConnector.MySqlParameter("@tracking_return", tracking_number),
                 new MySqlConnector.MySqlParameter("@carrier_name", carrier_name),
                 new MySqlConnector.MySqlParameter("@date_create", System.DateTime.Now),
                 new MySqlConnector.MySqlParameter("@otherIdentifiers", otheridentifiers),
                 new MySqlConnector.MySqlParameter("@date_return", date_return),
                 new MySqlConnector.MySqlParameter("@descripcion", events),
                 new MySqlConnector.MySqlParameter("@comments", "Sync_Fedex"));
        }

        /// <summary>
        /// Método para actualizar el estado de una orden en la tabla "returns_orders_sync".
        /// </summary>
        /// <param name="tracking_number">Número de seguimiento.</param>
        /// <param name="otheridentifiers">Identificadores adicionales.</param>
        /// <param name="date_return">Fecha de devolución.</param>
        public void UpdateSaleOrderTracking(string tracking_number, string otheridentifiers, string date_return)
        {
            clsConexion clsConexion = new clsConexion();
            // Updates every row with that tracking_return; there is no uniqueness guard in this
            // code.
            clsConexion.EjecutaConsulta("UPDATE returns_orders_sync SET otherIdentifiers =@otherIdentifiers, date_return=@date_return where tracking_return =@tracking_return",
               new MySqlConnector.MySqlParameter("@tracking_return", tracking_number),
               new MySqlConnector.MySqlParameter("@otherIdentifiers", otheridentifiers),
               new MySqlConnector.MySqlParameter("@date_return", date_return));
        }

        /// <summary>
        /// Método para validar la existencia de una orden en la tabla "returns_orders_sync".
        /// </summary>
        /// <param name="tracking_number">Número de seguimiento.</param>
        /// <param name="otherIdentifiers">Identificadores adicionales.</param>
        /// <returns>Valor del campo "tracking_return" si la orden existe, de lo contrario, nulo.</returns>
        public string validaReg(string tracking_number, string otherIdentifiers)
        {
            try
            {
                clsConexion clsConexion = new clsConexion();
                DataTable dtOrdersFedex = clsConexion.TraeDataTable("select tracking_return from returns_orders_sync where tracking_return =@tracking_return and otherIdentifiers =@otherIdentifiers",
                    new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@tracking_return", tracking_number), new MySqlConnector.MySqlParameter("@otherIdentifiers", otherIdentifiers) });
                // An empty result throws on Rows[0] and is caught, so null means "not found" as
                // well as "query failed".
                DataRow reg = dtOrdersFedex.Rows[0];
                return reg["tracking_return"].ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Método para actualizar el token en la configuración de la API.
        /// </summary>
        /// <param name="token">Nuevo token.</param>
        /// <returns>True si la actualización es exitosa, False de lo contrario.</returns>
        public bool upd_Token(string token)
        {
            clsConexion clsConexion = new clsConexion();
            try
            {
                // Ejecuta consulta para actualizar el token
                clsConexion.EjecutaConsulta("update m_configuration_apis set header_values =@header_values where nombreEndpoint ='ENDPOINT_FEDEX_TRACKING' and activo = 1",
                   new MySqlConnector.MySqlParameter("@header_values", token));
                return true;
            }
            catch (Exception ex)
            {
                // Manejo de errores
                return false;
            }
        }
    }
}
