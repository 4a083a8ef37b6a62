/*
 * Shows refund requests in a WPF user control, lets the user filter them, act on one selected
 * refund and export the listed rows to Excel. On load, resource icons are written to disk and read
 * back as images, and four filter lists are filled from the database, each with a first catch-all
 * entry. The search handler builds one SQL query from those lists, the search text and the date
 * range, runs it through clsConexion and keeps the rows in the reembolsos field, which both the
 * grid and the export use. The action and double-click handlers read the refund from the first
 * selected grid cell, so a search must run first. The two selection handlers keep a row selected
 * when a change would leave none.
 */
using MerchantBLLWPF.Modelos;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MerchantBLLWPF.Properties;

namespace MerchantBLLWPF.Formas
{
    /// <summary>
    /// Lógica de interacción para ListadoReembolsos.xaml
    /// </summary>
    public partial class ListadoReembolsos : UserControl
    {
        /// <summary>
        /// Rows from the last successful search, one per refund and product line; null until Buscar
        /// has run, and replaced as a whole on each search.
        /// </summary>
        List<gridListadoReembolsos> reembolsos;

        public ListadoReembolsos()
        {
            // Runs before InitializeComponent, so the license is registered before this control
            // builds its XAML.
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            InitializeComponent();
        }

        private void ListadoReembolsos_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Fixed paths under C:\MerchantExport; if that folder cannot be written, the first
            // Save throws, the catch shows the message and none of the filter lists get filled.
            var rutaBuscar = "C:\\MerchantExport\\search.png";
            var rutaAplicar = "C:\\MerchantExport\\OK.png";
            var rutaExportar = "C:\\MerchantExport\\excel.png";

            cmbReembolso[] cmbSuppliers = null;
            cmbReembolso[] cmbCustomers = null;
            cmbReembolso[] cmbSaleOrderStatus = null;
            cmbReembolso[] cmbChannelStatus = null;

