// Walmart, Shein and Amazon clients against MariaDB and the outside-world stand-in (jobs X1, X2, X3, X7 and the
// Walmart/Shein labels of X8), then the rules they rest on.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;
using MerchantBLLWPF.Modelos;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MerchantTests
{
    public class WalmartSheinAmazonTests
    {
        // The code writes its labels under C:\MerchantExport\guias, a folder relative to the run under Mono.
        public WalmartSheinAmazonTests() { Directory.CreateDirectory("C:/MerchantExport/guias"); }

        // X1: after logging in, the Walmart order's line status, carrier and tracking number go into the header.
        [Fact]
        public void Walmart_CopiaEstatusDelPedido()
        {
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number) VALUES (610001, '6A-WM-1')");
            Bd.Consulta("INSERT INTO m_walmartorderitem (walmart_order_number, purchase_order) VALUES ('6A-WM-1', '6APO1')");
            Mundo.Pon("walmart", "6APO1", OrdenWalmart("Shipped", "FedEx", "6AWMTRK1"));

            mdlWalmart walmart = new mdlWalmart();
            Assert.NotNull(walmart.Login().access_token);
            Assert.Equal(1, walmart.ActualizaEstatus(walmart.GetOrder("6A-WM-1"), "6A-WM-1"));
            var fila = Bd.Consulta("SELECT shipping_status, shipment_provider, tracking_number FROM sale_order_header WHERE sale_order_id = 610001").Rows[0];
            Assert.Equal(new object[] { "Shipped", "FedEx", "6AWMTRK1" }, fila.ItemArray);
        }

        // X2: the shipment's label image is downloaded, kept as PNG and turned into a one-page 10×20 cm PDF.
        [Fact]
        public void Walmart_TraeYGuardaLaEtiqueta()
        {
            Mundo.Pon("walmart", "6APO2", OrdenWalmart("Acknowledged", "Estafeta", "6AWMTRK2", Png()));
            mdlWalmart walmart = new mdlWalmart();
            walmart.Login();

            string pdf = walmart._GetLabelWM("6AWMTRK2", "6a-wm-etq");
            Assert.Equal(Convert.FromBase64String(Png()), File.ReadAllBytes(@"C:\MerchantExport\guias\6AWMTRK2_6a-wm-etq.png"));
            Assert.Equal(File.ReadAllBytes(@"C:\MerchantExport\guias\6a-wm-etq.pdf"), Convert.FromBase64String(pdf));
            PdfReader r = new PdfReader(Convert.FromBase64String(pdf));
            Assert.Equal(1, r.NumberOfPages);
            Assert.Equal(new[] { 283.46f, 566.93f }, new[] { r.GetPageSize(1).Width, r.GetPageSize(1).Height }, new Cerca());

            // A tracking number the marketplace has no label for gives "0".
            Assert.Equal("0", walmart._GetLabelWM("6AWMTRK9", "6a-wm-etq"));
        }

        // X3: with Shein's credentials, the stored package is confirmed as shipped, the order's detail is read and its
        // status goes into the sale orders.
        [Fact]
        public void Shein_ConfirmaEnvioLeeDetalleYPoneEstatus()
        {
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number) VALUES (610011, '6A-SH-1'), (610012, '6A-SH-1')");
            Bd.Consulta("INSERT INTO m_sheinorders (order_number, package_id) VALUES ('6A-SH-1', '6APKG1')");
            Mundo.Pon("shein", "6A-SH-1", new { orderNo = "6A-SH-1", orderStatus = 2, packageWaybillList = new[] { new { packageNo = "6APKG1" } } });

            mdlShein shein = new mdlShein();
            shein.login();
            string paquete = shein.packageid("6A-SH-1");
            Assert.Equal("OK", shein.confirmacion_shein("6A-SH-1", paquete));
            Assert.Equal("6APKG1", (string)Mundo.Toma("shein_confirmaciones", "6A-SH-1")["expressNos"][0]);

            Response_GetDetail_Order detalle = shein.GetOrder_Shein("6A-SH-1", paquete);
            Assert.True(shein.Update_trakingHeaderEstatus("610011,610012,", detalle.info.Single().orderStatus));
            Assert.Equal(2L, Bd.Valor("SELECT COUNT(*) FROM sale_order_header WHERE shipping_status = 'toBeShipped' AND reference_order_number = '6A-SH-1'"));
        }

        // X7: the refresh token is exchanged for an access token (kept in refresh_token_AMZ) and the package is
        // confirmed with the order item taken from the header.
        [Fact]
        public void Amazon_ConfirmaElEnvio()
        {
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number, shipping_id_number) VALUES (610021, '6A-AZ-1', '6AITEM1')");
            Mundo.Pon("amazon", "6A-AZ-1", OrdenAmazon("6AITEM1", 2));

            mdlAmazon amazon = new mdlAmazon();
            Assert.Equal("OK", amazon.ShipmentConfirmation("6A-AZ-1", "610021", "FedEx", "6AAZTRK1", 2, 1));
            Assert.Equal(amazon.Token, Bd.Valor("SELECT value FROM m_configuration WHERE name = 'refresh_token_AMZ'"));
            JToken paquete = Mundo.Toma("amazon", "6A-AZ-1")["packages"].Single();
            Assert.Equal("610021", (string)paquete["packageReferenceId"]);
            Assert.Equal("6AAZTRK1", (string)paquete["trackingNumber"]);
            Assert.Equal("6AITEM1", (string)paquete["orderItems"][0]["orderItemId"]);
            Assert.Equal(2, (int)paquete["orderItems"][0]["quantity"]);
        }

        // X8: Walmart's and Shein's layouts put every page of the carrier's label on a 10×20 cm page of the order's file.
        [Fact]
        public void Etiquetas_SeAcomodanEnHojaDe10x20()
        {
            string walmart = new mdlWalmart().ManipulatePdf(Etiquetas.Pdf(2), "6a-etq-wm");
            Assert.Equal(File.ReadAllBytes(@"C:\MerchantExport\guias\6a-etq-wm.pdf"), Convert.FromBase64String(walmart));
            Assert.Equal("1,2", Etiquetas.Paginas(walmart, out float[] hoja));
            Assert.Equal(new[] { 283.46f, 566.93f }, hoja, new Cerca());
            // Laid out again (a reprint), the order's file is written anew.
            Assert.Equal("1,2", Etiquetas.Paginas(new mdlWalmart().ManipulatePdf(Etiquetas.Pdf(2), "6a-etq-wm"), out _));

            string shein = new mdlShein().ManipulatePdfSheinJT(Etiquetas.Pdf(2), "6a-etq-sh");
            Assert.Equal(File.ReadAllBytes(@"C:\MerchantExport\guias\6a-etq-sh.pdf"), Convert.FromBase64String(shein));
            Assert.Equal("1,2", Etiquetas.Paginas(shein, out hoja));
            Assert.Equal(new[] { 283.46f, 566.93f }, hoja, new Cerca());
        }

        // Shein's status codes: 2, 3 and 7 have a name, any other code writes an empty status.
        [Theory]
        [InlineData(610031, 2, "toBeShipped")]
        [InlineData(610032, 3, "toBeShippedByShein")]
        [InlineData(610033, 7, "toBeCollected")]
        [InlineData(610034, 4, "")]
        public void Shein_EstatusPorCodigo(int venta, int codigo, string estatus)
        {
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, shipping_status) VALUES (@p0, 'previo')", venta);
            Assert.True(new mdlShein().Update_trakingHeaderEstatus(venta.ToString(), codigo));
            Assert.Equal(estatus, Bd.Valor("SELECT shipping_status FROM sale_order_header WHERE sale_order_id = @p0", venta));
        }

        // Shein's signature: signed with another secret, the confirmation is refused and nothing is recorded.
        [Fact]
        public void Shein_FirmaConOtroSecretoEsRechazada()
        {
            Mundo.Pon("shein", "6A-SH-2", new { orderNo = "6A-SH-2", orderStatus = 2, packageWaybillList = new[] { new { packageNo = "6APKG2" } } });
            mdlShein shein = new mdlShein();
            shein.login();
            shein.secretkey += "x";
            Assert.Null(shein.confirmacion_shein("6A-SH-2", "6APKG2"));
            Assert.Null(shein.GetOrder_Shein("6A-SH-2", "6APKG2"));
            Assert.Null(Mundo.Toma("shein_confirmaciones", "6A-SH-2"));
        }

        // Amazon's carriers: the internal carrier id gives the carrier code; "Other" keeps the caller's carrier name,
        // and only Paquetexpress has its own shipping method.
        [Theory]
        [InlineData(50, "FedEx", "FedEx", "SHIPPING")]
        [InlineData(52, "Paquetexpress", "Paquetexpress", "PQEX Standard")]
        [InlineData(61, "Estafeta", "Estafeta", "SHIPPING")]
        [InlineData(33, "Other", "Mensajería Local", "SHIPPING")]
        public void Amazon_HomologaLaPaqueteria(int paqueteria, string codigo, string nombre, string metodo)
        {
            string pedido = "6A-AZ-C" + paqueteria;
            Bd.Consulta("INSERT INTO sale_order_header (reference_order_number, shipping_id_number) VALUES (@p0, '6AITEM2')", pedido);
            Mundo.Pon("amazon", pedido, OrdenAmazon("6AITEM2", 1));

            Assert.Equal("OK", new mdlAmazon().ShipmentConfirmation(pedido, "610041", "Mensajería Local", "6AAZTRK2", 1, paqueteria));
            JToken paquete = Mundo.Toma("amazon", pedido)["packages"].Single();
            Assert.Equal(new[] { codigo, nombre, metodo },
                new[] { (string)paquete["carrierCode"], (string)paquete["carrierName"], (string)paquete["shippingMethod"] });
        }

        // Only a 204 from Amazon is "OK": an order Amazon does not know, or a reference with no sale order, is "ALERT".
        [Fact]
        public void Amazon_SoloUn204EsOK()
        {
            Bd.Consulta("INSERT INTO sale_order_header (reference_order_number, shipping_id_number) VALUES ('6A-AZ-2', '6AITEM3')");
            Assert.Equal("ALERT", new mdlAmazon().ShipmentConfirmation("6A-AZ-2", "610051", "FedEx", "6AAZTRK3", 1, 1));

            Mundo.Pon("amazon", "6A-AZ-3", OrdenAmazon("6AITEM3", 1));
            Assert.Equal("ALERT", new mdlAmazon().ShipmentConfirmation("6A-AZ-3", "610052", "FedEx", "6AAZTRK3", 1, 1));
            Assert.Null(Mundo.Toma("amazon", "6A-AZ-3")["packages"]);
        }

        // Which source pages the layouts keep: Walmart's ExpressT1 and PaqueteExpress take every second page when the
        // pages per guide are even, every third when divisible by three, every page otherwise (one page per guide, say);
        // Shein's PaqueteExpress keeps the last page.
        [Theory]
        [InlineData("Walmart.ManipulatePdfExpressT1", 4, 1, "2,4")]
        [InlineData("Walmart.ManipulatePdfExpressT1", 6, 2, "3,6")]
        [InlineData("Walmart.ManipulatePdfExpressT1", 2, 2, "1,2")]
        [InlineData("Walmart.ManipulatePdfPaqueteExpress", 6, 1, "2,4,6")]
        [InlineData("Walmart.ManipulatePdfPaqueteExpress", 5, 1, "1,2,3,4,5")]
        [InlineData("Shein.ManipulatePdfPaqueteExpress", 3, 0, "3")]
        public void Etiquetas_PaginasQueQuedan(string metodo, int paginas, int multiguias, string esperadas)
        {
            object clase = metodo.StartsWith("Walmart") ? (object)new mdlWalmart() : new mdlShein();
            var m = clase.GetType().GetMethod(metodo.Split('.')[1]);
            object[] argumentos = m.GetParameters().Length == 3
                ? new object[] { Etiquetas.Pdf(paginas), "6a-pag-" + paginas + multiguias, multiguias }
                : new object[] { Etiquetas.Pdf(paginas), "6a-pag-" + paginas };
            string resultado = (string)m.Invoke(clase, argumentos);
            Assert.Equal(esperadas, resultado == "0" ? "0" : Etiquetas.Paginas(resultado, out _));
        }

        // A FedEx label no wider than 11 cm is not laid out again: it is kept as it came under the order's name, not
        // replaced by the file an earlier label left there.
        [Theory]
        [InlineData("Walmart")]
        [InlineData("Shein")]
        public void Etiquetas_FedexAngostaQuedaComoLlego(string clase)
        {
            object modelo = clase == "Walmart" ? (object)new mdlWalmart() : new mdlShein();
            var m = modelo.GetType().GetMethod("ManipulatePdfFedexT1");
            m.Invoke(modelo, new object[] { Etiquetas.Pdf(1), "6a-fdx-" + clase });
            string angosta = Etiquetas.Pdf(1, 200f);
            Assert.Equal(angosta, (string)m.Invoke(modelo, new object[] { angosta, "6a-fdx-" + clase }));
        }

        private static object OrdenWalmart(string estatus, string paqueteria, string guia, string etiqueta = null) => new
        {
            orderLines = new[] { new { orderLineStatus = new[] { new { status = estatus } } } },
            shipments = new[] { new { carrier = paqueteria, trackingNumber = guia, label = etiqueta } }
        };

        private static object OrdenAmazon(string partida, int piezas) => new
        {
            marketplaceId = "A1AM78C64UM0Y8",
            orderItems = new[] { new { orderItemId = partida, quantity = piezas } }
        };

        /// <summary>An 800×1600 label image as PNG, in Base64.</summary>
        private static string Png()
        {
            using (Bitmap b = new Bitmap(800, 1600))
            using (Graphics g = Graphics.FromImage(b))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 50, 50, 700, 200);
                b.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
