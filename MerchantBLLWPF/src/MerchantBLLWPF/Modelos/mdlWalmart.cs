/*
 * Gets a Walmart Marketplace token, order and label image, copies an order's status, carrier and
 * tracking number into sale_order_header, and rebuilds carrier label PDFs as scaled page images on
 * a 10×20 cm sheet (20×10 cm in two methods). Login keeps its token in the login field, which
 * GetOrder and _GetLabelWM read, so Login has to succeed on the same instance first. GetOrder's
 * result is the type ActualizaEstatus takes. Each PDF method writes
 * C:\MerchantExport\guias\<sale_order_id>.pdf, overwriting earlier output for that order, reads it
 * back and returns it as Base64. Failures come back as null, 0 or "0" depending on the method,
 * while three PDF methods throw instead.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using MerchantBLLWPF.Modelos;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Data;
using System.IO;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Its only state is the login token. The PDF methods never read it, so they work on a fresh
    /// instance, while GetOrder and _GetLabelWM need the instance that Login filled.
    /// </summary>
    public class mdlWalmart
    {

        /// <summary>
        /// Token response from the last Login call. It is null before the first call and after a
        /// failed one, and then the token readers throw inside their try blocks and return null.
        /// </summary>
        clsWalmart login;
        /// <summary>
        /// Requests a client-credentials token and deserializes the whole response body into
        /// clsWalmart. The HTTP status is not looked at, so whatever the body deserializes to is
        /// stored and returned. Any exception is swallowed and gives null.
        /// </summary>
        public clsWalmart Login()
        {
            // Cleared first so that a failed call leaves null in the field rather than a token
            // from an earlier call.
            login = null;
            try
            {
                var client = new RestClient("https://marketplace.walmartapis.com/v3/token");
                var request = new RestRequest("", Method.POST);
                request.AddHeader("Authorization", "Basic <WALMART_CLIENT_CREDENTIALS_BASE64>");
                request.AddHeader("WM_SVC.NAME", "Walmart Marketplace");
                request.AddHeader("WM_QOS.CORRELATION_ID", "1234hfvgtr");
                request.AddHeader("WM_MARKET", "MX");
                request.AddHeader("Cookie", "TS01f4281b=<WALMART_COOKIE_VALUE>");
                // On a POST request RestSharp sends this parameter in the form body.
                request.AddParameter("grant_type", "client_credentials");
                IRestResponse response = client.Execute(request);
                // A body that is not valid JSON throws here, and the empty catch leaves login as
                // the null set above.
                login = JsonConvert.DeserializeObject<clsWalmart>(response.Content);
            }
            catch (Exception )
            {
            }
            return login;
        }

        /// <summary>
        /// Looks up the local item rows for walmart_order_number and takes purchase_order from the
        /// first row. It then fetches that purchase order from the API with the token Login stored.
        /// Returns null when no row matches (Rows[0] throws), when Login has not succeeded, or when
        /// the response fails to deserialize.
        /// </summary>
        public clsPedidoWalmart GetOrder(string pedido)
        {
            try
            {
                clsConexion conexion = new clsConexion();

                // The order number is passed as a MySqlConnector parameter. Only the first
                // matching row is used, even when the order has several item rows.
                DataTable dt = conexion.TraeDataTable("SELECT * FROM m_walmartorderitem WHERE walmart_order_number=@walmart_order_number", new  MySqlConnector.MySqlParameter [] { new MySqlConnector.MySqlParameter("@walmart_order_number", pedido) }, CommandType.Text);
                DataRow row = dt.Rows[0];

                // purchase_order is concatenated into the query string as stored. A DBNull value
                // turns into an empty string through ToString.
                var clientOrder = new RestClient("https://marketplace.walmartapis.com/v3/orders?purchaseOrderId=" + row["purchase_order"]?.ToString());
                var requestOrder = new RestRequest("", Method.GET);
                requestOrder.AddHeader("Authorization", "Basic <WALMART_CLIENT_CREDENTIALS_BASE64>");
                // login is read here. Without a prior successful Login this throws
                // NullReferenceException, and the catch returns null.
                requestOrder.AddHeader("WM_SEC.ACCESS_TOKEN", login.access_token);
                requestOrder.AddHeader("WM_CONSUMER.CHANNEL.TYPE", "<WALMART_CONSUMER_CHANNEL_TYPE>");
                requestOrder.AddHeader("WM_SVC.NAME", "Walmart Marketplace");
                requestOrder.AddHeader("WM_QOS.CORRELATION_ID", "1234hfvgtr");
                requestOrder.AddHeader("WM_MARKET", "MX");
                requestOrder.AddHeader("Cookie", "TS01f4281b=<WALMART_COOKIE_VALUE>");
                // On a GET request RestSharp sends this parameter in the query string.
                requestOrder.AddParameter("grant_type", "client_credentials");
                IRestResponse responseOrder = clientOrder.Execute(requestOrder);
                // Deserialized without checking the HTTP status. The result is what
                // ActualizaEstatus expects as its pedido argument.
                clsPedidoWalmart pedidoWalmart = JsonConvert.DeserializeObject<clsPedidoWalmart>(responseOrder.Content);

                return pedidoWalmart;
            }
            catch (Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the first order line's status and the first shipment's carrier and tracking number onto the sale
        /// order header matched by referencia. Returns 0 when anything throws, including an order
        /// with no lines, statuses or shipments.
        /// </summary>
        public int ActualizaEstatus(clsPedidoWalmart pedido, string referencia)
        {
            // Returned unchanged, as 0, when building the parameters or running the update throws.
            int respuesta = 0;
            try
            {
                clsConexion conexion = new clsConexion();

                // Every sale_order_header row with this reference_order_number gets the same three
                // values, and EjecutaConsulta's return value becomes the method's result.
                respuesta = conexion.EjecutaConsulta("UPDATE sale_order_header SET shipping_status = @shipping_status, shipment_provider=@shipment_provider, tracking_number=@tracking_number WHERE reference_order_number=@reference_order_number",
                new MySqlConnector.MySqlParameter[]
                {
                    new MySqlConnector.MySqlParameter("@shipping_status", pedido.order[0].orderLines[0].orderLineStatus[0].status),
                    new MySqlConnector.MySqlParameter("@shipment_provider", pedido.order[0].shipments[0].carrier),
                    new MySqlConnector.MySqlParameter("@tracking_number", pedido.order[0].shipments[0].trackingNumber),
                    new MySqlConnector.MySqlParameter("@reference_order_number", referencia),
                }, CommandType.Text);

            }
            catch (Exception )
            {
            }

            return respuesta;
        }

        /// <summary>
        /// Places every source page at 90% with its lower-left corner at (0, 5) pt on a portrait
        /// 10×20 cm page. For a 4×6 in source (288×432 pt) the image is 259.2×388.8 pt, so it fits
        /// the 283.46 pt width with about 24 pt to spare. Returns "0" on any failure, including bad
        /// Base64.
        /// </summary>
        public string ManipulatePdf(string origenBase64, string sale_order_id)
        {
            // Declared outside the try so that the catch can close a stream that was opened before
            // the failure.
            FileStream fileStream = null;
            try
            {
                // Every PDF method builds the same path from sale_order_id. FileMode.Create below
                // overwrites any file already there.
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                // Invalid Base64 throws FormatException, and bytes that are not a PDF make the
                // reader throw. The catch turns both into "0".
                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                // CmAUnits converts to points: the page is 283.46 pt wide and 566.93 pt tall.
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var doc = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(doc, fileStream);
                // Keeps each image in the order it is added instead of letting iText defer it.
                writer.StrictImageSequence = true;
                doc.Open();
                // iText page numbers start at 1, so the loop runs from 1 to NumberOfPages
                // inclusive.
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    doc.NewPage();
                    // The page is imported through the same writer that writes doc. Wrapping it in
                    // Image lets it be scaled and positioned like a picture.
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    image.ScalePercent(90f);
                    // Sets the lower-left corner in points from the page's lower-left corner, so y
                    // = 5 lifts the label 5 pt above the bottom edge.
                    image.SetAbsolutePosition(0, 5);
                    doc.Add(image);
                }

                // Close flushes the document into the file stream, which the writer leaves open, so
                // the stream is closed next. The file has to be read only after this, or it would be
                // incomplete or locked.
                doc.Close();
                fileStream.Close();
                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);

                return tecnica;

            }
            catch (Exception)
            {
                // Only the stream is closed here. Failure is reported to the caller as the string
                // "0", not as an exception.
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Has no try/catch, so bad Base64, a non-PDF, or a file that cannot be written throws to
        /// the caller instead of returning "0". The first page's width picks the branch. Each
        /// branch places every page at 100% with its lower-left corner 90 pt above the bottom of a
        /// 10×20 cm page.
        /// </summary>
        public string ManipulatePdfCodigoEnvio(string origenBase64, string sale_order_id)
        {
            string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
            // Only page 1's size is read. Later pages of a different size are handled the same way
            // as page 1.
            Rectangle sizePage = reader.GetPageSize(1);
            // The names are crossed: widthPdf gets the page height and heightPdf gets the page
            // width.
            var widthPdf = sizePage.Height;
            var heightPdf = sizePage.Width;
            // True when the first page is wider than 10 cm (283.46 pt). A 4×6 in page, 288 pt
            // wide, takes this branch.
            bool isVerticalPage = heightPdf > CmAUnits(10);
            if (isVerticalPage)
            {

                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var size6X10Height = sizePDF.Height;
                var size6X10Width = sizePDF.Width;
                float scaleHeight = size6X10Height / widthPdf;
                float scaleWidth = size6X10Width / heightPdf;

                iTextSharp.text.Document doc = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                FileStream fileStream = new FileStream(pdfFilePath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);
                writer.StrictImageSequence = true;
                doc.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    doc.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(page);
                    image.ScalePercent(100f);
                    // At 100% a 288×432 pt page overhangs the 283.46 pt width by about 4.5 pt on
                    // the right. Starting from y = 90, it reaches 522 of the page's 566.93 pt
                    // height.
                    image.SetAbsolutePosition(0, 90);
                    doc.Add(image);
                }
                doc.Close();
                fileStream.Close();
            }
            else
            {
                // Reached when page 1 is at most 283.46 pt wide, so at 100% it fits the page
                // width.
                Rectangle _sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var _size6X10Height = _sizePDF.Height;
                var _size6X10Width = _sizePDF.Width;
                float _scaleHeight = _size6X10Height / widthPdf;
                float _scaleWidth = _size6X10Width / heightPdf;

                iTextSharp.text.Document doc = new iTextSharp.text.Document(_sizePDF, 0, 0, 0, 0);
                FileStream fileStream = new FileStream(pdfFilePath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);
                writer.StrictImageSequence = true;
                doc.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    doc.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(page);
                    image.ScalePercent(100f);
                    image.SetAbsolutePosition(0, 90);
                    doc.Add(image);
                }
                doc.Close();
                fileStream.Close();
            }

            // Runs after either branch has closed its stream, so the file is complete when it is
            // read.
            byte[] bytes = File.ReadAllBytes(pdfFilePath);
            string tecnica = Convert.ToBase64String(bytes);
            return tecnica;

        }
        /// <summary>
        /// Lays the label out again only when page 1 is wider than 11 cm, and otherwise saves the
        /// decoded bytes as they are. Has no try/catch, so any failure throws to the caller rather
        /// than returning "0".
        /// </summary>
        public string ManipulatePdfFedexT1(string origenBase64, string sale_order_id)
        {
            string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
            Rectangle sizePage = reader.GetPageSize(1);
            // As in the other methods, widthPdf holds the page height and heightPdf the page
            // width.
            var widthPdf = sizePage.Height;
            var heightPdf = sizePage.Width;
            // The threshold here is 11 cm, about 311.8 pt. Only then is the label laid out again;
            // a narrower label is written as it came.
            bool isVerticalPage = heightPdf > CmAUnits(11);
            if (isVerticalPage)
            {

                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var size6X10Height = sizePDF.Height;
                var size6X10Width = sizePDF.Width;
                float scaleHeight = size6X10Height / widthPdf;
                float scaleWidth = size6X10Width / heightPdf;

                iTextSharp.text.Document doc = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                FileStream fileStream = new FileStream(pdfFilePath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);
                writer.StrictImageSequence = true;
                doc.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    doc.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(page);
                    image.ScalePercent(90f);
                    // At 90% the image starts 10 pt left of and 130 pt below the page origin, so
                    // those strips fall outside the page and are not shown. A 400×600 pt source
                    // becomes 360×540 pt, spanning x from −10 to 350 and y from −130 to 410. Only
                    // 283.46 pt of that width lies on the page.
                    image.SetAbsolutePosition(-10, -130);
                    doc.Add(image);
                }
                doc.Close();
                fileStream.Close();
            }
            else
            {
                File.WriteAllBytes(pdfFilePath, Convert.FromBase64String(origenBase64));
            }

            // On both paths the file on disk is complete here, either closed by the writer branch
            // or written whole by WriteAllBytes.
            byte[] bytes = File.ReadAllBytes(pdfFilePath);
            string tecnica = Convert.ToBase64String(bytes);

            return tecnica;

        }
        /// <summary>
        /// Places every page at 102% with its lower-left corner at (0, 100) pt on a portrait 10×20
        /// cm page. Any source wider than about 277.9 pt therefore extends past the right edge.
        /// Returns "0" on failure.
        /// </summary>
        public string ManipulatePdfTreGuerras(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var document = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    image.ScalePercent(102f);
                    image.SetAbsolutePosition(0, 100);
                    document.Add(image);
                }

                document.Close();
                fileStream.Close();

                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Builds a landscape 20×10 cm label and keeps one page out of each group of 2 or 3, or
        /// every page when the pages per label fall in neither, rotated 180°. multiguias is the
        /// number of labels the source holds. Returns "0" on failure.
        /// </summary>
        public string ManipulatePdfExpressT1(string origenBase64, string sale_order_id, int multiguias)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePage = reader.GetPageSize(1);
                var widthPdf = sizePage.Height;
                var heightPdf = sizePage.Width;
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var size6X10Height = sizePDF.Height;
                var size6X10Width = sizePDF.Width;
                float scaleHeight = size6X10Height / widthPdf;
                float scaleWidth = size6X10Width / heightPdf;

                // Rotate swaps width and height, giving a landscape page 566.93 pt wide and 283.46
                // pt tall.
                var document = new iTextSharp.text.Document(sizePDF.Rotate(), 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                int _count = reader.NumberOfPages;
                int divisor = 0;
                // Values of 1 or less, including 0 and negatives, skip the division, so there is
                // never a division by zero.
                if (multiguias > 1)
                {
                    // Integer division drops the remainder. For example, 7 pages and 2 labels give
                    // 3, which takes the every-third-page branch and keeps pages 3 and 6.
                    divisor = _count / multiguias;
                }
                else
                {
                    divisor = _count;
                }

                //Separate Pages                
                if (divisor % 2 == 0)
                {
                    //Guias de 2 en 2
                    for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                    {
                        // Evenness is tested before multiples of 3. A divisor of 6 therefore keeps
                        // every second page, and a divisor of 0 (fewer pages than labels) also
                        // lands here. Selection uses the absolute page number, so 4 pages keep
                        // pages 2 and 4.
                        if (i % 2 == 0)
                        {
                            document.NewPage();
                            PdfImportedPage page = writer.GetImportedPage(reader, i);
                            Image image = Image.GetInstance(page);
                            // The 180° turn keeps the same footprint. The 90% image is then placed
                            // with its lower-left corner at (60, 20) pt on the landscape page.
                            image.RotationDegrees = 180;
                            image.ScalePercent(90f);
                            image.SetAbsolutePosition(60, 20);
                            document.Add(image);
                        }
                    }
                }
                else if (divisor % 3 == 0)
                {
                    //Guias de 3 en 3
                    for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                    {
                        // Keeps pages 3, 6, 9 and so on. Pages after the last multiple of 3 are
                        // dropped: with 7 pages, page 7 is not kept.
                        if (i % 3 == 0)
                        {
                            document.NewPage();
                            PdfImportedPage page = writer.GetImportedPage(reader, i);
                            Image image = Image.GetInstance(page);
                            image.RotationDegrees = 180;
                            image.ScalePercent(90f);
                            image.SetAbsolutePosition(60, 20);
                            document.Add(image);
                        }

                    }
                }
                else
                {
                    //Guias de 1 en 1
                    // When divisor is neither even nor a multiple of 3 (1, 5, 7 …), every page is kept.
                    for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                    {
                        document.NewPage();
                        PdfImportedPage page = writer.GetImportedPage(reader, i);
                        Image image = Image.GetInstance(page);
                        image.RotationDegrees = 180;
                        image.ScalePercent(90f);
                        image.SetAbsolutePosition(60, 20);
                        document.Add(image);
                    }
                }
                document.Close();
                fileStream.Close();
                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Uses the same page selection and landscape 20×10 cm page as ManipulatePdfExpressT1. Each
        /// kept page is turned 180°, shrunk to 68% and placed at (60, −28) pt, so the bottom 28 pt
        /// of the placed image fall below the page. Returns "0" on failure.
        /// </summary>
        public string ManipulatePdfPaqueteExpress(string origenBase64, string sale_order_id, int multiguias)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePage = reader.GetPageSize(1);
                var widthPdf = sizePage.Height;
                var heightPdf = sizePage.Width;
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var size6X10Height = sizePDF.Height;
                var size6X10Width = sizePDF.Width;
                float scaleHeight = size6X10Height / widthPdf;
                float scaleWidth = size6X10Width / heightPdf;


                var document = new iTextSharp.text.Document(sizePDF.Rotate(), 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                int _count = reader.NumberOfPages;
                int divisor = 0;
                if (multiguias > 1)
                {
                    // For example, 9 pages and 3 labels give 3, so pages 3, 6 and 9 are kept. 8
                    // pages and 2 labels give 4, so pages 2, 4, 6 and 8 are kept.
                    divisor = _count / multiguias;
                }
                else
                {
                    divisor = _count;
                }

                //Separate Pages                
                if (divisor % 2 == 0)
                {
                    //Guias de 2 en 2
                    for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                    {
                        if (i % 2 == 0)
                        {
                            document.NewPage();
                            PdfImportedPage page = writer.GetImportedPage(reader, i);
                            Image image = Image.GetInstance(page);
                            image.RotationDegrees = 180;
                            // A 4×6 in source at 68% is about 195.8×293.8 pt. From y = −28 it
                            // reaches about 265.8 pt, inside the 283.46 pt landscape height.
                            image.ScalePercent(68f);
                            image.SetAbsolutePosition(60, -28);
                            document.Add(image);
                        }
                    }
                }
                else if (divisor % 3 == 0)
                {
                    //Guias de 3 en 3
                    for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                    {
                        if (i % 3 == 0)
                        {
                            document.NewPage();
                            PdfImportedPage page = writer.GetImportedPage(reader, i);
                            Image image = Image.GetInstance(page);
                            image.RotationDegrees = 180;
                            image.ScalePercent(68f);
                            image.SetAbsolutePosition(60, -28);
                            document.Add(image);
                        }

                    }
                }
                else
                {
                    //Guias de 1 en 1
                    for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                    {
                        document.NewPage();
                        PdfImportedPage page = writer.GetImportedPage(reader, i);
                        Image image = Image.GetInstance(page);
                        image.RotationDegrees = 180;
                        image.ScalePercent(68f);
                        image.SetAbsolutePosition(60, -28);
                        document.Add(image);
                    }
                }
                document.Close();
                fileStream.Close();
                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;
            }
            catch (Exception)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Turns every page 90°, scales it to 90% and places it at the origin of a portrait 10×20
        /// cm page. Returns "0" on failure.
        /// </summary>
        public string ManipulatePdfSendex(string origenBase64, string sale_order_id, int multiguias)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var document = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    // The rotation swaps the image's footprint. A 432×288 pt landscape source ends
                    // up 259.2 pt wide and 388.8 pt tall after scaling, which fits the 283.46 pt
                    // width.
                    image.RotationDegrees = 90;
                    image.ScalePercent(90f);
                    image.SetAbsolutePosition(0, 0);
                    document.Add(image);

                }

                document.Close();
                fileStream.Close();

                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);

                return tecnica;
            }
            catch (Exception )
            {
                fileStream?.Close();

                return "0";

            }
        }

        /// <summary>
        /// Chooses the scale from page 1's width: a page wider than 10 cm is placed at 80%,
        /// otherwise at 50%. Both branches put the lower-left corner at (0, 100) pt on a portrait
        /// 10×20 cm page. Has no try/catch, so failures throw to the caller.
        /// </summary>
        public string ManipulatePdfUPST1(string origenBase64, string sale_order_id)
        {
            string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
            Rectangle sizePage = reader.GetPageSize(1);
            var widthPdf = sizePage.Height;
            var heightPdf = sizePage.Width;
            bool isVerticalPage = heightPdf > CmAUnits(10);
            if (isVerticalPage)
            {

                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var size6X10Height = sizePDF.Height;
                var size6X10Width = sizePDF.Width;
                float scaleHeight = size6X10Height / widthPdf;
                float scaleWidth = size6X10Width / heightPdf;

                iTextSharp.text.Document doc = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                FileStream fileStream = new FileStream(pdfFilePath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);
                writer.StrictImageSequence = true;

                doc.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    doc.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(page);
                    // A 288×432 pt source becomes 230.4×345.6 pt, so its top sits at 445.6 pt.
                    image.ScalePercent(80f);
                    image.SetAbsolutePosition(0, 100);
                    doc.Add(image);
                }
                doc.Close();
                fileStream.Close();
            }
            else
            {
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var size6X10Height = sizePDF.Height;
                var size6X10Width = sizePDF.Width;
                float scaleHeight = size6X10Height / widthPdf;
                float scaleWidth = size6X10Width / heightPdf;

                iTextSharp.text.Document doc = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                FileStream fileStream = new FileStream(pdfFilePath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);
                writer.StrictImageSequence = true;

                doc.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    doc.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(page);
                    // A 200×300 pt source becomes 100×150 pt, a quarter of its original area.
                    image.ScalePercent(50f);
                    image.SetAbsolutePosition(0, 100);
                    doc.Add(image);
                }
                doc.Close();
                fileStream.Close();
            }

            byte[] bytes = File.ReadAllBytes(pdfFilePath);
            string tecnica = Convert.ToBase64String(bytes);
            return tecnica;
        }

        /// <summary>
        /// Places every page at 90% with its lower-left corner 15 pt left of the page edge, so a 15
        /// pt strip on the left of each label is outside the page. Returns "0" on failure.
        /// </summary>
        public string ManipulatePdfDHL(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var document = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    image.ScalePercent(90f);
                    image.SetAbsolutePosition(-15, 0);
                    document.Add(image);
                }

                document.Close();
                fileStream.Close();

                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;

            }
            catch (Exception )
            {
                fileStream?.Close();

                return "0";


            }
        }
        /// <summary>
        /// Dividing by 2.54 gives inches, and multiplying by 72 gives points. So 10 cm is 283.46
        /// pt, 11 cm is 311.81 pt and 20 cm is 566.93 pt.
        /// </summary>
        private float CmAUnits(float cm)
        {
            // 72 points per inch                
            return (cm / 2.54f) * 72f;
        }
        /// <summary>
        /// Copies every page at full size to the lower-left corner of a portrait 10×20 cm page.
        /// Source content beyond 283.46 pt wide or 566.93 pt tall extends past the page edge.
        /// Returns "0" on failure.
        /// </summary>
        public string ManipulatePdfRedPack(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var document = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    image.ScalePercent(100f);
                    image.SetAbsolutePosition(0, 0);
                    document.Add(image);
                }

                document.Close();
                fileStream.Close();

                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;

            }
            catch (Exception )
            {
                fileStream?.Close();

                return "0";


            }
        }
        /// <summary>
        /// Decides once whether page 1 is wider than 11 cm (311.81 pt). Every page is then placed
        /// at 90% if so and at 98% if not, both at (0, 100) pt. A 300 pt wide source is not wider,
        /// so it is drawn at 98% as 294 pt and overhangs the 283.46 pt page by about 10.5 pt.
        /// Returns "0" on failure.
        /// </summary>
        public string ManipulatePdfAMPM(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePage = reader.GetPageSize(1);
                var widthPdf = sizePage.Height;
                var heightPdf = sizePage.Width;
                // Computed from page 1 only and applied to every page in the loop below.
                bool isVerticalPage = heightPdf > CmAUnits(11);
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var size6X10Height = sizePDF.Height;
                var size6X10Width = sizePDF.Width;
                float scaleHeight = size6X10Height / widthPdf;
                float scaleWidth = size6X10Width / heightPdf;

                var document = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    if (isVerticalPage)
                    {
                        image.ScalePercent(90f);
                        image.SetAbsolutePosition(0, 100);
                    }
                    else
                    {
                        image.ScalePercent(98f);
                        image.SetAbsolutePosition(0, 100);
                    }

                    document.Add(image);
                }

                document.Close();
                fileStream.Close();

                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;

            }
            catch (Exception )
            {
                fileStream?.Close();

                return "0";


            }
        }
        /// <summary>
        /// Turns every page 90° and scales it to 90%, like ManipulatePdfSendex, but lifts the image
        /// 50 pt from the bottom of the portrait 10×20 cm page. Returns "0" on failure.
        /// </summary>
        public string ManipulatePdf99Min(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var document = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    image.RotationDegrees = 90;
                    image.ScalePercent(90f);
                    image.SetAbsolutePosition(0, 50);
                    document.Add(image);
                }

                document.Close();
                fileStream.Close();

                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;

            }
            catch (Exception )
            {
                fileStream?.Close();

                return "0";


            }
        }
        /// <summary>
        /// Uses the same placement as ManipulatePdfDHL: 90% scale, lower-left corner at (−15, 0) pt
        /// on a portrait 10×20 cm page, and "0" on failure.
        /// </summary>
        public string ManipulatePdfEstafeta(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var document = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    image.ScalePercent(90f);
                    image.SetAbsolutePosition(-15, 0);
                    document.Add(image);
                }

                document.Close();
                fileStream.Close();

                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;

            }
            catch (Exception )
            {
                fileStream?.Close();

                return "0";


            }
        }
        /// <summary>
        /// Wraps the PNG that _GetLabelWM saves into a one-page 10×20 cm PDF, scaled to 35% with
        /// its lower-left corner 2 pt left of the edge, and returns the PDF as Base64. Returns "0"
        /// if the PNG is missing or cannot be loaded. The PNG stays on disk.
        /// </summary>
        public string CreatePDFWalmart(string tracking_number, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                // Must match the name _GetLabelWM writes, which is built from the same two
                // arguments.
                string pngFilePath = @"C:\MerchantExport\guias\" + tracking_number + "_" + sale_order_id + ".png";
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                iTextSharp.text.Document doc = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);
                writer.StrictImageSequence = true;
                doc.Open();
                doc.NewPage();
                // iText takes the image size from the PNG. At 35%, an image taken as 800 pt wide
                // becomes 280 pt, just inside the 283.46 pt page.
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(pngFilePath);
                image.ScalePercent(35f);
                image.SetAbsolutePosition(-2, 0);
                doc.Add(image);
                doc.Close();
                fileStream.Close();
                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;
            }
            catch (Exception )
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Reads the label endpoint from m_configuration, appends tracking_number, and downloads
        /// the label with the Login token. It saves the label as a PNG and then hands off to
        /// CreatePDFWalmart. Returns null when one of its own steps throws, for instance with no
        /// configuration row or no prior Login. Returns "0" when CreatePDFWalmart fails, so callers
        /// meet both values.
        /// </summary>
        public string _GetLabelWM(string tracking_number, string sale_order_id)
        {
            clsConexion connection = new clsConexion();
            string url = string.Empty;
            try
            {
                // The parameter array is empty because the query has no placeholders and reads one
                // fixed configuration name. Only the first row's value is used.
                DataTable dt = connection.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_WM_PANGEA_LABEL'", new MySqlConnector.MySqlParameter[] { }, CommandType.Text);
                DataRow row = dt.Rows[0];

                url = row["value"].ToString();
                // tracking_number is appended directly, so the configured value has to end exactly
                // where the tracking number belongs.
                var client = new RestClient(url + tracking_number);
                var request = new RestRequest("", Method.GET);
                request.AddHeader("Authorization", "Basic <WALMART_CLIENT_CREDENTIALS_BASE64>");
                // login is read here, so Login must have succeeded on this instance. Otherwise the
                // NullReferenceException is caught and the method returns null.
                request.AddHeader("WM_SEC.ACCESS_TOKEN", login.access_token);
                request.AddHeader("WM_CONSUMER.CHANNEL.TYPE", "<WALMART_CONSUMER_CHANNEL_TYPE>");
                request.AddHeader("WM_SVC.NAME", "Walmart Marketplace");
                request.AddHeader("WM_QOS.CORRELATION_ID", "1234hfvgtr");
                request.AddHeader("WM_MARKET", "mx");
                request.AddHeader("Cookie", "TS01f4281b=<WALMART_COOKIE_VALUE>");
                // The bytes are saved unchanged to the PNG path that CreatePDFWalmart reads,
                // without checking what the response contains.
                var content = client.DownloadData(request);
                string path = @"C:\MerchantExport\guias\" + tracking_number + "_" + sale_order_id + ".png";
                File.WriteAllBytes(path, content);
                return CreatePDFWalmart(tracking_number, sale_order_id);
            }
            catch (Exception )
            {
                return null;
            }

        }
        /// <summary>
        /// Places every page at 90% with its lower-left corner at (5, 20) pt on a portrait 10×20 cm
        /// page. Returns the saved file as Base64, or "0" on failure.
        /// </summary>
        public string ManipulatePdfWM(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string pdfFilePath = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle sizePDF = new Rectangle(CmAUnits(10), CmAUnits(20));
                var document = new iTextSharp.text.Document(sizePDF, 0, 0, 0, 0);
                fileStream = new FileStream(pdfFilePath, FileMode.Create);
                var writer = PdfWriter.GetInstance(document, fileStream);
                writer.StrictImageSequence = true;
                document.Open();
                for (int i = 1, length = reader.NumberOfPages; i <= length; i++)
                {
                    document.NewPage();
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    Image image = Image.GetInstance(page);
                    image.ScalePercent(90f);
                    image.SetAbsolutePosition(5, 20);
                    document.Add(image);
                }

                document.Close();
                fileStream.Close();

                byte[] bytes = File.ReadAllBytes(pdfFilePath);
                string tecnica = Convert.ToBase64String(bytes);
                return tecnica;

            }
            catch (Exception )
            {
                fileStream?.Close();
                return "0";
            }
        }
    }
}
