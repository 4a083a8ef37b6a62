/*
 * Connects an order-management system to two marketplace web APIs, the database through
 * clsConexion, and label PDFs. login loads url_base, secretkey and openKeyId from m_configuration.
 * confirmacion_shein and GetOrder_Shein then use them to sign requests with an HMAC built from a
 * fresh random key and a millisecond timestamp. GetOrder and GetLabel call a second API instead,
 * whose URL carries a SHA-256 hash of a local time string. The ManipulatePdf* methods rebuild a
 * base64 label as a 10×20 cm PDF in a fixed folder and return that file as base64. Most failures
 * come back as null, false, 0 or "0" rather than as exceptions.
 */
using MerchantBLLWPF;
using MySqlConnector;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using RestSharp.Deserializers;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MerchantBLLWPF.Modelos
{
    public class mdlShein
    {
        /// <summary>
        /// Base address that each open-API method path is appended to. login fills it.
        /// </summary>
        public string url_base { get; set; }
        /// <summary>
        /// Never sent on the wire in this class. It is only joined with a per-request random key to
        /// form the HMAC key.
        /// </summary>
        public string secretkey { get; set; }
        /// <summary>
        /// Goes out in the x-lt-openKeyId header and also starts the signed string, so header and
        /// signature come from the same value.
        /// </summary>
        public string openKeyId { get; set; }

        /// <summary>
        /// Reads three m_configuration rows with three separate queries. confirmacion_shein and
        /// GetOrder_Shein read the resulting properties, so this must run first on the same
        /// instance unless the properties are assigned directly.
        /// </summary>
        public void login()
        {
            clsConexion cone = new clsConexion();
            try
            {
                DataTable dtConfig = cone.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_BASE_SHEIN'", new MySqlParameter[] { }, CommandType.Text);
                // Rows[0] throws when a setting row is missing. Properties assigned before that
                // point keep their new values; for example, a missing secret row leaves url_base
                // already filled.
                DataRow rowConfig = dtConfig.Rows[0];
                url_base = rowConfig["value"].ToString();
               
                dtConfig = cone.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'SHEIN_SECRETKEY'", new MySqlParameter[] { }, CommandType.Text);
                rowConfig = dtConfig.Rows[0];
                secretkey = rowConfig["value"].ToString();
              
                dtConfig = cone.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'SHEIN_OPENKEY_ID'", new MySqlParameter[] { }, CommandType.Text);
                rowConfig = dtConfig.Rows[0];
                openKeyId = rowConfig["value"].ToString();

            }
            catch (Exception)
            {
                Console.WriteLine("Error Login SHEIN");
                // A bare throw keeps the original exception and its stack trace for the caller
                // after the console message.
                throw;
            }
        }

        /// <summary>
        /// Returns package_id from the first row for the order number, or null when there is no row
        /// or the query fails. The query has no ORDER BY, so with duplicate order numbers the
        /// server decides which row comes first.
        /// </summary>
        public string packageid(string reference_order_number)
        {
            try
            {
                clsConexion cone = new clsConexion();
                DataTable dtAmazonOrden = cone.TraeDataTable("select package_id from m_sheinorders where order_number = @order_number", new MySqlParameter[] {
                    new MySqlParameter("@order_number", reference_order_number)
                }, CommandType.Text);
                DataRow rowAmazon = dtAmazonOrden.Rows[0];
                // A NULL column arrives as DBNull, whose ToString gives an empty string, so such a
                // row returns "" rather than null.
                string package_id = rowAmazon["package_id"].ToString();
                return package_id;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends one signed shipping confirmation. It returns "OK" only when the reply's msg is
        /// exactly "OK" (an ordinal, case-sensitive match). Any other reply, an unparseable body or
        /// any exception gives null.
        /// </summary>
        public string confirmacion_shein(string orden_canal, string package_No)
        {
            try
            {
                string MethodUrl = "/open-api/order/confirm-shipping";
                long timestamp = GetCurrentTimestamp();
                string signature = "0";
                // The string to sign is openKeyId&timestamp&path. The path must match the one in
                // the URL, or the signature will not verify.
                string first_time = openKeyId + "&" + timestamp + "&" + MethodUrl;
                // Five hex characters, regenerated on every call, so each request is signed under
                // a different key.
                string randomKey = GetRandomKey();
                // The HMAC key is the stored secret with the random key appended, for example
                // secret "abc" and random key "3fa07" give key "abc3fa07".
                string token = secretkey + randomKey;
                string encrypt = HmacSha256(first_time, token);
                // Base64 is applied to the 64-character hex text, not to the 32 raw hash bytes.
                // Those 64 UTF-8 bytes encode to 88 base64 characters.
                string del2 = Base64Encode(encrypt);
                // The header value is the 5-character random key followed by the 88-character
                // base64 string, 93 characters in all. Its first five characters carry the random
                // key used in the HMAC key.
                signature = randomKey + del2;
                // The body confirms one order with a single-element list holding package_No.
                var param2 = "{\"orderNo\" : \"" + orden_canal + "\", \"expressNos\" :[ \"" + package_No + "\"]}";
                // The client gets the full URL and the request an empty resource. The path
                // actually called is therefore the same MethodUrl that went into the signed
                // string.
                var clientShein = new RestClient(url_base + MethodUrl);
                var request = new RestRequest("", Method.POST, DataFormat.Json);
                request.AddHeader("x-lt-openKeyId", openKeyId);
                // Both the header and the signed string use the one timestamp variable, so they
                // cannot differ.
                request.AddHeader("x-lt-timestamp", timestamp.ToString());
                request.AddHeader("x-lt-signature", signature);
                request.AddJsonBody(param2);
                IRestResponse resultado = clientShein.Execute(request);
                // NullValueHandling.Ignore leaves a property at its default when the JSON holds
                // null for it.
                Response_GetDetail_Order resultado_log = JsonConvert.DeserializeObject<Response_GetDetail_Order>(resultado.Content, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                if (resultado_log.msg == "OK")
                {
                    return "OK";
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches details for one order through the same signing scheme. It returns the parsed
        /// reply only when its msg is exactly "OK", otherwise null.
        /// </summary>
        public Response_GetDetail_Order GetOrder_Shein(string orden_canal, string package_No)
        {
            try
            {
                string MethodUrl = "/open-api/order/order-detail";
                long timestamp = GetCurrentTimestamp();
                string signature = "0";
                // Same string-to-sign layout as confirmacion_shein, with this method's path. Any
                // change to the layout must be made in both methods.
                string first_time = openKeyId + "&" + timestamp + "&" + MethodUrl;
                string randomKey = GetRandomKey();
                string token = secretkey + randomKey;
                string encrypt = HmacSha256(first_time, token);
                string del2 = Base64Encode(encrypt);
                signature = randomKey + del2;
              

                // The inner catch covers the HTTP call and parsing. The outer catch covers the
                // signing steps above.
                try
                {
                    //Shein
                    var param2 = "{\"orderNoList\" :[ \"" + orden_canal + "\"]}";
                    var clientShein = new RestClient(url_base + MethodUrl);
                    var request = new RestRequest("", Method.POST, DataFormat.Json);
                    request.AddHeader("Content-Type", "application/json;charset=UTF-8");
                    request.AddHeader("x-lt-openKeyId", openKeyId);
                    request.AddHeader("x-lt-timestamp", timestamp.ToString());
                    request.AddHeader("x-lt-signature", signature);
                    request.AddJsonBody(param2);
                    IRestResponse resultado = clientShein.Execute(request);
                    string content = resultado.Content;
                    // Default serializer settings here, unlike the confirmation call, so explicit
                    // nulls are assigned rather than skipped.
                    Response_GetDetail_Order resultado_log = JsonConvert.DeserializeObject<Response_GetDetail_Order>(content);

                    if (resultado_log.msg == "OK")
                    {
                        return resultado_log;
                    }

                    return null;
                }
                catch (Exception)
                {
                    return null;
                }

             }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sets shipping_status for one or more sale_order_header rows named in a comma-separated
        /// id list. It returns false if anything throws.
        /// </summary>
        public bool Update_trakingHeaderEstatus(string sale_order_id, int status)
        {
            clsConexion cone2 = new clsConexion();
            string Status_Header_id = "";
            try
            {
            // Status 2, 3 and 7 map to the three text values. Any other number leaves
            // Status_Header_id as "" and the update still runs with it.
            if (status == 2)
            {
                Status_Header_id = "toBeShipped";
            }
            else if (status == 3)
            {
                Status_Header_id = "toBeShippedByShein";
            }
            else if (status == 7)
            {
                Status_Header_id = "toBeCollected";
            }
            // Splits the list and drops empty entries; each id is trimmed below. For "12, 15,,20"
            // this yields three ids, bound as @sale_order_id0='12', @sale_order_id1='15',
            // @sale_order_id2='20'.
            string[] ids = sale_order_id.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Slot 0 holds the status parameter, so the id parameters sit one index higher than
            // their position in ids.
            MySqlParameter[] parametros = new MySqlParameter[ids.Length + 1];
            parametros[0] = new MySqlParameter("@shipping_status", Status_Header_id);
            string[] nombres = new string[ids.Length];
            for (int i = 0; i < ids.Length; i++)
            {
                nombres[i] = "@sale_order_id" + i;
                parametros[i + 1] = new MySqlParameter(nombres[i], ids[i].Trim());
            }
            // Only the generated parameter names are joined into the SQL text, and the values are
            // bound. An empty or comma-only list produces "in ()", which MySQL rejects, so the
            // method returns false. Otherwise it returns true once the statement runs, even if no
            // row matched.
            DataTable dtAmazonOrden = cone2.TraeDataTable("update sale_order_header SET shipping_status = @shipping_status where sale_order_id in (" + string.Join(", ", nombres) + ")", parametros, CommandType.Text);
            return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Redraws every page of the decoded label onto 10×20 cm pages. The scale and position
        /// depend on whether the first page is wider than 11 cm.
        /// </summary>
        public string ManipulatePdfRedPack(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                // The file name comes from sale_order_id. FileMode.Create below overwrites an
                // existing file of that name. If the folder is missing, FileStream throws and the
                // method returns "0".
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                // A malformed base64 string or a bytes that are not a PDF throws here, before any
                // file is created.
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;
                // CmAUnits(11) is about 311.81 points. A 792-point-wide first page counts as
                // landscape; a 288-point-wide page does not. Only page 1 is measured, and the
                // result applies to all pages.
                bool landScape = sourceWidth > CmAUnits(11);

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));
                float height = pSize.Height;
                float width = pSize.Width;
                float relHeight = height / sourceHeight;
                float relWidth = width / sourceWidth;

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                // Keeps each page image in the order it is added instead of letting iText postpone
                // it.
                writer.StrictImageSequence = true;
                document.Open();
                // i is the source page count, fixed once, and page walks from 1 to i.
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    // Each source page gets its own output page. iText ignores NewPage on a page
                    // with no content, so the first call leaves no blank page.
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    // Wrapping the imported page as an Image is what allows it to be scaled and
                    // positioned like a picture.
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);
                    if (landScape)
                    {
                        // For example, a 792×612 page becomes 594×459 points at 75%, drawn with
                        // its lower-left corner 100 points below the page bottom.
                        imgTMP.ScalePercent(75);
                        imgTMP.SetAbsolutePosition(0, -100);
                    }
                    else
                    {
                        imgTMP.ScalePercent(98);
                        imgTMP.SetAbsolutePosition(10, 100);
                    }
                    document.Add(imgTMP);
                }
                // Closing the document writes the finished PDF. The file must be complete before
                // it is read back below.
                document.Close();
                fileStream.Close();

                // The result is read back from disk, so the file stays in the folder after the
                // call.
                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                // The stream is closed on failure too. A partly written file can remain, and
                // callers must treat "0" as the failure result.
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Same flow as ManipulatePdfRedPack, with its own landscape and portrait scale and
        /// position values.
        /// </summary>
        public string ManipulatePdfAMPM(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;
                bool landScape = sourceWidth > CmAUnits(11);

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));
                float height = pSize.Height;
                float width = pSize.Width;
                float relHeight = height / sourceHeight;
                float relWidth = width / sourceWidth;

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);
                    if (landScape)
                    {
                        // A 792×612 landscape page becomes 712.8×550.8 points at 90%, drawn 100
                        // points above the bottom edge.
                        imgTMP.ScalePercent(90);
                        imgTMP.SetAbsolutePosition(0, 100);
                    }
                    else
                    {
                        imgTMP.ScalePercent(98);
                        imgTMP.SetAbsolutePosition(0, 100);
                    }
                    document.Add(imgTMP);
                }
                document.Close();
                fileStream.Close();

                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Builds one turned page from the last source page only, rotated half a turn and reduced.
        /// </summary>
        public string ManipulatePdfPaqueteExpress(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));
                float height = pSize.Height;
                float width = pSize.Width;
                float relHeight = height / sourceHeight;
                float relWidth = width / sourceWidth;

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize.Rotate(), 0f, 0f, 0f, 0f);
                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    // Only the final page is copied; from a three-page source, pages 1 and 2 are
                    // skipped. A one-page source copies its only page.
                    if (page == i)
                    {
                        document.NewPage();

                        iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                        iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);
                        // The image is turned 180°, shrunk to 68%, and placed 60 points in and 28
                        // points below the bottom edge.
                        imgTMP.RotationDegrees = 180;
                        imgTMP.ScalePercent(68);
                        imgTMP.SetAbsolutePosition(60, -28);
                        document.Add(imgTMP);
                    }
                }
                document.Close();
                fileStream.Close();

                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }

        }

        /// <summary>
        /// Blocking download of a URL's bytes. The using block disposes the WebClient, and errors
        /// propagate because there is no catch.
        /// </summary>
        private static byte[] DownloadFile(string url)
        {
            using (var client = new System.Net.WebClient())
            {
                byte[] response = client.DownloadData(url);
                return response;
            }
        }

        /// <summary>
        /// Draws 32 random bytes from RandomNumberGenerator, writes them as 64 lowercase hex
        /// characters, and keeps the first five.
        /// </summary>
        private static string GetRandomKey()
        {
            using (var md5 = MD5.Create())
            {
                byte[] data = new byte[32];
                RandomNumberGenerator rng = RandomNumberGenerator.Create();
                rng.GetBytes(data);
                var sb = new StringBuilder();
                for (int i = 0; i < data.Length; i++)
                {
                    sb.Append(data[i].ToString("x2"));
                }
                // Five hex characters come from the first two and a half bytes, giving 16^5 =
                // 1,048,576 possible keys. For example, bytes 3f a0 7c give "3fa07c", cut to
                // "3fa07".
                string Re = sb.ToString().Substring(0, 5);
                return Re;
            }
        }

        /// <summary>
        /// Returns HMAC-SHA256 of message under secret as 64 lowercase hex characters, two per byte
        /// of the 32-byte hash.
        /// </summary>
        private static string HmacSha256(string message, string secret)
        {
            // ASCIIEncoding.UTF8 is the inherited static Encoding.UTF8, so the key and the message
            // are encoded as UTF-8, not ASCII.
            byte[] keyByte = ASCIIEncoding.UTF8.GetBytes(secret);
            byte[] messageBytes = ASCIIEncoding.UTF8.GetBytes(message);
            using (var hmacsha256 = new HMACSHA256(keyByte))
            {
                byte[] hashmessage = hmacsha256.ComputeHash(messageBytes);
                var sb = new StringBuilder();
                for (int i = 0; i < hashmessage.Length; i++)
                {
                    sb.Append(hashmessage[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Base64 of the UTF-8 bytes of the string. For hex input this is 4 output characters per 3
        /// input characters, rounded up with padding.
        /// </summary>
        private static string Base64Encode(string data)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(data);
            string del2 = System.Convert.ToBase64String(plainTextBytes);
            return del2;
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC. The cast drops the fraction, so 2.7 ms would give 2.
        /// </summary>
        private static long GetCurrentTimestamp()
        {
            DateTime unixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            long unixTimeMilliseconds = (long)((DateTime.UtcNow - unixStart).TotalMilliseconds);
            return unixTimeMilliseconds;
        }

        /// <summary>
        /// Looks up the first stored item row for the order number, then requests that order's
        /// detail using its cs_id. It returns the parsed reply, or null on any exception.
        /// </summary>
        public clsPedidoClaro GetOrder(string pedido)
        {
            try
            {
                clsConexion cone = new clsConexion();
                DataTable dtConfig = cone.TraeDataTable("SELECT * FROM m_claroshoporderitem WHERE claroshop_order_number=@claroshop_order_number", new MySqlParameter[] {
                    new MySqlParameter("@claroshop_order_number", pedido)
                }, CommandType.Text);
                // Rows[0] throws when the order has no stored item row, which ends in null. Only
                // the first row's cs_id is used.
                DataRow r = dtConfig.Rows[0];

                // Builds yyyy-MM-ddTHH:mm:ss from one clock read.
                DateTime ahora = DateTime.Now;
                string fechahora = ahora.ToString("yyyy-MM-dd") + ahora.ToString("THH") + ahora.ToString(":mm") + ahora.ToString(":ss");
                // Hashes fixed text, then fechahora, then fixed text, and writes the hash as 64
                // lowercase hex characters. The same fechahora goes into the URL next to the hash,
                // so both must come from one clock read.
                SHA256 sha256Hash = SHA256.Create();
                byte[] data = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes("CLAROSHOP_PUBLIC_KEY" + fechahora + "CLAROSHOP_PRIVATE_KEY"));

                StringBuilder sBuilder = new StringBuilder();

                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                // The URL path holds the fixed key segment, the hash, the time string, and a
                // detallepedido query with the stored cs_id.
                var client = new RestClient("https://selfservice.claroshop.com/apicm/v1/CLAROSHOP_PUBLIC_KEY/" + sBuilder + "/" + fechahora + "/pedidos?action=detallepedido&nopedido=" + r["cs_id"]);
                var request = new RestRequest("", Method.GET, DataFormat.Json) { Timeout = 0, ReadWriteTimeout = 0 };
                IRestResponse response = client.Execute(request);
                // The response body is parsed whatever its HTTP status, since Execute reports
                // failures on the response object rather than throwing.
                clsPedidoClaro Guia = JsonConvert.DeserializeObject<clsPedidoClaro>(response.Content);

                return Guia;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the order's estatus into every sale_order_header row with that reference. It
        /// returns the value from EjecutaConsulta, or 0 when anything throws, for example when
        /// pedido or pedido.estatuspedido is null.
        /// </summary>
        public int ActualizaEstatus(clsPedidoClaro pedido, string referencia)
        {
            int insert = 0;
            try
            {
                clsConexion cnx = new clsConexion();
                insert = cnx.EjecutaConsulta("UPDATE sale_order_header SET shipping_status = @shipping_status WHERE reference_order_number=@reference_order_number", new MySqlParameter[] {
                    new MySqlParameter("@shipping_status", pedido.estatuspedido.estatus),
                    new MySqlParameter("@reference_order_number", referencia)
                }, CommandType.Text);
            }
            catch (Exception)
            { }
            return insert;
        }

        /// <summary>
        /// Requests the label attachment for an order. It takes the item id from one of two item
        /// tables and the tracking number from sale_order_header, and signs the URL with a time
        /// that shifts during daylight saving time. It returns null on any exception.
        /// </summary>
        public clsGuiaClaro GetLabel(string pedido, int customer_id, string sale_order_id)
        {
            try
            {
                clsConexion cone = new clsConexion();
                DataTable dtOrder = new DataTable();
                // customer_id 80 reads the m_claroshoporderitem table and sends cs_id. Every other
                // value reads m_searsorderitem and sends sr_id.
                if (customer_id == 80)
                {
                    // The WHERE conditions on b drop item rows with no matching header despite the
                    // LEFT JOIN. GROUP BY on the reference leaves one row per reference.
                    dtOrder = cone.TraeDataTable("SELECT (SELECT count(z.cs_id) FROM m_claroshoporderitem AS z WHERE a.cs_id = z.cs_id) AS count, a.cs_id, a.claroshop_order_number, a.estatus, a.guia, a.estatus_guia, b.sale_order_id, b.date_add,b.tracking_number FROM m_claroshoporderitem AS a LEFT JOIN sale_order_header AS b ON a.claroshop_order_number = b.reference_order_number WHERE (SELECT count(z.cs_id) FROM m_claroshoporderitem AS z WHERE a.cs_id = z.cs_id) >= 1  AND b.date_add >= '2019-09-04' AND b.reference_order_number = @reference_order_number GROUP BY b.reference_order_number ORDER BY a.estatus", new MySqlParameter[] {
                        new MySqlParameter("@reference_order_number", pedido)
                    }, CommandType.Text);
                }
                else
                {
                    dtOrder = cone.TraeDataTable("SELECT (SELECT count(z.sr_id) FROM m_searsorderitem AS z WHERE a.sr_id = z.sr_id) AS count, a.sr_id, a.sears_order_number, a.estatus, a.guia, a.estatus_guia, b.sale_order_id, b.date_add,b.tracking_number FROM m_searsorderitem AS a LEFT JOIN sale_order_header AS b ON a.sears_order_number = b.reference_order_number WHERE (SELECT count(z.sr_id) FROM m_searsorderitem AS z WHERE a.sr_id = z.sr_id) >= 1  AND b.date_add >= '2019-09-04' AND b.reference_order_number = @reference_order_number GROUP BY b.reference_order_number ORDER BY a.estatus", new MySqlParameter[] {
                        new MySqlParameter("@reference_order_number", pedido)
                    }, CommandType.Text);
                }

                // Rows[0] throws when no item row matches the reference, which ends in null.
                DataRow row = dtOrder.Rows[0];

                // traemos el numero de guia
                DataTable dtOrderGuia = cone.TraeDataTable("select tracking_number from sale_order_header where sale_order_id = @sale_order_id", new MySqlParameter[] {
                    new MySqlParameter("@sale_order_id", sale_order_id)
                }, CommandType.Text);
                // The tracking number comes from this lookup by sale_order_id, not from the
                // tracking_number column read above.
                DataRow rowGuia = dtOrderGuia.Rows[0];

                string fechahora;

                TimeZoneInfo localZone = TimeZoneInfo.Local;
                // Checks daylight saving time for the machine's local time zone at this moment.
                bool isDaylightSavingsTime = localZone.IsDaylightSavingTime(DateTime.Now);

                // During daylight saving time the time is sent one hour and five minutes ahead.
                // At 23:40:12 this gives tomorrow's date, T00, :45, :12; at 10:57:12, T12:02:12.
                if (isDaylightSavingsTime == true)
                {
                    var hora = DateTime.Now;
                    hora = hora.AddHours(1).AddMinutes(5);
                    var asd = hora.ToString("THH");

                    // Only the shifted hour picks this branch. Minutes and seconds still come from
                    // hora, and the date comes from a second clock read moved one day ahead.
                    if (asd == "T00")
                    {
                        var date2 = DateTime.Now;
                        date2 = date2.AddDays(1);
                        fechahora = date2.ToString("yyyy-MM-dd") + asd + hora.ToString(":mm") + hora.ToString(":ss");
                    }
                    else
                    {
                        fechahora = hora.ToString("yyyy-MM-dd") + asd + hora.ToString(":mm") + hora.ToString(":ss");
                    }
                    Console.WriteLine("El horario de verano está activo en la zona horaria actual.");
                }
                else
                {
                    // Outside daylight saving time the string comes from a single read of local
                    // time with no shift.
                    var ahora = DateTime.Now;
                    var hora = ahora.ToString("THH");

                    fechahora = ahora.ToString("yyyy-MM-dd") + hora + ahora.ToString(":mm") + ahora.ToString(":ss");
                    Console.WriteLine("El horario de verano no está activo en la zona horaria actual.");

                }

                // Same hash layout as GetOrder, computed over this method's possibly shifted
                // fechahora.
                SHA256 sha256Hash = SHA256.Create();
                byte[] data = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes("CLAROSHOP_PUBLIC_KEY" + fechahora + "CLAROSHOP_PRIVATE_KEY"));

                StringBuilder sBuilder = new StringBuilder();
                String canalClaro = "";
                string mensajeria = "";
                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                // Only non-80 customers get the &canal=SR suffix on the query string.
                if (customer_id == 80)
                {
                    canalClaro = "";
                }
                else
                {
                    canalClaro = "&canal=SR";
                }

                //SE MODIFCO EL "mensajeria=fedex" A PEDIMENTO DE CLARO
                var client = new RestClient("https://selfservice.claroshop.com/apicm/v1/CLAROSHOP_PUBLIC_KEY/" + sBuilder + "/" + fechahora + "/Anexos/" + (customer_id == 80 ? row["cs_id"] : row["sr_id"]) + "?guia=" + rowGuia["tracking_number"] + "&mensajeria=fedex" + canalClaro);
                var request = new RestRequest("", Method.GET, DataFormat.Json) { Timeout = 0, ReadWriteTimeout = 0 };
                // Execute reports network and HTTP failures on the response object instead of
                // throwing, so whatever Content holds is handed to the deserializer.
                IRestResponse response = client.Execute(request);

                clsGuiaClaro Guia = JsonConvert.DeserializeObject<clsGuiaClaro>(response.Content);

                return Guia;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Redraws each page onto 10×20 cm pages with document metadata. A first page exactly 792
        /// points wide gets one fit; every other width gets a second fit.
        /// </summary>
        public string ManipulatePdf(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                // Author, creator, keywords, subject and title go into the PDF info. The last
                // three include sale_order_id.
                document.AddAuthor("Lormelix");
                document.AddCreator("Merchant Ultimate");
                document.AddKeywords("guia, merchant, lormelix, pedido, " + sale_order_id);
                document.AddSubject("Guia pedido " + sale_order_id);
                document.AddTitle("Guia pedido " + sale_order_id);

                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);

                    // An exact float comparison: 792 points is 11 inches, or 27.94 cm. A width of
                    // 791.9 takes the other branch.
                    if (sourceWidth == 792)
                    {
                        imgTMP.ScalePercent(98);
                        imgTMP.SetAbsolutePosition(-30, -50);
                    }
                    else
                    {
                        // At 130%, a 288-point-wide page becomes 374.4 points wide, drawn from the
                        // page's lower-left corner.
                        imgTMP.ScalePercent(130);
                        imgTMP.SetAbsolutePosition(0, 0);
                    }
                    document.Add(imgTMP);
                }
                document.Close();
                fileStream.Close();

                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// FedEx fit for landscape sources only, with no try/catch, so errors reach the caller. A
        /// portrait source is written as it came.
        /// </summary>
        public string ManipulatePdfFedexT1(string origenBase64, string sale_order_id)
        {
            string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
            iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
            iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
            float sourceHeight = docSize.Height;
            float sourceWidth = docSize.Width;
            // Uses the same 11 cm threshold, about 311.81 points, to decide between redrawing the
            // pages and copying the file.
            bool landScape = sourceWidth > CmAUnits(11);
            
            if (landScape)
            {
                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));
                float height = pSize.Height;
                float width = pSize.Width;
                float relHeight = height / sourceHeight;
                float relWidth = width / sourceWidth;

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                FileStream fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);
                    // At 90%, a 792×612 page becomes 712.8×550.8 points, drawn 10 points left of
                    // and 130 points below the page corner.
                    imgTMP.ScalePercent(90);
                    imgTMP.SetAbsolutePosition(-10, -130);
                    document.Add(imgTMP);
                }
                document.Close();
                fileStream.Close();
            }
            else
            {
                // The portrait branch still writes the file, so the read-back below works in both
                // branches.
                File.WriteAllBytes(strPDF, Convert.FromBase64String(origenBase64));
            }

            return Convert.ToBase64String(File.ReadAllBytes(strPDF));
        }

        /// <summary>
        /// Same flow and metadata as ManipulatePdf. The only difference is that non-792-point pages
        /// are kept at 100% at the origin.
        /// </summary>
        public string ManipulatePdfFedexClaro(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                document.AddAuthor("Lormelix");
                document.AddCreator("Merchant Ultimate");
                document.AddKeywords("guia, merchant, lormelix, pedido, " + sale_order_id);
                document.AddSubject("Guia pedido " + sale_order_id);
                document.AddTitle("Guia pedido " + sale_order_id);

                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);

                    if (sourceWidth == 792)
                    {
                        imgTMP.ScalePercent(98);
                        imgTMP.SetAbsolutePosition(-30, -50);
                    }
                    else
                    {
                        imgTMP.ScalePercent(100);
                        imgTMP.SetAbsolutePosition(0, 0);
                    }
                    document.Add(imgTMP);
                }
                document.Close();
                fileStream.Close();

                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Redraws every page at full size, 110 points above the bottom edge, with metadata. The
        /// second page is turned a quarter turn.
        /// </summary>
        public string ManipulatePdfSheiniMile(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                document.AddAuthor("Lormelix");
                document.AddCreator("Merchant Ultimate");
                document.AddKeywords("guia, merchant, lormelix, pedido, " + sale_order_id);
                document.AddSubject("Guia pedido " + sale_order_id);
                document.AddTitle("Guia pedido " + sale_order_id);

                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);
                    imgTMP.ScalePercent(100);
                    imgTMP.SetAbsolutePosition(0, 110);
                    // Only page 2 is rotated; page 1 and any page after 2 stay upright.
                    if (page == 2)
                    {
                        imgTMP.RotationDegrees = 90;
                    }
                    document.Add(imgTMP);
                }
                document.Close();
                fileStream.Close();

                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Like ManipulatePdfSheiniMile, except that a first page exactly 215 points wide (about
        /// 7.58 cm) gets its own enlargement and position.
        /// </summary>
        public string ManipulatePdfSheinJT(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                document.AddAuthor("Lormelix");
                document.AddCreator("Merchant Ultimate");
                document.AddKeywords("guia, merchant, lormelix, pedido, " + sale_order_id);
                document.AddSubject("Guia pedido " + sale_order_id);
                document.AddTitle("Guia pedido " + sale_order_id);

                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);
                    
                    if(sourceWidth == 215)
                    {
                        imgTMP.ScalePercent(120);
                        // ScaleAbsoluteHeight replaces only the height set by ScalePercent. Width
                        // stays at 120% (258 points for a 215-point page), and a 400-point-tall
                        // page is drawn 535 points tall.
                        imgTMP.ScaleAbsoluteHeight(sourceHeight + 135);
                        imgTMP.SetAbsolutePosition(20, 60);
                    }
                    else
                    {
                        imgTMP.ScalePercent(100);
                        imgTMP.SetAbsolutePosition(0, 110);
                    }
                    
                    // Rotation is set after scaling and applies to page 2 only.
                    if (page == 2)
                    {
                        imgTMP.RotationDegrees = 90;
                    }
                    document.Add(imgTMP);
                }
                document.Close();
                fileStream.Close();

                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Redraws every page at 96%, 110 points above the bottom edge, with the standard metadata.
        /// </summary>
        public string ManipulatePdfShopeeExpress(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                document.AddAuthor("Lormelix");
                document.AddCreator("Merchant Ultimate");
                document.AddKeywords("guia, merchant, lormelix, pedido, " + sale_order_id);
                document.AddSubject("Guia pedido " + sale_order_id);
                document.AddTitle("Guia pedido " + sale_order_id);

                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);
                    imgTMP.ScalePercent(96);
                    imgTMP.SetAbsolutePosition(0, 110);
                    document.Add(imgTMP);
                }
                document.Close();
                fileStream.Close();

                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Redraws every page at 95%, shifted 10 points left of the page edge, with the standard
        /// metadata.
        /// </summary>
        public string ManipulatePdfSears(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string strPDF = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                iTextSharp.text.Rectangle docSize = reader.GetPageSize(1);
                float sourceHeight = docSize.Height;
                float sourceWidth = docSize.Width;

                //SET new size doc
                iTextSharp.text.Rectangle pSize = new iTextSharp.text.Rectangle(CmAUnits(10), CmAUnits(20));
                float height = pSize.Height;
                float width = pSize.Width;
                float relHeight = height / sourceHeight;
                float relWidth = width / sourceWidth;

                //START Generacion de Etiqueta
                iTextSharp.text.Document document = new iTextSharp.text.Document(pSize, 0f, 0f, 0f, 0f);
                document.AddAuthor("Lormelix");
                document.AddCreator("Merchant Ultimate");
                document.AddKeywords("guia, merchant, lormelix, pedido, " + sale_order_id);
                document.AddSubject("Guia pedido " + sale_order_id);
                document.AddTitle("Guia pedido " + sale_order_id);

                fileStream = new FileStream(strPDF, FileMode.Create);
                iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = reader.NumberOfPages, page = 1; page <= i; ++page)
                {
                    document.NewPage();

                    iTextSharp.text.pdf.PdfImportedPage paginaActual = writer.GetImportedPage(reader, page);
                    iTextSharp.text.Image imgTMP = iTextSharp.text.Image.GetInstance(paginaActual);
                    imgTMP.ScalePercent(95);
                    imgTMP.SetAbsolutePosition(-10, 0);
                    document.Add(imgTMP);
                }
                document.Close();
                fileStream.Close();

                return Convert.ToBase64String(File.ReadAllBytes(strPDF));
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Converts centimetres to PDF points at 72 points per inch and 2.54 cm per inch. 10 cm
        /// gives about 283.46, 11 cm about 311.81, and 20 cm about 566.93.
        /// </summary>
        private float CmAUnits(float cm)
        {
            return (cm / 2.54f) * 72f;
        }
    }
}
