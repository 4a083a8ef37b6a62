/*
 * Shows the detail lines of one repair batch in a grid and lets the user add lines by scanning
 * into the search box, run a bulk action on ticked rows, or edit one line in a modal by
 * double-clicking it. The caller must set RepairId, Batch, CreatedAt and the user fields before
 * the form loads, because the Load handler copies them into labels and the service and uses
 * RepairId and Batch for the query. Every change goes through the shared repository or service and
 * is followed by RefreshDataGrid, so the grid always shows a fresh reload rather than local edits.
 */
using MerchantBLLWinForm.Repairs.Repository;
using MerchantBLLWinForm.Repairs.Service;
using MerchantBLLWPF.Modelos;
using MySqlConnector;
using Syncfusion.Data.Extensions;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Microsoft.VisualBasic;

namespace MerchantBLLWinForm.Repairs
{
    public partial class WarehouseRepairModuleRepairDetail: Form
    {
        public string CurrentUserId;
        public string CurrentUserName;
        public string Batch;
        public string CreatedAt;
        public string RepairId;
        public DataTable DetailsFromBatch;


        private clsConexion _cn;
        private RepairsRepository _repoRepairs;
        private RepairsDetailService _servDetailRepairs;
        private Model.UI_Props _uiProps;

        /// <summary>
        /// One connection object is built here and handed to both the repository and the service,
        /// so all three work over the same connection.
        /// </summary>
        public WarehouseRepairModuleRepairDetail()
        {
            InitializeComponent();
            _cn = new clsConexion();
            _repoRepairs = new RepairsRepository(_cn);
            _servDetailRepairs = new RepairsDetailService(_repoRepairs, _cn);
            _uiProps = new Model.UI_Props();
        }
        private void ResetErrorsTBX()
        {
            TBX_errors.Visible = false;
            TBX_errors.Text = "";
        }
        /// <summary>
        /// Rebuilds the grid from the database on each call. On a null or empty result it returns
        /// with the grid left empty and without columns. Any exception is swallowed, so a failed
        /// reload looks like an empty or partly labelled grid.
        /// </summary>
        private void RefreshDataGrid()
        {
            try
            {
                // Clearing the data source and the columns first keeps the inserted checkbox
                // column from piling up on repeated refreshes.
                DGV_repairsDetail.DataSource = null;
                DGV_repairsDetail.Columns.Clear();

                // The query is filtered by this form's RepairId and Batch.
                var localDt = _repoRepairs.GetRepair(2, RepairId, "", "", Batch, "");

                if (localDt == null || !(localDt.Rows.Count > 0)) return;

                DGV_repairsDetail.DataSource = localDt;


                CheckBox headerCheckBox = new CheckBox();
                headerCheckBox.Size = new Size(15, 15);
                headerCheckBox.BackColor = Color.Transparent;
                headerCheckBox.Padding = new Padding(0);
                headerCheckBox.Margin = new Padding(0);
                headerCheckBox.Text = "";

                // Crear la columna de CheckBox
                DataGridViewCheckBoxColumn checkBoxColumn = new DataGridViewCheckBoxColumn();
                // The name "checkBoxColumn" lets other code find the tick column by name rather
                // than by position.
                checkBoxColumn.HeaderText = "Seleccionar";
                checkBoxColumn.Width = 30;
                checkBoxColumn.Name = "checkBoxColumn";

                // Agregar la columna al principio de la tabla
                DGV_repairsDetail.Columns.Insert(0, checkBoxColumn);
                // Because the checkbox sits at index 0, every data column has moved right by one.
                // These indexes assume the query returns at least 22 columns in this order.
                DGV_repairsDetail.Columns[1].HeaderText = "Detail ID";
                DGV_repairsDetail.Columns[2].HeaderText = "Reparacion ID";
                DGV_repairsDetail.Columns[3].HeaderText = "Pallet ID";
                DGV_repairsDetail.Columns[4].HeaderText = "Batch";
                DGV_repairsDetail.Columns[5].HeaderText = "SO ID";
                DGV_repairsDetail.Columns[6].HeaderText = "Product ID";
                DGV_repairsDetail.Columns[7].HeaderText = "SellerSKU";
                DGV_repairsDetail.Columns[8].HeaderText = "Descripcion";
                DGV_repairsDetail.Columns[9].HeaderText = "Usuario Creación";
                DGV_repairsDetail.Columns[10].HeaderText = "Usuario Reparador";
                DGV_repairsDetail.Columns[11].HeaderText = "Mesa";
                DGV_repairsDetail.Columns[12].HeaderText = "Refacción 1";
                DGV_repairsDetail.Columns[13].HeaderText = "Refacción 2";
                DGV_repairsDetail.Columns[14].HeaderText = "Refacción 3";
                DGV_repairsDetail.Columns[15].HeaderText = "Status";
                DGV_repairsDetail.Columns[16].HeaderText = "Fecha Creación";
                DGV_repairsDetail.Columns[17].HeaderText = "Fecha Asignación";
                DGV_repairsDetail.Columns[18].HeaderText = "Fecha Termino";
                DGV_repairsDetail.Columns[19].HeaderText = "Razón";
                DGV_repairsDetail.Columns[20].HeaderText = "Ubicacion";
                DGV_repairsDetail.Columns[21].HeaderText = "Tiempo";
                DGV_repairsDetail.Columns[22].HeaderText = "Comentrios";
                // Every column but the first becomes read-only, so the tick box is the only cell
                // the user can change.
                DGV_repairsDetail.Columns.ToList<DataGridViewColumn>().Skip(1).ToList().ForEach(x => x.ReadOnly = true);
            }
            catch (Exception)
            {
            }
        }

