/*
 * Reads worksheets from Excel workbooks with Syncfusion XlsIO and either returns them or sends
 * their rows on. Each method opens the workbook itself, and the methods share no state, so they
 * can be called in any order. The sheet-based methods take a one-based sheet number and export the
 * used range to a DataTable whose column names come from the sheet's first row. ImportaExcel
 * writes those rows into invoice_info in batched multi-row INSERTs through clsConexion. EnviaAF
 * finds each row's category_id, sends one query string per row through clsAutoFactura.Enviar, and
 * records each outcome in autofactura_request.
 */
using MySqlConnector;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace MerchantBLLWPF.Modelos
{
    public class clsImportaExcel
    {
        /// <summary>
        /// Returns the number of worksheets so a caller can choose a valid one-based sheet. The
        /// count is cast to byte, so 256 sheets would come back as 0.
        /// </summary>
        public byte VerificaExcel(string archivo)
        {
            //Abre Excel
            ExcelEngine excelEngine = new ExcelEngine();
            IApplication application = excelEngine.Excel;
            //Versión Excel
            application.DefaultVersion = ExcelVersion.Excel2016;
            //Abre archivo Excel
            IWorkbook workbook = application.Workbooks.Open(archivo);
            int hojas = workbook.Worksheets.Count;
            workbook.Close();
            excelEngine.Dispose();
            return (byte)hojas;
        }

        /// <summary>
        /// hoja is one-based, so 1 reads Worksheets[0]; 0 gives index -1, which is outside the
        /// collection. The sheet needs columns named "fecha de venta", "no.Ordenplataforma",
        /// "Folio", "Serie", "UUID", "sale_order_id" and "EstadoSAT". A missing column makes the
        /// DataRow indexer throw.
        /// </summary>
        public void ImportaExcel(string archivo, byte hoja)
        {
            //Abre Excel
            ExcelEngine excelEngine = new ExcelEngine();
            IApplication application = excelEngine.Excel;
            //Versión Excel
            application.DefaultVersion = ExcelVersion.Excel2016;
            //Abre archivo Excel
            IWorkbook workbook = application.Workbooks.Open(archivo);
            //Establece Hoja Excel
            IWorksheet worksheet = workbook.Worksheets[hoja - 1];
            //Convierte a DataTable
            System.Data.DataTable DtFacturas = worksheet.ExportDataTable(worksheet.UsedRange, ExcelExportDataTableOptions.ColumnNames);
            // The table is fully exported before the workbook is closed, so the rows stay usable
            // after the engine is disposed.
            workbook.Close();
            excelEngine.Dispose();

            // i marks the first row not yet written, and rows go out in statements of at most 100.
            // For example, 250 rows give three INSERTs covering rows 0–99, 100–199 and 200–249. An
            // empty table never enters the loop and runs no SQL.
            var i = 0;
            try
            {
                while (i < DtFacturas.Rows.Count)
                {
                    string SQL = @"INSERT INTO invoice_info (reference_order_number, folio, serie, UUID, date_created, email, invoice_date, type, sale_order_id, SAT_status) VALUES ";
                    List<MySqlParameter> parametros = new List<MySqlParameter>();

                    int cont_inv = 0;
                    // The parameter names use the absolute row index j, so they stay unique within
                    // one statement and across batches, such as @ref100 in the second batch.
                    for (var j = i; j < DtFacturas.Rows.Count; j++)
                    {
                        System.Data.DataRow drFact = DtFacturas.Rows[j];

                        string dateCompress = string.Empty;
                        // Dates are not parameters. A parsable "fecha de venta" becomes a quoted
                        // yyyy-MM-dd literal, and anything else becomes NULL. Parsing uses the
                        // current culture.
                        if (DateTime.TryParse(drFact["fecha de venta"].ToString(), out DateTime d))
                            dateCompress = "'" + d.ToString("yyyy-MM-dd") + "'";
                        else
                            dateCompress = "NULL";

                        string dateExport = string.Empty;
                        // invoice_date is derived from the same "fecha de venta" cell as
                        // date_created, so both columns always hold the same value.
                        if (DateTime.TryParse(drFact["fecha de venta"].ToString(), out DateTime de))
                            dateExport = "'" + de.ToString("yyyy-MM-dd") + "'";
                        else
                            dateExport = "NULL";

                        // The email column is always an empty string and the type column is always
                        // 'Factura'. Each tuple ends with a comma, which is trimmed after the
                        // batch.
                        SQL += "(@ref" + j + ", @folio" + j + ", @serie" + j + ", @uuid" + j + ", " + dateCompress + ", '', " + dateExport + ", 'Factura', @so" + j + ", @sat" + j + "),";
                        // An empty cell holds DBNull, whose ToString gives an empty string, so
                        // blank cells are inserted as "".
                        parametros.Add(new MySqlParameter("@ref" + j, drFact["no.Ordenplataforma"]?.ToString()));
                        parametros.Add(new MySqlParameter("@folio" + j, drFact["Folio"]?.ToString()));
                        parametros.Add(new MySqlParameter("@serie" + j, drFact["Serie"]?.ToString()));
                        parametros.Add(new MySqlParameter("@uuid" + j, drFact["UUID"]?.ToString()));
                        parametros.Add(new MySqlParameter("@so" + j, drFact["sale_order_id"]?.ToString()));
                        parametros.Add(new MySqlParameter("@sat" + j, drFact["EstadoSAT"]?.ToString()));

                        cont_inv++;
                        // Setting i to one past the last row added lets the outer loop start the
                        // next batch right after the row where the break happened.
                        i = j + 1;
                        if (cont_inv == 100)
                        {
                            break;
                        }
                    }

                    // Removes the trailing comma from the last tuple.
                    SQL = SQL.Substring(0, SQL.Length - 1);

                    clsConexion obj_cnx = new clsConexion();
                    obj_cnx.EjecutaConsulta(SQL, parametros.ToArray(), System.Data.CommandType.Text);

                    if (i >= DtFacturas.Rows.Count)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in any batch stops the import, and the later batches are not run.
                throw ex;
            }
        }

        /// <summary>
        /// Every failure before the per-row loop ends in an error MessageBox instead of reaching
        /// the caller. Failures inside a single row are written to a log file, and the next row is
        /// then processed.
        /// </summary>
        public void EnviaAF(string archivo, byte hoja)
        {
            try
            {
                //Abre Excel
                ExcelEngine excelEngine = new ExcelEngine();
                IApplication application = excelEngine.Excel;
                //Versión Excel
                application.DefaultVersion = ExcelVersion.Excel2016;

                //Abre archivo Excel
                IWorkbook workbook = application.Workbooks.Open(archivo);

                IWorksheet worksheet;
                worksheet = workbook.Worksheets[hoja - 1];
                System.Data.DataTable DtAF = worksheet.ExportDataTable(worksheet.UsedRange, ExcelExportDataTableOptions.ColumnNames);

                workbook.Close();
                excelEngine.Dispose();

                clsConexion clsCnx = new clsConexion();
                
                // OBTENGO TODOS LOS CATEGORY_ID CORRESPONDIENTES AL ARCHIVO
                MySqlParameter[] skuParams = DtAF.Rows.Cast<System.Data.DataRow>()
                   .Select((dr, n) => new MySqlParameter("@sku" + n, dr["SKU de la publicación"]?.ToString())).ToArray();
                // With three rows this gives "@sku0,@sku1,@sku2". The same list is used in both IN
                // clauses. With no rows the string is empty, and Substring with length -1 throws
                // into the outer catch.
                string sku_whr = skuParams
                   .Aggregate(string.Empty, (current, p) => current + (p.ParameterName + ","));
                sku_whr = sku_whr.Substring(0, sku_whr.Length - 1);
                System.Data.DataTable resProd = clsCnx.TraeDataTable("SELECT product_id, category_id, product_name, seller_sku, reference FROM product WHERE seller_sku IN (" + sku_whr + ") OR reference IN (" + sku_whr + ")", skuParams, System.Data.CommandType.Text);

                // BUCLE INVOICES
                foreach (System.Data.DataRow row in DtAF.Rows)
                {
                    // Declared outside the try so the row's catch block can include it in the log
                    // line.
                    string sale_order_id = string.Empty;

                    try
                    {
                        sale_order_id = row["sale_order_id"].ToString();
                        string reference_order_number = row["Número de operación"].ToString();
                        string customer_id = row["customer_id"].ToString();
                        string stock_id = string.Empty;
                        string nameinv = row["Título"].ToString();
                        // The unit price is parsed as float in the current culture and then
                        // divided by 1.16, so 116 becomes 100. A quantity above 255 or a
                        // non-numeric quantity makes byte.Parse throw, and the row is logged.
                        double priceinv = float.Parse(row["Precio unitario"].ToString()) / 1.16;
                        byte qtyinv = byte.Parse(row["Cantidad"].ToString());

                        // OBTENGO CATEGORY_ID POR SKU O REFERENCE
                        System.Data.DataRow[] product = resProd.Select("seller_sku = '" + row["SKU de la publicación"]?.ToString().Replace("'", "''") + "' OR reference = '" + row["SKU de la publicación"]?.ToString().Replace("'", "''") + "'");
                        // If no product is found, the database is queried again with spaces
                        // removed from the SKU. If that query also finds nothing, Rows[0] throws
                        // and the row is logged.
                        if (product.Length == 0)
                        {
                            MySqlParameter[] skuParam = { new MySqlParameter("@sku", row["SKU de la publicación"].ToString().Replace(" ", string.Empty)) };
                            System.Data.DataTable tmpRes = clsCnx.TraeDataTable("SELECT product_id, category_id, product_name, seller_sku, reference FROM product WHERE seller_sku = @sku OR reference = @sku", skuParam, System.Data.CommandType.Text);
                            stock_id = tmpRes.Rows[0]["category_id"].ToString();
                        }
                        else
                            stock_id = product[0]["category_id"].ToString();

                        // VARIABLES REQUEST PARA NUEVO MÉTODO
                        string k_stock = "items[0][stock_id]=" + stock_id;
                        // Each request carries exactly one item at index 0. Its description joins
                        // the operation number, sale order and title, and it is URL-escaped.
                        string k_desc = "items[0][description]=" + Uri.EscapeDataString(reference_order_number + "_" + sale_order_id + "_" + row["Título"]?.ToString());
                        string k_price = "items[0][price]=" + priceinv.ToString();
                        string k_disc = "items[0][discount]=0";
                        string k_qty = "items[0][qty]=" + qtyinv.ToString();

                        // STR PARA EL PARAMETRO 'GET'
                        string auxUrlGet = k_stock + "&" + k_desc + "&" + k_price + "&" + k_disc + "&" + k_qty + "&";
                        // The reference joins the operation number and sale order and ends in
                        // "_G".
                        string auxUrlGet2 = "ref=" + Uri.EscapeDataString(reference_order_number + "_" + sale_order_id + "_G");

                        // Drops the final "&" and puts ref first, for example
                        // "ref=123_456_G&items[0][stock_id]=7&...&items[0][qty]=2".
                        auxUrlGet = auxUrlGet.Substring(0, auxUrlGet.Length - 1);
                        auxUrlGet = auxUrlGet2 + "&" + auxUrlGet;

                        clsAutoFactura autofact = new clsAutoFactura();
                        RespuestaAutoFactura resp = autofact.Enviar(auxUrlGet);

                        // A response counts as successful when "OK" appears anywhere in msg,
                        // ignoring case. Any other response is stored with response_id '0'.
                        if (resp.msg.IndexOf("OK", StringComparison.CurrentCultureIgnoreCase) < 0)
                        {
                            MySqlParameter[] errParams =
                            {
                                new MySqlParameter("@so", sale_order_id),
                                new MySqlParameter("@ref", reference_order_number),
                                new MySqlParameter("@req", auxUrlGet),
                                new MySqlParameter("@resp", "ERROR: " + resp.msg)
                            };
                            clsCnx.EjecutaConsulta(@"INSERT INTO autofactura_request (sale_order_id,reference_order_number,source,response_id,request_str,response_str,date_created) VALUES(@so, @ref, 'OT', '0', @req, @resp, NOW())", errParams, System.Data.CommandType.Text);
                            // Rethrowing after the database insert sends the same message to the
                            // row's log file, so a failure is recorded in both places.
                            throw new Exception(resp.msg);
                        }
                        else
                        {
                            MySqlParameter[] okParams =
                            {
                                new MySqlParameter("@so", sale_order_id),
                                new MySqlParameter("@ref", reference_order_number),
                                new MySqlParameter("@req", auxUrlGet),
                                new MySqlParameter("@resp", "OK: " + resp.msg)
                            };
                            // A successful request is stored with response_id '1'. The request
                            // string and the response are kept for later reference.
                            clsCnx.EjecutaConsulta(@"INSERT INTO autofactura_request (sale_order_id,reference_order_number,source,response_id,request_str,response_str,date_created) VALUES(@so, @ref, 'OT', '1', @req, @resp, NOW())", okParams, System.Data.CommandType.Text);
                        }
                    }
                    catch (Exception ex)
                    {
                        // File.AppendText adds to a file of the same name. The file name uses only
                        // the month, day, minute and second, so failures within the same second
                        // share one file. The folder must already exist, or this call throws out
                        // of the loop.
                        StreamWriter log = File.AppendText(Path.Combine(@"C:\MerchantExport", "errorlog_EnviaAF_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Day.ToString() + "-" + DateTime.Now.Minute.ToString() + "-" + DateTime.Now.Second.ToString() + ".txt"));
                        // Each entry is a timestamp, the sale order and the error message,
                        // followed by a separator line.
                        log.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " SO: " + sale_order_id + " " + ex.Message);
                        log.WriteLine(@"================================================");
                        log.Close();
                    }
                }
            }
            catch(Exception ex)
            {
                // This is reached only by failures outside the per-row try, such as opening the
                // workbook, the bulk product query, or writing the log file.
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the one-based sheet as a DataTable. The workbook is closed before the table is
        /// returned.
        /// </summary>
        public System.Data.DataTable ExcelADatatable(string archivo, byte hoja)
        {
            //Abre Excel
            ExcelEngine excelEngine = new ExcelEngine();
            IApplication application = excelEngine.Excel;
            //Versión Excel
            application.DefaultVersion = ExcelVersion.Excel2016;
            //Abre archivo Excel
            IWorkbook workbook = application.Workbooks.Open(archivo);
            //Establece Hoja Excel
            IWorksheet worksheet = workbook.Worksheets[hoja - 1];
            //Convierte a DataTable
            System.Data.DataTable DtInvoice = worksheet.ExportDataTable(worksheet.UsedRange, ExcelExportDataTableOptions.ColumnNames);
            workbook.Close();
            excelEngine.Dispose();

            return DtInvoice;
        }

        /// <summary>
        /// Unlike the other readers, this method neither closes the workbook nor disposes the
        /// engine, so the returned worksheet can still be read by the caller.
        /// </summary>
        public IWorksheet ExcelAHoja(string archivo, byte hoja)
        {
            //Abre Excel
            ExcelEngine excelEngine = new ExcelEngine();
            IApplication application = excelEngine.Excel;
            //Versión Excel
            application.DefaultVersion = ExcelVersion.Excel2016;
            //Abre archivo Excel
            IWorkbook workbook = application.Workbooks.Open(archivo);
            //Establece Hoja Excel
            IWorksheet worksheet = workbook.Worksheets[hoja - 1];

            return worksheet;
        }

        /// <summary>
        /// Follows the same steps as ExcelADatatable and returns the used range of the chosen
        /// one-based sheet, with column names taken from the first row.
        /// </summary>
        public System.Data.DataTable ExcelADatatableTransferencias(string archivo, byte hoja)
        {
            //Abre Excel
            ExcelEngine excelEngine = new ExcelEngine();
            IApplication application = excelEngine.Excel;
            //Versión Excel
            application.DefaultVersion = ExcelVersion.Excel2016;
            //Abre archivo Excel
            IWorkbook workbook = application.Workbooks.Open(archivo);
            //Establece Hoja Excel
            IWorksheet worksheet = workbook.Worksheets[hoja - 1];
            //Convierte a DataTable
            System.Data.DataTable DtInvoice = worksheet.ExportDataTable(worksheet.UsedRange, ExcelExportDataTableOptions.ColumnNames);
            workbook.Close();
            excelEngine.Dispose();

            return DtInvoice;
        }
    }
}
