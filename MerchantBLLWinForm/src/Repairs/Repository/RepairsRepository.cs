using MerchantBLLWinForm.Repairs.Model;
using MerchantBLLWPF.Modelos;
using MySqlConnector;
using System;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using Telerik.WinControls;

namespace MerchantBLLWinForm.Repairs.Repository
{
    /// <summary>
    /// Wraps the repair stored procedures. GetRepair returns null on errors as on no rows; the
    /// other methods pass database errors on to the caller.
    /// </summary>
    public class RepairsRepository
    {
        //only for transitories activities
        private clsConexion _cn;
        private DataTable _transientDt;

        public RepairsRepository(clsConexion cn) {
            _cn = cn;
            _transientDt = new DataTable();
        }

        /// <summary>
        /// Expects a scan whose separators are ', "," or _ or -, with detail id in part 3 and
        /// pallet id in part 4; fewer parts throw.
        /// </summary>
        public void EndRepairByCodebar(UI_Props uiProps) {
            try
            {
                int _reasonId = 0;
                int _option = 3;
                String _comment = "";
                String _locationId = "";
                String _input = uiProps.Search;
                String _saleOrderId = "";
                String _sellerSku = "";
                _input = _input.Replace(@"'", "-");
                _input = _input.Replace(@",", "-");
                _input = _input.Replace(@"_", "-");
                String[] _splitInput = _input.Split('-');
                String _detail_id = _splitInput[2];
                String _pallet_id = _splitInput[3];

                _transientDt = GetRepair(@option:11, @palletId: _pallet_id, @detailId: _detail_id);
                if (_transientDt == null || !(_transientDt.Rows.Count > 0))
                {
                    Telerik.WinControls.RadMessageBox.Show("Error al terminar reparacion. Intentelo de nuevo.", "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    return;
                }
                _saleOrderId = _transientDt.Rows[0]["sale_order_id"].ToString();
                _sellerSku = _transientDt.Rows[0]["seller_sku"].ToString();

                WarehouseRepairModuleEndRepairModal _modal = new WarehouseRepairModuleEndRepairModal(this);
                _modal.StartPosition = FormStartPosition.CenterParent;
                _modal.repair_detail_id = _detail_id;
                _modal.pallet_id = _pallet_id;
                _modal.sale_order_id = _saleOrderId;
                _modal.seller_sku = _sellerSku;
                _modal.ShowDialog();

                if (!_modal.Response)
                {
                    System.Windows.MessageBox.Show("No se guardo la informacion, vuelva a intentarlo", "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    return;
                }

                // Option 3 finishes the line with the dialog's outcome, as "Terminar" does on the
                // detail screen.
                _reasonId = _modal.reason_id;
                _comment = _modal.comment;
                _locationId = _modal.location_id;
                AddRepair(_option, "3", _modal.workbench_id.ToString(), _detail_id, "", _modal.repairer_id.ToString(), _reasonId.ToString(), _comment, _locationId, "", "", _modal.repaired ? "1" : "0");
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                Telerik.WinControls.RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
        }

        /*Method to manipulate repairs
         * Option:
         *  1)   => SHOW REPAIRS BY PALLETINFO| "@pallet_id"
         *  2)   => SHOW REPAIRS BY GROUP| "@repair_id"
         *  3)   => INSERT INTO REPAIRS| "@status_id","@workbench_id","@repair_id", "@repirer_id"
         *  4)   => INSERT SALE ORDER INTO REPAIR| "@repair_id","sale_order_id"
         *  5)  REPORTE BY REPAIR GROUP| "@repair_id"
         *  6)  REPORTE BY BATCH| "@batch"
         *  11)   => SHOW REPAIRS BY PALLET ID AND BY DETAIL ID| "@pallet_id, @detail_id"
         */
        public T CRUDRepairs<T>(
                                    int option,
                                    String var_pallet_id = "",
                                    String var_batch = "",
                                    String var_status_id = "",
                                    String var_user_id = "",
                                    String var_date_created = "",
                                    String var_date_assigned = "",
                                    String var_date_end = "",
                                    String var_repair_id = "",
                                    String var_sale_order_id = "",
                                    String var_product_id = "",
                                    String var_part1_id = "", String var_part2_id = "", String var_part3_id = "",
                                    String var_reason_id = "",
                                    String var_comments = "",
                                    String var_repairer_id = "",
                                    String var_workbench_id = "",
                                    String var_detail_id = ""
            )
        {
            // The return type picks the call: DataTable runs a query, Boolean executes and returns
            // true, anything else returns default. Errors are thrown to the caller.
            try {
                //validate comments;
                String _v_comment = var_comments.Replace("'", "");
                    _v_comment = _v_comment.Replace("\"", "");

                String _query = "CALL SP_RMA_CRUD2(" +
                                "@option," +
                                "@pallet_id," +
                                "@batch," +
                                "@status_id," +
                                "@user_id," +
                                "@date_created," +
                                "@date_assigned," +
                                "@date_end," +
                                "@repair_id," +
                                "@sale_order_id," +
                                "@product_id," +
                                "@part1_id," +
                                "@part2_id," +
                                "@part3_id," +
                                "@reason_id," +
                                "@comments," +
                                "@repairer_id," +
                                "@workbench_id," +
                                "@detail_id);";
                MySqlParameter[] _parameters = new MySqlParameter[] {
                                new MySqlParameter("@option", option),
                                new MySqlParameter("@pallet_id", var_pallet_id),
                                new MySqlParameter("@batch", var_batch),
                                new MySqlParameter("@status_id", var_status_id),
                                new MySqlParameter("@user_id", var_user_id),
                                new MySqlParameter("@date_created", var_date_created),
                                new MySqlParameter("@date_assigned", var_date_assigned),
                                new MySqlParameter("@date_end", var_date_end),
                                new MySqlParameter("@repair_id", var_repair_id),
                                new MySqlParameter("@sale_order_id", var_sale_order_id),
                                new MySqlParameter("@product_id", var_product_id),
                                new MySqlParameter("@part1_id", var_part1_id),
                                new MySqlParameter("@part2_id", var_part2_id),
                                new MySqlParameter("@part3_id", var_part3_id),
                                new MySqlParameter("@reason_id", var_reason_id),
                                new MySqlParameter("@comments", _v_comment),
                                new MySqlParameter("@repairer_id", var_repairer_id),
                                new MySqlParameter("@workbench_id", var_workbench_id),
                                new MySqlParameter("@detail_id", var_detail_id) };

                //Check result type
                if (typeof(T) == typeof(DataTable))
                {
                    _transientDt = _cn.TraeDataTable(_query, _parameters, System.Data.CommandType.Text);
                    if (_transientDt == null || !(_transientDt.Rows.Count > 0))
                    {
                        // An empty result gives null.
                        return default(T);
                    }
                    return (T)Convert.ChangeType(_transientDt, typeof(DataTable));
                }
                else if (typeof(T) == typeof(Boolean))
                {
                    _cn.EjecutaConsulta(_query, _parameters, System.Data.CommandType.Text);
                    return (T)Convert.ChangeType(true, typeof(bool));
                }
                return default(T);
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                throw;
            } 
        }
        /*Method to manipulate repairs add
         * Option:
         *  1)   => inertNewRepair with pallet detail| "@pallet_id,"@dt_batch"
         *  2)   => No usado repairs list
         *  3)   => Prepare to add detail repair| "@status_id","@workbench_id","@repair_id", "@repirer_id"
         *  4)   => Add new sale_order to repair detail| "@repair_id","sale_order_id"
         */
        public void AddRepair(int option, 
            String statusId="", String workbenchId="", String detailId="",
            String repairId="", String repairerId="", String reasonId="",
            String comment="", String locationId="",String saleOrderId="",
            String productId="",String repaired=""
            )
        {
            // Only options 3 and 4 do anything; others are ignored. Errors reach the caller.
            try
            {
                switch (option)
                {
                    case 3:
                        CRUDRepairs<Boolean>(
                            @option: 3,
                            @var_status_id: statusId,
                            @var_repair_id: repairId,
                            @var_workbench_id: workbenchId,
                            @var_detail_id: detailId,
                            @var_repairer_id: repairerId,
                            @var_reason_id: reasonId,
                            @var_comments: comment,
                            @var_product_id: locationId,
                            @var_part1_id: repaired);
                        break;
                    case 4:
                        CRUDRepairs<Boolean>(
                            @option: 4,
                            @var_repair_id: repairId,
                            @var_sale_order_id: saleOrderId,
                            @var_product_id: productId,
                            @var_workbench_id: workbenchId,
                            @var_repairer_id: repairerId);
                        break;

                    case 12:

                        break;
                        case 13:

                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                throw;
            }
        }
        /*Method to manipulate repairs add
           * Option:
           *  7    => Close repair
           *  8)   => Update detail repair| "@detail_id","@location_id","@repaired","@reason_id","@comment"
           */
        public void UpdateRepair(
            int option, String statusId="", String batch="",String repairId = "", String locationId="",
            String repaired="", String reasonId="", String comment="", String repairerId="",
            String workbenchId="", String detailId="")
        {
            // Only options 7 and 8 are handled; option 8 sends location in the product id slot and
            // repaired in part1. Errors reach the caller.
            try
            {
                switch (option)
                {
                    case 7:
                        CRUDRepairs<Boolean>(
                            @option: 7,
                            @var_status_id: statusId,
                            @var_batch: batch);
                            break;
                    case 8:
                        CRUDRepairs<Boolean>(
                            @option: 8,
                            @var_repair_id: repairId,
                            @var_product_id: locationId,
                            @var_part1_id: repaired,
                            @var_reason_id: reasonId,
                            @var_comments: comment,
                            @var_repairer_id: repairerId,
                            @var_workbench_id: workbenchId,
                            @var_detail_id: detailId);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                throw;
            }
        }

        /*Method to manipulate repairs add
          * Option:
          *  1)   SP_GetPalletForRepair | "@pallet_id","@dt_batch"
          *  2)   SP_GetRepairForGroup | "@repair_id"
          *  5)   SP_RMA_ReportRepair | "@repair_id"
          *  6)   SP_RMA_ReportRepairByBatch | "@batch"
          */
        public DataTable GetRepair(
            int option ,
            String repairId="",
            String palletId="",
            String detailId="",
            String batch = "",
            String userId = "")
        {
            // Cases 1, 2, 5, 6 and 11 are supported; anything else returns null.
            try
            {
                switch (option)
                {
                    case 1:
                        _transientDt = CRUDRepairs<DataTable>(
                                    @option: 1,
                                    @var_pallet_id: palletId,
                                    @var_batch: batch,
                                    @var_user_id: userId
                                    );
                        break;
                    case 2:
                        _transientDt = CRUDRepairs<DataTable>(
                                    @option: 2,
                                    @var_batch: batch,
                                    @var_repair_id: repairId
                                    );
                        break;
                    case 5:
                        _transientDt = CRUDRepairs<DataTable>(
                                    option: 5,
                                    var_batch: batch,
                                    var_repair_id: repairId
                                    );
                        break;
                    case 6:
                        _transientDt = CRUDRepairs<DataTable>(
                                    option: 6,
                                    var_batch: batch,
                                    var_repair_id: repairId
                                    );
                        break;
                    case 11:
                        _transientDt = CRUDRepairs<DataTable>(
                                    option: 11,
                                    var_pallet_id: palletId,
                                    var_detail_id: detailId
                                    );
                        break;
                    default:
                        _transientDt = null;
                        break;
                }
                return _transientDt;
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
        
                return null;
            }
        }

        /*Method to manipulate repairs add
          * Option:
          *  "1".SP_RMA_GetReportRepairs where repair_id(Hace que la fecha, busqueda y fecha busqueda no apliquen)
          *  "2".SP_RMA_GetReportRepairsByDateRange Requiere dateFrom, dateTo
          *  "3".SP_RMA_GetReportRepairs where batch LIKE "%@search%" (Hace que la fecha, y fecha busqueda no aplique)
          *  "4".SP_RMA_GetReportRepairs where repair_status_id and batch LIKE "%@search%"
          *  "5".SP_RMA_GetReportRepairs where repairer_id and batch LIKE "%@search%"
          *  "6".SP_RMA_GetReportRepairs where workbench_id and batch LIKE "%@search%"
          *  */
        public DataTable GetRepairs(String batchOrRepair, String dateFrom, String dateTo, int option) {
            // Returns null when there are no rows; errors reach the caller.
            try
            {
                _transientDt = _cn.TraeDataTable(
                                "CALL SP_Merch_GetRepairs(" +
                                "@batch_or_repair," +
                                "@date_from," +
                                "@date_to," +
                                "@option)"
                            , new MySqlParameter[] {
                                new MySqlParameter("@batch_or_repair", batchOrRepair),
                                new MySqlParameter("@date_from", dateFrom),
                                new MySqlParameter("@date_to", dateTo),
                                new MySqlParameter("@option", option) }, System.Data.CommandType.Text);
                if (_transientDt == null || !(_transientDt.Rows.Count > 0))
                {
                    return null;
                }
                return _transientDt;
            }
            catch (Exception ex)
            {
                //  Block of code to handle errors
                throw;
            }
        }

    }
}
