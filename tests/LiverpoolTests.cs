// Liverpool, Coppel and Total Play (mdlLiverpool, mdlTotal_Play): jobs L1-L6 against the Mirakl stand-ins, the
// Liverpool logistics stand-in and MariaDB, then the rules they rest on. Ids and references start with 5.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MerchantBLLWPF.Modelos;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MerchantTests
{
    public class LiverpoolTests
    {
        /// <summary>
        /// xUnit creates the class once per test, so every test gets a fresh mdlLiverpool and no
        /// state carries over between tests.
        /// </summary>
        private readonly mdlLiverpool lp = new mdlLiverpool();

        // The code writes its labels under C:\MerchantExport\guias, a folder relative to the run under Mono.
        public LiverpoolTests() { Directory.CreateDirectory("C:/MerchantExport/guias"); }

        /// <summary>
        /// The path uses backslashes and the sale order id as the file name, as the label methods
        /// write it, so the test can read back the same file.
        /// </summary>
        private static string Archivo(int so) => @"C:\MerchantExport\guias\" + so + ".pdf";

        /// <summary>
        /// With the defaults, comments are empty, customer_id is 0 and pack_id is NULL; the DHL
        /// tests pass a customer and the Total Play tests a pack.
        /// </summary>
        private static void Orden(int so, string referencia, string comentarios = "", int cliente = 0, string pack = null)
        {
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number, comments, customer_id, pack_id) VALUES (@p0, @p1, @p2, @p3, @p4)",
                so, referencia, comentarios, cliente, pack);
        }

        /// <summary>The carrier's id; its tracking page takes the number in place of #tracking.</summary>
        private static int Carrier(string nombre)
        {
            // Ids from 5001 up, clear of the ones other tests give their carriers.
            Bd.Consulta("INSERT INTO carrier (carrier_id, carrier_name, tracking_url) SELECT n.id, @p0, @p1 FROM (SELECT GREATEST(5000, IFNULL(MAX(carrier_id), 0)) + 1 AS id FROM carrier) n " +
                "WHERE NOT EXISTS (SELECT 1 FROM carrier WHERE carrier_name = @p0)", nombre, "https://rastreo.example/" + nombre + "?guia=#tracking");
            // The insert takes the larger of 5000 and the highest carrier_id, plus one: on an
            // empty table the id is 5001, and if the highest is 5003 it is 5004. NOT EXISTS makes
            // repeat calls do nothing, so a carrier name keeps one row.
            Bd.Consulta("UPDATE carrier SET tracking_url = @p1 WHERE carrier_name = @p0 AND (tracking_url IS NULL OR tracking_url NOT LIKE '%#tracking%')",
                nombre, "https://rastreo.example/" + nombre + "?guia=#tracking");
            // This update gives a row created elsewhere a link with the #tracking placeholder, and
            // leaves a link that already has one as it is.
            return Convert.ToInt32(Bd.Valor("SELECT carrier_id FROM carrier WHERE carrier_name = @p0", nombre));
        }

        /// <summary>A PDF whose pages have these sizes (width, height, width, height...), as base64.</summary>
        private static string Pdf(params float[] medidas)
        {
            // The first pair of sizes opens the document; SetPageSize before each NewPage gives
            // every page its own size.
            MemoryStream ms = new MemoryStream();
            Document doc = new Document(new Rectangle(medidas[0], medidas[1]));
            PdfWriter.GetInstance(doc, ms);
            doc.Open();
            for (int i = 0; i < medidas.Length; i += 2)
            {
                doc.SetPageSize(new Rectangle(medidas[i], medidas[i + 1]));
                doc.NewPage();
                // A page with no content is not written by iText, so each page gets a paragraph; i
                // counts by twos, so the texts are "Guia 0", "Guia 2" and so on.
                doc.Add(new Paragraph("Guia " + i));
            }
            doc.Close();
            return Convert.ToBase64String(ms.ToArray());
        }

        private static PdfReader Lee(string b64) => new PdfReader(Convert.FromBase64String(b64));

        /// <summary>The first placement matrix (cm) of a page: scale, rotation and position, rounded.</summary>
        private static string Matriz(string b64, int pagina = 1)
        {
            // Finds the first six numbers followed by the PDF "cm" operator in the page's content
            // stream; in the PDF standard these are a b c d e f of the placement matrix.
            Match m = Regex.Match(Encoding.ASCII.GetString(Lee(b64).GetPageContent(pagina)), @"((?:-?[\d.]+ ){6})cm");
            // Each operand is rounded to two places with the invariant culture, so "0.90000"
            // becomes "0.9"; the tests compare these strings as prefixes or in full.
            return string.Join(" ", m.Groups[1].Value.Trim().Split(' ').Select(v => Math.Round(double.Parse(v, System.Globalization.CultureInfo.InvariantCulture), 2).ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>The order's pcg_request rows: request_str, response_str, purchase_order_id, source.</summary>
        private static string[][] Log(int so) =>
            Bd.Consulta("SELECT request_str, response_str, purchase_order_id, source FROM pcg_request WHERE sale_order_id = @p0 ORDER BY id", so)
                .Rows.Cast<System.Data.DataRow>().Select(r => r.ItemArray.Select(v => v.ToString()).ToArray()).ToArray();

        // L1: the tracking goes to the Liverpool and Coppel orders, which then ship; the reference is cut 14 -> 12.
        [Fact]
        public void L1_PublicaGuiaYMarcaEnviado()
        {
            // The remote orders are stored under 12-character ids, while the calls below pass
            // 14-character references ending in "99".
            Mundo.Pon("liverpool", "500101LP0001", new { order_id = "500101LP0001", order_state = "SHIPPING" });
            Mundo.Pon("coppel", "500102CP0001", new { order_id = "500102CP0001", order_state = "SHIPPING" });

            // The trailing "99" must be cut from the reference, or these calls would not reach the
            // 12-character order placed above.
            Assert.True(lp.ConfirmShippingTrackingNumberLP("500101LP000199", "TRK500101", "DHL", "500101"));
            Assert.True(lp.ConfirmShippingLP("500101LP000199", "500101"));
            Assert.True(lp.ConfirmShippingTrackingNumberCoppel("500102CP000199", "TRK500102", "500102"));
            Assert.True(lp.ConfirmShippingCoppel("500102CP000199", "500102"));

            JToken liverpool = Mundo.Toma("liverpool", "500101LP0001"), coppel = Mundo.Toma("coppel", "500102CP0001");
            Assert.Equal(new[] { "TRK500101", "DHL", "SHIPPED" }, new[] { (string)liverpool["shipping_tracking"], (string)liverpool["shipping_carrier_code"], (string)liverpool["order_state"] });
            Assert.Equal(new[] { "TRK500102", "fedex", "FEDEX", "SHIPPED" }, new[] { (string)coppel["shipping_tracking"], (string)coppel["shipping_carrier_code"], (string)coppel["shipping_company"], (string)coppel["order_state"] });
            string[][] log = Log(500101);
            Assert.Equal(2, log.Length);
            // Skip(2) keeps purchase_order_id and source; both rows must carry the cut reference
            // and the source spelled "LiverPool".
            Assert.All(log, f => Assert.Equal(new[] { "500101LP0001", "LiverPool" }, f.Skip(2)));
            Assert.Equal("https://liverpool-prod.mirakl.net/api/orders/500101LP0001/ship", log[1][0]);
            // Log is read twice for the same order; the second Coppel row must have an empty
            // request_str and the source "Coppel".
            Assert.Equal(new[] { "", "Coppel" }, new[] { Log(500102)[1][0], Log(500102)[1][3] });
        }

        // Liverpool carrier mapping: BigTicket and DHL have their own code, name and page; any other keeps its name.
        [Theory]
        [InlineData(500111, "BigTicket", "Liver", "Liverpool", "radar.php")]
        [InlineData(500112, "DHL", "DHL", "DHL", "dhl.com")]
        [InlineData(500113, "ESTAFETA", "ESTAFETA", "ESTAFETA", "fedex.com")]
        public void L1_MapeoDePaqueteria(int so, string carrier, string codigo, string nombre, string pagina)
        {
            // The reference is 12 characters long, so it is sent without any cut.
            string referencia = so + "LPMAP1";
            Mundo.Pon("liverpool", referencia, new { order_id = referencia, order_state = "SHIPPING" });
            Assert.True(lp.ConfirmShippingGuiasPropias(referencia, null, "G" + so, carrier, so.ToString()));
            JToken orden = Mundo.Toma("liverpool", referencia);
            Assert.Equal(new[] { codigo, nombre, "G" + so }, new[] { (string)orden["shipping_carrier_code"], (string)orden["shipping_company"], (string)orden["shipping_tracking"] });
            Assert.Contains(pagina, (string)orden["shipping_tracking_url"]);
        }

        // Only a 14-character reference loses its last two; the answer, even a 404, still gives true and is logged.
        [Theory]
        [InlineData(500121, "500121LPCUT1XX", "500121LPCUT1")]
        [InlineData(500122, "500122LPCUT1X", "500122LPCUT1X")]
        public void L1_CorteDeReferencia(int so, string referencia, string enviada)
        {
            // "500121LPCUT1XX" has 14 characters and loses the last two; "500122LPCUT1X" has 13
            // and is sent whole.
            Mundo.Pon("liverpool", enviada, new { order_id = enviada, order_state = "SHIPPING" });
            Assert.True(lp.ConfirmShippingLP(referencia, so.ToString()));
            Assert.Equal("SHIPPED", (string)Mundo.Toma("liverpool", enviada)["order_state"]);
            // The added "Z" makes a reference no order matches (15 characters kept, or 14 cut back
            // to an unknown id); the call still returns true, and the second log row keeps the
            // reply.
            Assert.True(lp.ConfirmShippingLP(referencia + "Z", so.ToString()));
            Assert.Contains("not found", Log(so)[1][1]);
        }

        // L2: the Liverpool label ZIP is merged into one PDF, written to the order's file and returned.
        [Fact]
        public void L2_DescargaYGuardaEtiqueta()
        {
            // Two "Guia" documents are expected to be merged into one PDF of two pages.
            Mundo.Pon("liverpool", "500201LP0001", new { order_id = "500201LP0001", documents = new[] { new { type = "Guia", file_name = "a.pdf" }, new { type = "Guia", file_name = "b.pdf" } } });
            string b64 = lp.GetLabel("500201LP000101", "500201", "FEDEX");
            Assert.Equal(2, Lee(b64).NumberOfPages);
            Assert.Equal(b64, Convert.ToBase64String(File.ReadAllBytes(Archivo(500201))));

            // GetLabelPDFLP reads tracking_base64 back from sale_order_tracking_number; order
            // 500202 has no row, so it gives null.
            Bd.Consulta("INSERT INTO sale_order_tracking_number (sale_order_id, tracking_number, tracking_base64, date_created) VALUES (500201, 'T500201', @p0, NOW())", b64);
            Assert.Equal(b64, lp.GetLabelPDFLP("500201"));
            Assert.Null(lp.GetLabelPDFLP("500202"));
        }

        // ZIP entries: DHL takes the first PDF, UPS the GIF, printer-language entries are joined with $|$,
        // several PDFs are merged, Coppel takes its first PDF, and no document gives "0".
        [Theory]
        [InlineData(500211, "GetLabel", "DHL", "a.pdf,b.pdf", "pdf 1", null)]
        [InlineData(500212, "GetLabelZPLNew", "UPS", "u.gif", "GIF89a", false)]
        [InlineData(500213, "GetLabelZPLNew", "FEDEX", "z.pdf:^XA1^XZ,y.pdf:^XA2^XZ", "^XA1^XZ|^XA2^XZ|", false)]
        [InlineData(500214, "GetLabelZPL", "FEDEX", "a.pdf,b.pdf", "pdf 2", true)]
        [InlineData(500215, "CreateLabelZPLBigTicket", "DHL", "z.pdf:^XA3^XZ,a.pdf", "^XA3^X", false)]
        [InlineData(500216, "GetLabelCoppel", "", "a.pdf,b.pdf", "pdf 1", null)]
        [InlineData(500217, "GetLabel", "FEDEX", "", "0", null)]
        public void L2_EntradasDelZip(int so, string metodo, string carrier, string entradas, string esperado, bool? esPdf)
        {
            string referencia = so + "LPZIP1";
            // An entry written as "name:zpl" becomes a document with a zpl field; one without a
            // colon has only a file name.
            object[] documentos = entradas.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split(':'))
                .Select(e => e.Length > 1 ? (object)new { type = "Guia", file_name = e[0], zpl = e[1] } : new { type = "Guia", file_name = e[0] }).ToArray();
            // GetLabelCoppel needs documents typed SHIPPING_LABEL and placed with the Coppel
            // orders, so the entries are retyped and the store is chosen here.
            if (metodo == "GetLabelCoppel")
                documentos = documentos.Select(d => (object)new { type = "SHIPPING_LABEL", file_name = (string)JObject.FromObject(d)["file_name"] }).ToArray();
            Mundo.Pon(metodo == "GetLabelCoppel" ? "coppel" : "liverpool", referencia, new { order_id = referencia, documents = documentos });

            // The ref flag lets a method report whether its result is a PDF; esPdf null marks the
            // methods that do not take it.
            bool pdf = false;
            string r = metodo == "GetLabel" ? lp.GetLabel(referencia, so.ToString(), carrier)
                : metodo == "GetLabelCoppel" ? lp.GetLabelCoppel(referencia, so.ToString())
                : metodo == "GetLabelZPLNew" ? lp.GetLabelZPLNew(referencia, so.ToString(), carrier, ref pdf)
                : metodo == "GetLabelZPL" ? lp.GetLabelZPL(referencia, so.ToString(), carrier, ref pdf)
                : lp.CreateLabelZPLBigTicket(referencia, so.ToString(), carrier, ref pdf);

            // "0" is kept as it is; a "$|$"-joined result is split and each decoded part gets "|"
            // after it; a PDF shows as "pdf" and its page count; anything else shows its first six
            // characters, e.g. "GIF89a".
            string visto = r == "0" ? "0"
                : r.Contains("$|$") ? string.Concat(r.Split(new[] { "$|$" }, StringSplitOptions.RemoveEmptyEntries).Select(p => Encoding.ASCII.GetString(Convert.FromBase64String(p)) + "|"))
                : Encoding.ASCII.GetString(Convert.FromBase64String(r)).StartsWith("%PDF") ? "pdf " + Lee(r).NumberOfPages
                : Encoding.ASCII.GetString(Convert.FromBase64String(r)).Substring(0, 6);
            Assert.Equal(esperado, visto);
            if (esPdf != null)
                Assert.Equal(esPdf, pdf);
        }

        // L3: the Coppel order's tracking number is read, recorded in shipping_label_info and logged.
        [Fact]
        public void L3_LeeGuiaCoppel()
        {
            // The remote order gives the tracking number, the carrier and a service type, which
            // must all reach shipping_label_info.
            Mundo.Pon("coppel", "500301CP0001", new { order_id = "500301CP0001", shipping_tracking = "794500301", shipping_company = "FEDEX", shipping_type_code = "STD" });
            string referencia = "500301CP000199", carrier = "", so = "500301";
            // All three arguments are ref: the reference comes back cut to 12 characters and the
            // carrier is filled from shipping_company.
            Assert.Equal("794500301", lp._gettrackignumberCoppel(ref referencia, ref carrier, ref so));
            Assert.Equal(new[] { "500301CP0001", "FEDEX" }, new[] { referencia, carrier });
            // The stored row must read tracking, carrier, service type and shipment_type 1, in
            // this order.
            Assert.Equal("794500301|FEDEX|STD|1", string.Join("|", Bd.Consulta("SELECT tracking_number, carrier_name, service_type, shipment_type FROM shipping_label_info WHERE sale_order_id = 500301").Rows[0].ItemArray));
            string[] log = Log(500301).Single();
            Assert.Equal("https://coppel.mirakl.net/api/orders?order_ids=500301CP0001", log[0]);
            Assert.Contains("794500301", log[1]);
        }

        // An order still without tracking gives "" and records no label; the reply and then the failure are logged.
        [Fact]
        public void L3_SinGuiaNoInserta()
        {
            Mundo.Pon("coppel", "500311CP0001", new { order_id = "500311CP0001" });
            string referencia = "500311CP0001", carrier = "X", so = "500311";
            // With no shipping_tracking the result is "", and the carrier passed in must stay "X".
            Assert.Equal("", lp._gettrackignumberCoppel(ref referencia, ref carrier, ref so));
            Assert.Equal("X", carrier);
            Assert.Equal(0L, Convert.ToInt64(Bd.Valor("SELECT COUNT(*) FROM shipping_label_info WHERE sale_order_id = 500311")));
            // Two log rows are expected, the reply and then the failure, although no label row is
            // written.
            Assert.Equal(2, Log(500311).Length);
        }

        private static void OrdenLogistica(int so, string calle)
        {
            // The comment text is expected to reach the logistics record as the street reference;
            // the reference is cut to "500401LPLO" for the remisión.
            Orden(so, so + "LPLOG0001", "Entre calle A y B");
            // The zip code has spaces around it and must reach the record trimmed to "50000"; the
            // street is set per test, and an empty one is the ERR case.
            Bd.Consulta("UPDATE sale_order_header SET shipping_recipient='Ana Pérez', shipping_address1=@p1, shipping_address2='12', shipping_city='Toluca', shipping_state='México', shipping_zipcode=' 50000 ', shipping_neighborhood='Centro', shipping_municipality='Toluca', shipping_phone='7221234567' WHERE sale_order_id=@p0", so, calle);
            Bd.Consulta("INSERT INTO sale_order_detail (sale_order_id, product_id, quantity) VALUES (@p0, 500401, 1)", so);
            // INSERT IGNORE lets several tests share this product and warehouse; weight 12.00 must
            // be sent as "12", while length 30.50 keeps its two decimals.
            Bd.Consulta("INSERT IGNORE INTO product (product_id, seller_sku, name, product_name, weight, height, width, length) VALUES (500401, 'SKU500401', 'Silla', 'Silla', 12.00, 10.00, 20.00, 30.50)");
            Bd.Consulta("INSERT IGNORE INTO warehouse (warehouse_id, contact_name, address_1, address_2, city, state, zipcode) VALUES (500401, 'Almacén', 'Calle 1', 'Cuautitlán', 'Cuautitlán', 'México', '54800')");
            // Adds a status code for the FEDEX carrier only when that carrier has none yet, so
            // calling this twice does not add a second row.
            Bd.Consulta("INSERT INTO status_code (carrier_id, status_code, status_code_name) SELECT @p0, 'FDX', 'Fedex' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM status_code WHERE carrier_id = @p0)", Carrier("FEDEX"));
        }

        // L4: the shipment and its label are registered with Liverpool logistics; the order gets its pack_id.
        [Fact]
        public void L4_RegistraEnvioLogistica()
        {
            OrdenLogistica(500401, "Av. Juárez 5");
            string etiqueta = Pdf(288, 432);
            // The label is a 288 x 432 point page; the last argument, "7", is the user id under
            // which the response is saved as an order comment.
            AttributosResponseShippingLavelLP r = lp.ConfirmacionShippingLavelLP("500401", "794500401", etiqueta, "500401LPLOG0001", "500401", "1", "500401", "FEDEX", "LP500401", "7");

            Assert.Equal("OK", r.TipoRespuesta);
            // The record is looked up under the same id that must end up in the order's pack_id.
            JToken registro = Mundo.Toma("liverpool-logistica", "500401LPLO0000012425");
            Assert.Equal(new[] { "500401LPLO", "PRODMKPLPLO", "072", "12", "30.50", "50000", "794500401", etiqueta },
                new[] { "hdr.remitente.remision", "hdr.remitente.id_peticion", "hdr.destinatario.lada_cliente", "articulos[0].peso", "articulos[0].largo", "hdr.destinatario.cp_cliente", "guiaid", "etiqueta" }
                    .Select(c => (string)registro.SelectToken(c)));
            Assert.Equal("500401LPLO0000012425", Bd.Valor("SELECT pack_id FROM sale_order_header WHERE sale_order_id = 500401"));
            // The comment must be the full text returned in r.Respuesta.
            Assert.Equal(r.Respuesta, Bd.Valor("SELECT comments FROM sale_order_comments WHERE sale_order_id = 500401 AND user_id = 7"));
            // Single() requires exactly one log row, with the 10-character remisión as
            // purchase_order_id and "Liverpool" as source.
            string[] log = Log(500401).Single();
            Assert.Equal(new[] { "500401LPLO", "Liverpool" }, log.Skip(2));
            Assert.Contains("\"OK\"", log[1]);
        }

        // An ERR answer leaves only the comment: no pack_id and no log row.
        [Fact]
        public void L4_ErrSoloComenta()
        {
            // The empty street is expected to make the logistics side answer ERR, naming
            // calle_cliente in the message.
            OrdenLogistica(500411, "");
            AttributosResponseShippingLavelLP r = lp.ConfirmacionShippingLavelLP("500411", "794500411", Pdf(288, 432), "500411LPLOG0001", "500401", "1", "500401", "FEDEX", "LP500411", "7");
            Assert.Equal("ERR", r.TipoRespuesta);
            Assert.Contains("calle_cliente", (string)Bd.Valor("SELECT comments FROM sale_order_comments WHERE sale_order_id = 500411"));
            Assert.Equal(DBNull.Value, Bd.Valor("SELECT pack_id FROM sale_order_header WHERE sale_order_id = 500411"));
            // After ERR nothing is logged and pack_id stays NULL; only the comment remains.
            Assert.Empty(Log(500411));
        }

        // L5: a Liverpool label is laid rotated at 90% on 10x20 cm, its last page dropped and a Click & Collect page added;
        // the Redpack layout stamps the Liverpool image on each page, also when it lays the same order again.
        [Fact]
        public void L5_AcomodaEtiqueta()
        {
            // This comment text is what adds the Click & Collect page, whose content must contain
            // the order's reference.
            Orden(500501, "500501LP0001", "Pedido Click & Collect in Liverpool Store");
            // Two pages go in: the last is dropped and the Click & Collect page added, so two
            // pages come out.
            string r = lp.ManipulatePdf(Pdf(288, 432, 288, 432), "500501");
            PdfReader pdf = Lee(r);
            Assert.Equal(2, pdf.NumberOfPages);
            Assert.Equal(new[] { 283.46f, 566.93f }, new[] { pdf.GetPageSize(1).Width, pdf.GetPageSize(1).Height }.Select(v => (float)Math.Round(v, 2)));
            // "0 0.9 -0.9 0" is a 90° rotation at scale 0.9 in the placement matrix.
            Assert.StartsWith("0 0.9 -0.9 0", Matriz(r));
            Assert.Contains("500501LP0001", Encoding.GetEncoding(1252).GetString(pdf.GetPageContent(2)));
            Assert.Equal(r, Convert.ToBase64String(File.ReadAllBytes(Archivo(500501))));

            // The first Redpack call leaves a file for order 500502; the second must still stamp
            // the image on each of its two pages, not reuse that file.
            lp.ManipulatePdfRedpack(Pdf(288, 432), "500502");
            PdfReader redpack = Lee(lp.ManipulatePdfRedpack(Pdf(288, 432, 288, 432), "500502"));
            Assert.All(Enumerable.Range(1, 2), p =>
            {
                // A page passes when any XObject in its resources has Subtype Image.
                PdfDictionary xo = redpack.GetPageN(p).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject);
                Assert.Contains(xo.Keys, k => PdfName.Image.Equals(xo.GetAsStream(k).Get(PdfName.Subtype)));
            });
            Assert.Equal(2, redpack.NumberOfPages);
        }

        // Coppel FedEx layout: landscape letter unrotated, other wide landscape 270°, portrait by height, narrow pages.
        [Theory]
        [InlineData(792, 612, "0.95 0 0 0.95 -30 -30")]
        [InlineData(600, 400, "0 -0.95 0.95 0")]
        [InlineData(400, 576, "1 0 0 1 0 -60")]
        [InlineData(400, 432, "0.95 0 0 0.95 0 120")]
        [InlineData(400, 700, "1 0 0 1 0 0")]
        [InlineData(280, 400, "0.95 0 0 0.95 10 10")]
        public void L5_FedexCoppelPorMedida(float ancho, float alto, string matriz)
        {
            // Each size picks a different rotation, scale and offset, and the start of the matrix
            // is checked; for example a 600 x 400 page must turn to "0 -0.95 0.95 0".
            Assert.StartsWith(matriz, Matriz(lp.ManipulatePdfFedexCoppel(Pdf(ancho, alto), "500511")));
        }

        // DHL layout by customer, with two or more pages (the last is dropped); a single page keeps the default.
        [Theory]
        [InlineData(500521, 106, 288, 2, "0.9 0 0 0.9 -50 0")]
        [InlineData(500522, 102, 500, 2, "1 0 0 1 -95 0")]
        [InlineData(500523, 102, 300, 2, "0.9 0 0 0.9 10 100")]
        [InlineData(500524, 1, 288, 3, "0.9 0 0 0.9 10 0")]
        [InlineData(500525, 106, 288, 1, "0.9 0 0 0.9 10 0")]
        public void L5_DhlPorCliente(int so, int cliente, float ancho, int paginas, string matriz)
        {
            Orden(so, so + "LP", "", cliente);
            // The input is made of pages of the given width and 432 points high, repeated paginas
            // times.
            string r = lp.ManipulatePdfDHL(Pdf(Enumerable.Repeat(new[] { ancho, 432f }, paginas).SelectMany(m => m).ToArray()), so.ToString());
            Assert.Equal(matriz, Matriz(r));
            // Two or more pages lose their last one (3 give 2), while a single page stays one
            // page.
            Assert.Equal(Math.Max(1, paginas - 1), Lee(r).NumberOfPages);
        }

        // L6: Total Play gets the tracking with its link, the ship confirmation (twice: the second is a Bad Request)
        // and a shipment of the order's line.
        [Fact]
        public void L6_TotalPlay()
        {
            mdlTotal_Play tp = new mdlTotal_Play();
            // ConfirmTracking needs a carrier row to build the tracking link; without one it
            // answers ALERT.
            Carrier("FEDEX");
            // pack_id "3001" must match the remote shop_id, or the shipping calls answer ALERT.
            Orden(500601, "500601TP", pack: "3001");
            Orden(500602, "500602TP", pack: "3001");
            Mundo.Pon("totalplay", "500601TP", new { order_id = "500601TP", shop_id = "3001", order_state = "SHIPPING" });
            Mundo.Pon("totalplay", "500602TP", new { order_id = "500602TP", shop_id = "3001", order_state = "SHIPPING", order_lines = new[] { new { offer_sku = "SKU5", quantity = 2 } } });

            Assert.Equal("OK", tp.ConfirmTracking("Fedex", "794500601", "500601TP", "500601"));
            // Both confirmations must return "OK", the second even though the remote order has
            // already shipped.
            Assert.Equal(new[] { "OK", "OK" }, new[] { tp.ConfirtmShipping("500601TP", "500601"), tp.ConfirtmShipping("500601TP", "500601") });
            JToken orden = Mundo.Toma("totalplay", "500601TP");
            Assert.Equal(new[] { "794500601", "Fedex", "SHIPPED" }, new[] { (string)orden["shipping_tracking"], (string)orden["shipping_company"], (string)orden["order_state"] });
            Assert.Contains("794500601", (string)orden["shipping_tracking_url"]);

            // The arguments after the carrier and tracking number are the line's SKU and quantity,
            // which must match the order line "SKU5" with quantity 2.
            Assert.Equal("OK", tp.ConfirmMulti("500602TP", "500602", "FEDEX", "794500602", "SKU5", 2));
            orden = Mundo.Toma("totalplay", "500602TP");
            Assert.Equal(new[] { "794500602", "SKU5", "2", "SHIPPED" }, new[] { (string)orden["shipments"][0]["tracking"]["tracking_number"], (string)orden["shipments"][0]["shipment_lines"][0]["offer_sku"], orden["shipments"][0]["shipment_lines"][0]["quantity"].ToString(), (string)orden["order_state"] });
        }

        // Several labels of one order: the body joins them with ","; the link with "-" (PAQUETEXPRESS), "%2C" (REDPACK)
        // or ","; 99MINUTOS and CODIGO ENVIO send only the first.
        [Theory]
        [InlineData(500611, "PAQUETEXPRESS", "A1,B1", "A1-B1")]
        [InlineData(500612, "REDPACK", "A2,B2", "A2%2CB2")]
        [InlineData(500613, "ESTAFETA", "A3,B3", "A3,B3")]
        [InlineData(500614, "99MINUTOS", "A4", "A4")]
        public void L6_VariasGuiasPorPaqueteria(int so, string carrier, string guias, string liga)
        {
            Carrier(carrier);
            // pack_id matches the remote shop_id, so only the carrier's handling of several
            // tracking numbers decides the result.
            Orden(so, so + "TP", pack: "3001");
            Mundo.Pon("totalplay", so + "TP", new { order_id = so + "TP", shop_id = "3001", order_state = "SHIPPING" });
            // guias[1] is the digit of the case, so "A1,B1" stores A1 and B1; for 99MINUTOS, "A4"
            // still stores A4 and B4, yet only A4 may be sent.
            foreach (string g in new[] { "A", "B" })
                Bd.Consulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name) VALUES (@p0, @p1, @p2)", so, g + guias[1], carrier);

            // The tracking argument "IGNORADA" must not be sent: the numbers come from the order's
            // shipping_label_info rows.
            Assert.Equal("OK", new mdlTotal_Play().ConfirmTracking(carrier, "IGNORADA", so + "TP", so.ToString()));
            JToken orden = Mundo.Toma("totalplay", so + "TP");
            Assert.Equal(guias, (string)orden["shipping_tracking"]);
            Assert.Contains(liga, (string)orden["shipping_tracking_url"]);
        }

        // Failures give ALERT: a carrier without a row, an order of another shop, a line beyond the order's quantity.
        [Fact]
        public void L6_Alertas()
        {
            mdlTotal_Play tp = new mdlTotal_Play();
            Carrier("FEDEX");
            // pack_id "3002" differs from the remote shop "3001", which is the shop mismatch that
            // makes ConfirtmShipping answer ALERT.
            Orden(500621, "500621TP", pack: "3002");
            Mundo.Pon("totalplay", "500621TP", new { order_id = "500621TP", shop_id = "3001", order_state = "SHIPPING", order_lines = new[] { new { offer_sku = "SKU6", quantity = 1 } } });
            // A carrier name with no carrier row must answer ALERT.
            Assert.Equal("ALERT", tp.ConfirmTracking("SIN PAQUETERIA 5", "T1", "500621TP", "500621"));
            Assert.Equal("ALERT", tp.ConfirtmShipping("500621TP", "500621"));
            Bd.Consulta("UPDATE sale_order_header SET pack_id = '3001' WHERE sale_order_id = 500621");
            // The shop now matches, but 2 exceeds the line's quantity of 1, so ConfirmMulti must
            // answer ALERT.
            Assert.Equal("ALERT", tp.ConfirmMulti("500621TP", "500621", "FEDEX", "T1", "SKU6", 2));
            // None of the ALERT calls may have moved the remote order out of SHIPPING.
            Assert.Equal("SHIPPING", (string)Mundo.Toma("totalplay", "500621TP")["order_state"]);
        }
    }
}
