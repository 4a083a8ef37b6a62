/*
 * Connects the local MySQL order tables to the marketplace REST API for one seller account. It
 * loads an access token, fetches orders and shipments, copies their status and tracking into
 * sale_order_header, sends buyer messages, reports dispatch and asks for shipment splits. Login
 * must run first, because every API method reads the shared Token property; messaging and tracking
 * updates log each request and response in pcg_request. Most methods reshape carrier label PDFs:
 * each decodes a base64 PDF, redraws its pages as scaled, shifted and sometimes rotated images,
 * saves the result in the guias export folder under the sale order id and returns it as base64.
 * Failures mostly come back as sentinel values ("0", null, 0, false or an exception message)
 * rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using Newtonsoft.Json;
using System.Data;
using MySqlConnector;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net;
using System.Net.Http.Headers;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Drawing.Drawing2D;
using ImageMagick;
using Syncfusion.XlsIO.Parser.Biff_Records;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Token is the only state kept between calls. Every method creates its own clsConexion,
    /// RestClient or HttpClient, so one instance can serve many orders once Login has filled Token.
    /// </summary>
    public class mdlMercadoLibre
    {
        /// <summary>
        /// Bearer token set by Login and sent by every API call both as the access_token query
        /// parameter and in the Authorization header. It holds "0" after a failed Login and stays
        /// null until Login runs, in which case the requests carry an empty token.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Reads the token from the m_configuration row named MLM_ACCESS_TOKEN_TOML, keeps it in
        /// Token and returns it. A missing row makes Rows[0] throw, and that or any database error
        /// sets Token to "0", so callers can compare the result with "0" before using the API
        /// methods.
        /// </summary>
        public string Login()
        {
            try
            {
                clsConexion cc = new clsConexion();
                DataTable dt1 = new DataTable();
                dt1 = cc.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'MLM_ACCESS_TOKEN_TOML'", new MySqlParameter[0], CommandType.Text);
                DataRow r = dt1.Rows[0];
                Token = r["value"].ToString();
            }
            catch (Exception ex)
            {
                Token = "0";
            }
            return Token;
        }

        /// <summary>
        /// Fetches one order by id and deserializes the reply body into clsPedidoMercadoLibre. The
        /// HTTP status is never checked, so an error body is handed to Json.NET like any other; any
        /// exception, including one from deserialization, returns null.
        /// </summary>
        public clsPedidoMercadoLibre GetOrder(string pedido)
        {
            try
            {
                // pedido is placed into the URL path as given, so it must be a bare order id with
                // no characters that need URL encoding.
                var client = new RestClient("https://api.mercadolibre.com/orders/" + pedido + "?access_token=" + Token);

                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + Token);
                IRestResponse response = client.Execute(request);

                clsPedidoMercadoLibre p = JsonConvert.DeserializeObject<clsPedidoMercadoLibre>(response.Content);
                return p;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the same request as GetOrder but maps the reply to clsPedidoMercadoLibre2, the
        /// type that ActualizaEstatus2 takes. Returns null on any exception.
        /// </summary>
        public clsPedidoMercadoLibre2 GetOrder2(string pedido)
        {
            try
            {
                var client = new RestClient("https://api.mercadolibre.com/orders/" + pedido + "?access_token=" + Token);

                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + Token);
                IRestResponse response = client.Execute(request);

                clsPedidoMercadoLibre2 p = JsonConvert.DeserializeObject<clsPedidoMercadoLibre2>(response.Content);
                return p;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches a shipment by numeric id and maps it to clsShipmentMercadoLibre. Its status,
        /// substatus, tracking_number and logistic_type are the fields that ActualizaEstatus and
        /// ActualizaEstatus2 read. Returns null on any exception and does not check the HTTP
        /// status.
        /// </summary>
        public clsShipmentMercadoLibre GetShipmentInfo(long id)
        {
            try
            {
                var client = new RestClient("https://api.mercadolibre.com/shipments/" + id + "?access_token=" + Token);

                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + Token);
                IRestResponse response = client.Execute(request);

                clsShipmentMercadoLibre shipment = JsonConvert.DeserializeObject<clsShipmentMercadoLibre>(response.Content);
                return shipment;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies a fetched order and its shipment into the sale_order_header row whose
        /// reference_order_number equals the order id. It reads that row first to get the local
        /// carrier name and current tracking number, derives a shipping status and an order type,
        /// then runs one of two UPDATEs. Returns what EjecutaConsulta returns, or 0 when any step
        /// throws: no matching row, a null shipment or a null pedido.shipping.
        /// </summary>
        public int ActualizaEstatus(clsPedidoMercadoLibre pedido, clsShipmentMercadoLibre shipment)
        {
            int exito = 0;
            try
            {
                clsConexion cc = new clsConexion();
                string mensaje = string.Empty;
                string estatus = string.Empty;
                int tipopedido = 0;

                DataTable dt = new DataTable();
                // The tracking_number column falls back to the first shipping_label_info tracking
                // for the same sale_order_id, then to an empty string, so a recorded label already
                // counts as a tracking number. The order id is concatenated into the WHERE text;
                // the null-conditional turns a null id into an empty string, which matches only
                // headers whose reference_order_number is empty.
                dt = cc.TraeDataTable("select `soh`.`sale_order_id`                                          AS `sale_order_id`,\r\n       `soh`.`customer_id`                                            AS `customer_id`,\r\n       `c`.`customer_name`                                            AS `customer_name`,\r\n       `c`.`customer_phone`                                           AS `customer_phone`,\r\n       `c`.`customer_address1`                                        AS `customer_address1`,\r\n       `c`.`customer_address2`                                        AS `customer_address2`,\r\n       `c`.`customer_address3`                                        AS `customer_address3`,\r\n       `c`.`customer_taxid`                                           AS `customer_taxid`,\r\n       `c`.`grouptype`                                                AS `grouptype`,\r\n       `soh`.`user_id`                                                AS `user_id`,\r\n       `u`.`user_name`                                                AS `user_name`,\r\n       `soh`.`sale_order_type_id`                                     AS `sale_order_type_id`,\r\n       `sot`.`order_sale_name`                                        AS `sale_order_type_name`,\r\n       `soh`.`payment_id`                                             AS `payment_id`,\r\n       `sopl`.`payment_name`                                          AS `payment_name`,\r\n       `soh`.`sale_order_status_id`                                   AS `sale_order_status_id`,\r\n       `sos`.`status_name`                                            AS `status_name`,\r\n       `soh`.`carrier_id`                                             AS `carrier_id`,\r\n       `cc`.`carrier_name`                                            AS `carrier_name`,\r\n       `soh`.`date_add`                                               AS `date_add`,\r\n       `soh`.`shipping_recipient`                                     AS `shipping_recipient`,\r\n       `soh`.`shipping_address1`                                      AS `shipping_address1`,\r\n       `soh`.`shipping_address2`                                      AS `shipping_address2`,\r\n       `soh`.`shipping_city`                                          AS `shipping_city`,\r\n       `soh`.`shipping_zipcode`                                       AS `shipping_zipcode`,\r\n       `soh`.`shipping_phone`                                         AS `shipping_phone`,\r\n       `soh`.`shipping_cost`                                          AS `shipping_cost`,\r\n       `soh`.`comments`                                               AS `comments`,\r\n       `soh`.`linio_order_number`                                     AS `linio_order_number`,\r\n       `soh`.`ml_order_number`                                        AS `ml_order_number`,\r\n       `soh`.`reference_order_number`                                 AS `reference_order_number`,\r\n       `soh`.`shipment_provider`                                      AS `shipment_provider`,\r\n       `soh`.`shipping_status`                                        AS `shipping_status`,\r\n       `soh`.`shipping_substatus`                                     AS `shipping_substatus`,\r\n       ifnull(`soh`.`tracking_number`, IFNULL((select tracking_number from shipping_label_info where sale_order_id = `soh`.`sale_order_id` limit 1),'') ) AS `tracking_number`\r\nfrom `merchantu`.`sale_order_header` `soh`\r\n   join `merchantu`.`customer` `c` on `soh`.`customer_id` = `c`.`customer_id`\r\n   join `merchantu`.`user` `u` on `soh`.`user_id` = `u`.`user_id`\r\n   join `merchantu`.`sale_order_type` `sot` on `soh`.`sale_order_type_id` = `sot`.`sale_order_type_id`\r\n   join `merchantu`.`sale_order_payment_list` `sopl` on `soh`.`payment_id` = `sopl`.`payment_id`\r\n   join `merchantu`.`sale_order_status` `sos` on `soh`.`sale_order_status_id` = `sos`.`sale_order_status_id`\r\n        join `merchantu`.`carrier` `cc` on `soh`.`carrier_id` = `cc`.`carrier_id` WHERE soh.reference_order_number='" + pedido.id?.ToString() + "'", new MySqlParameter[0], CommandType.Text);
                // When no header matches, Rows[0] throws IndexOutOfRangeException, so the method
                // returns 0 without updating anything.
                DataRow r = dt.Rows[0];
                // mensaje holds the local carrier_name. It is written into shipment_provider only
                // on the branch below where the row has no tracking number yet.
                mensaje = r["carrier_name"].ToString();
                // Status precedence: a cancelled order wins outright. Otherwise the shipment
                // status is used when it is longer than two characters, else the order status.
                // Example: order "paid" with an empty shipment status gives "paid"; with shipment
                // "shipped" it gives "shipped".
                if (pedido.status == "cancelled")
                    estatus = "cancelled";
                else
                {
                    // A null or empty shipment status is tested before Length is read, so it never
                    // throws here. A null shipment object still throws on logistic_type below.
                    if (String.IsNullOrEmpty(shipment.status))
                        estatus = pedido.status;
                    else
                    {
                        if (shipment.status.Length <= 2)
                            estatus = pedido.status;
                        else
                            estatus = shipment.status;
                    }
                }

                // A fulfillment shipment sets sale_order_type_id to 3; anything else, including a
                // null logistic_type, sets 1. Either value overwrites whatever type the row had
                // before.
                if (shipment.logistic_type == "fulfillment")
                {
                    tipopedido = 3;
                }
                else
                {
                    tipopedido = 1;
                }

                // An empty tracking number selects the fuller UPDATE, which also sets
                // shipment_provider and tracking_number from the shipment. Otherwise the stored
                // tracking number and provider are kept and only status, substatus, shipping id
                // and order type change.
                if (r["tracking_number"].ToString().Length <= 0)
                {
                    // The WHERE uses reference_order_number, so every header sharing that
                    // reference is updated. pedido.shipping.id is read while the parameter array
                    // is built, before EjecutaConsulta runs, so a null shipping object ends the
                    // method with 0 and no write.
                    exito = cc.EjecutaConsulta("UPDATE sale_order_header SET shipment_provider = @shipment_provider, shipping_status=@shipping_status, tracking_number=@tracking_number, shipping_id_number=@shipping_id_number, shipping_substatus=@shipping_substatus, sale_order_type_id=@sale_order_type_id WHERE reference_order_number=@reference_order_number", new MySqlParameter[] { 
                        new MySqlParameter("@shipment_provider", mensaje),
                        new MySqlParameter("@shipping_status", estatus),
                        new MySqlParameter("@tracking_number", shipment.tracking_number),
                        new MySqlParameter("@shipping_id_number", pedido.shipping.id),
                        new MySqlParameter("@shipping_substatus", shipment.substatus),
                        new MySqlParameter("@sale_order_type_id",tipopedido),
                        new MySqlParameter("@reference_order_number", pedido.id) }, CommandType.Text);
                }
                else
                {
                    // The same five fields as above minus provider and tracking. A row that got
                    // its tracking from shipping_label_info also lands here, because the SELECT
                    // already merged that fallback in.
                    exito = cc.EjecutaConsulta("UPDATE sale_order_header SET shipping_status=@shipping_status,  shipping_id_number=@shipping_id_number, shipping_substatus=@shipping_substatus, sale_order_type_id=@sale_order_type_id WHERE reference_order_number=@reference_order_number", new MySqlParameter[] {
                        new MySqlParameter("@shipping_status", estatus),
                        new MySqlParameter("@shipping_id_number", pedido.shipping.id),
                        new MySqlParameter("@shipping_substatus", shipment.substatus),
                        new MySqlParameter("@sale_order_type_id", tipopedido),
                        new MySqlParameter("@reference_order_number", pedido.id) }, CommandType.Text);
                }

            }
            catch (Exception ex)
            {
            }
            // exito keeps its initial 0 when anything above threw, so a 0 cannot tell an error
            // apart from an update for which EjecutaConsulta itself returned 0.
            return exito;
        }

        /// <summary>
        /// Runs the same flow as ActualizaEstatus for clsPedidoMercadoLibre2 orders. The two
        /// shipment-status tests are merged into one condition, and the tracking fallback in the
        /// SELECT has no final empty string.
        /// </summary>
        public int ActualizaEstatus2(clsPedidoMercadoLibre2 pedido, clsShipmentMercadoLibre shipment)
        {
            int exito = 0;
            try
            {
                clsConexion cc = new clsConexion();
                string mensaje = string.Empty;
                string estatus = string.Empty;
                int tipopedido = 0;

                DataTable dt = new DataTable();
                // Here a header with no tracking and no shipping_label_info row yields NULL.
                // DBNull.ToString() returns an empty string, so the empty-tracking branch below is
                // still chosen, just as in ActualizaEstatus.
                dt = cc.TraeDataTable("select `soh`.`sale_order_id`                                          AS `sale_order_id`,\r\n       `soh`.`customer_id`                                            AS `customer_id`,\r\n       `c`.`customer_name`                                            AS `customer_name`,\r\n       `c`.`customer_phone`                                           AS `customer_phone`,\r\n       `c`.`customer_address1`                                        AS `customer_address1`,\r\n       `c`.`customer_address2`                                        AS `customer_address2`,\r\n       `c`.`customer_address3`                                        AS `customer_address3`,\r\n       `c`.`customer_taxid`                                           AS `customer_taxid`,\r\n       `c`.`grouptype`                                                AS `grouptype`,\r\n       `soh`.`user_id`                                                AS `user_id`,\r\n       `u`.`user_name`                                                AS `user_name`,\r\n       `soh`.`sale_order_type_id`                                     AS `sale_order_type_id`,\r\n       `sot`.`order_sale_name`                                        AS `sale_order_type_name`,\r\n       `soh`.`payment_id`                                             AS `payment_id`,\r\n       `sopl`.`payment_name`                                          AS `payment_name`,\r\n       `soh`.`sale_order_status_id`                                   AS `sale_order_status_id`,\r\n       `sos`.`status_name`                                            AS `status_name`,\r\n       `soh`.`carrier_id`                                             AS `carrier_id`,\r\n       `cc`.`carrier_name`                                            AS `carrier_name`,\r\n       `soh`.`date_add`                                               AS `date_add`,\r\n       `soh`.`shipping_recipient`                                     AS `shipping_recipient`,\r\n       `soh`.`shipping_address1`                                      AS `shipping_address1`,\r\n       `soh`.`shipping_address2`                                      AS `shipping_address2`,\r\n       `soh`.`shipping_city`                                          AS `shipping_city`,\r\n       `soh`.`shipping_zipcode`                                       AS `shipping_zipcode`,\r\n       `soh`.`shipping_phone`                                         AS `shipping_phone`,\r\n       `soh`.`shipping_cost`                                          AS `shipping_cost`,\r\n       `soh`.`comments`                                               AS `comments`,\r\n       `soh`.`linio_order_number`                                     AS `linio_order_number`,\r\n       `soh`.`ml_order_number`                                        AS `ml_order_number`,\r\n       `soh`.`reference_order_number`                                 AS `reference_order_number`,\r\n       `soh`.`shipment_provider`                                      AS `shipment_provider`,\r\n       `soh`.`shipping_status`                                        AS `shipping_status`,\r\n       `soh`.`shipping_substatus`                                     AS `shipping_substatus`,\r\n       ifnull(`soh`.`tracking_number`, (select `merchantu`.`shipping_label_info`.`tracking_number`\r\n                                                from `merchantu`.`shipping_label_info`\r\n                                                where `merchantu`.`shipping_label_info`.`sale_order_id` = `soh`.`sale_order_id`\r\n                                                limit 1) ) AS `tracking_number`\r\nfrom `merchantu`.`sale_order_header` `soh`\r\n   join `merchantu`.`customer` `c` on `soh`.`customer_id` = `c`.`customer_id`\r\n   join `merchantu`.`user` `u` on `soh`.`user_id` = `u`.`user_id`\r\n   join `merchantu`.`sale_order_type` `sot` on `soh`.`sale_order_type_id` = `sot`.`sale_order_type_id`\r\n   join `merchantu`.`sale_order_payment_list` `sopl` on `soh`.`payment_id` = `sopl`.`payment_id`\r\n   join `merchantu`.`sale_order_status` `sos` on `soh`.`sale_order_status_id` = `sos`.`sale_order_status_id`\r\n        join `merchantu`.`carrier` `cc` on `soh`.`carrier_id` = `cc`.`carrier_id` WHERE soh.reference_order_number='" + pedido.id.ToString() + "'", new MySqlParameter[0], CommandType.Text);
                // No matching header makes Rows[0] throw, and the method returns 0.
                DataRow r = dt.Rows[0];
                mensaje = r["carrier_name"].ToString();
                if (pedido.status == "cancelled")
                    estatus = "cancelled";
                else
                {
                    // The || short-circuits, so Length is only read on a non-empty status.
                    // Example: a shipment status "ok" (two characters) falls back to the order
                    // status, while "delivered" is used as it is.
                    if (String.IsNullOrEmpty(shipment.status) || shipment.status.Length <= 2)
                        estatus = pedido.status;
                    else
                        estatus = shipment.status;
                }

                // The same mapping as in ActualizaEstatus: 3 for fulfillment, 1 otherwise.
                if (shipment.logistic_type == "fulfillment")
                {
                    tipopedido = 3;
                }
                else
                {
                    tipopedido = 1;
                }



                // Chooses between the UPDATE that also writes provider and tracking, and the one
                // that leaves them unchanged, exactly as in ActualizaEstatus.
                if (r["tracking_number"].ToString().Length <= 0)
                {
                    exito = cc.EjecutaConsulta("UPDATE sale_order_header SET shipment_provider = @shipment_provider, shipping_status=@shipping_status, tracking_number=@tracking_number, shipping_id_number=@shipping_id_number, shipping_substatus=@shipping_substatus, sale_order_type_id=@sale_order_type_id WHERE reference_order_number=@reference_order_number", new MySqlParameter[] {
                        new MySqlParameter("@shipment_provider", mensaje),
                        new MySqlParameter("@shipping_status", estatus),
                        new MySqlParameter("@tracking_number", shipment.tracking_number),
                        new MySqlParameter("@shipping_id_number", pedido.shipping.id),
                        new MySqlParameter("@shipping_substatus", shipment.substatus),
                        new MySqlParameter("@sale_order_type_id", tipopedido),
                        new MySqlParameter("@reference_order_number", pedido.id) }, CommandType.Text);
                }
                else
                {
                    exito = cc.EjecutaConsulta("UPDATE sale_order_header SET shipping_status=@shipping_status,  shipping_id_number=@shipping_id_number, shipping_substatus=@shipping_substatus, sale_order_type_id=@sale_order_type_id WHERE reference_order_number=@reference_order_number", new MySqlParameter[] {
                        new MySqlParameter("@shipping_status", estatus),
                        new MySqlParameter("@shipping_id_number", pedido.shipping.id),
                        new MySqlParameter("@shipping_substatus", shipment.substatus),
                        new MySqlParameter("@sale_order_type_id", tipopedido),
                        new MySqlParameter("@reference_order_number", pedido.id) }, CommandType.Text);
                }

            }
            catch (Exception ex)
            {
            }
            return exito;
        }

        /// <summary>
        /// Shrinks each page to 7/8 of the first page's size and lays it on a rotated sheet. Every
        /// page is imported as an image scaled to 87% (close to 7/8 = 87.5%) and anchored at the
        /// bottom-left corner. The result replaces any earlier &lt;sale_order_id&gt;.pdf in the
        /// guias folder and is returned as base64. Invalid base64, a non-PDF input or a missing
        /// folder all return "0".
        /// </summary>
        public string ManipulatePdf(string origenBase64, string sale_order_id)
        {
            try
            {
                // In this class only GetLabelPDF creates this folder. If the folder is missing,
                // the FileStream below throws DirectoryNotFoundException and the method returns
                // "0". The same file name is used by every layout method, so the last call for a
                // sale order decides what is on disk.
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                // Convert.FromBase64String throws FormatException on malformed input, which ends
                // here in the catch with "0".
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);


                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                // GetPageSizeWithRotation applies the page's /Rotate entry, so a portrait page
                // rotated 90 degrees reads as landscape. The other layout methods call GetPageSize
                // and see the unrotated box.
                iTextSharp.text.Rectangle pgSize = reader.GetPageSizeWithRotation(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                // Example: a 288 x 432 pt first page gives a 252 x 378 pt target, and Rotate()
                // below swaps it to 378 x 252 pt. Float division keeps fractions, so a 300 pt
                // width becomes 262.5 pt.
                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(pgSize.Width / 8 * 7, pgSize.Height / 8 * 7);
                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                // Zero margins on all four sides make the coordinates given to SetAbsolutePosition
                // measure from the sheet's own bottom-left corner.
                Document document = new Document(pgNewSize.Rotate(), 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                // StrictImageSequence keeps each image in the order it was added instead of
                // letting iTextSharp defer an image that does not fit and place later content
                // first.
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                // PdfReader numbers pages from 1, so the loop runs 1..n inclusive. Only the first
                // page was measured, so pages of other sizes get the same sheet and scale.
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    // The imported page becomes a template-backed Image, so the vector content is
                    // reused, not rasterised. Each source page produces exactly one output page.
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(87f);
                    img.SetAbsolutePosition(0, 0);
                    document.Add(img);
                }
                // Closing the document finishes writing the PDF into the stream. It must come
                // before File.ReadAllBytes, or the bytes read back would be an incomplete file.
                document.Close();
                salida.Close();
                // The result is read back from disk rather than from memory, so the returned
                // base64 always matches the saved file.
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Fits each page of a label onto a 10 x 20 cm portrait sheet (283.5 x 566.9 pt) and writes
        /// document metadata whose keywords, subject and title carry the sale order id. When the
        /// first page is 792 pt wide, pages are shrunk to 98% and shifted 30 pt left and 50 pt
        /// down; any other width is placed at full size at the origin. Returns base64 of the saved
        /// file, or "0" on any failure.
        /// </summary>
        public string ManipulatePdfFedexMP(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                // CmAUnits turns centimetres into PDF points: 10 cm = 283.46 pt and 20 cm = 566.93
                // pt.
                iTextSharp.text.Rectangle pageSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));
                Document document = new Document(pageSize, 0, 0, 0, 0);
                document.AddAuthor("Lormelix");
                document.AddCreator("Merchant Ultimate");
                // sale_order_id is embedded in the keywords, subject and title, so the saved file
                // can be matched to its order from its properties.
                document.AddKeywords("guia, merchant, lormelix, pedido, " + sale_order_id);
                document.AddSubject("Guia pedido " + sale_order_id);
                document.AddTitle("Guia pedido " + sale_order_id);

                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);

                    // 792 pt is 11 inches (792 / 72). The test uses the first page's width and
                    // exact float equality, so a page 791.9 pt wide takes the full-size branch.
                    if (width == 792)
                    {
                        img.ScalePercent(98f);
                        // The negative offsets push the image past the left and bottom edges, and
                        // whatever lies there is cut off. At 98% a 792 pt wide page is 776.2 pt,
                        // far wider than the 283.5 pt sheet, so most of its right side is clipped
                        // as well.
                        img.SetAbsolutePosition(-30, -50);
                    }
                    else
                    {
                        img.ScalePercent(100f);
                        // At 100% and the origin, a source page up to 283.5 x 566.9 pt fits whole;
                        // anything larger loses its top or right part.
                        img.SetAbsolutePosition(0, 0);
                    }
                    
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Performs the same steps with the same numbers as ManipulatePdfFedexMP: 10 x 20 cm sheet,
        /// the same metadata, and the 792 pt width test choosing 98% at (-30, -50) or 100% at the
        /// origin. A layout change meant for both methods has to be made in both.
        /// </summary>
        public string ManipulatePdfFedexAZ(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pageSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));
                Document document = new Document(pageSize, 0, 0, 0, 0);
                document.AddAuthor("Lormelix");
                document.AddCreator("Merchant Ultimate");
                document.AddKeywords("guia, merchant, lormelix, pedido, " + sale_order_id);
                document.AddSubject("Guia pedido " + sale_order_id);
                document.AddTitle("Guia pedido " + sale_order_id);

                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);

                    // Like ManipulatePdfFedexMP, this branches only on the first page's width
                    // being exactly 792 pt.
                    if (width == 792)
                    {
                        img.ScalePercent(98f);
                        img.SetAbsolutePosition(-30, -50);
                    }
                    else
                    {
                        img.ScalePercent(100f);
                        img.SetAbsolutePosition(0, 0);
                    }

                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Puts each page on a 10 x 20 cm sheet at 90%, shifted 10 pt left. Every page is rotated
        /// 90 degrees unless the first page is exactly 792 pt wide. Returns base64 of the saved
        /// file, or "0" on failure.
        /// </summary>
        public string Manipulate_SamsPdf(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);


                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                // readerWith is true when the first page is wider than 11 cm, which is 311.8 pt.
                bool readerWith = (width > CmAUnits(11f));

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);

                    // 792 pt already exceeds 311.8 pt, so this branch is taken exactly when the
                    // width is 792. Every other size, wide or narrow, is rotated.
                    if (readerWith && width == 792)
                    {
                        img.RotationDegrees = 0;
                        img.ScalePercent(90f);
                        img.SetAbsolutePosition(-10, 0);
                    }
                    else
                    {
                        // After a 90-degree turn the source height runs across the sheet, so it is
                        // the height scaled to 90% that has to fit within the 283.5 pt width.
                        img.RotationDegrees = 90;
                        img.ScalePercent(90f);
                        img.SetAbsolutePosition(-10, 0);
                    }
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Places each page 100 pt above the bottom of a 10 x 20 cm sheet. The scale is 90% when
        /// the first page is wider than 11 cm and 98% otherwise. Returns base64 of the saved file,
        /// or "0" on failure.
        /// </summary>
        public string ManipulatePdfAMPM(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);


                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                // The 11 cm threshold is 311.8 pt, so only wider labels get the smaller 90% scale.
                bool readerWith = (width > CmAUnits(11f));

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);



                    if (readerWith)
                    {
                        img.ScalePercent(90f);
                        img.SetAbsolutePosition(0, 100);
                    }
                    else
                    {
                        // Example: a 288 pt wide label at 98% is 282.2 pt, just inside the 283.5
                        // pt sheet width.
                        img.ScalePercent(98f);
                        // Both branches start the image at y = 100, leaving a 100 pt strip at the
                        // bottom of every page.
                        img.SetAbsolutePosition(0, 100);
                    }

                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }

        }

        /// <summary>
        /// Enlarges every page to 102% and places it 100 pt up on a 10 x 20 cm sheet without
        /// measuring the source. A page wider than about 278 pt (283.5 / 1.02) is clipped on the
        /// right, and one taller than about 458 pt ((566.9 - 100) / 1.02) at the top.
        /// </summary>
        public string ManipulatePdfTreGuerras(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);


                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(102f);
                    img.SetAbsolutePosition(0, 100);
                    document.Add(img);
                }
                document.Close();
                salida.Close();

                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Rotates each page 90 degrees, scales it to 90% and anchors it at the bottom-left corner
        /// of a 10 x 20 cm sheet. Returns base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfSendex(string origenBase64, string sale_order_id, int multiguias)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);


                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.RotationDegrees = 90;
                    img.ScalePercent(90f);
                    img.SetAbsolutePosition(0, 0);
                    document.Add(img);
                }
                document.Close();
                salida.Close();

                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Chooses between two placements from the first page's width. Wider than 11 cm gives 75%
        /// at (0, -100), which pushes the lowest 100 pt of the scaled image off the sheet. Narrower
        /// gives 98% at (10, 100). Returns base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfRedPack(string origenBase64, string sale_order_id)
        {
            try
            {

                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);


                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                bool readerWith = (width > CmAUnits(11f));

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);

                    if (readerWith)
                    {
                        img.ScalePercent(75f);
                        // Example: a 612 x 792 pt page at 75% is 459 x 594 pt. From y = -100 it
                        // reaches 494 pt, below the 566.9 pt top, but it is still wider than the
                        // 283.5 pt sheet.
                        img.SetAbsolutePosition(0, -100);
                    }
                    else
                    {
                        img.ScalePercent(98f);
                        img.SetAbsolutePosition(10, 100);
                    }

                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Rasterises the label instead of importing vector pages. Magick.NET renders each PDF page
        /// at 300 dpi in monochrome, crops it and writes all pages back as one PDF in the guias
        /// folder. Every page but the last keeps a 21.59 x 13.5 cm region and the last keeps 21.59
        /// x 16 cm. Returns base64 of the file, or "0" on any failure.
        /// </summary>
        public string ManipulatePdfPaqueteExpress(string origenBase64, string sale_order_id)
        {
            try
            {
                // The using block disposes every image in the collection, including when the
                // return inside it leaves early.
                using (MagickImageCollection images = new MagickImageCollection())
                {
                    byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                    MagickReadSettings settings = new MagickReadSettings();
                    // 300 x 300 dpi matches CmADPI, which assumes 2550 pixels across 21.59 cm,
                    // that is 8.5 inches at 300 per inch.
                    settings.Density = new ImageMagick.Density(300, 300);
                    // Monochrome rendering gives one-bit black and white pixels, and no
                    // compression is requested for the raster.
                    settings.UseMonochrome = true;
                    settings.Compression = CompressionMethod.NoCompression;

                    images.Read(archivoBytes, settings);

                    for (int p = 0; p < images.Count; p++)
                    {
                        // Example: with 3 pages, pages 0 and 1 are cropped to 2550 x 1594 px and
                        // page 2 to 2550 x 1889 px. A single-page file is also the last page, so
                        // it gets the 16 cm height.
                        images[p].Crop((uint)CmADPI(21.59), (uint)(p < images.Count -1  ? CmADPI(13.5) : CmADPI(16)));
                        // ResetPage clears the virtual page offset left behind by Crop, so the PDF
                        // writer does not keep the original canvas size and position.
                        images[p].ResetPage();
                    }

                    string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");

                    using (FileStream fs = new FileStream(destinoURL, FileMode.Create))
                    {
                        // The whole collection is written as one multi-page PDF. The FileStream is
                        // closed by its using block before the file is read back.
                        images.Write(fs, MagickFormat.Pdf);
                    }
                    return Convert.ToBase64String(File.ReadAllBytes(destinoURL));
                }
            }
            catch (Exception ex)
            {
                return "0";
            }
        }



        /// <summary>
        /// Converts centimetres to PDF points at 72 points per inch and 2.54 cm per inch: 10 cm
        /// gives 283.46, 11 cm gives 311.81 and 20 cm gives 566.93.
        /// </summary>
        private float CmAUnits(float cm)
        {
            return (cm / 2.54f) * 72;
        }

        /// <summary>
        /// Downloads the shipping label for one shipment as a PDF, saves the raw bytes as
        /// &lt;sale_order_id&gt;.pdf in the guias folder, creating the folder if needed, and
        /// returns them as base64. A status other than 200 OK, or any exception, returns "0" and
        /// writes nothing. Its output has the form that the layout methods take as origenBase64.
        /// </summary>
        public string GetLabelPDF(long shipmentId, string sale_order_id)
        {
            try
            {
                string destinoURL = @"C:\MerchantExport\guias";
                string sFileName = sale_order_id + ".pdf";
                // This is the only place in the class that creates the export folder, which every
                // layout method writes into.
                if (!Directory.Exists(destinoURL))
                    Directory.CreateDirectory(destinoURL);


                var client = new RestClient("https://api.mercadolibre.com/shipment_labels?shipment_ids=" + shipmentId + "&response_type=pdf&access_token=" + Token);

                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + Token);
                IRestResponse response = client.Execute(request);
                // StatusCode.ToString() gives the enum name, so only exactly 200 ("OK") passes;
                // 201 or 206 also return "0". A transport failure leaves StatusCode at 0, whose
                // name is "0", so it fails the test as well.
                if (response.StatusCode.ToString() != "OK")
                    return "0";

                // The raw label is written before the return, so a later layout call for the same
                // sale_order_id overwrites it with its reshaped version.
                File.WriteAllBytes(Path.Combine(destinoURL, sFileName), response.RawBytes);


                return Convert.ToBase64String(response.RawBytes);


            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Copies every page except the last onto 10 x 20 cm sheets at 90%, placed 15 pt left and
        /// 200 pt below the origin, so the lowest 200 pt of each scaled page fall off the sheet.
        /// Returns base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfDHL(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                // p <= n - 1 leaves out the final page, so a 3-page input yields pages 1 and 2. A
                // one-page input adds no page, closing a document without pages fails in
                // iTextSharp, and the method returns "0".
                for (int p = 1; p <= n - 1; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(90f);
                    // Example: a 432 pt tall page at 90% is 388.8 pt; starting at y = -200 its top
                    // lands at 188.8 pt, leaving the upper part of the sheet empty.
                    img.SetAbsolutePosition(-15, -200);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Drops the last page the same way as ManipulatePdfDHL and places the rest at 98%, shifted
        /// 20 pt left and 235 pt down on a 10 x 20 cm sheet. A one-page input ends in "0" for the
        /// same reason.
        /// </summary>
        public string ManipulatePdfMEL(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n - 1; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(98f);
                    // Example: a 432 pt tall page at 98% is 423.4 pt; from y = -235 its top lands
                    // at 188.4 pt, and the lowest 235 pt are cut off.
                    img.SetAbsolutePosition(-20, -235);
                    document.Add(img);
                }
                document.Close();
                salida.Close();

                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Places all pages at 85%, shifted 30 pt left and 200 pt down on a 10 x 20 cm sheet.
        /// Returns base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfEstafeta(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(85);
                    // Example: a 288 x 432 pt page at 85% is 244.8 x 367.2 pt. From y = -200 its
                    // top lands at 167.2 pt, and its lowest 200 pt and leftmost 30 pt lie off the
                    // sheet.
                    img.SetAbsolutePosition(-30, -200);
                    document.Add(img);
                }
                document.Close();
                salida.Close();

                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Posts an action-guide message with option OTHER to the pack given by pedido. The message
        /// is HTML text with two links. The request and raw response are logged in pcg_request
        /// under source "Mensaje ML" before the reply is deserialized, so replies that cannot be
        /// parsed are still recorded. Returns null on any exception, including a failed log insert.
        /// </summary>
        public clsRespuestaMensajeMercadoLibre EnviaMensaje(string pedido, string sale_order_id)
        {
            try
            {
                var client = new RestClient("https://api.mercadolibre.com/messages/action_guide/packs/" + pedido + "/option");

                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + Token);

                string refmedio = "https://tienda.example/content/9-problemas-con-tu-compra";
                // pedido is appended to the second link's query string, so that link differs for
                // each pack.
                string refmedio2 = "https://quieromifactura.mx/PROD/pages/?WEBID1=TME1_" + pedido;
                // The text is sent as HTML: <br/> breaks the lines, and each link is an anchor
                // whose visible text is the link itself.
                string mensaje = "Si tienes problemas o dudas con tu compra, ingresa:<br/><a href=\"" + refmedio + "\">" + refmedio + "</a><br/>Para facturar haz click en la siguiente liga:<br/><a href=\"" + refmedio2 + "\">" + refmedio2 + "</a>";
                
                // The anonymous object becomes the JSON body with option_id and text. JsonConvert
                // serialises it again for the log, so the logged request_str is Json.NET's
                // rendering of that object.
                var obj = new
                {
                    option_id = "OTHER",
                    text = mensaje
                };

                request.AddJsonBody(obj);
                IRestResponse response = client.Execute(request);

                clsConexion cc = new clsConexion();
                cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)", new MySqlParameter[] {
                    new MySqlParameter("@request_str", JsonConvert.SerializeObject(obj)),
                    new MySqlParameter("@response_str", response.Content),
                    new MySqlParameter("@purchase_order_id", pedido),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@source", "Mensaje ML") },
                       CommandType.Text);



                clsRespuestaMensajeMercadoLibre mr = JsonConvert.DeserializeObject<clsRespuestaMensajeMercadoLibre>(response.Content);
                return mr;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a tracking link from the carrier table. It takes the tracking_url of the row
        /// whose carrier_name equals carrier and replaces every #tracking placeholder with the
        /// number. Example: a template ending in ?id=#tracking with number 123 ends in ?id=123. A
        /// NULL template yields an empty string; no matching row throws, and the catch returns a
        /// fixed carrier site instead.
        /// </summary>
        public string URLTraking(string tracking_number, string carrier)
        {
            try
            {
                clsConexion cc = new clsConexion();
                DataTable dt = new DataTable();
                dt = cc.TraeDataTable("SELECT tracking_url FROM carrier WHERE carrier_name = @carrier_name", new MySqlParameter[] {
                    new MySqlParameter("@carrier_name", carrier) }, CommandType.Text);
                string url = dt.Rows[0]["tracking_url"].ToString();
                // String.Replace treats a null replacement as empty, so a null tracking_number
                // simply removes the placeholder.
                string urlModified = url.Replace("#tracking", tracking_number);

                return urlModified;
            }
            catch (Exception ex)
            {
                return "https://www.fedex.com";
            }
        }

        /// <summary>
        /// Sends a post-sale message to the buyer of order pedido, using a template read from
        /// m_configuration under message_name. Buyer and pack come from m_meliorder. For the
        /// shipment-info template the text is filled with tracking data, or split into a header
        /// plus one message per label when the sale order has several labels. All failures are
        /// swallowed, so a missing order, template or label row just means fewer messages or none.
        /// </summary>
        public void Meli_CXSendMessage(string pedido, string sale_order_id, string message_name, string tracking_number, string carrier)
        {
            clsConexion cc = new clsConexion();

            try
            {
                clsConexion cc2 = new clsConexion();
                string receiver_id;
                string pack_id;
                string pack_idValue = "";

                DataTable dt = new DataTable();
                dt = cc2.TraeDataTable("SELECT buyer_id, pack_id FROM m_meliorder WHERE meli_oid = @meli_oid", new MySqlParameter[] {
                    new MySqlParameter("@meli_oid", pedido) }, CommandType.Text);
                // A missing m_meliorder row makes Rows[0] throw here, and nothing is sent.
                receiver_id = dt.Rows[0]["buyer_id"].ToString();
                pack_idValue = dt.Rows[0]["pack_id"].ToString();
                // An empty or NULL pack_id falls back to the order id, so orders outside a pack
                // are messaged through their own id.
                pack_id = String.IsNullOrEmpty(pack_idValue) ? pedido : pack_idValue;

                DataTable dt2 = new DataTable();
                dt2 = cc2.TraeDataTable("SELECT value FROM m_configuration WHERE name = @name", new MySqlParameter[] {
                    new MySqlParameter("@name", message_name) }, CommandType.Text);
                // msgX is the raw template. Only the shipment-info path below replaces
                // placeholders; every other message_name is sent exactly as stored.
                string msgX = dt2.Rows[0]["value"].ToString();

                if (message_name == "MERCH_CX_MESSAGE_SHIPMENT_INFO")
                {
                    DataTable dt3 = new DataTable();
                    // dt3 lists every label recorded for this sale order. Its row count decides
                    // between one combined message and a header followed by messages per label.
                    dt3 = cc2.TraeDataTable("SELECT tracking_number, carrier_name FROM shipping_label_info WHERE sale_order_id = @sale_order_id", new MySqlParameter[] {
                        new MySqlParameter("@sale_order_id", sale_order_id) }, CommandType.Text);

                    // For "TRES GUERRAS", numbers longer than 11 characters lose their last 6
                    // characters. Example: a 14-character number keeps its first 8, and an
                    // 11-character one is kept whole. A null tracking_number throws on Length, and
                    // the method ends without sending.
                    if (carrier == "TRES GUERRAS")
                        if (tracking_number.Length > 11)
                            tracking_number = tracking_number.Substring(0, tracking_number.Length - 6);

                    // One label always gets a single filled-in message. Exactly two labels also do
                    // for "PAQUETEXPRESS" and "EXPRESS T1", so those two carriers reach the
                    // multi-label path only with three or more labels. This path uses the
                    // tracking_number argument, not the numbers stored in dt3.
                    if (dt3.Rows.Count == 1 || (dt3.Rows.Count == 2 && carrier == "PAQUETEXPRESS") || (dt3.Rows.Count == 2 && carrier == "EXPRESS T1"))
                    {
                        string URLtoCLient = URLTraking(tracking_number, carrier);
                        // Replace substitutes every occurrence of each placeholder; a placeholder
                        // missing from the template is left out without error.
                        msgX = msgX.Replace("#guia", tracking_number);
                        msgX = msgX.Replace("#link", URLtoCLient);
                        msgX = msgX.Replace("#carrier", carrier);
                        SendMsg(msgX, receiver_id, pack_id, sale_order_id);
                    }

                    else
                    {
                        // With zero labels neither branch runs, so the shipment-info template
                        // sends nothing at all.
                        if (dt3.Rows.Count > 1)
                        {

                            // With several labels, "TRES GUERRAS" sends the MULTI_2 header and
                            // then one line for the possibly trimmed argument number, not one line
                            // per stored label.
                            if (carrier == "TRES GUERRAS")
                            {
                                DataTable dt4 = new DataTable();
                                dt4 = cc2.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'MERCH_CX_MESSAGE_SHIPMENT_INFO_MULTI_2'", new MySqlParameter[0], CommandType.Text);

                                string msgTG = dt4.Rows[0]["value"].ToString();
                                SendMsg(msgTG, receiver_id, pack_id, sale_order_id);

                                string msgSingle = "Tres Guerras: " + tracking_number + "\n" + URLTraking(tracking_number, carrier);
                                SendMsg(msgSingle, receiver_id, pack_id, sale_order_id);
                            }
                            else
                            {
                                // Other carriers send the MULTI header, then one message per label
                                // row, in the order the query returned the rows.
                                DataTable dt4 = new DataTable();
                                dt4 = cc2.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'MERCH_CX_MESSAGE_SHIPMENT_INFO_MULTI'", new MySqlParameter[0], CommandType.Text);

                                string msgMulti = dt4.Rows[0]["value"].ToString();
                                SendMsg(msgMulti, receiver_id, pack_id, sale_order_id);

                                foreach (DataRow row in dt3.Rows)
                                {
                                    string msgSingle = "";

                                    // For "PAQUETEXPRESS" and "EXPRESS T1", only label numbers
                                    // containing "MEX" are sent, each with a fixed PAQUETEXPRESS
                                    // prefix; rows without "MEX" send nothing. The link is built
                                    // from the carrier argument, not the row's carrier_name.
                                    if ((carrier == "PAQUETEXPRESS" || carrier == "EXPRESS T1") && row["tracking_number"].ToString().Contains("MEX"))
                                    {
                                        msgSingle = "PAQUETEXPRESS: " + row["tracking_number"] + "\n" + URLTraking(row["tracking_number"].ToString(), carrier);
                                        SendMsg(msgSingle, receiver_id, pack_id, sale_order_id);
                                    }
                                    else if (carrier != "PAQUETEXPRESS" && carrier != "EXPRESS T1")
                                    {
                                        // The other carriers prefix each number with the row's own
                                        // carrier_name, yet still build the link from the carrier
                                        // argument.
                                        msgSingle = row["carrier_name"] + ": " + row["tracking_number"] + "\n" + URLTraking(row["tracking_number"].ToString(), carrier);
                                        SendMsg(msgSingle, receiver_id, pack_id, sale_order_id);
                                    }
                                        
                                }
                            }

                        }
                    }

                }
                else
                {
                    SendMsg(msgX, receiver_id, pack_id, sale_order_id);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Posts one text message into a pack conversation. A fixed numeric seller id appears both
        /// in the URL and as the from user_id, and receiver_id is the to user_id. The pedido
        /// parameter receives the pack id passed by Meli_CXSendMessage. Request and response are
        /// logged in pcg_request under "Mensaje ML", then the reply is deserialized with nulls
        /// ignored; any exception returns null.
        /// </summary>
        private clsRespuestaMensajeMercadoLibre SendMsg(string str_message, string receiver_id, string pedido, string sale_order_id)
        {
            clsConexion cc = new clsConexion();

            try
            {
                var client = new RestClient("https://api.mercadolibre.com/messages/packs/" + pedido + "/sellers/158689680?tag=post_sale");

                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + Token);

                string msgX = str_message;

                var cnxObj = new
                {
                    user_id = 158689680
                };

                // receiver_id is a string here, so it is serialised as a JSON string, while the
                // sender user_id above is a JSON number.
                var cnx2 = new
                {
                    user_id = receiver_id
                };

                var obj = new
                {
                    from = cnxObj,
                    to = cnx2,
                    text = msgX
                };

                request.AddJsonBody(obj);
                IRestResponse response = client.Execute(request);

                // The log row is inserted before the reply is parsed, so even a reply that fails
                // to deserialize is recorded; date_created uses the database NOW().
                cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, NOW(), @source)", new MySqlParameter[] {
                    new MySqlParameter("@request_str", JsonConvert.SerializeObject(obj)),
                    new MySqlParameter("@response_str", response.Content),
                    new MySqlParameter("@purchase_order_id", pedido),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@source", "Mensaje ML") },
                       CommandType.Text);

                // NullValueHandling.Ignore skips JSON nulls during deserialization, leaving the
                // matching properties at their defaults instead of assigning null.
                clsRespuestaMensajeMercadoLibre mr = JsonConvert.DeserializeObject<clsRespuestaMensajeMercadoLibre>(response.Content,
                        new JsonSerializerSettings
                        {
                            NullValueHandling = NullValueHandling.Ignore
                        });
                return mr;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Reports an order as shipped by sending a PUT to the shipment with speed, status,
        /// tracking number and receiver. It needs the buyer_id from m_meliorder and the
        /// MELI_SPEED_CUSTOM value from m_configuration; a missing row in either throws before any
        /// request is made. Returns the response body whatever the HTTP status, or the exception
        /// message, and logs either outcome in pcg_request under source "ML".
        /// </summary>
        public string MeliUpdOrderTracking(int sale_order_id, string reference_order_number, string shipping_id_number, string tracking_number, string carrier)
        {
            string response;
            string buyer_id;
            string service_id;
            string request_str = string.Empty;
            clsConexion cc = new clsConexion();

            try
            {
                DataTable dt = new DataTable();
                dt = cc.TraeDataTable("SELECT buyer_id FROM m_meliorder WHERE meli_oid = @meli_oid", new MySqlParameter[] {
                    new MySqlParameter("@meli_oid", reference_order_number) }, CommandType.Text);
                buyer_id = dt.Rows[0]["buyer_id"].ToString();

                DataTable dt2 = new DataTable();
                dt2 = cc.TraeDataTable("SELECT `value` FROM m_configuration WHERE `name` = 'MELI_SPEED_CUSTOM'", new MySqlParameter[0], CommandType.Text);
                service_id = dt2.Rows[0]["value"].ToString();

                // SendAsync(...).Result and ReadAsStringAsync().Result block the calling thread
                // until the reply arrives; a failed send surfaces as an exception handled by the
                // catches below.
                using (var client = new HttpClient())
                {
                    using (var request = new HttpRequestMessage(new HttpMethod("PUT"), "https://api.mercadolibre.com/shipments/" + shipping_id_number))
                    {

                        request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + Token);

                        request.Headers.TryAddWithoutValidation("Accept", "application/json");
                        // The JSON is built by concatenation, so values go in unescaped.
                        // service_id and buyer_id must already be valid JSON numbers, and
                        // tracking_number is carrier followed directly by the number. Example:
                        // carrier "ABC" and tracking "123" give "tracking_number": "ABC123".
                        request_str = "{\"speed\": "+service_id+",\"status\":\"shipped\",\"tracking_number\": \"" + carrier + tracking_number + "\",\"receiver_id\": " + buyer_id + "}";
                        request.Content = new StringContent(request_str);
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

                        var chr = client.SendAsync(request).Result;
                        response = chr.Content.ReadAsStringAsync().Result;
                        // Success is logged with the exact request text and raw response.
                        // date_created comes from the client clock here, not from the database
                        // NOW() used by SendMsg.
                        cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", response),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML") },

                            CommandType.Text);
                    }
                }
            }
            catch (WebException Ex)
            {
                response = Ex.Message;
                cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", Ex.Message),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML") },

                    CommandType.Text);
            }
            catch (Exception ex)
            {
                // request_str is still empty when the failure came before the JSON was built, for
                // example when the buyer lookup found no row, so such log rows show an empty
                // request.
                response = ex.Message;
                cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", ex.Message),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML") },

                    CommandType.Text);
            }
            return response;
        }

        /// <summary>
        /// Sends a PUT with only a fixed service_id and the tracking number. The buyer_id lookup
        /// still runs, so the order must exist in m_meliorder or the call ends in the catch before
        /// any request. Every path logs under source "ML_1_5" and returns the response body or the
        /// exception message.
        /// </summary>
        public string MeliUpdOrderTracking_1_5(int sale_order_id, string reference_order_number, string shipping_id_number, string tracking_number, string carrier)
        {
            string response;
            string buyer_id;
            string request_str = string.Empty;
            clsConexion cc = new clsConexion();

            try
            {
                DataTable dt = new DataTable();
                dt = cc.TraeDataTable("SELECT buyer_id FROM m_meliorder WHERE meli_oid = @meli_oid", new MySqlParameter[] {
                    new MySqlParameter("@meli_oid", reference_order_number) }, CommandType.Text);
                buyer_id = dt.Rows[0]["buyer_id"].ToString();

                using (var client = new HttpClient())
                {

                    using (var request = new HttpRequestMessage(new HttpMethod("PUT"), "https://api.mercadolibre.com/shipments/" + shipping_id_number))
                    {
                        request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + Token);

                        request.Headers.TryAddWithoutValidation("Accept", "application/json");
                        // Unlike MeliUpdOrderTracking, the carrier is not prefixed and no status
                        // or receiver is sent. tracking_number is inserted unescaped, so it must
                        // not contain quotes or backslashes.
                        request_str = "{\"service_id\": 231876,\"tracking_number\":\"" + tracking_number + "\"}";
                        request.Content = new StringContent(request_str);
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

                        var chr = client.SendAsync(request).Result;
                        response = chr.Content.ReadAsStringAsync().Result;
                        cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", response),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML_1_5") },

                            CommandType.Text);
                    }
                }
            }
            catch (WebException Ex)
            {
                response = Ex.Message;
                cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", Ex.Message),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML_1_5") },

                    CommandType.Text);
            }
            catch (Exception ex)
            {
                response = ex.Message;
                cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", ex.Message),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML_1_5") },

                    CommandType.Text);
            }
            return response;
        }

        /// <summary>
        /// Posts a seller notification that marks the shipment as shipped. It carries a dispatch
        /// comment, the current local time, the tracking number and a tracking link chosen from the
        /// carrier name. Like the other tracking updates it needs an m_meliorder row for the order.
        /// Success is logged under "ML_1_5" and failures under "ML"; the response body or exception
        /// message is returned.
        /// </summary>
        public string MeliUpdOrderTracking_1_5_New(int sale_order_id, string reference_order_number, string shipping_id_number, string tracking_number, string carrier)
        {
            string response;
            string buyer_id;
            string request_str = string.Empty;
            clsConexion cc = new clsConexion();

            try
            {
                DataTable dt = new DataTable();
                dt = cc.TraeDataTable("SELECT buyer_id FROM m_meliorder WHERE meli_oid = @meli_oid", new MySqlParameter[] {
                    new MySqlParameter("@meli_oid", reference_order_number) }, CommandType.Text);
                buyer_id = dt.Rows[0]["buyer_id"].ToString();

                using (var client = new HttpClient())
                {
                    String url_track = "";
                    // Matching is case-insensitive through ToUpper: exact names for the 99MIN
                    // variants, then Contains checks in the written order, where the first match
                    // wins. Example: "Fedex Express" gets the FEDEX link with the number appended,
                    // and an unmatched name gets the generic fallback. Only some links embed
                    // tracking_number. A null carrier throws here and ends in the catch.
                    if (carrier.ToString().ToUpper() == "99MIN" || carrier.ToString().ToUpper() == "99MINUTOS" || carrier.ToString().ToUpper() == "99MINUTOS") {
                        url_track = "https://tracking.99minutos.com/search/" + tracking_number;
                    } else if (carrier.ToString().ToUpper().Contains("FEDEX")) {
                        url_track = "https://www.fedex.com/fedextrack/?trknbr=" + tracking_number;
                    } else if (carrier.ToString().ToUpper().Contains("BIGTICKET")) {
                        url_track = "https://api.tracking.example/dashboard/go/radar.php";
                    } else if (carrier.ToString().ToUpper().Contains("DHL")) {
                        url_track = "https://www.dhl.com/mx-es/home/rastreo.html";
                    } else if (carrier.ToString().ToUpper().Contains("ESTAFETA")) {
                        url_track = "https://www.estafeta.com/Herramientas/Rastreo";
                    } else if (carrier.ToString().ToUpper().Contains("FLECHA AMARILLA")) {
                        url_track = "https://www.paqueteria-flechaamarilla.com.mx/";
                    } else if (carrier.ToString().ToUpper().Contains("IENVIOS")) {
                        url_track = "https://ienvios.mx/rastrea.html";
                    } else if (carrier.ToString().ToUpper().Contains("LINIO")) {
                        url_track = "https://www.linio.com.mx";
                    } else if (carrier.ToString().ToUpper().Contains("MELI")) {
                        url_track = "https://www.mercadolibre.com.mx/";
                    } else if (carrier.ToString().ToUpper().Contains("PAQUETEXPRESS")) {
                        url_track = "https://www.paquetexpress.com.mx/rastreo/" + tracking_number;
                    } else if (carrier.ToString().ToUpper().Contains("PICKIT")) {
                        url_track = "https://tracking.pickit.net";
                    } else if (carrier.ToString().ToUpper().Contains("RAPPI")) {
                        url_track = "https://www.rappi.com.mx";
                    } else if (carrier.ToString().ToUpper().Contains("REDPACK")) {
                        url_track = "https://www.redpack.com.mx/es/rastreo/?guias=" + tracking_number;
                    } else {
                        url_track = "https://api.tracking.example/dashboard/go/radar.php";
                    }
                    
                    // The notification goes to the shipment's seller_notifications path with a
                    // POST, not to the shipment itself as in the two PUT variants above.
                    using (var request = new HttpRequestMessage(new HttpMethod("POST"), "https://api.mercadolibre.com/shipments/" + shipping_id_number + "/seller_notifications"))
                    {
                        request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + Token);
                        request.Headers.TryAddWithoutValidation("Content-Type", "application/json");
                        request.Headers.TryAddWithoutValidation("Accept", "application/json");
                        // DateTime.Now has Local kind, so the K specifier adds the machine's UTC
                        // offset, for example -06:00. All values, including the chosen link, are
                        // concatenated without escaping.
                        request_str = "{\"payload\":{\"service_id\":\"231876\",\"comment\":\"despachado\",\"date\":\"" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffK") + "\"},\"tracking_number\":\"" + tracking_number + "\",\"tracking_url\":\""+ url_track + "\",\"status\":\"shipped\",\"substatus\":\"null\"}";
                        request.Content = new StringContent(request_str);
                        request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");

                        var chr = client.SendAsync(request).Result;
                        response = chr.Content.ReadAsStringAsync().Result;
                        cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", response),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML_1_5") },

                            CommandType.Text);
                    }
                }
            }
            catch (WebException Ex)
            {
                // Failures here are logged with source "ML", while success above uses "ML_1_5", so
                // both sources have to be searched to see every attempt for an order.
                response = Ex.Message;
                cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", Ex.Message),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML") },

                    CommandType.Text);
            }
            catch (Exception ex)
            {
                response = ex.Message;
                cc.EjecutaConsulta("INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source) VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)", new MySqlParameter[]
                        {
                    new MySqlParameter("@request_str", request_str),
                    new MySqlParameter("@response_str", ex.Message),
                    new MySqlParameter("@purchase_order_id",reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created",DateTime.Now),
                    new MySqlParameter("@source", "ML") },

                    CommandType.Text);
            }
            return response;
        }

        /// <summary>
        /// Asks the API to split a shipment. It sends one shipment entry whose reason and
        /// description are both reason, and whose only order is reference_order_number. The raw
        /// response content is returned without checking the status, or the exception message on
        /// failure; nothing is logged or stored.
        /// </summary>
        public string MeliSplitOrder(int sale_order_id, string reference_order_number, string shipping_id_number, string reason)
        {
            string response;
            try
            {
                var client = new RestClient("https://api.mercadolibre.com/shipments/" + shipping_id_number + "/split");

                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + Token);
                // clsEnvioSplitMercadoLibre nests shipments, then orders; this body always holds
                // exactly one shipment with one order.
                request.AddJsonBody(new clsEnvioSplitMercadoLibre {
                    shipments = new List<ShipmentSPlitMercadoLibre>() {
                        new ShipmentSPlitMercadoLibre(){
                            reason = reason,
                            description = reason,
                            orders = new List<OrderSplitMercadoLibre>() {
                                new OrderSplitMercadoLibre() {
                                    id = reference_order_number
                                }
                            }
                        }
                    }
            });


                IRestResponse result = client.Execute(request);

                response = result.Content;
            }
            catch (WebException Ex)
            {
                response = Ex.Message;
            }
            catch (Exception ex)
            {
                response = ex.Message;
            }
            return response;
        }
        /// <summary>
        /// Splits one order's units across two packages of the same shipment and reports the
        /// outcome as a bool. quantity is parsed before the try, so a non-numeric value throws to
        /// the caller instead of returning false. A reply other than 200 OK sets
        /// status_split_carrito = 1 on the sale order and returns false; exceptions inside the try
        /// return false without that flag.
        /// </summary>
        public bool MeliSplitOrderNew(int sale_order_id, string reference_order_number, string shipping_id_number, string reason,string quantity)
        {
            clsConexion cc = new clsConexion();
            // double.Parse uses the current culture, so any decimal separator follows the
            // machine's settings.
            double unit_val = double.Parse(quantity.ToString());
            // Package 1 gets floor(q / 2) and package 2 gets q - floor(q / 2), so package 2 is
            // never smaller than package 1. Example: q = 5 gives 2 and 3, q = 4 gives 2 and 2, and
            // q = 1 gives 0 and 1.
            double unit_lanzamiento1 = unit_val / 2;
            unit_lanzamiento1 = Math.Floor(unit_lanzamiento1);
            double unit_lanzamiento2 = unit_val - Math.Floor(unit_val / 2);
            string response;
            try
            {
                var client = new RestClient("https://api.mercadolibre.com/shipments/" + shipping_id_number + "/split");

                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + Token);
                // Among the split calls in this class, only this one sends the x-split-order: true
                // header.
                request.AddHeader("x-split-order", "true");
                request.AddJsonBody(new ShipmentSPlitMercadoLibreNew
                {
                    reason = reason,
                    packs = new List<Pack>()
                    {
                         new Pack{
                             package_id = 1,
                             orders = new List<Order_1>()
                             {
                                 new Order_1
                                 {
                                     // Both packages refer to the same order id. Int64.Parse
                                     // throws on a non-numeric reference, so the method returns
                                     // false and writes no flag.
                                     id = Int64.Parse(reference_order_number),
                                     quantity = unit_lanzamiento1
                                 }
                             }
                         }, new Pack{
                             package_id = 2,
                             orders = new List<Order_1>()
                             {
                                 new Order_1
                                 {
                                     id = Int64.Parse(reference_order_number),
                                     quantity = unit_lanzamiento2
                                 }
                             }
                         }
                    }
                });


                IRestResponse result = client.Execute(request);
                // Only a 200 reply counts as success. The flag UPDATE runs only on a non-OK reply,
                // and its result does not change the false returned.
                if (result.StatusCode.ToString() != "OK")
                {
                  int exito = cc.EjecutaConsulta("UPDATE sale_order_header SET status_split_carrito = 1 WHERE sale_order_id =@sale_order_id", new MySqlParameter[] { 
                     new MySqlParameter("@sale_order_id", sale_order_id)}, 
                       CommandType.Text);
                    return false;
                }

                response = result.Content;
            }
            catch (WebException Ex)
            {
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }
       
        /// <summary>
        /// Splits a shipment into two packages, each holding a different order with the quantity
        /// supplied by the caller. Returns true only on 200 OK. Unlike MeliSplitOrderNew it writes
        /// no flag on failure, and a non-numeric reference throws inside the try, so it returns
        /// false.
        /// </summary>
        public bool MeliSplitOrderCarritosNew(int sale_order_id, int sale_order_id_2, string reference_order_number, string reference_order_number_2, string shipping_id_number, string reason, int quantity_1, int quantity_2)
        {
            string response;
            try
            {
                var client = new RestClient("https://api.mercadolibre.com/shipments/" + shipping_id_number + "/split");

                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + Token);
                request.AddJsonBody(new ShipmentSPlitMercadoLibreNew
                {
                    reason = reason,
                    packs = new List<Pack>()
                    {
                         new Pack{
                             package_id = 1,
                             orders = new List<Order_1>()
                             {
                                 new Order_1
                                 {
                                     id = Int64.Parse(reference_order_number),
                                     quantity = quantity_1
                                 }
                             }
                         }, new Pack{
                             package_id = 2,
                             orders = new List<Order_1>()
                             {
                                 new Order_1
                                 {
                                     id = Int64.Parse(reference_order_number_2),
                                     quantity = quantity_2
                                 }
                             }
                         }
                    }
                });


                IRestResponse result = client.Execute(request);
                if (result.StatusCode.ToString() != "OK")
                {
                    return false;
                }
                response = result.Content;
            }
            catch (WebException Ex)
            {
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same 85% scale as ManipulatePdfEstafeta but places the image 30 pt right and
        /// 100 pt up. A source up to about 298 x 549 pt then fits whole: (283.5 - 30) / 0.85 and
        /// (566.9 - 100) / 0.85. Returns base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfEstafeta2(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(85f);
                    img.SetAbsolutePosition(30, 100);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Converts centimetres to pixels at 300 dpi, taking 2550 pixels per 21.59 cm (8.5 in); the
        /// int cast truncates. Example: 13.5 cm gives 1594, 16 cm gives 1889 and 21.59 cm gives
        /// 2550.
        /// </summary>
        private int CmADPI(double cm)
        {
            return (int)((cm / 21.59 )*2550);
        }

        /// <summary>
        /// Rotates each page 90 degrees, scales it to 70% and places it 10 pt right and 100 pt up
        /// on a 10 x 20 cm sheet. After the turn the source height runs across the sheet, so that
        /// height at 70% is what must fit the 273.5 pt left after the offset. Returns base64 of the
        /// saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfIENVIOS(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;
                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.RotationDegrees = 90;
                    img.ScalePercent(70f);
                    img.SetAbsolutePosition(10, 100);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Scales each page to 95% with no absolute position. The image is therefore placed by the
        /// document's normal flow, starting at the top of the zero-margin sheet, rather than
        /// anchored at the bottom like the other layouts. Returns base64 of the saved file, or "0"
        /// on failure.
        /// </summary>
        public string ManipulatePdf99MinShopee(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(95f);                   
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Turns each page 90 degrees at its original size and anchors it 50 pt above the
        /// bottom-left corner of a 10 x 20 cm sheet. Returns base64 of the saved file, or "0" on
        /// failure.
        /// </summary>
        public string ManipulatePdf99Min(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.RotationDegrees = 90;
                    img.SetAbsolutePosition(0, 50);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Enlarges each page to 120% after a 90-degree turn and anchors it at the bottom-left
        /// corner. Anything beyond 283.5 x 566.9 pt is clipped, so once turned only sources up to
        /// about 236 pt tall and 472 pt wide fit whole (283.5 / 1.2 and 566.9 / 1.2). Returns
        /// base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfCastores(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.RotationDegrees = 90;
                    img.ScalePercent(120f);
                    img.SetAbsolutePosition(0, 0);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Places each page at 90% with its bottom 170 pt above the bottom of a 10 x 20 cm sheet.
        /// Example: a 432 pt tall source becomes 388.8 pt and reaches 558.8 pt, just under the
        /// 566.9 pt top. Returns base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfBigTicket(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(90f);
                    img.SetAbsolutePosition(0, 170f);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Turns each page 270 degrees, scales it to 90% and anchors it 20 pt left of the corner
        /// and 10 pt above the bottom. Like ManipulatePdfTreGuerras it never measures the source
        /// page, so every input gets the same placement. Returns base64 of the saved file, or "0"
        /// on failure.
        /// </summary>
        public string ManipulatePdfEstafetaEC(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.RotationDegrees = 270;
                    img.ScalePercent(90f);
                    img.SetAbsolutePosition(-20, 10);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Chooses which pages to keep from a pattern on the page count. Each kept page is then
        /// turned 90 degrees, scaled to 90% and placed 60 pt right and 20 pt up on a landscape 20 x
        /// 10 cm sheet (566.9 x 283.5 pt). Returns base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfExpressT1(string origenBase64, string sale_order_id, int multiguias)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);


                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize.Rotate(), 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                int numberPage = 0;

                // When multiguias > 1, numberPage is the page count divided by it with integer
                // division: 6 pages with multiguias 2 give 3, 7 pages with 2 also give 3, and 2
                // pages with 3 give 0. A multiguias of 1 or less uses the full count.
                if (multiguias > 1)
                {
                    numberPage = n / multiguias;
                }
                else
                {
                    numberPage = n;
                }

                // An even numberPage, 0 included, keeps pages 2, 4, 6 and so on; otherwise a
                // multiple of 3 keeps pages 3, 6, 9. Example: 6 pages with multiguias 1 keeps 2, 4
                // and 6, while 6 pages with multiguias 2 gives numberPage 3 and keeps 3 and 6.
                if (numberPage % 2 == 0)
                {
                    for (int p = 1; p <= n; p++)
                    {
                        // p counts over the whole document, not within each guide, so the kept
                        // positions come from the total page number alone.
                        if (p % 2==0)
                        {
                            document.NewPage();
                            PdfImportedPage page = writer.GetImportedPage(reader, p);
                            Image img = Image.GetInstance(page);
                            img.RotationDegrees = 90;
                            img.ScalePercent(90f);
                            img.SetAbsolutePosition(60, 20);
                            document.Add(img);
                        }
                       
                    }
                }
                else if(numberPage % 3 == 0)
                {
                    for (int p = 1; p <= n; p++)
                    {
                        if (p % 3 == 0)
                        {
                            document.NewPage();
                            PdfImportedPage page = writer.GetImportedPage(reader, p);
                            Image img = Image.GetInstance(page);
                            img.RotationDegrees = 90;
                            img.ScalePercent(90f);
                            img.SetAbsolutePosition(60, 20);
                            document.Add(img);
                        }

                    }
                }
                else
                {
                    // Neither even nor a multiple of 3 (1, 5, 7 ...): every page is kept.
                    for (int p = 1; p <= n; p++)
                    {
                        document.NewPage();
                        PdfImportedPage page = writer.GetImportedPage(reader, p);
                        Image img = Image.GetInstance(page);
                        img.RotationDegrees = 90;
                        img.ScalePercent(90f);
                        img.SetAbsolutePosition(60, 20);
                        document.Add(img);
                    }
                }

                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Applies the same page-selection rule as ManipulatePdfExpressT1 on the same landscape 20
        /// x 10 cm sheet. Kept pages are turned 180 degrees, scaled to 68% and placed 60 pt right
        /// and 28 pt down. Returns base64 of the saved file, or "0" on failure.
        /// </summary>
        public string ManipulatePdfPaqueteExpress2(string origenBase64, string sale_order_id, int multiguias)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);


                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize.Rotate(), 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                int numberPage = 0;

                if (multiguias > 1)
                {
                    numberPage = n / multiguias;
                }
                else
                {
                    numberPage = n;
                }

                // Example: 4 pages with multiguias 2 give numberPage 2, so pages 2 and 4 are kept;
                // 9 pages with multiguias 3 give 3, so pages 3, 6 and 9 are kept.
                if (numberPage % 2 == 0)
                {
                    for (int p = 1; p <= n; p++)
                    {
                        if (p % 2 == 0)
                        {
                            document.NewPage();
                            PdfImportedPage page = writer.GetImportedPage(reader, p);
                            Image img = Image.GetInstance(page);
                            img.RotationDegrees = 180;
                            // At 68% a 612 pt wide source is 416.2 pt, which stays within the
                            // 566.9 pt landscape width even with the 60 pt offset.
                            img.ScalePercent(68f);
                            img.SetAbsolutePosition(60, -28);
                            document.Add(img);
                        }

                    }
                }
                else if (numberPage % 3 == 0)
                {
                    for (int p = 1; p <= n; p++)
                    {
                        if (p % 3 == 0)
                        {
                            document.NewPage();
                            PdfImportedPage page = writer.GetImportedPage(reader, p);
                            Image img = Image.GetInstance(page);
                            img.RotationDegrees = 180;
                            img.ScalePercent(68f);
                            img.SetAbsolutePosition(60, -28);
                            document.Add(img);
                        }

                    }
                }
                else
                {
                    // Neither even nor a multiple of 3 (1, 5, 7 ...): every page is kept.
                    for (int p = 1; p <= n; p++)
                    {
                        document.NewPage();
                        PdfImportedPage page = writer.GetImportedPage(reader, p);
                        Image img = Image.GetInstance(page);
                        img.RotationDegrees = 180;
                        img.ScalePercent(68f);
                        img.SetAbsolutePosition(60, -28);
                        document.Add(img);
                    }
                }

                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// Scales each page to 60% and places it 50 pt left and 100 pt up, so the leftmost 50 pt of
        /// the scaled image fall off the sheet. A source up to about 556 pt wide ((283.5 + 50) /
        /// 0.6) still reaches no further than the right edge. Returns base64 of the saved file, or
        /// "0" on failure.
        /// </summary>
        public string ManipulatePdfEstafeta3Vivia(string origenBase64, string sale_order_id)
        {
            try
            {
                string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                byte[] archivoBytes = Convert.FromBase64String(origenBase64);

                PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
                iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

                float height = pgSize.Height;
                float width = pgSize.Width;

                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;

                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(60f);
                    img.SetAbsolutePosition(-50, 100);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(destinoURL));

            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Redraws the pages only when the first page is wider than 11 cm (311.8 pt): each page
        /// goes onto a 10 x 20 cm sheet at 90%, 10 pt left and 30 pt up. There is no try block, so
        /// invalid base64, an unreadable PDF or a missing folder throws to the caller instead of
        /// returning "0". A narrower page leaves the file untouched, and the return reads whatever
        /// that path already holds, such as the raw label that GetLabelPDF saved there.
        /// </summary>
        public string ManipulatePdfFedex(string origenBase64, string sale_order_id)
        {
            string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
            byte[] archivoBytes = Convert.FromBase64String(origenBase64);

            PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
            iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

            float height = pgSize.Height;
            float width = pgSize.Width;

            bool readerWith = (width > CmAUnits(11f));

            if (readerWith)
            {
                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    // RotationDegrees of 360 is a full turn, so the page keeps its orientation.
                    img.RotationDegrees = 360;
                    img.ScalePercent(90f);
                    img.SetAbsolutePosition(-10, 30);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
            }

            return Convert.ToBase64String(File.ReadAllBytes(destinoURL));
        }

        /// <summary>
        /// Applies the same 11 cm width test and no-catch behaviour as ManipulatePdfFedex. Wide
        /// labels go at 90%, 10 pt left and 130 pt down, so the lowest 130 pt of each scaled page
        /// are cut off; narrower ones leave the existing file as it is.
        /// </summary>
        public string ManipulatePdfFedexT1(string origenBase64, string sale_order_id)
        {
            string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
            byte[] archivoBytes = Convert.FromBase64String(origenBase64);

            PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
            iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

            float height = pgSize.Height;
            float width = pgSize.Width;

            bool readerWith = (width > CmAUnits(11f));

            if (readerWith)
            {
                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(90f);
                    img.SetAbsolutePosition(-10, -130);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
            }

            return Convert.ToBase64String(File.ReadAllBytes(destinoURL));
        }

        /// <summary>
        /// The width threshold here is 10 cm (283.5 pt) rather than 11 cm. Wide first pages are
        /// redrawn at full size with their bottom 90 pt above the sheet's bottom; narrower ones
        /// leave the existing file at the destination path unchanged. Exceptions are not caught and
        /// reach the caller.
        /// </summary>
        public string ManipulatePdfCodigoEnvioMultiguias(string origenBase64, string sale_order_id)
        {
            string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
            byte[] archivoBytes = Convert.FromBase64String(origenBase64);

            PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
            iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

            float height = pgSize.Height;
            float width = pgSize.Width;

            bool readerWith = (width > CmAUnits(10f));

            if (readerWith)
            {
                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(100f);
                    img.SetAbsolutePosition(0, 90);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
            }

            return Convert.ToBase64String(File.ReadAllBytes(destinoURL));
        }

        /// <summary>
        /// Uses the same 10 cm width test as ManipulatePdfCodigoEnvioMultiguias, but both branches
        /// redraw the pages, each at 100% and 90 pt up, so every input produces a new file.
        /// Exceptions are not caught and reach the caller.
        /// </summary>
        public string ManipulatePdfCodigoEnvio(string origenBase64, string sale_order_id)
        {
            string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
            byte[] archivoBytes = Convert.FromBase64String(origenBase64);

            PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
            iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

            float height = pgSize.Height;
            float width = pgSize.Width;

            bool readerWith = (width > CmAUnits(10f));

            if (readerWith)
            {
                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(100f);
                    img.SetAbsolutePosition(0, 90);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
            }
            else
            {
                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(100f);
                    img.SetAbsolutePosition(0, 90);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
            }

            return Convert.ToBase64String(File.ReadAllBytes(destinoURL));
        }

        /// <summary>
        /// Always redraws the pages, choosing the scale with the 10 cm width test: 80% for wider
        /// first pages and 50% for narrower ones, both 100 pt up. Example: a 432 pt wide source at
        /// 80% is 345.6 pt, still wider than the 283.5 pt sheet, so its right side is clipped.
        /// Exceptions are not caught and reach the caller.
        /// </summary>
        public string ManipulatePdfUPST1(string origenBase64, string sale_order_id)
        {
            string destinoURL = (@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
            byte[] archivoBytes = Convert.FromBase64String(origenBase64);

            PdfReader reader = new PdfReader(new MemoryStream(archivoBytes));
            iTextSharp.text.Rectangle pgSize = reader.GetPageSize(1);

            float height = pgSize.Height;
            float width = pgSize.Width;

            bool readerWith = (width > CmAUnits(10f));

            if (readerWith)
            {
                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    img.ScalePercent(80f);
                    img.SetAbsolutePosition(0, 100);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
            }
            else
            {
                iTextSharp.text.Rectangle pgNewSize = new iTextSharp.text.Rectangle(CmAUnits(10f), CmAUnits(20f));

                float heightNew = pgNewSize.Height;
                float widthNew = pgNewSize.Width;
                float percentStretchHeight = heightNew / height;
                float percentStretchWidth = widthNew / width;


                Document document = new Document(pgNewSize, 0f, 0f, 0f, 0f);
                FileStream salida = new FileStream(destinoURL, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(document, salida);
                writer.StrictImageSequence = true;
                document.Open();

                int n = reader.NumberOfPages;
                for (int p = 1; p <= n; p++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, p);
                    Image img = Image.GetInstance(page);
                    // At 50% a source narrower than 283.5 pt takes up less than half the sheet
                    // width, for example 141.7 pt for a 283.4 pt page.
                    img.ScalePercent(50f);
                    img.SetAbsolutePosition(0, 100);
                    document.Add(img);
                }
                document.Close();
                salida.Close();
            }

            return Convert.ToBase64String(File.ReadAllBytes(destinoURL));
        }
    }
}
