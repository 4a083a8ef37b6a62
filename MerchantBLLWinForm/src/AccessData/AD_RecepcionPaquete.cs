using System.Data;
using MySqlConnector;

namespace MerchantBLLWinForm.AccessData
{
    /// <summary>
    /// Lecturas de return_manifest y de la devolución con la que el procedimiento de sincronización
    /// relacionó la guía.
    /// </summary>
    public class AD_RecepcionPaquete
    {
        /// <summary>
        /// Razón, seller_sku y cantidad de la devolución relacionada con la guía; sin filas si no se relacionó.
        /// </summary>
        public DataTable GetReasonDetail(string tracking_number)
        {
            MerchantBLLWPF.Modelos.clsConexion cn = new MerchantBLLWPF.Modelos.clsConexion();
            return cn.TraeDataTable("SELECT b.reason_name, c.seller_sku, a.quantity FROM return_manifest AS m INNER JOIN returns AS a ON m.id_return = a.id_return INNER JOIN return_reason AS b ON a.reason_id = b.reason_id LEFT JOIN product AS c ON a.product_id = c.product_id WHERE m.trackingnumber_return = @trackingnumber_return", new MySqlParameter[] { new MySqlParameter("@trackingnumber_return", tracking_number) }, CommandType.Text);
        }

        /// <summary>
        /// id_return y date_sync del renglón del manifiesto de la guía en el batch.
        /// </summary>
        public DataTable GetInfoSync(string batch, string tracking_number)
        {
            MerchantBLLWPF.Modelos.clsConexion cn = new MerchantBLLWPF.Modelos.clsConexion();
            return cn.TraeDataTable("SELECT id_return, date_sync FROM return_manifest WHERE batch = @batch AND trackingnumber_return = @trackingnumber_return", new MySqlParameter[] { new MySqlParameter("@batch", batch), new MySqlParameter("@trackingnumber_return", tracking_number) }, CommandType.Text);
        }

        /// <summary>
        /// Devoluciones cuya guía de regreso es la escaneada, con el id_return que el manifiesto del batch
        /// tomaría.
        /// </summary>
        public DataTable Sync(string batch, string tracking_number)
        {
            MerchantBLLWPF.Modelos.clsConexion cn = new MerchantBLLWPF.Modelos.clsConexion();
            return cn.TraeDataTable("SELECT a.id_return FROM return_manifest AS m INNER JOIN returns AS a ON a.tracking_return = m.trackingnumber_return WHERE m.batch = @batch AND m.trackingnumber_return = @trackingnumber_return", new MySqlParameter[] { new MySqlParameter("@batch", batch), new MySqlParameter("@trackingnumber_return", tracking_number) }, CommandType.Text);
        }
    }
}
