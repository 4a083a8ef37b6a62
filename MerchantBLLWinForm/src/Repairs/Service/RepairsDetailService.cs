/*
 * Handles the detail screen of one repair group. ApplyMerchAction takes the grid rows whose first
 * cell is checked and, for "Terminar", shows the end-repair dialog per row and stores its outcome
 * through RepairsRepository.AddRepair option 3. DGVAddRow looks a scanned code up with
 * SP_RMA_SearchSKU, rejects a sale order already present in the grid and links the found sale
 * order and product to a repair through AddRepair option 4. Errors from either path are shown to
 * the user rather than rethrown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MerchantBLLWinForm.Repairs.Repository;
using MerchantBLLWPF.Modelos;
using MerchantBLLWPF;
using Syncfusion.Data.Extensions;

namespace MerchantBLLWinForm.Repairs.Service
{
    public class RepairsDetailService
    {
        public String CurrentUserId;
        public String CurrentUserName;

        private RepairsRepository _repoRepairs;
        private PalletRepository _repoPallet;
        private clsConexion _cn;

        private System.Data.DataTable _transientDt;

        public RepairsDetailService(RepairsRepository repoRepairs, clsConexion cn)
        {
            _repoRepairs = repoRepairs;
            _cn = cn;
            _transientDt = new System.Data.DataTable();
        }

        /// <summary>
        /// The combo text decides the action, so the case labels must match the combo items
        /// exactly; the placeholder text is rejected first.
        /// </summary>
        public void ApplyMerchAction(ref ComboBox CBX_actions, ref DataGridView DGV_detailRepairs)
        {
            try
            {
                if (CBX_actions.Text == "-Seleccione Accion-")
                {
                    Microsoft.VisualBasic.Interaction.MsgBox("Debe selccionar alguna accion.",
                                Microsoft.VisualBasic.MsgBoxStyle.Exclamation, "Advertencia");
                    return;
                }

                //Obtener fila seleccionada
                var rows = DGV_detailRepairs.Rows.ToList<DataGridViewRow>()
                        .Where(x => Convert.ToBoolean(x.Cells[0].Value))
                        .ToList();

                // A row counts as selected when its first cell converts to true, so the checkbox
                // column must stay first; none selected ends with a warning.
                if (rows.Count <= 0)
                {
                    Microsoft.VisualBasic.Interaction.MsgBox("No se seleccionó ninguna fila.",
                                Microsoft.VisualBasic.MsgBoxStyle.Exclamation, "Advertencia");
                    return;
                }

                foreach (DataGridViewRow sRow in rows)
                {
                    // Status comes from column index 15, unlike the named cells below, so that
                    // column must stay at that position; a null value there throws and ends in the
                    // catch.
                    var _repstatus = (String.IsNullOrEmpty(sRow.Cells[15].Value.ToString()) ? "" : sRow.Cells[15].Value.ToString());
                    // Only finishing a row that is already finished is refused, and only that row
                    // is skipped; the loop goes on with the next one.
                    if (_repstatus =="Terminado" && CBX_actions.Text =="Terminar")
                    {
                        Microsoft.VisualBasic.Interaction.MsgBox("El Detail ID " + sRow.Cells[1].Value.ToString()+ 
                            " ya se encuentra como Terminado",
                            Microsoft.VisualBasic.MsgBoxStyle.Exclamation, "Advertencia");
                    }
                    else
                    {
                        switch (CBX_actions.Text)
                        {
                            case "Asignar Todo":
                                break;

                            case "Terminar":
                                // ShowDialog blocks until the dialog closes, so Response and the
                                // other results are read only after the user is done with it.
                                WarehouseRepairModuleEndRepairModal _modal = new WarehouseRepairModuleEndRepairModal(_repoRepairs);
                                _modal.StartPosition = FormStartPosition.CenterParent;
                                _modal.repair_detail_id = sRow.Cells["_detail_id"].Value.ToString();
                                _modal.pallet_id = sRow.Cells["_pallet_id"].Value.ToString();
                                _modal.sale_order_id = sRow.Cells["_sale_order_id"].Value.ToString();
                                _modal.seller_sku = sRow.Cells["_seller_sku"].Value.ToString();
                                _modal.ShowDialog();

                                // Returning here also skips every later selected row, while rows
                                // finished earlier in the loop stay saved.
                                if (!_modal.Response)
                                {
                                    System.Windows.MessageBox.Show("No se guardo la informacion, vuelva a intentarlo", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                    return;
                                }

                                // Repaired goes to the database as "1" or "0".
                                var _repaired = _modal.repaired ? "1" : "0";
                                var _repairerId = _modal.repairer_id.ToString();
                                var _workbenchId = _modal.workbench_id.ToString();
                                var _reasonId = _modal.reason_id.ToString();
                                var _comments = _modal.comment;
                                var _locationId = _modal.location_id;

                                var _detailId = sRow.Cells["_detail_id"].Value.ToString();
                                var _repairId = sRow.Cells["_repair_id"].Value.ToString();
                                // AddRepair option 3 puts the location in the product id slot and
                                // the repaired flag in part1, and rethrows database errors into
                                // the catch below.
                                _repoRepairs.AddRepair(3, "3", _workbenchId, _detailId, _repairId, _repairerId, _reasonId, _comments, _locationId, "", "", _repaired);

                                System.Windows.MessageBox.Show("La información se guardo correctammente.", "Información", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                                break;

                            case "Cambiar Razon/comentarios":
                                break;

                            case "Exportar PDF":
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // ToString includes the exception type and stack trace, not just the message.
                var _exMsg = ex.ToString();
                Microsoft.VisualBasic.Interaction.MsgBox(_exMsg,
                            Microsoft.VisualBasic.MsgBoxStyle.Exclamation, "Advertencia");
            }
        }

        
        /// <summary>
        /// No row is added to mainDGV here: the found data stays in dgvObj and only AddRepair
        /// stores the link to repairId.
        /// </summary>
        public void DGVAddRow(ref DataGridView mainDGV, ref Telerik.WinControls.UI.RadTextBox searchTBX, ref Telerik.WinControls.UI.RadTextBox errorsTBX, String repairId)
        {
            Model.DB_Repairs dgvObj = new Model.DB_Repairs();

            string _filteredSearch = searchTBX.Text;
            try
            {   
                // Only a 34 character scan is cut, to its last 12 characters (Substring from 22);
                // any other length is searched as typed.
                switch (searchTBX.Text.Length)
                {
                    case 34:
                        _filteredSearch = searchTBX.Text.Substring(searchTBX.Text.Length - 12);
                        break;
                }

                _transientDt = _cn.TraeDataTable("CALL SP_RMA_SearchSKU(@search);", new MySqlConnector.MySqlParameter[] { new MySqlConnector.MySqlParameter("@search", _filteredSearch) }, System.Data.CommandType.Text);
                if (_transientDt == null || !(_transientDt.Rows.Count > 0))
                {
                    // No match becomes an exception so the message ends up in errorsTBX through
                    // the catch.
                    throw new Exception("No se encontró información.");
                }

                //Validar que no exista
                var _prevOrder = mainDGV.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells["_sale_order_id"].Value != null && r.Cells["_sale_order_id"].Value.ToString() == _transientDt.Rows[0]["_sale_order_id"].ToString() && !string.IsNullOrEmpty(r.Cells["_sale_order_id"].Value.ToString()));
                // Only the first result row's sale order is compared; grid cells that are null or
                // empty never count as duplicates. With "1001" already in the grid and found
                // again, this throws.
                if (_prevOrder != null)
                {
                    throw new Exception("Numero de orden duplicada, validar");
                }

                //Valores de property
                dgvObj.sale_order_id = _transientDt.Rows[0]["_sale_order_id"].ToString();
                dgvObj.codebar = _transientDt.Rows[0]["_codebar"].ToString();
                dgvObj.product_id = _transientDt.Rows[0]["_product_id"].ToString();
                dgvObj.seller_sku = _transientDt.Rows[0]["_seller_sku"].ToString();
                dgvObj.provider = _transientDt.Rows[0]["_provider"].ToString();
                dgvObj.product_name = _transientDt.Rows[0]["_item"].ToString();
                // A database NULL comes back as DBNull and becomes "0".
                dgvObj.id_costo = ((_transientDt.Rows[0]["_id_costo"] == DBNull.Value) ? "0" : _transientDt.Rows[0]["_id_costo"].ToString());
                dgvObj.ultimo_costo = ((_transientDt.Rows[0]["_UltimoCostoAgregado"] == DBNull.Value) ? "0" : _transientDt.Rows[0]["_UltimoCostoAgregado"].ToString());

                // Option 4 links the sale order and product to repairId; a database error ends
                // in the catch below.
                _repoRepairs.AddRepair(4, "", "", "", repairId, "", "", "", "", @saleOrderId: dgvObj.sale_order_id, @productId: dgvObj.product_id);

                // Reached only when AddRepair succeeded; both paths clear the box and refocus it
                // for the next scan.
                searchTBX.Text = "";
                searchTBX.Focus();

            }
            catch (Exception ex)
            {
                // The error is uppercased and the box made visible; nothing here hides it again.
                errorsTBX.Text = ex.Message.ToUpper();
                errorsTBX.Visible = true;
                searchTBX.Text = "";
                searchTBX.Focus();
            }
        }
    }
}