            try
            {
                // Each icon is saved as a PNG here and loaded back from the same path further
                // down, so these saves must come before the BitmapImage lines.
                MerchantBLLWPF.Properties.Resources.icons8_search_16.Save(rutaBuscar, System.Drawing.Imaging.ImageFormat.Png);
                MerchantBLLWPF.Properties.Resources.icons8_ok_16.Save(rutaAplicar, System.Drawing.Imaging.ImageFormat.Png);
                MerchantBLLWPF.Properties.Resources.Excel_16.Save(rutaExportar, System.Drawing.Imaging.ImageFormat.Png);

                var conexion = new clsConexion();

                // The UNION adds a row with id 0 and placeholder text; ORDER BY 2 sorts by name,
                // and because '-' sorts before letters and digits, the placeholder normally comes
                // first, which SelectedIndex = 0 then relies on.
                var dtSuppliers = conexion.TraeDataTable("SELECT 0 as 'supplier_id', '--Elija una opcion--' as 'supplier_name' UNION SELECT supplier_id, supplier_name FROM supplier WHERE active = 1 ORDER BY 2", new MySqlConnector.MySqlParameter[0], CommandType.Text);
                cmbSuppliers = dtSuppliers.Rows.Cast<DataRow>().Select(dr => new cmbReembolso { Texto = dr["supplier_name"].ToString(), Valor = dr["supplier_id"].ToString() }).ToArray();

                // Customers come only from orders of type 1, 3 or 5 added in the last 12 months;
                // GROUP BY customer_name keeps one row per name, with the 0 placeholder added by
                // the UNION.
                dtSuppliers = conexion.TraeDataTable(
                    "SELECT 0 AS 'customer_id', '--Todos--' AS 'customer_name' UNION SELECT customer_id,customer_name FROM v_getSaleOrderHeaderList WHERE 1=1 AND (sale_order_type_id in (1,3,5)) AND (date_add>=CURDATE() + INTERVAL '-12' MONTH) GROUP BY customer_name ORDER BY 2",
                    new MySqlConnector.MySqlParameter[0], CommandType.Text);
                cmbCustomers = dtSuppliers.Rows.Cast<DataRow>().Select(dr => new cmbReembolso { Texto = dr["customer_name"].ToString(), Valor = dr["customer_id"].ToString() }).ToArray();

                dtSuppliers = conexion.TraeDataTable("SELECT 0 AS 'sale_order_status_id', '--Todos--' AS 'status_name' UNION SELECT sale_order_status_id,status_name FROM sale_order_status ORDER BY 2", new MySqlConnector.MySqlParameter[0], CommandType.Text);
                cmbSaleOrderStatus = dtSuppliers.Rows.Cast<DataRow>().Select(dr => new cmbReembolso { Texto = dr["status_name"].ToString(), Valor = dr["sale_order_status_id"].ToString() }).ToArray();

                dtSuppliers = conexion.TraeDataTable("SELECT '--Todos--' AS 'status_name' UNION SELECT status_name FROM sale_mkp_status ORDER BY 1", new MySqlConnector.MySqlParameter[0], CommandType.Text);
                cmbChannelStatus = dtSuppliers.Rows.Cast<DataRow>().Select(dr => new cmbReembolso { Texto = dr["status_name"].ToString(), Valor = dr["status_name"].ToString() }).ToArray();

                imgBuscar.Source = new BitmapImage(new Uri(rutaBuscar));
                imgAplicar.Source = new BitmapImage(new Uri(rutaAplicar));
                imgExportar.Source = new BitmapImage(new Uri(rutaExportar));

                SupplierIdLB.ItemsSource = cmbSuppliers;
                SupplierIdLB.SelectedIndex = 0;

                CustomerIdLB.ItemsSource = cmbCustomers;
                CustomerIdLB.SelectedIndex = 0;

                StatusIdLB.ItemsSource = cmbSaleOrderStatus;
                StatusIdLB.SelectedIndex = 0;

                ChannelStatusLB.ItemsSource = cmbChannelStatus;
                ChannelStatusLB.SelectedIndex = 0;

                // The default range runs from today to tomorrow; it is only applied when
                // chb_FilterByDate is checked.
                dtInicio.SelectedDate = DateTime.Now;
                dtFin.SelectedDate = DateTime.Now.AddDays(1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CmdBuscar_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // WHERE 1=1 lets every filter below be appended as " AND ...". TipoDevolucion 'T'
                // maps to Total, 'P' to Parcial and any other value to Compensacion. All joins are
                // inner joins, so a refund with no matching row in any joined table is not listed.
                var consulta = "SELECT R.FechaSolicitudDevolucion, soh.date_add, c.customer_name, R.sale_order_id, soh.reference_order_number, soh.shipping_recipient, sopl.payment_name,(CASE WHEN R.TipoDevolucion='T' THEN 'Total' WHEN R.TipoDevolucion='P' THEN 'Parcial' ELSE 'Compensacion' END) AS TipoDevolucion, p.product_name, sod.quantity, sod.unit_price_tax_inc, (sod.quantity*sod.unit_price_tax_inc) AS Total, R.Observacion, R.CLABE, bn.bank_name, R.Factura, R.FechaEntradaAlmacen, IF(R.Comprobante IS NULL,'No','Si') AS TieneComprobante FROM sale_order_refunds R JOIN sale_order_header soh on R.sale_order_id = soh.sale_order_id JOIN customer c on soh.customer_id = c.customer_id JOIN sale_order_payment_list sopl on R.payment_id = sopl.payment_id JOIN sale_order_detail sod on soh.sale_order_id = sod.sale_order_id JOIN product p on sod.product_id = p.product_id JOIN bank_name bn on R.bank_id = bn.id JOIN return_merchandise_state S ON R.EstatusMercanciaID = S.id WHERE 1=1 ";
                var parametros = new List<MySqlConnector.MySqlParameter>();

                // Joins the selected Valor values with commas: selecting ids 4 and 9 gives "4,9,",
                // and the next line cuts the trailing comma to "4,9". With nothing selected the
                // string stays empty.
                var cmbCustomersSelectedItems = CustomerIdLB.SelectedItems.Cast<cmbReembolso>().Aggregate(string.Empty, (current, item) => current + (item.Valor + ","));
                if (cmbCustomersSelectedItems.Length > 0) cmbCustomersSelectedItems = cmbCustomersSelectedItems.Substring(0, cmbCustomersSelectedItems.Length - 1);

                var cmbSuppliersSelectedItems = SupplierIdLB.SelectedItems.Cast<cmbReembolso>().Aggregate(string.Empty, (current, item) => current + (item.Valor + ","));
                if (cmbSuppliersSelectedItems.Length > 0) cmbSuppliersSelectedItems = cmbSuppliersSelectedItems.Substring(0, cmbSuppliersSelectedItems.Length - 1);

                var cmbStatusSelectedItems = StatusIdLB.SelectedItems.Cast<cmbReembolso>().Aggregate(string.Empty, (current, item) => current + (item.Valor + ","));
                if (cmbStatusSelectedItems.Length > 0) cmbStatusSelectedItems = cmbStatusSelectedItems.Substring(0, cmbStatusSelectedItems.Length - 1);

                var cmbChannelSelectedItems = ChannelStatusLB.SelectedItems.Cast<cmbReembolso>().Select(item => item.Valor).Where(valor => valor != "--Todos--").ToArray();

                string searchTxt = SearchTxt.Text;
                // Both dates are read even when the date filter is off; if either picker is
                // cleared, .Value throws and the catch shows the message.
                var fechaInicio = dtInicio.SelectedDate.Value.ToString("yyyy-MM-dd"); var fechaFin = dtFin.SelectedDate.Value.ToString("yyyy-MM-dd");

                // Text of four or more characters is split on commas, and each piece becomes its
                // own parameter: "1001,ABC" gives @busqueda0 and @busqueda1, and each is matched
                // against order id, reference number and recipient. Pieces are not trimmed, so
                // "1001, ABC" looks for " ABC".
                if (searchTxt.Length > 3)
                {
                    var busquedas = searchTxt.Split(',');
                    var marcadoresBusqueda = string.Join(",", busquedas.Select((valor, indice) => "@busqueda" + indice));
                    parametros.AddRange(busquedas.Select((valor, indice) => new MySqlConnector.MySqlParameter("@busqueda" + indice, valor)));
                    consulta += " AND (R.sale_order_id in (" + marcadoresBusqueda + ") OR soh.reference_order_number in (" + marcadoresBusqueda + ") OR soh.shipping_recipient in (" + marcadoresBusqueda + ") ) ";
                }

                // If the start date is after the end date, both pickers are reset to today and the
                // exception stops the search. When the box is unchecked, "0" marks that no date
                // range applies.
                if (chb_FilterByDate.IsChecked.Value)
                {
                    if (dtInicio.SelectedDate.Value > dtFin.SelectedDate.Value)
                    {
                        dtInicio.SelectedDate = DateTime.Now; dtFin.SelectedDate = DateTime.Now;
                        throw new Exception("La fecha final debe ser posterior a la inicial.");
                    }
                }
                else { fechaInicio = "0"; fechaFin = "0"; }

                // A filter is skipped only when the list is empty or is exactly "0", that is, the
                // placeholder alone; if the placeholder is chosen with other items, 0 stays inside
                // the IN list.
                if (cmbCustomersSelectedItems.Length > 0 && cmbCustomersSelectedItems != "0") consulta += " AND soh.customer_id in (" + cmbCustomersSelectedItems + ") ";
                if (cmbSuppliersSelectedItems.Length > 0 && cmbSuppliersSelectedItems != "0") consulta += " AND p.supplier_id in (" + cmbSuppliersSelectedItems + ") ";
                if (cmbStatusSelectedItems.Length > 0 && cmbStatusSelectedItems != "0") consulta += " AND sod.sale_order_status_id in (" + cmbStatusSelectedItems + ") ";
                if (cmbChannelSelectedItems.Length > 0)
                {
                    var marcadoresCanal = string.Join(",", cmbChannelSelectedItems.Select((valor, indice) => "@canal" + indice));
                    parametros.AddRange(cmbChannelSelectedItems.Select((valor, indice) => new MySqlConnector.MySqlParameter("@canal" + indice, valor)));
                    // The same channel placeholders are used twice, so a value matches if it
                    // equals either the shipping substatus or the shipping status.
                    consulta += " AND (soh.shipping_substatus IN (" + marcadoresCanal + ") OR `soh`.`shipping_status` in (" + marcadoresCanal + ") ) ";
                }
                // With a range, the request date must fall from the start day at 00:00:00 to the
                // end day at 23:59:59; when both days are equal this is that one whole day. With
                // no range, only requests from the last two months are listed.
                if (fechaInicio != "0" && fechaFin != "0")
                {
                    if (fechaInicio == fechaFin) consulta += " AND R.FechaSolicitudDevolucion BETWEEN '" + fechaInicio + " 00:00:00' AND '" + fechaInicio + " 23:59:59' ";
                    else consulta += " AND R.FechaSolicitudDevolucion BETWEEN '" + fechaInicio + " 00:00:00' AND '" + fechaFin + " 23:59:59' ";
                }
                else consulta += " AND R.FechaSolicitudDevolucion >= (DATE_SUB(CURDATE(), INTERVAL 2 MONTH)) ";

                var conexion = new clsConexion();
                // Only the search-text and channel values travel as parameters; the customer,
                // supplier, status and date filters are already written into the query text.
                var dtRecords = conexion.TraeDataTable(consulta, parametros.ToArray(), CommandType.Text);

                // The query joins sale_order_detail, so a refund whose order has three product
                // lines gives three rows. Money values are parsed as decimal and formatted with the
                // current culture's currency format.
                reembolsos = dtRecords.Rows.Cast<DataRow>().Select(dr => new gridListadoReembolsos
                {
                    sale_order_id = dr["sale_order_id"].ToString(), quantity = int.Parse(dr["quantity"].ToString()), CLABE = dr["CLABE"].ToString(), Factura = dr["Factura"].ToString(), FechaEntradaAlmacen = dr["FechaEntradaAlmacen"].ToString(),
                    FechaSolicitudDevolucion = dr["FechaSolicitudDevolucion"].ToString(), Observacion = dr["Observacion"].ToString(), TipoDevolucion = dr["TipoDevolucion"].ToString(), Total = decimal.Parse(dr["Total"].ToString()).ToString("C"), bank_name = dr["bank_name"].ToString(),
                    customer_name = dr["customer_name"].ToString(), date_add = dr["date_add"].ToString(), payment_name = dr["payment_name"].ToString(), product_name = dr["product_name"].ToString(),
                    reference_order_number = dr["reference_order_number"].ToString(), shipping_recipient = dr["shipping_recipient"].ToString(), unit_price_tax_inc = decimal.Parse(dr["unit_price_tax_inc"].ToString()).ToString("C"), TieneComprobante = dr["TieneComprobante"].ToString()
                }).ToList();

                // Binding the new list replaces the grid contents; the same list is what the
                // export writes.
                gridReembolsos.ItemsSource = reembolsos;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CmdAplicar_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the row of the first selected cell is used. Rows of one order with several
                // product lines share a sale_order_id, so any of them picks the same refund.
                if (gridReembolsos.SelectedCells.Count == 0) throw new Exception("No ha seleccionado ningun reembolso.");
                var saleID = ((gridListadoReembolsos)gridReembolsos.SelectedCells[0].Item).sale_order_id;

                var conexion = new clsConexion();
                var dtRecords = conexion.TraeDataTable("SELECT * FROM sale_order_refunds WHERE sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[1] { new MySqlConnector.MySqlParameter("@sale_order_id", saleID) }, CommandType.Text);
                // Refunds are looked up by sale_order_id and only the first match is used; if
                // there is none, Rows[0] throws and the catch shows the message.
                var drRecord = dtRecords.Rows[0];

                OpenFileDialog openFileDialog; bool adjuntar; string rutaOutputFile; System.Diagnostics.Process process;
                // Index 0 attaches a proof PDF, 1 opens the stored proof and 2 authorizes the
                // refund; any other index does nothing.
                switch (cmbAccion.SelectedIndex)
                {
                    case 0:
                        openFileDialog = new OpenFileDialog { Title = "Adjuntar comprobante", Filter = "Archivos PDF (*.pdf)|*.pdf" };
                        adjuntar = true;
                        // If a proof is already stored, answering No skips the file dialog;
                        // cancelling the file dialog also leaves the stored proof untouched.
                        if (!drRecord.IsNull("Comprobante")) if (MessageBox.Show("El reembolso " + saleID + " ya tiene un comprobante adjuntado. ¿Desea reemplazarlo?", "Reemplazar comprobante", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) adjuntar = false;
                        if (adjuntar) if ((bool)openFileDialog.ShowDialog())
                            {
                                // The whole chosen PDF is read into memory and stored as bytes in
                                // Comprobante.
                                conexion.EjecutaConsulta("UPDATE sale_order_refunds SET Comprobante=@Comprobante WHERE sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[2] { new MySqlConnector.MySqlParameter("@Comprobante", System.IO.File.ReadAllBytes(openFileDialog.FileName)), new MySqlConnector.MySqlParameter("@sale_order_id", saleID) }, CommandType.Text);
                                MessageBox.Show("Comprobante adjuntado correctamente.", "Comprobante adjuntado", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            }
                        break;
                    case 1:
                        if (drRecord.IsNull("Comprobante")) throw new Exception("El reembolso " + saleID + " no tiene ningun comprobante adjuntado.");

                        // The stored proof is written to one fixed file, so each view overwrites
                        // the previous one before a process is started with that path.
                        rutaOutputFile = "C:\\MerchantExport\\Temp.pdf";
                        File.WriteAllBytes(rutaOutputFile, (byte[])drRecord["Comprobante"]);

                        process = new System.Diagnostics.Process { StartInfo = new System.Diagnostics.ProcessStartInfo { FileName = rutaOutputFile } };
                        process.Start();
                        break;
                    case 2:
                        if (MessageBox.Show("¿Desea cambiar el estatus del reembolso " + saleID + " a Autorizado?", "Autorizar reembolso", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // Only refund_status_id changes, to 2, which the prompt calls
                            // Autorizado; the grid is not searched again, so it does not show the
                            // change.
                            conexion.EjecutaConsulta("UPDATE sale_order_refunds SET refund_status_id=2 WHERE sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[1] { new MySqlConnector.MySqlParameter("@sale_order_id", saleID) }, CommandType.Text);
                            MessageBox.Show("Reembolso autorizado correctamente.", "Reembolso autorizado", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void GridReembolsos_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Opens the Reembolsos window modally in edit mode for the first selected row's
                // order, with UserId 0; with no selected cell, SelectedCells[0] throws and the
                // catch shows the message.
                var reembolsos = new Reembolsos { UserId = 0, EsEdicion = true, SaleOrderID = ((gridListadoReembolsos)gridReembolsos.SelectedCells[0].Item).sale_order_id };
                reembolsos.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CmdExportar_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The using block disposes the engine once the workbook is saved or the dialog is
                // cancelled.
                using (var excelEngine = new Syncfusion.XlsIO.ExcelEngine())
                {
                    IApplication application = excelEngine.Excel;
                    application.DefaultVersion = ExcelVersion.Excel2016;

                    var workbook = application.Workbooks.Create(1);
                    var worksheet = workbook.Worksheets[0];

                    // With the header flag set, row 1 holds the property names and the data starts
                    // at row 2; prices and totals go in as the currency-formatted strings built
                    // during the search.
                    worksheet.ImportData(reembolsos, 1, 1, true);

                    var saveFileDialog = new SaveFileDialog { Filter = "Archivo de Excel (*.xlsx)|*.xlsx", Title = "Guardar archivo" };
                    if ((bool)saveFileDialog.ShowDialog())
                    {
                        workbook.SaveAs(saveFileDialog.FileName);
                        MessageBox.Show("Archivo guardado correctamente.", "Archivo guardado", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// When a change only removes a row, for example Ctrl+click on the selected row, that row
        /// is selected again, so the grid never ends up with no selection.
        /// </summary>
        private void GridReembolsos_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid d)
                if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 0)
                    d.SelectedItem = e.RemovedItems[0];
        }

        /// <summary>
        /// Same rule for cell selection: when cells are only removed, the row of the first removed
        /// cell is selected again, which keeps SelectedCells non-empty for the action handler.
        /// </summary>
        private void GridReembolsos_OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (sender is DataGrid d)
                if (e.AddedCells.Count == 0 && e.RemovedCells.Count > 0)
                    d.SelectedItem = e.RemovedCells[0].Item;
        }
    }
}
