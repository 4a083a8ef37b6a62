/*
 * Supports the screen where scanned items are collected for a new repair. DGVAddRow trims the
 * scanned code, looks it up with SP_RMA_SearchSKU, rejects sale orders already in the grid and
 * appends one row stamped with CurrentUserName and the current time; errors go to errorsTBX
 * instead of being thrown. IfContainsCleanTBX is a small check that warns and clears a text box on
 * a given value.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using MerchantBLLWinForm.Repairs.Repository;
using MerchantBLLWPF.Modelos;
using MerchantBLLWPF;

namespace MerchantBLLWinForm.Repairs.Service
{
    public class RepairsService
    {
        public String CurrentUserId;
        public String CurrentUserName;

        private RepairsRepository _repoRepairs;
        private PalletRepository _repoPallet;
        private clsConexion _cn;

        private System.Data.DataTable _transientDt;

        public RepairsService(RepairsRepository repoRepairs, PalletRepository repoPallet, clsConexion cn) {
            _repoRepairs = repoRepairs;
            _repoPallet = repoPallet;
            _cn = cn;
            _transientDt = new System.Data.DataTable();
        }

        /// <summary>
        /// Returns true and clears textBox when input equals contains exactly (plain equality, not
        /// a substring test); false otherwise.
        /// </summary>
        public bool IfContainsCleanTBX(String input, String contains, String errorMsg, ref Telerik.WinControls.UI.RadTextBox textBox)
        {
            try
            {
                if (input == contains)
                {
                    System.Windows.MessageBox.Show(errorMsg, "Advertencia");
                    textBox.Text = "";
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                // A failure also returns true, so the caller treats it like a match.
                return true;
            }
        }

        /// <summary>
        /// Only the grid changes here; nothing is written to the database, and CurrentUserName
        /// should be set beforehand since it fills a column.
        /// </summary>
        public void DGVAddRow(ref DataGridView mainDGV, ref Telerik.WinControls.UI.RadTextBox searchTBX, ref Telerik.WinControls.UI.RadTextBox errorsTBX, Model.UI_Props windowProps)
        {
            Model.DB_Repairs dgvObj = new Model.DB_Repairs();
            try
            {
                // 34 character scans keep the last 12 and 20 character scans the last 10;
                // windowProps.Search is rewritten in place, so the caller sees the trimmed value.
                switch (windowProps.Search.Length)
                {
                    case 34:
                        windowProps.Search = windowProps.Search.Substring(windowProps.Search.Length - 12);
                        break;

                    case 20:
                        windowProps.Search = windowProps.Search.Substring(10, 10);
                        break;
                }

                _transientDt = _cn.TraeDataTable("CALL SP_RMA_SearchSKU(@search);", new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@search", windowProps.Search) }, System.Data.CommandType.Text);
                if (_transientDt == null || !(_transientDt.Rows.Count > 0))
                {
                    // No match becomes an exception so its message lands in errorsTBX.
                    throw new Exception("No se encontró información para ese codigo de barras");
                }

                // Each result row overwrites dgvObj, so with several rows only the last is added,
                // but every row's sale order is checked for duplicates first.
                foreach (System.Data.DataRow row in _transientDt.Rows)
                {
                    //Validar que no exista
                    var _prevOrder = mainDGV.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells["_sale_order_id"].Value != null && r.Cells["_sale_order_id"].Value.ToString() == row["_sale_order_id"].ToString() && !string.IsNullOrEmpty(r.Cells["_sale_order_id"].Value.ToString()));
                    // Cells that are null or empty never count as duplicates, so a row without a
                    // sale order does not block the scan.
                    if (_prevOrder != null)
                    {
                        throw new Exception("Numero de orden duplicada, validar");
                    }

                    //Valores de property
                    dgvObj.sale_order_id = row["_sale_order_id"].ToString();
                    dgvObj.codebar = row["_codebar"].ToString();
                    dgvObj.product_id = row["_product_id"].ToString();
                    dgvObj.seller_sku = row["_seller_sku"].ToString();
                    dgvObj.provider = row["_provider"].ToString();
                    dgvObj.product_name = row["_item"].ToString();
                    dgvObj.id_costo = ((row["_id_costo"] == DBNull.Value) ? "0" : row["_id_costo"].ToString());
                    dgvObj.ultimo_costo = ((row["_UltimoCostoAgregado"] == DBNull.Value) ? "0" : row["_UltimoCostoAgregado"].ToString());
                }

                // Eleven values in grid column order; the literal "1" fills the seventh column and
                // the timestamp uses the local date format.
                mainDGV.Rows.Add(dgvObj.sale_order_id, dgvObj.seller_sku, dgvObj.product_id, dgvObj.product_name, dgvObj.provider, dgvObj.codebar, "1", dgvObj.id_costo, dgvObj.ultimo_costo, CurrentUserName, DateTime.Now.ToString());

                searchTBX.Text = "";
                searchTBX.Focus();
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                errorsTBX.Text = ex.Message.ToUpper();
                // Both paths clear and refocus the search box, so the next scan starts empty;
                // errorsTBX stays visible.
                errorsTBX.Visible = true;
                searchTBX.Text = "";
                searchTBX.Focus();
            }
        }
    }
}
