// Mercado Libre client (mdlMercadoLibre), jobs M1-M6, against the api.mercadolibre.com stand-in and MariaDB.
// Ids start with 4: ML orders 40000xxxxx, shipments 41000xxxxx, buyers 49xx, sale orders 400xxx.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MerchantBLLWPF.Modelos;
using Newtonsoft.Json.Linq;
using PdfDocument = UglyToad.PdfPig.PdfDocument;
using Xunit;

namespace MerchantTests
{
    public class MercadoLibreTests
    {
        /// <summary>
        /// Default carrier name for Orden. The same string comes back in shipment_provider, in the
        /// built messages and in the tracking prefix of M4, so it must match the carrier row that
        /// Orden creates.
        /// </summary>
        private const string Paqueteria = "4ML PAQUETERIA";

        // The labels folder the code writes to, for when Mono maps its backslashes to folders.
        public MercadoLibreTests() { Directory.CreateDirectory("C:/MerchantExport/guias"); }

        /// <summary>
        /// Logs in before returning the client. Tests that only call ActualizaEstatus or the PDF
        /// layouts build mdlMercadoLibre without Login.
        /// </summary>
        private static mdlMercadoLibre Ml()
        {
            mdlMercadoLibre ml = new mdlMercadoLibre();
            ml.Login();
            return ml;
        }

        // The id of the catalogue row with that name, made if missing.
        private static object Id(string tabla, string clave, string columna, string valor)
        {
            // Two statements run in one call: the insert adds the row only when no row has that
            // value, then the select reads its key back. LIMIT 1 still yields a single key if
            // duplicates already exist. The value is bound once as @p0 and used in three places,
            // and a reserved table name such as `user` must arrive already quoted.
            return Bd.Valor("INSERT INTO " + tabla + " (" + columna + ") SELECT @p0 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM " + tabla +
                " WHERE " + columna + " = @p0); SELECT " + clave + " FROM " + tabla + " WHERE " + columna + " = @p0 LIMIT 1", valor);
        }

        // An order in the DB with all the rows the status lookup joins; the ML order (and its buyer) in the outside world.
        private static int Orden(long pedido, string carrier = Paqueteria, string guia = null, long envio = 0, int cantidad = 1, long? pack = null)
        {
            // The buyer id is 4900 plus the last two digits of the order, so 4000000101 gives
            // buyer 4901. With no envio argument the shipping id is 0.
            Mundo.Pon("ml_orders", pedido.ToString(), new { id = pedido, status = "paid", pack_id = pack, buyer = new { id = 4900 + pedido % 100 },
                shipping = new { id = envio }, quantity = cantidad });
            // INSERT IGNORE keeps a row left by an earlier run instead of failing. pack_id stays
            // null unless a pack is given.
            Bd.Consulta("INSERT IGNORE INTO m_meliorder (meli_oid, buyer_id, pack_id) VALUES (@p0, @p1, @p2)", pedido.ToString(), 4900 + pedido % 100, pack?.ToString());
            object carrierId = Id("carrier", "carrier_id", "carrier_name", carrier);
            // The URL is set only while tracking_url is null, so an existing carrier keeps its
            // URL. The "#tracking" placeholder is what Liga later replaces with a guide.
            Bd.Consulta("UPDATE carrier SET tracking_url = 'https://rastreo.example/guia/#tracking' WHERE carrier_id = @p0 AND tracking_url IS NULL", carrierId);
            // The sale order id is 400000 plus the last three digits of the ML order, so
            // 4000000101 becomes 400101. Two ML orders ending in the same three digits would get
            // the same id.
            int id = 400000 + (int)(pedido % 1000);
            // The header starts with sale_order_type_id 1 and status "Nuevo", so the M1 tests can
            // see ActualizaEstatus change the type to 3. tracking_number is null unless guia is
            // passed.
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number, customer_id, user_id, sale_order_type_id, payment_id, " +
                "sale_order_status_id, carrier_id, tracking_number) VALUES (@p7, @p0, @p1, @p2, 1, @p3, @p4, @p5, @p6)", pedido.ToString(),
                Id("customer", "customer_id", "customer_name", "Cliente ML 4"), Id("`user`", "user_id", "user_name", "ml4"),
                Id("sale_order_payment_list", "payment_id", "payment_name", "Mercado Pago"), Id("sale_order_status", "sale_order_status_id", "status_name", "Nuevo"),
                carrierId, guia, id);
            return id;
        }

