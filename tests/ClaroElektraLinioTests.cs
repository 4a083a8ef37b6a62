// ClaroShop/Sears (mdlShein), Elektra and Linio clients against MariaDB and the outside-world stand-in (jobs X4, X5,
// X6 and the Elektra/Linio labels of X8), then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MerchantBLLWPF.Modelos;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MerchantTests
{
    public class ClaroElektraLinioTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the folder exists before any label method
        /// writes into it; Directory.CreateDirectory does nothing when the folder is already there.
        /// </summary>
        public ClaroElektraLinioTests() { Directory.CreateDirectory("C:/MerchantExport/guias"); }

        // X4: the ClaroShop order's status goes into the header, and its label comes back.
        [Fact]
        public void ClaroShop_CopiaEstatusYTraeGuia()
        {
            // The tracking number in this header must equal the key of the guias map set below:
            // the label returned later is expected to be the one stored under this key.
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number, tracking_number) VALUES (620001, '6B-CS-1', '6BTRK1')");
            // Links the reference number to cs_id '6B901', the key under which the remote order is
            // placed, so GetOrder can be called with the reference alone.
            Bd.Consulta("INSERT INTO m_claroshoporderitem (cs_id, claroshop_order_number) VALUES ('6B901', '6B-CS-1')");
            string etiqueta = Etiquetas.Pdf(1);
            // The anonymous object holds the status that ActualizaEstatus copies and a map from
            // tracking number to base64 label.
            Mundo.Pon("claroshop", "6B901", new { estatuspedido = new { estatus = "Enviado" }, guias = new Dictionary<string, string> { ["6BTRK1"] = etiqueta } });

            mdlShein claro = new mdlShein();
            clsPedidoClaro pedido = claro.GetOrder("6B-CS-1");
            // One changed header row is expected; the reference is passed again because the status
            // goes to the header whose reference_order_number matches it.
            Assert.Equal(1, claro.ActualizaEstatus(pedido, "6B-CS-1"));
            Assert.Equal("Enviado", Bd.Valor("SELECT shipping_status FROM sale_order_header WHERE sale_order_id = 620001"));

            // The arguments are the reference, the customer and the sale order id as a string;
            // customer 80 is the value that keeps the request on the ClaroShop side.
            clsGuiaClaro guia = claro.GetLabel("6B-CS-1", 80, "620001");
            Assert.Equal("success", guia.estatus);
            Assert.Equal(etiqueta, guia.guia.base64);
        }

        // X5: Elektra's status goes into the header; the invoice with carrier and tracking is posted once.
        [Fact]
        public void Elektra_CopiaEstatusYEnviaFactura()
        {
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number) VALUES (620011, '6B-EK-1')");
            Bd.Consulta("INSERT INTO m_elektraorderitem (ek_oid, item_id, quantity) VALUES ('6B-EK-1', 'SKU-A', 2)");
            // The remote order has only SKU-A with quantity 2 and no packages, so the first
            // invoice posted here is expected to end in "-0".
            Mundo.Pon("elektra", "6B-EK-1", OrdenElektra("6B-EK-1", "invoiced"));

            mdlElektra elektra = new mdlElektra();
            // Login runs before GetOrder and SendPackage in every Elektra test that talks to the
            // remote order; only the layout methods are called without it.
            elektra.Login();
            Assert.Equal(1, elektra.ActualizaEstatus(elektra.GetOrder("6B-EK-1")));
            Assert.Equal("invoiced", Bd.Valor("SELECT shipping_status FROM sale_order_header WHERE sale_order_id = 620011"));

            // The arguments are the order id, tracking number, carrier name and item id; the raw
            // response text is returned and parsed below.
            string respuesta = elektra.SendPackage("6B-EK-1", "6BFDX1", "FEDEX", "SKU-A");
            Assert.Equal("inv-6B-EK-1-0", (string)JObject.Parse(respuesta)["invoiceNumber"]);
            JToken paquete = Mundo.Toma("elektra", "6B-EK-1")["packageAttachment"]["packages"].Single();
            Assert.Equal("6BFDX1", (string)paquete["trackingNumber"]);
            Assert.Equal("https://www.fedex.com/es-mx/tracking.html", (string)paquete["trackingUrl"]);
            // The package is expected to carry quantity 2, which is the value both the
            // m_elektraorderitem row and the remote item hold.
            Assert.Equal(2, (int)paquete["items"][0]["quantity"]);
        }

        // X6: Linio's item status, carrier and tracking code go into the header of that item's sale order.
        [Fact]
        public void Linio_CopiaEstatusPaqueteriaYGuia()
        {
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number) VALUES (620021, '6B-LN-1')");
            // The combination column holds the Linio order item id; it is what ties the remote
            // item '6B-OI-1' to sale order 620021.
            Bd.Consulta("INSERT INTO sale_order_detail (sale_order_id, product_id, combination) VALUES (620021, 1, '6B-OI-1')");
            // Maps the Linio order number to linio_oid '6B7001', the key under which the remote
            // order is placed.
            Bd.Consulta("INSERT INTO m_linioorderitem (OrderNumber, linio_oid) VALUES ('6B-LN-1', '6B7001')");
            Mundo.Pon("linio", "6B7001", new { OrderItems = new[] { ItemLinio("6B-OI-1", "shipped", "6BLTRK1") } });

            mdlLinio linio = new mdlLinio();
            Assert.Equal(1, linio.ActualizaEstatus(linio.GetOrder("6B-LN-1"), "6B-LN-1"));
            var fila = Bd.Consulta("SELECT shipping_status, shipment_provider, tracking_number FROM sale_order_header WHERE sale_order_id = 620021").Rows[0];
            // ItemArray follows the SELECT's column order; the provider comes from ItemLinio,
            // which always sends it as "Estafeta".
            Assert.Equal(new object[] { "shipped", "Estafeta", "6BLTRK1" }, fila.ItemArray);
        }

        // X8 (Elektra, Linio): the label is laid out on the new sheet, written under the order's id and returned.
        [Fact]
        public void Etiquetas_ElektraYLinio()
        {
            // The second argument names the written file; the returned base64 is expected to
            // decode to exactly the bytes of that file.
            string elektra = new mdlElektra().ManipulatePdf(Etiquetas.Pdf(2), "6b-etq-ek");
            Assert.Equal(File.ReadAllBytes(@"C:\MerchantExport\guias\6b-etq-ek.pdf"), Convert.FromBase64String(elektra));
            // Both source pages are expected on the new sheet, and the out array receives that
            // sheet's width and height.
            Assert.Equal("1,2", Etiquetas.Paginas(elektra, out float[] hoja));
            Assert.Equal(new[] { 437.5f, 358.75f }, hoja);

            string linio = new mdlLinio().ManipulatePdfWarranty(Etiquetas.Pdf(1), "6b-etq-ln");
            Assert.Equal(File.ReadAllBytes(@"C:\MerchantExport\guias\6b-etq-ln.pdf"), Convert.FromBase64String(linio));
            Assert.Equal("1", Etiquetas.Paginas(linio, out hoja));
            // The sheet size is compared through Cerca instead of exact float equality.
            Assert.Equal(new[] { 283.46f, 566.93f }, hoja, new Cerca());
        }

        // Claro or Sears by customer: any customer other than 80 reads the Sears order and asks on the SR channel.
        [Fact]
        public void GuiaDeSearsParaOtroCliente()
        {
            // The same reference and tracking number appear in both the ClaroShop and Sears item
            // tables, so the customer alone decides which channel is asked.
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number, tracking_number) VALUES (620031, '6B-SR-1', '6BTRK2')");
            Bd.Consulta("INSERT INTO m_claroshoporderitem (cs_id, claroshop_order_number) VALUES ('6B902', '6B-SR-1')");
            Bd.Consulta("INSERT INTO m_searsorderitem (sr_id, sears_order_number) VALUES ('6B903', '6B-SR-1')");
            Mundo.Pon("claroshop", "6B902", new { guias = new Dictionary<string, string> { ["6BTRK2"] = Etiquetas.Pdf(1) } });
            // The Sears label has two pages and the ClaroShop one has one, so getting back this
            // exact string shows which side answered.
            string sears = Etiquetas.Pdf(2);
            Mundo.Pon("sears", "6B903", new { guias = new Dictionary<string, string> { ["6BTRK2"] = sears } });

            // Customer 7 is any value other than 80; it must send the request to the SR channel.
            Assert.Equal(sears, new mdlShein().GetLabel("6B-SR-1", 7, "620031").guia.base64);
        }

        // Carrier tracking links sent with the invoice; an unknown carrier goes with an empty link.
        [Theory]
        [InlineData("PAQUETEXPRESS", "https://www.paquetexpress.com.mx/rastreo")]
        [InlineData("99Min", "https://tracking.99minutos.com/search")]
        [InlineData("iENVIOS", "https://ienvios.mx/rastrea.html")]
        [InlineData("ESTAFETA", "https://www.estafeta.com/Herramientas/Rastreo")]
        [InlineData("DHL", "https://www.dhl.com/mx-es/home/rastreo.html")]
        [InlineData("REDPACK", "https://www.redpack.com.mx/es/rastreo")]
        [InlineData("OTRA", "")]
        public void Elektra_LigaDeRastreoPorPaqueteria(string paqueteria, string liga)
        {
            // Each InlineData case builds its own order id, so the rows and remote orders of the
            // cases stay apart.
            string orden = "6B-EK-" + paqueteria;
            // Only the item row is inserted and no header row, so SendPackage is expected to need
            // nothing but m_elektraorderitem and the remote order.
            Bd.Consulta("INSERT INTO m_elektraorderitem (ek_oid, item_id, quantity) VALUES (@p0, 'SKU-A', 1)", orden);
            Mundo.Pon("elektra", orden, OrdenElektra(orden, "invoiced"));

            mdlElektra elektra = new mdlElektra();
            elektra.Login();
            elektra.SendPackage(orden, "6BTRK", paqueteria, "SKU-A");
            // The carrier name must match the InlineData spelling exactly; "OTRA" stands for any
            // name outside the list and must give an empty trackingUrl.
            Assert.Equal(liga, (string)Mundo.Toma("elektra", orden)["packageAttachment"]["packages"][0]["trackingUrl"]);
        }

        // An item already in a package is not posted again; a new one takes the next invoice number, counting
        // distinct invoices; an item with no stored row is not posted.
        [Fact]
        public void Elektra_PaqueteYaEnviadoYNumeroDeFactura()
        {
            // SKU-E gets no row here; that is why its SendPackage call below returns null.
            Bd.Consulta("INSERT INTO m_elektraorderitem (ek_oid, item_id, quantity) VALUES ('6B-EK-2', 'SKU-A', 1), ('6B-EK-2', 'SKU-D', 1)");
            JObject orden = OrdenElektra("6B-EK-2", "invoiced", "SKU-B", "SKU-C", "SKU-D", "SKU-E");
            // Three packages exist but only two distinct invoice numbers (-0 twice, -1 once); the
            // next number must count distinct invoices, not packages.
            orden["packageAttachment"] = JObject.FromObject(new
            {
                packages = new[]
                {
                    new { invoiceNumber = "inv-6B-EK-2-0", items = new[] { new { id = "SKU-A", quantity = 1 } } },
                    new { invoiceNumber = "inv-6B-EK-2-0", items = new[] { new { id = "SKU-B", quantity = 1 } } },
                    new { invoiceNumber = "inv-6B-EK-2-1", items = new[] { new { id = "SKU-C", quantity = 1 } } }
                }
            });
            Mundo.Pon("elektra", "6B-EK-2", orden);

            mdlElektra elektra = new mdlElektra();
            elektra.Login();
            // SKU-A already sits in a package, so an empty string is expected and nothing is
            // posted.
            Assert.Equal("", elektra.SendPackage("6B-EK-2", "6BTRK3", "DHL", "SKU-A"));
            Assert.Null(elektra.SendPackage("6B-EK-2", "6BTRK3", "DHL", "SKU-E"));
            // Still three packages: neither the SKU-A call nor the SKU-E call may have added one.
            Assert.Equal(3, Mundo.Toma("elektra", "6B-EK-2")["packageAttachment"]["packages"].Count());

            elektra.SendPackage("6B-EK-2", "6BTRK3", "DHL", "SKU-D");
            JToken nuevo = Mundo.Toma("elektra", "6B-EK-2")["packageAttachment"]["packages"].Last;
            // Two distinct invoices exist, so SKU-D gets "inv-6B-EK-2-2"; counting packages would
            // have produced "-3".
            Assert.Equal(new[] { "inv-6B-EK-2-2", "SKU-D" }, new[] { (string)nuevo["invoiceNumber"], (string)nuevo["items"][0]["id"] });
        }

        // A Linio order split into several sale orders: only the sale order holding the item is updated.
        [Fact]
        public void Linio_SoloElPedidoDeLaPartida()
        {
            // Both headers share one Linio reference; only the combination in sale_order_detail
            // tells them apart.
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number) VALUES (620041, '6B-LN-2'), (620042, '6B-LN-2')");
            Bd.Consulta("INSERT INTO sale_order_detail (sale_order_id, product_id, combination) VALUES (620041, 1, '6B-OI-2'), (620042, 1, '6B-OI-3')");
            Bd.Consulta("INSERT INTO m_linioorderitem (OrderNumber, linio_oid) VALUES ('6B-LN-2', '6B7002')");
            Mundo.Pon("linio", "6B7002", new { OrderItems = new[] { ItemLinio("6B-OI-3", "ready_to_ship", "6BLTRK3") } });

            mdlLinio linio = new mdlLinio();
            Assert.Equal(1, linio.ActualizaEstatus(linio.GetOrder("6B-LN-2"), "6B-LN-2"));
            Assert.Equal("6BLTRK3", Bd.Valor("SELECT tracking_number FROM sale_order_header WHERE sale_order_id = 620042"));
            // Sale order 620041 holds '6B-OI-2', which the remote order does not list, so its
            // tracking_number must stay NULL.
            Assert.Equal(DBNull.Value, Bd.Valor("SELECT tracking_number FROM sale_order_header WHERE sale_order_id = 620041"));
        }

        // Which source pages each layout keeps.
        [Theory]
        [InlineData("Elektra.ManipulatePdfExpressT1", 4, 1, "2,4")]
        [InlineData("Elektra.ManipulatePdfExpressT1", 6, 2, "3,6")]
        [InlineData("Elektra.ManipulatePdfExpressT1", 5, 1, "1,2,3,4,5")]
        [InlineData("Elektra.ManipulatePdfPaqueteExpress", 3, 0, "3")]
        [InlineData("Linio.ManipulatePdfRedPack", 3, 0, "1,2")]
        [InlineData("Linio.ManipulatePdfRedPack", 1, 0, "1")]
        [InlineData("Linio.ManipulatePdfClubPremier", 2, 0, "1")]
        [InlineData("Linio.ManipulateLinio99minutos", 3, 0, "1,2")]
        [InlineData("Linio.ManipulateLinioPickit", 3, 0, "1,2")]
        [InlineData("Linio.ManipulatePdfFlechaAmarilla", 3, 0, "1,2")]
        [InlineData("Linio.ManipulatePdfLinio", 3, 0, "1,2,3")]
        public void Etiquetas_PaginasQueQuedan(string metodo, int paginas, int multiguias, string esperadas)
        {
            // The text before the dot chooses the class and the text after it the public method,
            // which is looked up by reflection.
            object clase = metodo.StartsWith("Elektra") ? (object)new mdlElektra() : new mdlLinio();
            var m = clase.GetType().GetMethod(metodo.Split('.')[1]);
            // Layouts with three parameters also take the multiguias count; the file name joins
            // method, page count and multiguias so cases never share a file.
            object[] argumentos = m.GetParameters().Length == 3
                ? new object[] { Etiquetas.Pdf(paginas), "6b-pag-" + metodo + paginas + multiguias, multiguias }
                : new object[] { Etiquetas.Pdf(paginas), "6b-pag-" + metodo + paginas };
            string resultado = (string)m.Invoke(clase, argumentos);
            // A "0" result is compared as it is; anything else is decoded into its kept page list.
            Assert.Equal(esperadas, resultado == "0" ? "0" : Etiquetas.Paginas(resultado, out _));
        }

        // A label no wider than 11 cm is not laid out again: it is kept as it came under the order's name, not replaced
        // by the file an earlier label left there.
        [Theory]
        [InlineData("ManipulatePdfNew")]
        [InlineData("ManipulatePdfFedexT1")]
        public void Elektra_EtiquetaAngostaQuedaComoLlego(string metodo)
        {
            mdlElektra elektra = new mdlElektra();
            var m = typeof(mdlElektra).GetMethod(metodo);
            // This first call leaves a file under the same name as the narrow label below, so
            // returning that file instead would fail the check.
            m.Invoke(elektra, new object[] { Etiquetas.Pdf(1), "6b-ang-" + metodo });
            // A one-page label built with the 200f argument; it must come back unchanged, as the
            // same base64 string.
            string angosta = Etiquetas.Pdf(1, 200f);
            Assert.Equal(angosta, (string)m.Invoke(elektra, new object[] { angosta, "6b-ang-" + metodo }));
        }

        // Linio's Estafeta layout: a label whose pages cannot be imported (owner-password PDF) is rasterised and laid
        // out again.
        [Fact]
        public void Linio_EstafetaReintentaConPdfConvertido()
        {
            // The "dueño" argument yields a PDF whose pages cannot be imported directly; both
            // Estafeta layouts must still return two pages.
            string resultado = new mdlLinio().ManipulatePdfEstafeta(Etiquetas.Pdf(2, 0f, "dueño"), "6b-est");
            Assert.Equal(2, new PdfReader(Convert.FromBase64String(resultado)).NumberOfPages);
            string resultado2 = new mdlLinio().ManipularPdfEstafetaNew(Etiquetas.Pdf(2, 0f, "dueño"), "6b-est2");
            Assert.Equal(2, new PdfReader(Convert.FromBase64String(resultado2)).NumberOfPages);
        }

        // --- helpers ---

        private static JObject OrdenElektra(string id, string estatus, params string[] otros)
        {
            // SKU-A is always the first item, followed by any extra ids, each with quantity 2.
            var items = new[] { "SKU-A" }.Concat(otros).Select(s => new { id = s, quantity = 2 });
            // Packages start empty, so unless a test replaces packageAttachment the first invoice
            // number is expected to end in "-0".
            return JObject.FromObject(new { id, status = estatus, items, packageAttachment = new { packages = new object[0] } });
        }

        /// <summary>
        /// The shipment provider is fixed to "Estafeta", which the Linio tests expect to see in
        /// shipment_provider.
        /// </summary>
        private static object ItemLinio(string id, string estatus, string guia) =>
            new { OrderItemId = id, Status = estatus, ShipmentProvider = "Estafeta", TrackingCode = guia };
    }
}
