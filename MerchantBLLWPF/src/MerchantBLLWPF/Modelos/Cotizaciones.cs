using System.Data;
using MySqlConnector;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Records a label created from a quote: the label file in sale_order_tracking_number and the tracking number with
    /// its carrier, service and cost in shipping_label_info, with the same statements clsPDF uses.
    /// </summary>
    public class Cotizaciones
    {
        /// <summary>
        /// Inserts the label, or updates it when the tracking number is already recorded for this order.
        /// </summary>
        public void SaleOrderTrackingNumber_addlog(string sale_order_id, string tracking_number, string tracking_base64)
        {
            clsConexion conexion = new clsConexion();
            DataTable dtTracking = conexion.TraeDataTable("SELECT tracking_number FROM sale_order_tracking_number WHERE tracking_number=@tracking_number", new MySqlParameter[]
                        {
                                  new MySqlParameter("@tracking_number", tracking_number)
                        }, CommandType.Text);
            conexion.EjecutaConsulta(dtTracking.Rows.Count == 0 ? "INSERT INTO sale_order_tracking_number (sale_order_id, tracking_number, tracking_base64, date_created) VALUES (@sale_order_id, @tracking_number, @tracking_base64, NOW())" : "UPDATE sale_order_tracking_number SET tracking_base64=@tracking_base64 WHERE sale_order_id=@sale_order_id AND tracking_number=@tracking_number",
                                        new MySqlParameter[] {
                                              new MySqlParameter("@sale_order_id", sale_order_id),
                                              new MySqlParameter("@tracking_number", tracking_number),
                                              new MySqlParameter("@tracking_base64", tracking_base64)
                                        }, CommandType.Text);
        }

        /// <summary>
        /// Inserts the label's row. source names the creator for the caller; the table has no column for it.
        /// </summary>
        public void ShippingLabelInfo_addlog(string sale_order_id, string tracking_number, string carrier_name, string service_type, double shipment_cost, string shipment_type, int user_id, string source)
        {
            clsConexion conexion = new clsConexion();
            conexion.EjecutaConsulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name, service_type, shipment_cost, shipment_type, user_id, date_created) VALUES(@sale_order_id, @tracking_number, @carrier_name, @service_type, @shipment_cost, @shipment_type, @user_id, NOW()) ", new MySqlParameter[]
                                {
                                  new MySqlParameter("@sale_order_id", sale_order_id),
                                  new MySqlParameter("@tracking_number", tracking_number),
                                  new MySqlParameter("@carrier_name", carrier_name),
                                  new MySqlParameter("@service_type", service_type),
                                  new MySqlParameter("@shipment_cost", shipment_cost),
                                  new MySqlParameter("@shipment_type", shipment_type),
                                  new MySqlParameter("@user_id", user_id)
                                }, CommandType.Text);
        }
    }
}