        private static void Envio(long envio, string estatus = "ready_to_ship", string guia = null, string logistica = "cross_docking")
        {
            // The substatus is always "printed", which is the value M1 expects in
            // shipping_substatus.
            Mundo.Pon("ml_shipments", envio.ToString(), new { id = envio, status = estatus, substatus = "printed", tracking_number = guia, logistic_type = logistica });
        }

        private static DataRow Encabezado(int sale_order_id)
        {
            // Rows[0] throws when the header is missing, so a test fails there and not on a later
            // column read.
            return Bd.Consulta("SELECT * FROM sale_order_header WHERE sale_order_id = @p0", sale_order_id).Rows[0];
        }

        // A PDF of n pages of the given size; page i reads "Pi".
        private static string Paginas(int n, float ancho = 288, float alto = 432)
        {
            // The default 288 x 432 points is a 4 x 6 inch page at 72 points per inch.
            MemoryStream ms = new MemoryStream();
            Document d = new Document(new Rectangle(ancho, alto));
            PdfWriter.GetInstance(d, ms);
            d.Open();
            for (int i = 1; i <= n; i++)
            {
                // NewPage on a document that is still empty adds no page in iTextSharp, so page i
                // holds "P" + i with no blank page first.
                d.NewPage();
                d.Add(new Paragraph("P" + i));
            }
            d.Close();
            return Convert.ToBase64String(ms.ToArray());
        }

        private static List<string> Textos(string base64)
        {
            using (PdfDocument pdf = PdfDocument.Open(Convert.FromBase64String(base64)))
                return pdf.GetPages().Select(p => p.Text).ToList();
        }

        private static string Medidas(string base64)
        {
            using (PdfDocument pdf = PdfDocument.Open(Convert.FromBase64String(base64)))
                return string.Join(" ", pdf.GetPages().Select(p => Math.Round(p.Width) + "x" + Math.Round(p.Height)));
        }

        private static string Plantilla(string nombre)
        {
            // The cast returns null for a missing template, and the Replace calls in the tests
            // would then throw.
            return (string)Bd.Valor("SELECT value FROM m_configuration WHERE name = @p0", nombre);
        }

        private static string Liga(string carrier, string guia)
        {
            // Builds the expected link by putting the guide in place of "#tracking" in the
            // carrier's tracking_url.
            return ((string)Bd.Valor("SELECT tracking_url FROM carrier WHERE carrier_name = @p0", carrier)).Replace("#tracking", guia);
        }

        private static List<string> Mensajes(long pack)
        {
            // A pack with no messages yields an empty list, so a test can expect no messages at
            // all.
            return (Mundo.Toma("ml_mensajes", pack.ToString()) as JArray ?? new JArray()).Select(m => (string)m["text"]).ToList();
        }

        [Fact]
        public void M1_EstatusDelPedidoYSuEnvioPasanALaOrden()
        {
            Envio(4100000101, "ready_to_ship", "4MLTRK101");
            int id = Orden(4000000101, envio: 4100000101);
            Bd.Consulta("INSERT INTO sale_order_header (reference_order_number) VALUES ('LP4-A7-2')");   // other marketplaces' references are text
            mdlMercadoLibre ml = Ml();

            clsPedidoMercadoLibre pedido = ml.GetOrder("4000000101");
            // The shipment is read again by the id the fetched order carries, so the test checks
            // the full path from the order to its shipment to the header. The result must be 1.
            Assert.Equal(1, ml.ActualizaEstatus(pedido, ml.GetShipmentInfo(pedido.shipping.id)));

            DataRow r = Encabezado(id);
            // The provider comes from the order's carrier row and the tracking from the shipment,
            // because the header had none. The shipment id is stored as text, and the type stays 1
            // for cross_docking.
            Assert.Equal(new object[] { Paqueteria, "ready_to_ship", "printed", "4MLTRK101", "4100000101", 1 },
                new[] { r["shipment_provider"], r["shipping_status"], r["shipping_substatus"], r["tracking_number"], r["shipping_id_number"], r["sale_order_type_id"] });
        }