        private void WarehouseRepairModuleRepairDetail_Load(object sender, EventArgs e)
        {
            try
            {
                // The service receives the user identity before any action or scan can run.
                _servDetailRepairs.CurrentUserId = CurrentUserId;
                _servDetailRepairs.CurrentUserName = CurrentUserName;
                LBL_batch.Text = $"Reparacion: {Batch}";
                LBL_createdAt.Text = $"Creado el: {CreatedAt}";
                LBL_repairId.Text = $"Reparación: {RepairId}";


                // The list holds only a placeholder, two separators and one real action. Setting
                // Text on a DropDownList combo selects the matching item, here the placeholder.
                this.CBX_actions.Items.Clear();
                this.CBX_actions.Items.Add("-Seleccione Accion-");
                this.CBX_actions.Text = "-Seleccione Accion-";
                this.CBX_actions.Items.Add("-------------------------");
                this.CBX_actions.Items.Add("Terminar");
                this.CBX_actions.Items.Add("-------------------------");

                RefreshDataGrid();
                // AllowUserToAddRows is false, so RowCount has no blank new-row line and equals
                // the number of loaded lines. For example, three loaded lines give "3".
                TBX_totalCount.Text = DGV_repairsDetail.RowCount.ToString();

            }
            catch (Exception)
            {
            }
        }

        private void BTN_apply_Click(object sender, EventArgs e)
        {
            try
            {
                // The service reads the chosen action and the grid, including the ticked rows,
                // through these references. The reload afterwards shows whatever it changed.
                _servDetailRepairs.ApplyMerchAction(ref CBX_actions, ref DGV_repairsDetail);
                RefreshDataGrid();
            }
            catch (Exception ex)
            {
                string outputMessage = ex.ToString();
                // The full exception text, stack trace included, is shown to the user.
                Interaction.MsgBox(outputMessage, MsgBoxStyle.Exclamation, "Advertencia");
            }
        }

        private void TBX_search_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Any earlier error is hidden as soon as the user types again.
                ResetErrorsTBX();
                // Enter ends each scan. Other keys only clear the previous error.
                if (e.KeyChar != (char)Keys.Enter) return;

                // An empty scan only shows a message and reloads. The total count is not updated
                // on this path.
                if (TBX_search.Text.Length == 0)
                {
                    TBX_errors.Text = "Campo vacio";
                    TBX_errors.Visible = true;
                    TBX_search.Text = "";
                    TBX_search.Focus();
                    RefreshDataGrid();
                    return;
                }
                // The service may write its own message into TBX_errors. The box is only cleared
                // again on the next key press.
                _servDetailRepairs.DGVAddRow(ref DGV_repairsDetail, ref TBX_search, ref TBX_errors, RepairId);

