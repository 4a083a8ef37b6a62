/*
 * Lists repair batches in a grid and opens a detail window for a new or selected batch. The caller
 * sets CurrentUserId and CurrentUserName, and Load copies them into the services and the pallet
 * repository. Search and the merchant action both clear the grid and let RepairsListService refill
 * it through a ref parameter, showing the row count it returns. Clicking a row loads that repair's
 * total and average time into the LED boxes. A one-second timer then keeps the total-time box
 * counting while the selected repair has no end date.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using Syncfusion.Data.Extensions;
using System.Text.RegularExpressions;
using MerchantBLLWinForm.Repairs.Service;
using MerchantBLLWinForm.Repairs.Model;
using MerchantBLLWinForm.Repairs.Repository;

namespace MerchantBLLWinForm.Repairs
{
    public partial class WarehouseRepairModuleList : System.Windows.Forms.Form
    {
        /// <summary>
        /// Must be assigned before the form loads, because Load copies these values into the
        /// service and repository objects.
        /// </summary>
        public string CurrentUserId;
        public string CurrentUserName;

        /// <summary>
        /// Created in Load and disposed in FormClosed; each tick advances totalTime.
        /// </summary>
        Timer timer;
        /// <summary>
        /// Set by CellClick from the selected repair; TimeSpan.Zero stops the ticking display.
        /// </summary>
        TimeSpan totalTime;

        // Crear recursos
        MerchantBLLWPF.Modelos.clsConexion _cn;
        RepairsRepository _repoRepairs;
        PalletRepository _repoPallet;
        RepairsService _servRepairs;
        RepairsListService _servListRepairs;
        UI_Props _uiProps;

        public WarehouseRepairModuleList()
        {
            InitializeComponent();

            //// Inicializar recursos
            _cn = new MerchantBLLWPF.Modelos.clsConexion();
            // Both repositories and both services share the single connection object created
            // above.
            _repoRepairs = new RepairsRepository(_cn);
            _repoPallet = new PalletRepository(_cn);
            _servRepairs = new RepairsService(_repoRepairs, _repoPallet, _cn);
            _servListRepairs = new RepairsListService(_repoRepairs, _repoPallet, _cn);
            _uiProps = new UI_Props();
        }

        private void timer_Tick(object sender, EventArgs e)
        {            
            try
            {
                // A zero total means no running time was loaded, so the box resets instead of
                // counting up from zero.
                if (totalTime != TimeSpan.Zero)
                {
                    totalTime += TimeSpan.FromSeconds(1);

                    // si no tiene hora de termino
                    if (DG_repairsList.Rows.Count > 0 && string.IsNullOrEmpty(DG_repairsList.Rows[DG_repairsList.CurrentRow.Index].Cells["_date_end"].Value.ToString()))
                        TXB_daysLED.Text = string.Format("{0} - {1}:{2}:{3}", totalTime.Days, totalTime.Hours.ToString("00"), totalTime.Minutes.ToString("00"), totalTime.Seconds.ToString("00"));
                }
                else
                    TXB_daysLED.Text = "0 - 00:00:00";
            }
            catch (Exception)
            {

            }
        }

        private void WarehouseRepairModuleList_Load(object sender, EventArgs e)
        {
            try
            {
                //Led Controls                             
                timer = new Timer();
                // 1000 ms matches the one-second step added to totalTime in timer_Tick.
                timer.Interval = 1000;
                timer.Tick += timer_Tick;
                timer.Start();

                // Copied here rather than in the constructor, since the public fields are set by
                // the caller after construction.
                _servRepairs.CurrentUserId = CurrentUserId;
                _servRepairs.CurrentUserName = CurrentUserName;
                _servListRepairs.CurrentUserName = CurrentUserName;
                _repoPallet.CurrentUserId = CurrentUserId;
                _repoPallet.CurrentUserName = CurrentUserName;
                _servListRepairs.CurrentUserName = CurrentUserName;                

                // Merchant Actions
                CBX_merchActions.Items.Clear();
                // The list holds a placeholder, separators and one real action; ApplyActionMerch
                // reads the selected entry.
                CBX_merchActions.Items.Add("-Seleccione Accion-");
                CBX_merchActions.Text = "-Seleccione Accion-";
                CBX_merchActions.Items.Add("-------------------------");
                CBX_merchActions.Items.Add("Cerrar Batch");
                CBX_merchActions.Items.Add("-------------------------");

                //Dates
                DTP_dateFrom.Value = DateTime.Now;
                DTP_dateTo.Value = DateTime.Now.AddDays(1);
            }
            catch (Exception)
            {

            }
        }
        
        private void BTN_newRepair_Click(object sender, EventArgs e)
        {
            try
            {
                // Only Yes continues; No, Cancel or closing the box all end with the "no change"
                // message.
                if (System.Windows.MessageBox.Show("Esta accion creará un nuevo batch de reparación\n¿Quiere continuar?",
                        "Información", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                {
                    System.Windows.MessageBox.Show("No se hizo ningun cambio", "Información", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                //Crear Reparacion
                var rand = new Random();
                // Random.Next excludes its upper bound, so the prefix is 10000–99998. For example,
                // 42817 followed by the eight-digit current date gives a 13-character batch.
                var randBatch = rand.Next(10000, 99999).ToString() + DateTime.Now.ToString("yyyyMMdd");

                // Option 1 creates the repair for the new batch and the current user; the repair
                // id is read from the first cell of the first returned row.
                DataTable resultRepair = _repoRepairs.GetRepair(option: 1, 
                                                                repairId: "", 
                                                                palletId: "", 
                                                                batch: randBatch, 
                                                                userId: CurrentUserId);

                // A null or empty table means no repair id came back, so no detail window is
                // opened.
                if (resultRepair == null || resultRepair.Rows.Count < 1)
                {
                    System.Windows.MessageBox.Show("Ocurrio un error generando Bathc, intentelo de nuevo", "Información", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                
                WarehouseRepairModuleRepairDetail repairDetail = new WarehouseRepairModuleRepairDetail()
                {
                    CurrentUserId = this.CurrentUserId,
                    CurrentUserName = this.CurrentUserName,
                    Batch = randBatch,
                    RepairId = resultRepair.Rows[0][0].ToString()

                };

                repairDetail.Show();
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        private void BTN_search_Click(object sender, EventArgs e)
        {
            try
            {
                DG_repairsList.Rows.Clear();
                // SearchRepairs fills the grid passed by ref and returns the number of records it
                // found.
                int result = _servListRepairs.SearchRepairs(search: TBX_search.Text, 
                                                                    dateFrom: DTP_dateFrom.Value.ToString("yyyy-MM-dd"), 
                                                                    dateTo: DTP_dateTo.Value.ToString("yyyy-MM-dd"), 
                                                                    option: 1, 
                                                                    DGV_repairs: ref DG_repairsList);

                LBL_repairsCount.Text = string.Format("Registros: {0}", result);
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        private void BTN_applyActionMerch_Click(object sender, EventArgs e)
        {
            try
            {
                // Ejecutar Merchant Action
                _servListRepairs.ApplyActionMerch(actionsMerch: ref CBX_merchActions, DG_repairsList: ref DG_repairsList);

                // The grid is reloaded with the same filters so it shows the state after the
                // action.
                DG_repairsList.Rows.Clear();
                int result = _servListRepairs.SearchRepairs(search: TBX_search.Text,
                                                                    dateFrom: DTP_dateFrom.Value.ToString("yyyy-MM-dd"),
                                                                    dateTo: DTP_dateTo.Value.ToString("yyyy-MM-dd"),
                                                                    option: 1,
                                                                    DGV_repairs: ref DG_repairsList);

                LBL_repairsCount.Text = string.Format("Registros: {0}", result);
            }
            catch (Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        private void DG_repairsList_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewRow row = DG_repairsList.Rows[e.RowIndex];
                
                WarehouseRepairModuleRepairDetail repairDetail = new WarehouseRepairModuleRepairDetail()
                {
                    CurrentUserId = this.CurrentUserId,
                    CurrentUserName = this.CurrentUserName,
                    Batch = Convert.ToString(row.Cells["_batch"].Value),
                    CreatedAt = row.Cells["_date_created"].Value.ToString(),
                    RepairId = row.Cells["_repair_id"].Value.ToString()
                };

                // CenterParent only applies to ShowDialog; Show is used, so this form does not
                // block while the detail window is open.
                repairDetail.StartPosition = FormStartPosition.CenterParent;
                repairDetail.Show();
            }
            catch(Exception ex)
            {
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        private void DG_repairsList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A click on a header row has RowIndex -1, which throws here and is ignored by the
                // empty catch.
                string repairId = DG_repairsList.Rows[e.RowIndex].Cells["_repair_id"].Value.ToString();

                // Option 5 returns the repair's total time as a TimeSpan in the first cell. DBNull
                // converts to "", so a missing value falls back to TimeSpan.Zero.
                DataTable result = _repoRepairs.GetRepair(option: 5,
                                                          repairId: repairId,
                                                          palletId: "",
                                                          batch: "",
                                                          userId: "");

                if (result != null && result.Rows.Count > 0)
                {
                    totalTime = result.Rows[0][0] != null && result.Rows[0][0].ToString() != "" ? (TimeSpan)result.Rows[0][0] : TimeSpan.Zero;

                    // For example, 1 day 2 h 3 min 4 s shows as "1 - 02:03:04"; the timer keeps
                    // counting from this value.
                    TXB_daysLED.Text = string.Format("{0} - {1}:{2}:{3}", totalTime.Days, totalTime.Hours.ToString("00"), totalTime.Minutes.ToString("00"), totalTime.Seconds.ToString("00"));
                }
                                
                // Option 6 returns the average time in a column named avgTime, shown as text
                // without reformatting.
                result = _repoRepairs.GetRepair(option: 6,
                                                          repairId: repairId,
                                                          palletId: "",
                                                          batch: "",
                                                          userId: "");

                if (result != null && result.Rows.Count > 0)
                    TXB_averageTimeLED.Text = result.Rows[0]["avgTime"].ToString();

                // Cell 5 is the _workbench_name column; every non-digit is stripped, so "Mesa 12"
                // becomes "12".
                TXB_workbenchLED.Text = Regex.Replace(DG_repairsList.Rows[e.RowIndex].Cells[5].Value.ToString(), @"\D", "");

            }
            catch(Exception)
            {

            }
        }

        private void WarehouseRepairModuleList_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The timer only exists after Load has run.
            timer.Stop();
            timer.Dispose();
        }

        private void DG_repairsList_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicking the checkbox column header flips each row's own check state rather than
            // setting all rows to one value. ToList comes from Syncfusion.Data.Extensions.
            if (e.ColumnIndex == 0)
                DG_repairsList.Rows.ToList().ForEach(x => x.Cells["_chk"].Value = !bool.Parse(x.Cells["_chk"].Value.ToString()));
        }
    }
}
