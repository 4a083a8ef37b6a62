/*
 * Fills and acts on the list of repairs. SearchRepairs loads rows through
 * RepairsRepository.GetRepairs into the grid, with an unchecked first cell and every other column
 * read-only, so the checkbox is the only editable cell. ApplyActionMerch runs the chosen action on
 * each checked row; "Cerrar Batch" asks for confirmation and closes the row's whole batch through
 * UpdateRepair option 7. Errors are shown in a message box, not rethrown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Microsoft.VisualBasic;
using MerchantBLLWinForm.Repairs.Repository;
using MerchantBLLWinForm.Repairs.Model;
using MerchantBLLWPF;
using MerchantBLLWPF.Modelos;
using Syncfusion.Data.Extensions;

namespace MerchantBLLWinForm.Repairs.Service
{
    public class RepairsListService
    {
        public String CurrentUserId;
        public String CurrentUserName;

        private RepairsRepository _repoRepairs;
        private PalletRepository _repoPallet;
        private clsConexion _cn;

        private System.Data.DataTable _transientDt;

        public RepairsListService(RepairsRepository repoRepairs, PalletRepository repoPallet, clsConexion cn)
        {
            _repoRepairs = repoRepairs;
            _repoPallet = repoPallet;
            _cn = cn;
            _transientDt = new System.Data.DataTable();
        }

        /// <summary>
        /// Returns the number of rows loaded, or 0 for no results or any error; option and dates go
        /// to SP_Merch_GetRepairs unchanged.
        /// </summary>
        public int SearchRepairs(String search, String dateFrom, String dateTo, int option, ref DataGridView DGV_repairs)
        {
            try
            {
                _transientDt = _repoRepairs.GetRepairs(search, dateFrom, dateTo, option);

                // GetRepairs already returns null for an empty result, so the null test is the
                // usual no-results path.
                if (_transientDt == null || _transientDt.Rows.Count <= 0)
                {
                    Telerik.WinControls.RadMessageBox.Show("Sin resultados de la búsqueda","Info", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    return 0;
                }

                // Rows are appended, the grid is not cleared here, and the 12 values must match
                // the grid's column order; the leading "false" leaves the checkbox unticked.
                foreach (DataRow row in _transientDt.Rows)
                {
                    var dgvRow = new[] { "false", row["_repair_id"].ToString(), row["_batch"].ToString(), row["_user_id"].ToString(), row["_repairer_id"].ToString(), row["_workbench_name"].ToString(), row["_status_name"].ToString(), row["_date_created"].ToString(), row["_date_assigned"].ToString(), row["_date_end"].ToString(), row["_processed"].ToString(), row["_total"].ToString() };
                    DGV_repairs.Rows.Add(dgvRow);
                }

                // Skip(1) spares the first column so rows can still be ticked.
                DGV_repairs.Columns.ToList<DataGridViewColumn>().Skip(1).ForEach(x => x.ReadOnly = true);

                return _transientDt.Rows.Count;
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                // A failed search reports 0, the same as no results, so the count alone does not
                // tell them apart.
                return 0;
            }
        }

        public void ApplyActionMerch(ref ComboBox actionsMerch, ref DataGridView DG_repairsList) {

            try {
                // Index 0 is taken as the prompt entry, so an action must be picked first.
                if (actionsMerch.SelectedIndex == 0)
                {
                    Telerik.WinControls.RadMessageBox.Show("Debe seleccionar un estatus de la lista.", "Advertencia", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation );
                    return;
                }

                // Selection is by the first cell converting to true.
                var rows = DG_repairsList.Rows.ToList<DataGridViewRow>().Where(x => Convert.ToBoolean(x.Cells[0].Value)).ToList();
                
                if (rows.Count <= 0) {
                    Interaction.MsgBox("No se seleccionó ninguna fila.", MsgBoxStyle.Exclamation, "Advertencia");

                    return;
                }
                var _repairId = "";
                var _repstatus = "";
                var _batch = "";

                //Obteniendo datos de la fila seleccionada
                foreach (DataGridViewRow sRow in rows)
                {
                      // sRow.Index points back at the same row; cells are then read by column
                      // name.
                      var rowIndex = sRow.Index;
                      _repairId = DG_repairsList.Rows[@rowIndex].Cells["_repair_id"].Value.ToString();
                      _batch =  DG_repairsList.Rows[@rowIndex].Cells["_batch"].Value.ToString();
                      _repstatus = DG_repairsList.Rows[@rowIndex].Cells["_status_name"].Value.ToString();


                    //Aplicación de cambios dependiendo de la opción seleccionada
                    switch (actionsMerch.Text)
                    {
                        case "Cerrar Batch":
                            // A finished row stops the whole run with return, so later checked
                            // rows are left as they are.
                            if (_repstatus == "Terminado")
                            {
                                Telerik.WinControls.RadMessageBox.Show("El estatus de la reparacion "+ _repairId + " ya se encuentra en estatus " + _repstatus + ", Verifique.", "Advertencia", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);
                                return;
                            }

                            //Confirmación del cambio de estatus
                            var _result = Telerik.WinControls.RadMessageBox.Show("El estatus de la reparacion No. " + _repairId + " se actualizará a Terminado deseas continuar?", "Advertencia", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Exclamation);
                            // Any answer but Yes also ends the run without changes to this or
                            // later rows.
                            if (_result != DialogResult.Yes)
                            {
                                return;
                            }
                            // Status "3" is set for every repair in the row's batch, not only this
                            // repair id; a database error rethrown by UpdateRepair reaches the
                            // catch below.
                            _repoRepairs.UpdateRepair(@option: 7,@statusId: "3",@batch: _batch);

                            break;
                        case "Generar reporte por fecha(Excel)":
                            break;
                        case "Generar reporte por fecha(PDF)":
                            break;
                        case "Generar reporte de reparacion(PDF)":
                            break;
                        default:
                            break;
                    }

                    // Shown once per checked row that gets past the switch, whatever action was
                    // chosen.
                    Telerik.WinControls.RadMessageBox.Show("Informacion cambiada con exito", "Info", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                }
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        private void GenerateEXCL(Boolean global) {
            try
            {

            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        private void GeneratePDF(Boolean global)
        {
            try
            {

            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }
    }
}