                TBX_search.Text = "";
                TBX_search.Focus();
                RefreshDataGrid();
                TBX_totalCount.Text = DGV_repairsDetail.RowCount.ToString();

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Advertencia");
                TBX_search.Text = "";
                TBX_search.Focus();
            }
        }

        private void DGV_repairsDetail_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Double-clicking a header cell gives RowIndex -1. Rows then throws, and the catch
                // below reports it.
                var row = DGV_repairsDetail.Rows[e.RowIndex];
                // The "_detail_id" cell name comes from the column names of the grid's DataTable.
                // The full record is loaded again from repairs_detail by that id.
                var repair = _cn.TraeDataTable("SELECT * FROM repairs_detail WHERE id = @id", new MySqlParameter[] { new MySqlParameter("@id", row.Cells["_detail_id"].Value) }, CommandType.Text);

                var modal = new WarehouseRepairModuleEndRepairModal(_repoRepairs);
                modal.StartPosition = FormStartPosition.CenterParent;
                modal.repair_detail_id = row.Cells["_detail_id"].Value.ToString();
                modal.pallet_id = row.Cells["_pallet_id"].Value.ToString();
                modal.sale_order_id = row.Cells["_sale_order_id"].Value.ToString();
                modal.seller_sku = row.Cells["_seller_sku"].Value.ToString();
                modal.edit = true;

                // A null column turns into an empty string, which is mapped to "0" before parsing.
                // For example, a null repairer_id becomes "" then "0" then 0. A non-numeric value
                // makes int.Parse throw. Repaired counts as true for any value other than empty or
                // "0".
                modal.repaired = (string.IsNullOrEmpty(repair.Rows[0]["repaired"].ToString()) ? "0" : repair.Rows[0]["repaired"].ToString()) != "0";
                modal.repairer_id = int.Parse(string.IsNullOrEmpty(repair.Rows[0]["repairer_id"].ToString()) ? "0" : repair.Rows[0]["repairer_id"].ToString());
                modal.workbench_id = int.Parse(string.IsNullOrEmpty(repair.Rows[0]["workbench_id"].ToString()) ? "0" : repair.Rows[0]["workbench_id"].ToString());
                modal.reason_id = int.Parse(string.IsNullOrEmpty(repair.Rows[0]["reason_id"].ToString()) ? "0" : repair.Rows[0]["reason_id"].ToString());
                modal.comment = repair.Rows[0]["comment"].ToString() is null ? "" : repair.Rows[0]["comment"].ToString();
                modal.location_id = string.IsNullOrEmpty(repair.Rows[0]["location_type_id"].ToString()) ? "0" : repair.Rows[0]["location_type_id"].ToString();

                modal.ShowDialog();

                // If the modal reports no response, nothing is written and the grid is not
                // reloaded.
                if (!modal.Response)
                {
                    System.Windows.MessageBox.Show("No se guardo la informacion, vuelva a intentarlo", "Error",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                // The modal's edited values are turned back into strings for the repository call.
                // The detail id and repair id come from the clicked grid row, not from the modal.
                string repaired = modal.repaired ? "1" : "0";
                string repairer_id = modal.repairer_id.ToString();
                string workbench_id = modal.workbench_id.ToString();
                string reason_id = modal.reason_id.ToString();
                string comment = modal.comment;
                string location = modal.location_id;
                string detail_id = row.Cells["_detail_id"].Value.ToString();
                string repair_id = row.Cells["_repair_id"].Value.ToString();

                _repoRepairs.UpdateRepair(8, "", "", repair_id, location, repaired,
                                                                       reason_id, comment, repairer_id,
                                                                       workbench_id, detail_id);

                System.Windows.MessageBox.Show("La información se guardo correctammente.", "Información",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);

                // Focus goes back to the scan box so the next scan can follow at once.
                TBX_search.Focus();
                RefreshDataGrid();
            }
            catch (Exception ex)
            {
                RadMessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }
    }
}
