/*
 * A repair-closing modal: on load it fills the repairer, workbench, reason and location dropdowns
 * from stored procedures and shows the item's pallet, detail, SKU and sale-order values; on Accept
 * it turns the selections back into ids and writes them to the public properties. The properties
 * carry data both ways, since Load reads edit, the stored ids, comment and the four display
 * strings, and the Accept handler overwrites the ids, comment and repaired flag. Response tells
 * whether Accept finished with a usable location and reason.
 */
using MerchantBLLWinForm.Repairs.Model;
using MerchantBLLWinForm.Repairs.Repository;
using MerchantBLLWPF.Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace MerchantBLLWinForm.Repairs
{
    public partial class WarehouseRepairModuleEndRepairModal : Form
    {
        /// <summary>
        /// Shared connection helper; every stored-procedure call in the form goes through it.
        /// </summary>
        clsConexion _cn = new clsConexion();
        /// <summary>
        /// Scratch table reused by the Accept handler; each lookup overwrites it.
        /// </summary>
        DataTable _transientDt = new DataTable();
        List<DB_Repairs> _repairList = new List<DB_Repairs>();
        RepairsRepository _repairsRepository;
        public bool edit { get; set; }
        public int repairer_id { get; set; }
        public int workbench_id { get; set; }
        public int reason_id { get; set; }
        public string location_id { get; set; }
        public string comment { get; set; }
        public bool repaired { get; set; }
        public bool Response { get; set; }
        public string repair_detail_id { get; set; }
        public string pallet_id { get; set; }
        public string sale_order_id { get; set; }
        public string seller_sku { get; set; }

        public WarehouseRepairModuleEndRepairModal(RepairsRepository repoRepairs)
        {
            InitializeComponent();
            _repairsRepository = repoRepairs;
            // Stays false unless Accept completes with a non-zero location and reason, so closing
            // the window any other way reports no result.
            Response = false;
        }

        private void WarehouseRepairModuleEndRepairModal_Load(object sender, EventArgs e)
        {
            // The same procedure fills two lists: argument 1 feeds the repairer list here and
            // argument 2 the workbench list below, both showing email and keyed by user_id.
            CBX_repairerName.DataSource = _cn.TraeDataTable("CALL SP_RMA_GetRepairers(1)");
            CBX_repairerName.ValueMember = "user_id";
            CBX_repairerName.DisplayMember = "email";
            // When editing, the item whose value equals the stored id is preselected. Otherwise,
            // or when no item has that id, the first item is.
            CBX_repairerName.SelectedIndex = edit == true ? (CBX_repairerName.Items.FirstOrDefault(x => x.Value.ToString() == repairer_id.ToString())?.Index ?? 0) : 0;

            CBX_workbenchName.DataSource = _cn.TraeDataTable("CALL SP_RMA_GetRepairers(2)");
            CBX_workbenchName.ValueMember = "user_id";
            CBX_workbenchName.DisplayMember = "email";
            CBX_workbenchName.SelectedIndex = edit == true ? (CBX_workbenchName.Items.FirstOrDefault(x => x.Value.ToString() == workbench_id.ToString())?.Index ?? 0) : 0;

            CMBX_reason.DataSource = _cn.TraeDataTable("CALL SP_RMA_GetReasons");
            CMBX_reason.ValueMember = "id";
            CMBX_reason.DisplayMember = "reason_category";
            CMBX_reason.SelectedIndex = edit == true ? (CMBX_reason.Items.FirstOrDefault(x => x.Value.ToString() == reason_id.ToString())?.Index ?? 0) : 0;

            CBX_location.DataSource = _cn.TraeDataTable("CALL SP_RMA_GetLocations");
            CBX_location.ValueMember = "id";
            // Locations are displayed through a column named reason_category, the same name the
            // reason list uses.
            CBX_location.DisplayMember = "reason_category";
            CBX_location.SelectedIndex = edit == true ? (CBX_location.Items.FirstOrDefault(x => x.Value.ToString() == location_id.ToString())?.Index ?? 0) : 0;

            TBX_comment.Text = edit == true ? comment : "";
            LBL_palletId.Text = "Pallet:" + pallet_id;
            LBL_detailId.Text = "Detail ID:" + repair_detail_id;
            LBL_sku.Text = "SKU:" + seller_sku;
            LBL_saleOrderId.Text = "SO:" + sale_order_id;
        }

        private void BTN_accept_Click(object sender, EventArgs e)
        {
            try
            {
                //Obtiene id del reparador
                _transientDt = _cn.TraeDataTable("CALL SP_RMA_GetRepairers(1)");
                // The id comes from a fresh query matched on the displayed email rather than from
                // SelectedValue; single quotes are doubled so the filter expression stays valid.
                // If no row matches, indexing [0] throws, the catch sets Response false and the
                // form stays open.
                if (_transientDt != null && _transientDt.Rows.Count > 0) repairer_id = Int32.Parse(_transientDt.Select("email = '" + CBX_repairerName.Text.Replace("'", "''") + "'")[0]["user_id"].ToString());

                //Obtiene id de la mesa de trabajo
                _transientDt = _cn.TraeDataTable("CALL SP_RMA_GetRepairers(2)");
                if (_transientDt != null && _transientDt.Rows.Count > 0) workbench_id = Int32.Parse(_transientDt.Select("email = '" + CBX_workbenchName.Text.Replace("'", "''") + "'")[0]["user_id"].ToString());

                /*--- Data from static table RMA-Locations--- */
                switch (CBX_location.Text)
                {
                    case "Stock":
                        location_id = "1";
                        break;
                    case "Scrap":
                        location_id = "9";
                        break;
                    case "Devoluciones Segunda":
                        location_id = "10";
                        break;
                    default:
                        location_id = "0";
                        break;
                }
                repaired = CHK_repaired.Checked;
                // An empty selection converts to 0, which also forces Response to false.
                reason_id = Convert.ToInt32(CMBX_reason.SelectedValue);
                comment = TBX_comment.Text;
                if (location_id == "0" || reason_id == 0) Response = false;
                else Response = true;
                // Closes the form whether Response ended true or false.
                this.Dispose();
            }
            catch (Exception)
            {
                Response = false;
            }
        }
    }
}
