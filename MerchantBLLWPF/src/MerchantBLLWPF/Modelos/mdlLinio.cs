/*
 * Fetches order items from a remote seller API and copies their shipping status into local
 * sale-order rows, and re-lays incoming base64 PDF labels onto a 10 × 20 cm page. GetOrder reads
 * an order's remote id from the local database, signs a query with HMAC-SHA256 and deserializes
 * the JSON reply into a clsPedidoLinio. ActualizaEstatus takes such an object and writes its
 * status, provider and tracking code into sale_order_header. The Manipulate* methods share one
 * pattern: decode the base64 input, draw each source page as a scaled and offset image on a fresh
 * page, and write the result to a file named by sale_order_id. They then read that file back and
 * return it as base64, or "0" on failure. They differ only in scale, offset, rotation, fallback
 * and which pages they keep.
 */
using EN;
using iTextSharp.text.pdf;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using RestSharp;
using Newtonsoft.Json;
using BLL;
using static MerchantBLLWPF.Modelos.mdlTransaccionesSistema;
using System.Net;
using static MerchantBLLWPF.wsMultivende;
using static MerchantBLLWPF.clsZenrorioControllers;
using Syncfusion.XlsIO;
using System.Data.SqlTypes;
using ZXing;
using System.Windows;
using System.IO.Compression;
using static MerchantBLLWPF.Modelos.clsLinioPickit;
using static MerchantBLLWPF.wsExterno;
using System.Diagnostics.Eventing.Reader;
using System.Data.Common;
using iTextSharp.text;
using RestSharp.Validation;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Holds no fields, so every method is independent and each call opens its own connection, HTTP
    /// client or PDF objects.
    /// </summary>
    public class mdlLinio
    {
        /// <summary>
        /// Returns the remote order-item reply for a local order number, or null when any step
        /// throws. That includes an order number with no local row, a failed request and a body
        /// that doesn't deserialize.
        /// </summary>
        public clsPedidoLinio GetOrder(string pedido)
        {
            try
            {
                clsConexion c = new clsConexion();
                // Looks up the local order by its OrderNumber to get linio_oid, the remote order
                // id that the query needs. The order number is bound as a parameter, not
                // concatenated into the SQL.
                DataTable dt = c.TraeDataTable("SELECT * FROM m_linioorderitem WHERE OrderNumber=@OrderNumber", new MySqlConnector.MySqlParameter[]
                {
                new MySqlConnector.MySqlParameter("@OrderNumber", pedido)
                }, CommandType.Text);
                // Only the first matching row is used; if there is none, Rows[0] throws and the
                // method returns null.
                DataRow dataRow = dt.Rows[0];

                // Builds a local-clock timestamp from one clock read, with a fixed "-06:00" suffix,
                // shaped like yyyy-MM-ddTHH:mm:ss-06:00. The suffix is appended as text and the clock
                // is never converted, so the offset is only right when the machine runs at UTC-6.
                DateTime ahora = DateTime.Now;
                string timestamp = ahora.ToString("yyyy-MM-dd")+ ahora.ToString("THH")+ ahora.ToString(":mm")+ ahora.ToString(":ss")+"-06:00";
                // The keys are in alphabetical order. This one string is both signed and sent, so
                // any added key must go here for the query and the signature to match. Values are
                // inserted raw, without URL encoding.
                string parameters = "Action=GetOrderItems&Format=JSON&OrderId="+dataRow["linio_oid"].ToString()+"&Timestamp="+timestamp+"&UserID=vendedor@tienda.example&Version=1.0";
                
                string key = "YOUR_API_KEY";

                // Encodes the whole string, separators included. For example,
                // "Action=GetOrderItems&Format=JSON" becomes
                // "Action%3DGetOrderItems%26Format%3DJSON".
                string final = WebUtility.UrlEncode(parameters);
                // The signature is computed over this re-encoded string, not over the raw query.
                // WebUtility.UrlEncode writes upper-case escapes ("%3A", "%40"), which this pattern
                // does not match, so they stay upper case, the form the seller center signs.
                // Changing the case rule changes every signature.
                final = System.Text.RegularExpressions.Regex.Replace(final, "(%[0-9a-f]{2})", m => m.Value.ToLowerInvariant());
                // These two replacements restore the "=" and "&" separators, so the example above
                // returns to "Action=GetOrderItems&Format=JSON". The ":" in the timestamp and the
                // "@" in the user id stay escaped as "%3A" and "%40". Only the values end up
                // percent-encoded in the signed text.
                final = System.Text.RegularExpressions.Regex.Replace(final, "(%3d|%3D)", m => "=");
                final = System.Text.RegularExpressions.Regex.Replace(final, "(%26)", m => "&");

                // The key's UTF-8 bytes are the HMAC secret, and the message is the re-encoded
                // string built above, not the raw parameters.
                HMACSHA256 myhmacsha256 = new HMACSHA256(Encoding.UTF8.GetBytes(key));
                byte[] hashValue = myhmacsha256.ComputeHash(Encoding.UTF8.GetBytes(final));                               
       
                // Turns the 32-byte SHA-256 MAC into 64 lower-case hex characters ("x2" gives two
                // lower-case digits per byte), the form appended as the Signature value.
                StringBuilder sb = new StringBuilder();
                foreach (var x in hashValue)
                    sb.Append(x.ToString("x2"));

                // The URL carries the unencoded parameters, with the signature appended last and
                // outside the signed text.
                var client = new RestClient("https://sellercenter-api.linio.com.mx/?" + parameters + "&Signature=" + sb);
                var request = new RestRequest("", Method.GET, RestSharp.DataFormat.Json);
                // The body is deserialized whatever the HTTP status. A body that fails to parse
                // throws, which ends in the null return.
                IRestResponse response = client.Execute(request);


                // The reply is mapped onto clsPedidoLinio, whose
                // SuccessResponse.Body.OrderItems.OrderItem path ActualizaEstatus reads.
                clsPedidoLinio oResult = JsonConvert.DeserializeObject<clsPedidoLinio>(response.Content);

                return oResult;
            }
            catch (Exception)
            {
                // Every failure looks the same to the caller; only a non-null result shows that
                // the lookup, the request and the parse succeeded.
                return null;
            }
        }

        /// <summary>
        /// Copies one order item's status, shipment provider and tracking code into the
        /// sale_order_header row for a reference order number. It returns EjecutaConsulta's result,
        /// or 0 when anything throws.
        /// </summary>
        public int ActualizaEstatus(clsPedidoLinio pedido, string referencia)
        {
            // Stays 0 on every failure path, because the empty catch below swallows the exception
            // and this value is returned.
            int proceso = 0;
            try
            {
            clsConexion c = new clsConexion();
            // Finds the local sale order by the reference number plus the remote OrderItemId,
            // which is stored in the view's combination column. A null pedido or a missing nested
            // object throws here and yields 0.
            DataTable dt = c.TraeDataTable("SELECT * FROM v_getSaleOrderDetailList2 WHERE reference_order_number=@reference_order_number AND combination=@combination", new MySqlConnector.MySqlParameter[]
            {
            new MySqlConnector.MySqlParameter("@reference_order_number", referencia),
            new MySqlConnector.MySqlParameter("@combination", pedido.SuccessResponse.Body.OrderItems.OrderItem.OrderItemId)
            }, CommandType.Text);
            // Uses the first matching row only; with no match, Rows[0] throws and nothing is
            // updated.
            DataRow dataRow = dt.Rows[0];

                // The WHERE clause matches both the reference number and the sale_order_id found
                // above, so only that header row is changed. All values are bound parameters.
                proceso = c.EjecutaConsulta("UPDATE sale_order_header SET "+
                "shipping_status = @shipping_status, shipment_provider=@shipment_provider,  "+
                "tracking_number=@tracking_number  "+
                "WHERE reference_order_number=@reference_order_number AND sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[]
                {
                new MySqlConnector.MySqlParameter("@shipping_status", pedido.SuccessResponse.Body.OrderItems.OrderItem.Status),
                new MySqlConnector.MySqlParameter("@shipment_provider", pedido.SuccessResponse.Body.OrderItems.OrderItem.ShipmentProvider),
                new MySqlConnector.MySqlParameter("@tracking_number", pedido.SuccessResponse.Body.OrderItems.OrderItem.TrackingCode),
                new MySqlConnector.MySqlParameter("@reference_order_number", referencia),
                new MySqlConnector.MySqlParameter("@sale_order_id", dataRow["sale_order_id"])
                }, CommandType.Text);               
            }
            catch (Exception)
            {
            }
            // Callers get 0 both for "no row updated" and for any exception, with no way to tell
            // the two apart.
            return proceso;
        }

        /// <summary>
        /// Re-lays every page of a base64 PDF at 90 % scale with its lower-left corner at (-15, 0)
        /// points. It returns the new file as base64, or "0" on any exception.
        /// </summary>
        public string ManipulatePdfWarranty(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                // The file is keyed only by sale_order_id. Every Manipulate* method writes to this
                // same path, so a later call for the same id overwrites the earlier output.
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                // A string that isn't valid base64 makes FromBase64String throw a FormatException,
                // which leads to "0" before any file is opened.
                PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                // The output page is 10 × 20 cm. Through CmAUnits that is about 283.46 × 566.93
                // points.
                Rectangle rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                // The margins are zero, so absolute image positions are measured from the page's
                // own lower-left corner.
                Document document = new Document(rectangle, 0, 0, 0, 0);
                // FileMode.Create truncates an existing file of the same name or creates a new
                // one.
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();
                // The page count is read once into j. Pages are numbered from 1, as PdfReader
                // expects.
                for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                {
                    document.NewPage();
                    // Imports the source page as a template, which can only be used with this same
                    // writer.
                    PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                    // Wrapping the template as an image lets it be scaled and placed absolutely,
                    // like a picture.
                    iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                    // For a source page W × H points, 90 % gives 0.9W × 0.9H. A 612 × 792 pt page
                    // becomes 550.8 × 712.8 pt, and anything beyond 283.46 × 566.93 falls outside
                    // the visible page.
                    imgReceipt.ScalePercent(90f);
                    // PDF coordinates start at the lower-left corner, so x = -15 shifts the image
                    // 15 points left of the page edge.
                    imgReceipt.SetAbsolutePosition(-15f, 0);
                    document.Add(imgReceipt);
                }
                // Close flushes the document into the FileStream, which the writer leaves open, so
                // the stream is closed next. Both must come before ReadAllBytes, or the file may be
                // incomplete or locked.
                document.Close();
                fileStream.Close();
                // Reads back the file just written, so the returned base64 is exactly what is on
                // disk.
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                // fileStream is null when the failure happened before the file was opened, for
                // example on bad base64. The ?. avoids a second exception then. A partly written
                // file may remain on disk.
                fileStream?.Close();
                return "0";
            }
        }

        
        /// <summary>
        /// Same steps as ManipulatePdfWarranty, but each page image sits at (20, 150), that is 20
        /// points from the left and 150 from the bottom.
        /// </summary>
        public string ManipulatePdf(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                PdfReader pdfReader = new PdfReader(new MemoryStream(System.Convert.FromBase64String(origenBase64)));

                Rectangle rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                Document document = new Document(rectangle, 0, 0, 0, 0);
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();
                for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                {
                    document.NewPage();
                    PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                    iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                    imgReceipt.ScalePercent(90f);
                    // With a 90 % scale and y = 150, the image's top edge is 150 + 0.9H. For H =
                    // 792 that is 862.8 pt, so only the lower part shows on the 566.93 pt page.
                    imgReceipt.SetAbsolutePosition(20, 150);
                    document.Add(imgReceipt);
                }
                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Re-lays every page at 95 % from (-40, 60). If that fails, it retries once with the
        /// output of clsPDF.ConviertePDFEditable, and returns "0" only when both attempts fail.
        /// </summary>
        public string ManipulatePdfEstafeta(string origenBase64, string sale_order_id)
        {
            string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
            // The reader, document, file stream and writer are created before the try. Bad base64
            // or a file that can't be opened throws to the caller instead of returning "0".
            PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            Rectangle rectangle = new Rectangle(
                        CmAUnits(10f), CmAUnits(20f));

            Document document = new Document(rectangle, 0, 0, 0, 0);
            FileStream fileStream = new FileStream(newReceipt, FileMode.Create);
            PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);

            try
            {
                pdfWriter.StrictImageSequence = true;
                document.Open();
                for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                {
                    document.NewPage();
                    PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                    iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(
                                                        pdfImportedPage);

                    // At 95 %, a 612 × 792 pt source page becomes 581.4 × 752.4 pt. Placed at
                    // (-40, 60), it covers x from -40 to 541.4 and y from 60 to 812.4.
                    imgReceipt.ScalePercent(95f);
                    imgReceipt.SetAbsolutePosition(-40, 60);                    
                    document.Add(imgReceipt);
                }
                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception)
            {
                // The first attempt's reader, document, writer and file are closed before the
                // retry. That releases the handle on the same file path, which FileMode.Create
                // reopens below. A first pass that failed before adding any page closes on a blank
                // page.
                pdfReader.Close();
                pdfWriter.PageEmpty = false;
                document.Close();
                pdfWriter.Close();
                fileStream.Close();
                try
                {
                    clsPDF c = new clsPDF();
                    // The retry runs on ConviertePDFEditable's output instead of the original
                    // input, with the same page size, scale and offset as the first pass.
                    string converted = c.ConviertePDFEditable(origenBase64);
                    // The retry writes to the same path as the first pass, which is why that file
                    // had to be closed before the retry.
                    string newReceipt2 = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                    PdfReader pdfReader2 = new PdfReader(new MemoryStream(Convert.FromBase64String(converted)));

                    Rectangle rectangle2 = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                    Document document2 = new Document(rectangle2, 0, 0, 0, 0);
                    // Reassigning fileStream lets the inner catch close the retry's file. If the
                    // conversion throws first, the variable still holds the first stream, which is
                    // already closed.
                    fileStream = new FileStream(newReceipt2, FileMode.Create);
                    PdfWriter pdfWriter2 = PdfWriter.GetInstance(document2, fileStream);
                    pdfWriter2.StrictImageSequence = true;
                    document2.Open();
                    for (int j2 = pdfReader2.NumberOfPages, i2 = 1; i2 <= j2; i2++)
                    {
                        document2.NewPage();
                        PdfImportedPage pdfImportedPage2 = pdfWriter2.GetImportedPage(pdfReader2, i2);

                        iTextSharp.text.Image imgReceipt2 = iTextSharp.text.Image.GetInstance(
                                                            pdfImportedPage2);

                        imgReceipt2.ScalePercent(95f);
                        imgReceipt2.SetAbsolutePosition(-40, 60);
                        document2.Add(imgReceipt2);
                    }
                    document2.Close();
                    fileStream.Close();

                    byte[] bytes2 = System.IO.File.ReadAllBytes(newReceipt2);
                    String file2 = Convert.ToBase64String(bytes2);

                    return file2;
                }
                catch (Exception)
                {
                    // "0" is returned only when the retry also fails, with its file closed.
                    fileStream.Close();
                    return "0";
                }
            }
        }

        /// <summary>
        /// Does the same work as ManipulatePdfEstafeta, with the same scale, offset and one retry
        /// through ConviertePDFEditable. Here the using blocks release the reader, stream, document
        /// and writer on both the success and the error path.
        /// </summary>
        public string ManipularPdfEstafetaNew(string origenBase64, string sale_order_id)
        {
            string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
            // One page rectangle is shared by the first attempt and the retry.
            Rectangle rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));

            try
            {
                // The usings unwind from the inside out (writer, document, stream, reader), so the
                // file is closed before ReadAllBytes reads it back.
                using (PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64))))
                {
                    using (FileStream fileStream = new FileStream(newReceipt, FileMode.Create))
                    {
                        using (Document document = new Document(rectangle, 0, 0, 0, 0))
                        {
                            using (PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream))
                            {
                                pdfWriter.StrictImageSequence = true;
                                document.Open();

                                // The loop bound reads NumberOfPages on each pass, which gives the
                                // same page count as caching it.
                                for (int i = 1; i <= pdfReader.NumberOfPages; i++)
                                {
                                    document.NewPage();
                                    PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);
                                    iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                                    img.ScalePercent(95f);
                                    img.SetAbsolutePosition(-40, 60);
                                    document.Add(img);
                                }

                                // The explicit Close finishes the PDF before the usings dispose of
                                // the writer and the stream.
                                document.Close();
                            }
                        }
                    }
                }

                // Convert the PDF file to base64 and return the result
                byte[] bytes = File.ReadAllBytes(newReceipt);
                string file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception)
            {
                // By the time this runs, the first attempt's objects have been disposed by their
                // usings, so the same file path can be reopened.
                try
                {
                    clsPDF c = new clsPDF();
                    string converted = c.ConviertePDFEditable(origenBase64);
                    // Same path as the first attempt. The retry's output replaces anything the
                    // failed pass left behind.
                    string newReceipt2 = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                    using (PdfReader pdfReader2 = new PdfReader(new MemoryStream(Convert.FromBase64String(converted))))
                    {
                        using (FileStream fileStream2 = new FileStream(newReceipt2, FileMode.Create))
                        {
                            using (Document document2 = new Document(rectangle, 0, 0, 0, 0))
                            {
                                using (PdfWriter pdfWriter2 = PdfWriter.GetInstance(document2, fileStream2))
                                {
                                    pdfWriter2.StrictImageSequence = true;
                                    document2.Open();

                                    for (int i2 = 1; i2 <= pdfReader2.NumberOfPages; i2++)
                                    {
                                        document2.NewPage();
                                        PdfImportedPage pdfImportedPage2 = pdfWriter2.GetImportedPage(pdfReader2, i2);
                                        iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance(pdfImportedPage2);
                                        img.ScalePercent(95f);
                                        img.SetAbsolutePosition(-40, 60);
                                        document2.Add(img);
                                    }

                                    document2.Close();
                                }
                            }
                        }
                    }

                    // Convert the second PDF file to base64 and return the result
                    byte[] bytes2 = File.ReadAllBytes(newReceipt2);
                    string file2 = Convert.ToBase64String(bytes2);
                    return file2;
                }
                catch (Exception)
                {
                    // Reached only when the retry also throws; the usings have already closed its
                    // file.
                    return "0";
                }
            }
        }


        /// <summary>
        /// Re-lays every page at 90 % from (0, 150), with a rotation of 360 degrees.
        /// </summary>
        public string ManipulatePdfEspecial(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                PdfReader pdfReader = new PdfReader(new MemoryStream(System.Convert.FromBase64String(origenBase64)));

                Rectangle rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                Document document = new Document(rectangle, 0, 0, 0, 0);
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();
                for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                {
                    document.NewPage();
                    PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                    iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                    imgReceipt.ScalePercent(90f);
                    // A 360-degree turn is a full circle, so the image keeps its original
                    // orientation. The layout then matches ManipulatePdf except that x is 0
                    // instead of 20.
                    imgReceipt.RotationDegrees = 360f;
                    imgReceipt.SetAbsolutePosition(0, 150);
                    document.Add(imgReceipt);
                }
                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }
        /// <summary>
        /// Rotates each source page by 90 degrees, scales it to 87 % and places it at the page
        /// origin. When the source has more than one page, the last page is left out.
        /// </summary>
        public string ManipulatePdfRedPack(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));


                var rectangle2 = pdfReader.GetPageSize(1);
                var h2 = rectangle2.Height;
                var w2 = rectangle2.Width;

                var rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                var h = rectangle.Height;
                var w = rectangle.Width;
                var hp = h / h2;
                var wp = w / w2;

                Document document = new Document(rectangle, 0, 0, 0, 0);
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();

                // The two branches differ only in their upper bound. With one page, that page is
                // kept. With N > 1 pages, pages 1 to N-1 are kept, so a 3-page source yields 2
                // output pages.
                if (pdfReader.NumberOfPages > 1)
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j -1; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        // Rotation is set before scaling, and both apply to the image as it is
                        // drawn at (0, 0).
                        imgReceipt.RotationDegrees = 90f;
                        imgReceipt.ScalePercent(87f);
                        imgReceipt.SetAbsolutePosition(0, 0);
                        document.Add(imgReceipt);

                    }

                }
                else
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.RotationDegrees = 90f;
                        imgReceipt.ScalePercent(87f);
                        imgReceipt.SetAbsolutePosition(0, 0);
                        document.Add(imgReceipt);

                    }
                }

                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Re-lays the source at 45 % from (0, 0), keeping the single page of a one-page file or
        /// every page but the last when there are several.
        /// </summary>
        public string ManipulatePdfClubPremier(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));


                var rectangle2 = pdfReader.GetPageSize(1);
                var h2 = rectangle2.Height;
                var w2 = rectangle2.Width;

                var rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                var h = rectangle.Height;
                var w = rectangle.Width;
                var hp = h / h2;
                var wp = w / w2;

                Document document = new Document(rectangle, 0, 0, 0, 0);
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();

                if (pdfReader.NumberOfPages > 1)
                {
                    // The bound j - 1 leaves out the final source page. With 2 pages, only page 1
                    // is written.
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j - 1; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        // At 45 %, a 612 × 792 pt source page becomes 275.4 × 356.4 pt, which fits
                        // within the 283.46 pt page width when placed at x = 0.
                        imgReceipt.ScalePercent(45f);
                        imgReceipt.SetAbsolutePosition(0, 0);
                        document.Add(imgReceipt);

                    }

                }
                else
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.ScalePercent(45f);
                        imgReceipt.SetAbsolutePosition(0, 0);
                        document.Add(imgReceipt);

                    }
                }

                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Same page selection as ManipulatePdfClubPremier, with every page but the last kept when
        /// there are several. Here the 45 % image is drawn from (10, 150).
        /// </summary>
        public string ManipulateLinio99minutos(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));


                var rectangle2 = pdfReader.GetPageSize(1);
                var h2 = rectangle2.Height;
                var w2 = rectangle2.Width;

                var rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                var h = rectangle.Height;
                var w = rectangle.Width;
                var hp = h / h2;
                var wp = w / w2;

                Document document = new Document(rectangle, 0, 0, 0, 0);
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();

                if (pdfReader.NumberOfPages > 1)
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j - 1; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.ScalePercent(45f);
                        // For a 612 × 792 pt source page, the scaled image spans x from 10 to
                        // 285.4 and y from 150 to 506.4 on the 283.46 × 566.93 pt page.
                        imgReceipt.SetAbsolutePosition(10, 150);
                        document.Add(imgReceipt);

                    }

                }
                else
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.ScalePercent(45f);
                        imgReceipt.SetAbsolutePosition(10, 150);
                        document.Add(imgReceipt);

                    }
                }

                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Same page selection as ManipulateLinio99minutos, with every page but the last kept when
        /// there are several. Here the page is drawn at full size from (10, 150).
        /// </summary>
        public string ManipulateLinioPickit(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));


                var rectangle2 = pdfReader.GetPageSize(1);
                var h2 = rectangle2.Height;
                var w2 = rectangle2.Width;

                var rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                var h = rectangle.Height;
                var w = rectangle.Width;
                var hp = h / h2;
                var wp = w / w2;

                Document document = new Document(rectangle, 0, 0, 0, 0);
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();

                if (pdfReader.NumberOfPages > 1)
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j - 1; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        // At 100 %, the image has the source page's own size in points, offset 10
                        // points right and 150 points up.
                        imgReceipt.ScalePercent(100f);
                        imgReceipt.SetAbsolutePosition(10, 150);
                        document.Add(imgReceipt);

                    }

                }
                else
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.ScalePercent(100f);
                        imgReceipt.SetAbsolutePosition(10, 150);
                        document.Add(imgReceipt);

                    }
                }

                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }


        /// <summary>
        /// Uses different layouts for one-page and multi-page sources. A multi-page file keeps
        /// every page but the last, at 45 % from the origin. A single page is drawn at 85 %,
        /// shifted left and down.
        /// </summary>
        public string ManipulatePdfFlechaAmarilla(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));


                var rectangle2 = pdfReader.GetPageSize(1);
                var h2 = rectangle2.Height;
                var w2 = rectangle2.Width;

                var rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                var h = rectangle.Height;
                var w = rectangle.Width;
                var hp = h / h2;
                var wp = w / w2;

                Document document = new Document(rectangle, 0, 0, 0, 0);
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();

                if (pdfReader.NumberOfPages > 1)
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j - 1; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.ScalePercent(45f);
                        // These are the same settings as ManipulatePdfClubPremier's multi-page
                        // branch.
                        imgReceipt.SetAbsolutePosition( 0, 0);
                        document.Add(imgReceipt);

                    }

                }
                else
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.ScalePercent(85f);
                        // Negative offsets move the image's lower-left corner off the page, so
                        // only a window of it shows. At 85 %, that window starts about 117.6
                        // points right and 235.3 points up from the source page's lower-left
                        // corner (100 / 0.85 and 200 / 0.85). It spans about 333.5 × 667.0 source
                        // points (283.46 / 0.85 and 566.93 / 0.85).
                        imgReceipt.SetAbsolutePosition(-100,-200);
                        document.Add(imgReceipt);

                    }
                }

                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Re-lays every source page at 45 % from (0, 100).
        /// </summary>
        public string ManipulatePdfLinio(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string newReceipt = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader pdfReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));


                var rectangle2 = pdfReader.GetPageSize(1);
                var h2 = rectangle2.Height;
                var w2 = rectangle2.Width;

                var rectangle = new Rectangle(CmAUnits(10f), CmAUnits(20f));
                var h = rectangle.Height;
                var w = rectangle.Width;
                var hp = h / h2;
                var wp = w / w2;

                Document document = new Document(rectangle, 0, 0, 0, 0);
                fileStream = new FileStream(newReceipt, FileMode.Create);
                PdfWriter pdfWriter = PdfWriter.GetInstance(document, fileStream);
                pdfWriter.StrictImageSequence = true;
                document.Open();

                // Both branches run the same loop with the same settings, so every page is kept
                // whatever the page count.
                if (pdfReader.NumberOfPages > 1)
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.ScalePercent(45f);
                        // A 612 × 792 pt source page at 45 % occupies y from 100 to 456.4, within
                        // the 566.93 pt page height.
                        imgReceipt.SetAbsolutePosition(0,100);
                        document.Add(imgReceipt);

                    }
                   
                }
                else
                {
                    for (int j = pdfReader.NumberOfPages, i = 1; i <= j; i++)
                    {
                        document.NewPage();
                        PdfImportedPage pdfImportedPage = pdfWriter.GetImportedPage(pdfReader, i);

                        iTextSharp.text.Image imgReceipt = iTextSharp.text.Image.GetInstance(pdfImportedPage);
                        imgReceipt.ScalePercent(45f);
                        imgReceipt.SetAbsolutePosition(0, 100);
                        document.Add(imgReceipt);

                    }
                }

                document.Close();
                fileStream.Close();
                byte[] bytes = System.IO.File.ReadAllBytes(newReceipt);
                String file = Convert.ToBase64String(bytes);
                return file;
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }
        
        /// <summary>
        /// Converts centimetres to PDF points, using 72 points per inch and 2.54 cm per inch. For
        /// example, 10 cm gives 10 / 2.54 × 72 ≈ 283.46 and 20 cm gives ≈ 566.93.
        /// </summary>
        private float CmAUnits(float cm)
        {
            return cm / 2.54f * 72f;
        }
    }
}
