/*
 * Writes pallet records through stored procedures. InsertHeader checks that the batch is not
 * stored yet, inserts the header with CurrentUserId and returns its Id; InsertDetail writes one
 * line, taking the pallet from pallet_id. Both show errors in a message box instead of rethrowing,
 * and _transientDt keeps the last fetched result.
 */
using MerchantBLLWPF.Modelos;
using System;
using System.Data;
using System.Windows;
using Telerik.WinControls;
using MerchantBLLWinForm.Repairs.Model;

namespace MerchantBLLWinForm.Repairs.Repository
{
   public class PalletRepository
    {
        public String CurrentUserId;
        public String CurrentUserName;

        //only for transitories activities
        private DataTable _transientDt;
        private clsConexion _cn;

        public PalletRepository(clsConexion cn)
        {
            _cn = cn;
            _transientDt = new DataTable();
        }
        /// <summary>
        /// Returns the new header's Id, or 0 when the batch already exists, the insert returns no
        /// row, or any step throws; 0 is thus the failure value.
        /// </summary>
        public double InsertHeader(String batch, String workbenchId) {
            try
            {
                _transientDt = _cn.TraeDataTable("CALL SP_GetBatch(@batch)", new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@batch", batch) }, System.Data.CommandType.Text);

                // A null lookup result stops the insert just as an existing batch does, through
                // the exception caught below.
                if (_transientDt == null || _transientDt.Rows.Count > 0)
                {
                    throw new Exception($"Ya existe información almacenada con el batch: {batch},verifique.");
                }

                _transientDt = _cn.TraeDataTable("CALL SP_InsertPälletHeader(6, @batch,@user_id,@workbench_id,34);", new MySqlConnector.MySqlParameter[] {
                                    new MySqlConnector.MySqlParameter("@batch", batch),
                                    new MySqlConnector.MySqlParameter("@user_id", CurrentUserId),
                                    new MySqlConnector.MySqlParameter("@workbench_id", workbenchId) }, System.Data.CommandType.Text);

                if (_transientDt == null || !(_transientDt.Rows.Count > 0))
                    return 0;
                // Only the first row's Id column is read; for example an Id of "57" gives 57.0.
                return double.Parse(_transientDt.Rows[0]["Id"].ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }

        public void InsertDetail(DB_Repairs dgvContent)
        {
            try
            {
                // Single quotes are stripped from the name before it is sent; a null name throws
                // and lands in the catch.
                String product_name = dgvContent.product_name.Replace("'", "");
                _cn.EjecutaConsulta("CALL SP_InsertPalletDetail(@pallet_id, @codebar,@product_id,@seller_sku,@provider,1,@id_costo,@ultimo_costo,@product_name);", new MySqlConnector.MySqlParameter[] {
                                    new MySqlConnector.MySqlParameter("@pallet_id", dgvContent.pallet_id),
                                    new MySqlConnector.MySqlParameter("@codebar", dgvContent.codebar),
                                    new MySqlConnector.MySqlParameter("@product_id", dgvContent.product_id),
                                    new MySqlConnector.MySqlParameter("@seller_sku", dgvContent.seller_sku),
                                    new MySqlConnector.MySqlParameter("@provider", dgvContent.provider),
                                    new MySqlConnector.MySqlParameter("@id_costo", dgvContent.id_costo),
                                    new MySqlConnector.MySqlParameter("@ultimo_costo", dgvContent.ultimo_costo),
                                    new MySqlConnector.MySqlParameter("@product_name", product_name) }, System.Data.CommandType.Text);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