        [Theory]
        [InlineData(4000000111, "cancelled", "shipped", "fulfillment", "cancelled", 3)]
        [InlineData(4000000112, "paid", "ok", "cross_docking", "paid", 1)]
        [InlineData(4000000113, "paid", null, "xd_drop_off", "paid", 1)]
        [InlineData(4000000114, "paid", "delivered", "fulfillment", "delivered", 3)]
        public void M1_EstatusYTipoDePedido(long pedido, string estatusPedido, string estatusEnvio, string logistica, string estatus, int tipo)
        {
            int id = Orden(pedido);
            // The order and shipment are built by hand, without Login. The shipping id is the
            // order plus 100000000, so 4000000111 gives 4100000111.
            new mdlMercadoLibre().ActualizaEstatus(
                new clsPedidoMercadoLibre { id = pedido.ToString(), status = estatusPedido, shipping = new ShippingMercadoLibre { id = pedido + 100000000 } },
                new clsShipmentMercadoLibre { status = estatusEnvio, substatus = "x", tracking_number = "G" + pedido, logistic_type = logistica });
            DataRow r = Encabezado(id);
            Assert.Equal(estatus + "|" + tipo, r["shipping_status"] + "|" + r["sale_order_type_id"]);
        }

        [Fact]
        public void M1_OrdenConGuiaActualizaEstatusYConservaSuGuia()
        {
            // The shipment carries tracking "NUEVA" but the order already has "4MLYA121". The
            // asserts below require that the order's own guide survives both update paths.
            Envio(4100000121, "shipped", "NUEVA", "fulfillment");
            int id = Orden(4000000121, guia: "4MLYA121", envio: 4100000121);
            mdlMercadoLibre ml = Ml();

            Assert.Equal(1, ml.ActualizaEstatus(ml.GetOrder("4000000121"), ml.GetShipmentInfo(4100000121)));
            DataRow r = Encabezado(id);
            Assert.Equal("shipped|4MLYA121|4100000121|3", r["shipping_status"] + "|" + r["tracking_number"] + "|" + r["shipping_id_number"] + "|" + r["sale_order_type_id"]);

            Envio(4100000121, "delivered", "NUEVA", "fulfillment");
            // GetOrder2 and ActualizaEstatus2 repeat the update after the shipment turns
            // delivered. Only the status may change.
            Assert.Equal(1, ml.ActualizaEstatus2(ml.GetOrder2("4000000121"), ml.GetShipmentInfo(4100000121)));
            r = Encabezado(id);
            Assert.Equal("delivered|4MLYA121", r["shipping_status"] + "|" + r["tracking_number"]);

            // An order with no tracking of its own takes the shipment's, whatever other orders' labels hold.
            Envio(4100000122, "shipped", "4MLTRK122");
            int otra = Orden(4000000122, envio: 4100000122);
            // A label row with tracking 'AJENA' is tied to the first order. The second order must
            // still take its tracking from its own shipment.
            Bd.Consulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name) VALUES (@p0, 'AJENA', @p1)", id, Paqueteria);
            Assert.Equal(1, ml.ActualizaEstatus2(ml.GetOrder2("4000000122"), ml.GetShipmentInfo(4100000122)));
            r = Encabezado(otra);
            Assert.Equal(Paqueteria + "|4MLTRK122", r["shipment_provider"] + "|" + r["tracking_number"]);
        }

        [Fact]
        public void M2_EtiquetaDelEnvio()
        {
            Envio(4100000201, "ready_to_ship", "4MLTRK201");
            mdlMercadoLibre ml = Ml();

            // The second argument names the saved file, which is 4201.pdf in the labels folder.
            string etiqueta = ml.GetLabelPDF(4100000201, "4201");

            // The file on disk must hold exactly the bytes returned as base64.
            Assert.Equal(Convert.FromBase64String(etiqueta), File.ReadAllBytes(Path.Combine(@"C:\MerchantExport\guias", "4201.pdf")));
            // The label has a single page, and the shipment's tracking number appears in its text.
            Assert.Contains("4MLTRK201", Assert.Single(Textos(etiqueta)));
        }

        [Fact]
        public void M3_MensajesAlComprador()
        {
            // The pack id keys the buyer messages that Mensajes reads, so both messages below land
            // under 4200000301.
            int id = Orden(4000000301, pack: 4200000301);
            Bd.Consulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name) VALUES (@p0, '4MLTRK301', @p1)", id, Paqueteria);
            mdlMercadoLibre ml = Ml();

            Assert.NotNull(ml.EnviaMensaje("4200000301", id.ToString()).id);
            // The first message is sent by pack id and contains the WEBID1 marker with that pack.
            Assert.Contains("WEBID1=TME1_4200000301", Assert.Single(Mensajes(4200000301)));

            ml.Meli_CXSendMessage("4000000301", id.ToString(), "MERCH_CX_MESSAGE_SHIPMENT_INFO", "4MLTRK301", Paqueteria);
            // With a single label row the message is the plain template with #guia, #link and
            // #carrier filled in, and it comes second, after the EnviaMensaje one.
            Assert.Equal(Plantilla("MERCH_CX_MESSAGE_SHIPMENT_INFO").Replace("#guia", "4MLTRK301").Replace("#link", Liga(Paqueteria, "4MLTRK301"))
                .Replace("#carrier", Paqueteria), Mensajes(4200000301)[1]);
            // Each of the two messages adds one pcg_request row with source 'Mensaje ML'.
            Assert.Equal(2L, Bd.Valor("SELECT COUNT(*) FROM pcg_request WHERE sale_order_id = @p0 AND source = 'Mensaje ML'", id));
        }

        // Expected messages: MULTI / MULTI_2 are the templates, SOLO:g the single template for guide g, "X:g" the line
        // "X: g" and the link of guide g.
        [Theory]
        [InlineData(4000000311, "TRES GUERRAS", "TG311A,TG311B", "123456789012345", "MULTI_2|Tres Guerras:123456789")]
        [InlineData(4000000312, "PAQUETEXPRESS", "MEX312A,AUX312,MEX312B", "MEX312A", "MULTI|PAQUETEXPRESS:MEX312A|PAQUETEXPRESS:MEX312B")]
        [InlineData(4000000313, "EXPRESS T1", "MEX313,AUX313", "MEX313", "SOLO:MEX313")]
        [InlineData(4000000314, Paqueteria, "G314A,G314B", "G314A", "MULTI|" + Paqueteria + ":G314A|" + Paqueteria + ":G314B")]
        [InlineData(4000000315, Paqueteria, "", "G315", "")]
        public void M3_MensajesDeVariosPaquetes(long pedido, string carrier, string guias, string guia, string esperados)
        {
            int id = Orden(pedido, carrier);
            // RemoveEmptyEntries turns an empty guias string into no label rows.
            foreach (string g in guias.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                Bd.Consulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name) VALUES (@p0, @p1, @p2)", id, g, carrier);

            Ml().Meli_CXSendMessage(pedido.ToString(), id.ToString(), "MERCH_CX_MESSAGE_SHIPMENT_INFO", guia, carrier);

            // Each expected token becomes one message: the named MULTI templates as stored,
            // "SOLO:" as the filled single template, and anything else as a "X: g" line followed
            // by a newline and the link.
            List<string> esperado = esperados.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(e =>
                e == "MULTI" || e == "MULTI_2" ? Plantilla("MERCH_CX_MESSAGE_SHIPMENT_INFO_" + e)
                : e.StartsWith("SOLO:") ? Plantilla("MERCH_CX_MESSAGE_SHIPMENT_INFO").Replace("#guia", e.Substring(5)).Replace("#link", Liga(carrier, e.Substring(5))).Replace("#carrier", carrier)
                : e.Split(':')[0] + ": " + e.Split(':')[1] + "\n" + Liga(carrier, e.Split(':')[1])).ToList();
            Assert.Equal(esperado, Mensajes(pedido));
        }

        [Fact]
        public void M4_GuiaYEnvioSeReportan()
        {
            Envio(4100000401);
            int id = Orden(4000000401, envio: 4100000401);
            mdlMercadoLibre ml = Ml();

            // The first form marks the shipment shipped and stores the carrier name prefixed to
            // the tracking, for example Paqueteria + "TRK401". speed comes from the
            // MELI_SPEED_CUSTOM setting.
            ml.MeliUpdOrderTracking(id, "4000000401", "4100000401", "TRK401", Paqueteria);
            JToken envio = Mundo.Toma("ml_shipments", "4100000401");
            Assert.Equal("shipped|" + Paqueteria + "TRK401|" + Plantilla("MELI_SPEED_CUSTOM"), envio["status"] + "|" + envio["tracking_number"] + "|" + envio["speed"]);

            // The 1_5 form returns text that contains the quoted guide, and it sets the tracking
            // and the service_id checked below.
            Assert.Contains("\"MX-401\"", ml.MeliUpdOrderTracking_1_5(id, "4000000401", "4100000401", "MX-401", Paqueteria));
            Assert.Equal("MX-401|231876", Mundo.Toma("ml_shipments", "4100000401")["tracking_number"] + "|" + Mundo.Toma("ml_shipments", "4100000401")["service_id"]);

            // The _New form records a notification whose tracking_url is built for that carrier
            // from the guide.
            ml.MeliUpdOrderTracking_1_5_New(id, "4000000401", "4100000401", "PX402", "PAQUETEXPRESS");
            Assert.Equal("PX402|https://www.paquetexpress.com.mx/rastreo/PX402",
                Mundo.Toma("ml_shipments", "4100000401")["tracking_number"] + "|" + Mundo.Toma("ml_notificaciones", "4100000401")[0]["tracking_url"]);
            // Each of the three calls logs one pcg_request row. The order by id shows the sources
            // in call order.
            Assert.Equal("ML,ML_1_5,ML_1_5", string.Join(",", Bd.Consulta("SELECT source FROM pcg_request WHERE sale_order_id = @p0 ORDER BY id", id)
                .Rows.Cast<DataRow>().Select(r => r["source"])));
        }

        [Fact]
        public void M5_EnvioSeDivideEnDosPaquetes()
        {
            Envio(4100000501);
            // A quantity of 5 lets the shipment split. The expected packages hold 2 and 3 units,
            // and the status_split_carrito flag stays 0.
            int id = Orden(4000000501, envio: 4100000501, cantidad: 5);

            Assert.True(Ml().MeliSplitOrderNew(id, "4000000501", "4100000501", "Sobredimensionado", "5"));

            JToken split = Mundo.Toma("ml_splits", "4100000501");
            Assert.Equal("1:2 2:3", string.Join(" ", split["packs"].Select(p => p["package_id"] + ":" + p["orders"][0]["quantity"])));
            Assert.Equal(0, Convert.ToInt32(Encabezado(id)["status_split_carrito"]));
        }

        [Fact]
        public void M5_DivisionRechazadaMarcaLaOrden()
        {
            Envio(4100000511);
            int id = Orden(4000000511, envio: 4100000511, cantidad: 1);

            // A single unit cannot be split. The call returns false, stores no split and sets the
            // order's status_split_carrito to 1.
            Assert.False(Ml().MeliSplitOrderNew(id, "4000000511", "4100000511", "Sobredimensionado", "1"));

            Assert.Null(Mundo.Toma("ml_splits", "4100000511"));
            Assert.Equal(1, Convert.ToInt32(Encabezado(id)["status_split_carrito"]));
        }

        [Fact]
        public void M5_CarritoSeDividePorOrdenes()
        {
            Envio(4100000521);
            // Both orders share shipment 4100000521 and hold 2 and 1 units, so a cart split gives
            // one package per order.
            int id1 = Orden(4000000521, envio: 4100000521, cantidad: 2);
            int id2 = Orden(4000000522, envio: 4100000521, cantidad: 1);
            mdlMercadoLibre ml = Ml();

            // Quantities 1 and 1 do not match the first order's 2 units and the split is refused.
            // With 2 and 1 it succeeds.
            Assert.False(ml.MeliSplitOrderCarritosNew(id1, id2, "4000000521", "4000000522", "4100000521", "Carrito", 1, 1));
            Assert.True(ml.MeliSplitOrderCarritosNew(id1, id2, "4000000521", "4000000522", "4100000521", "Carrito", 2, 1));
            Assert.Equal("4000000521:2 4000000522:1", string.Join(" ", Mundo.Toma("ml_splits", "4100000521")["packs"].Select(p => p["orders"][0]["id"] + ":" + p["orders"][0]["quantity"])));
            // After the accepted split both flags are 0, even though the refused call came first.
            Assert.Equal(0, Convert.ToInt32(Encabezado(id1)["status_split_carrito"]) + Convert.ToInt32(Encabezado(id2)["status_split_carrito"]));

            // MeliSplitOrder returns JSON text whose first shipment lists the order passed as its
            // second argument.
            Assert.Equal("4000000522", (string)JObject.Parse(ml.MeliSplitOrder(id1, "4000000522", "4100000521", "Carrito"))["shipments"][0]["orders"][0]["id"]);
        }

        [Fact]
        public void M6_EtiquetaSeAcomodaALaHoja()
        {
            Envio(4100000601, "ready_to_ship", "4MLTRK601");
            mdlMercadoLibre ml = Ml();
            string etiqueta = ml.GetLabelPDF(4100000601, "4601");

            // The first call writes 4601.pdf. The second must be able to rewrite it, which fails
            // if the first left the file open.
            ml.ManipulatePdfEstafeta(etiqueta, "4601");   // the same order laid again rewrites its file
            string hoja = ml.ManipulatePdfEstafeta(etiqueta, "4601");
            Assert.Equal(Convert.FromBase64String(hoja), File.ReadAllBytes(@"C:\MerchantExport\guias\4601.pdf"));
            // The Estafeta layout puts the label on a 10 x 20 cm page, 283.46 x 566.93 points,
            // which rounds to 283x567.
            Assert.Equal("283x567", Medidas(hoja));
            Assert.Contains("4MLTRK601", Textos(hoja)[0]);

            string magick = ml.ManipulatePdfPaqueteExpress(etiqueta, "4602");
            // The PaqueteExpress layout goes through ImageMagick and gives a 4 x 6 inch page.
            Assert.Equal("288x432", Medidas(magick));
        }

        // Pages kept: T1 and PE2 take every 2nd page when n/multiguias is even, else every 3rd when divisible by 3,
        // else every page; DHL drops the last page. Each row writes its own file: a layout that fails leaves its file open.
        [Theory]
        [InlineData("T1", 4, 1, "P2 P4")]
        [InlineData("T1", 6, 2, "P3 P6")]
        [InlineData("PE2", 6, 1, "P2 P4 P6")]
        [InlineData("PE2", 5, 1, "P1 P2 P3 P4 P5")]
        [InlineData("DHL", 3, 0, "P1 P2")]
        [InlineData("DHL", 1, 0, "0")]
        public void M6_PaginasQueSeToman(string metodo, int paginas, int multiguias, string esperado)
        {
            mdlMercadoLibre ml = new mdlMercadoLibre();
            string origen = Paginas(paginas);
            // The id joins the method and the page count, for example "46T14", so each row writes
            // its own file.
            string id = "46" + metodo + paginas;
            // Worked rows: T1 with 4 pages and multiguias 1 gives 4, which is even, so P2 P4. T1
            // with 6 and 2 gives 3, odd but divisible by 3, so P3 P6. PE2 with 5 pages fits
            // neither rule and keeps all. DHL with one page drops it and returns "0".
            string hoja = metodo == "T1" ? ml.ManipulatePdfExpressT1(origen, id, multiguias)
                : metodo == "PE2" ? ml.ManipulatePdfPaqueteExpress2(origen, id, multiguias) : ml.ManipulatePdfDHL(origen, id);
            Assert.Equal(esperado, hoja == "0" ? "0" : string.Join(" ", Textos(hoja).Select(t => t.Trim())));
        }

        [Fact]
        public void M6_ImageMagickRecortaCadaPaginaYLaUltimaMasLarga()
        {
            // Two letter-size pages (612 x 792) are cropped to heights 383 and 453, the last one
            // being longer.
            string hoja = new mdlMercadoLibre().ManipulatePdfPaqueteExpress(Paginas(2, 612, 792), "4621");
            Assert.Equal("612x383 612x453", Medidas(hoja));
        }
    }
}
