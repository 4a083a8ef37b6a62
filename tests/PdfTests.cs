// Label PDF and ZPL work of clsPDF (jobs P1-P5) on label files the tests make: stamping, ZPL, merge/split/raster,
// the kit page and the barcodes read off a label. Orders use ids 9090xx-9095xx.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MerchantBLLWPF.Modelos;
using UglyToad.PdfPig;
using Xunit;
using Page = UglyToad.PdfPig.Content.Page;
using PdfDocument = UglyToad.PdfPig.PdfDocument;

namespace MerchantTests
{
    public class PdfTests
    {
        /// <summary>
        /// The labels folder used by the tests and the code; the backslashes stand as Windows
        /// separators.
        /// </summary>
        const string Guias = @"C:\MerchantExport\guias";
        /// <summary>
        /// xUnit builds a new test class per test, so each test gets its own clsPDF.
        /// </summary>
        readonly clsPDF pdf = new clsPDF();

        // The folder the warehouse machine keeps; CreateSplitPDF writes into it without making it.
        public PdfTests() { Directory.CreateDirectory(Guias); }

        /// <summary>
        /// Deletes the header and the order's label and tracking rows before inserting, so a rerun
        /// starts from a clean order. carrier_id defaults to 1, count_items to 1 and the type to 0.
        /// </summary>
        static void Orden(int so, int cliente, string guia, string tipo = null, string referencia = "LP77-A7-2", int paqueteria = 1, int articulos = 1, int tipoOrden = 0)
        {
            Bd.Consulta("DELETE FROM sale_order_header WHERE sale_order_id=@p0", so);
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, customer_id, tracking_number, shipping_type, reference_order_number, carrier_id, count_items, sale_order_type_id) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)",
                so, cliente, guia, tipo, referencia, paqueteria, articulos, tipoOrden);
            Bd.Consulta("DELETE FROM shipping_label_info WHERE sale_order_id=@p0", so);
            Bd.Consulta("DELETE FROM sale_order_tracking_number WHERE sale_order_id=@p0", so);
        }

        /// <summary>A label PDF: one page per code, each with "GUIA n" and, when the code is not null, its Code128.</summary>
        static string Etiqueta(float ancho, float alto, params string[] codigos)
        {
            MemoryStream ms = new MemoryStream();
            // Zero margins keep the text and the barcode where the asserts expect them.
            Document doc = new Document(new Rectangle(ancho, alto), 0, 0, 0, 0);
            PdfWriter w = PdfWriter.GetInstance(doc, ms);
            doc.Open();
            for (int i = 0; i < codigos.Length; i++)
            {
                doc.NewPage();
                doc.Add(new Paragraph("GUIA " + (i + 1)));
                // A null code gives a page with only "GUIA n", which the P5 tests use for pages
                // without a barcode.
                if (codigos[i] == null) continue;
                // Font = null leaves out the human-readable line under the bars, so the page text
                // holds only "GUIA n".
                Image img = new Barcode128 { Code = codigos[i], CodeType = Barcode.CODE128, Font = null }.CreateImageWithBarcode(w.DirectContent, null, null);
                // The barcode is scaled to fit the page width minus 20 and at most 110 points
                // high, then placed at (10, 150).
                img.ScaleToFit(ancho - 20, 110);
                img.SetAbsolutePosition(10, 150);
                w.DirectContent.AddImage(img);
            }
            doc.Close();
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// The caller owns the returned document and disposes it with using.
        /// </summary>
        static PdfDocument Lee(string b64) => PdfDocument.Open(Convert.FromBase64String(b64));
        /// <summary>The PDF's bytes as text, without trailing white space: a whole PDF ends with %%EOF.</summary>
        static string Final(string b64) => Encoding.ASCII.GetString(Convert.FromBase64String(b64)).TrimEnd();
        /// <summary>
        /// Joins the glyph values in content order, which is the string that Donde searches.
        /// </summary>
        static string Texto(Page p) => string.Concat(p.Letters.Select(l => l.Value));

        /// <summary>Where the text starts (first glyph's baseline origin) and the direction it runs, in degrees.</summary>
        static (double x, double y, int angulo) Donde(Page p, string texto)
        {
            // The index into the joined letters is also the index into p.Letters, so the first
            // glyph of the match gives the position.
            int i = Texto(p).IndexOf(texto, StringComparison.Ordinal);
            Assert.True(i >= 0, "no está \"" + texto + "\" en: " + Texto(p));
            var a = p.Letters[i].StartBaseLine; var b = p.Letters[i + 1].StartBaseLine;
            // The angle runs from the first glyph to the second and is shifted into 0-359. Text
            // running down the page gives 270, as in row 909011.
            int angulo = ((int)Math.Round(Math.Atan2(b.Y - a.Y, b.X - a.X) * 180 / Math.PI) + 360) % 360;
            // Positions are rounded to one decimal so they compare with the InlineData values.
            return (Math.Round(a.X, 1), Math.Round(a.Y, 1), angulo);
        }

        /// <summary>The barcodes of each page, read as the warehouse's scanner path does (300 dpi raster, ZXing).</summary>
        static List<string[]> Codigos(byte[] archivo)
        {
            var paginas = new List<string[]>();
            var imagenes = new ImageMagick.MagickImageCollection();
            // Rendering at 300 dpi makes ImageMagick rasterize every page, including pages whose
            // content is a single image.
            imagenes.Read(archivo, new ImageMagick.MagickReadSettings { Density = new ImageMagick.Density(300, 300) });
            foreach (var imagen in imagenes)
            {
                MemoryStream png = new MemoryStream();
                imagen.Write(png, ImageMagick.MagickFormat.Png);
                var r = new ZXing.BarcodeReader().DecodeMultiple(new System.Drawing.Bitmap(png));
                // A page where ZXing finds nothing gives an empty array, so the list keeps one
                // entry per page.
                paginas.Add(r == null ? new string[0] : r.Select(x => x.Text).ToArray());
            }
            return paginas;
        }

        /// <summary>Every text object of every page is closed (BT ... ET).</summary>
        static void BloquesCerrados(string b64)
        {
            PdfReader r = new PdfReader(Convert.FromBase64String(b64));
            for (int p = 1; p <= r.NumberOfPages; p++)
            {
                string c = Encoding.ASCII.GetString(r.GetPageContent(p));
                // Each page's raw content must have as many BT as ET operators, so no stamped text
                // object is left open.
                Assert.Equal(Regex.Matches(c, @"\bBT\b").Count, Regex.Matches(c, @"\bET\b").Count);
            }
        }

        // ---- P1: stamp order data on label PDFs

        [Fact]
        public void P1_Base64Converter_EstampaLaOrdenEnCadaPaginaYLaGuardaEnGuias()
        {
            Orden(909001, 81, "TRK909001");
            string entrada = Etiqueta(288, 432, "111", "222");
            // The first run uses quantity 1. The second uses 2 and overwrites 909001.pdf, and the
            // asserts read QTY: 2.
            pdf.Base64Converter(entrada, "909001", "909101", "SKU-9", 1, "DHL", 81, "REF-909001");
            // Printed again for the same order: the first run has let go of the file.
            string salida = pdf.Base64Converter(entrada, "909001", "909101", "SKU-9", 2, "DHL", 81, "REF-909001");

            Assert.Equal(Convert.FromBase64String(salida), File.ReadAllBytes(Path.Combine(Guias, "909001.pdf")));
            using (PdfDocument d = Lee(salida))
            {
                Assert.Equal(2, d.NumberOfPages);
                foreach (Page p in d.GetPages())
                {
                    // On a 288 x 432 page the five lines sit at x 230, from y 380 to 420 in steps
                    // of 10, upright on every page.
                    Assert.Equal((230, 380, 0), Donde(p, "SO: 909001"));
                    Assert.Equal((230, 390, 0), Donde(p, "Reference: REF-909001"));
                    Assert.Equal((230, 400, 0), Donde(p, "SKU: 909101"));
                    Assert.Equal((230, 410, 0), Donde(p, "SKU-9"));
                    Assert.Equal((230, 420, 0), Donde(p, "QTY: 2"));
                    Assert.Contains("GUIA " + p.Number, Texto(p));
                }
            }
        }

        // The placement switch by carrier and customer, the customer/carrier branches and their banners.
        [Theory]
        [InlineData(909011, "FEDEX", 102, null, 612, 792, "SO: 909011 | QTY: 2 + SKU: 909101-SKU-9  | Reference: LP77-A7-2", 110, 730, 270, "C O P P E L", 50, 700)]
        [InlineData(909012, "FEDEX", 102, null, 288, 432, "SO: 909012 | QTY: 2 + SKU: 909101", 30, 100, 0, "C O P P E L", 30, 50)]
        [InlineData(909013, "FEDEX", 81, "estandar", 612, 792, "SO: 909013", 100, 30, 0, "W A L M A R T", 5, 525)]
        [InlineData(909014, "FEDEX", 80, "standard", 288, 432, "-SKU-9  | Reference: LP77-A7-2", 50, 10, 0, null, 0, 0)]
        [InlineData(909015, "FEDEX T1", 5, null, 288, 432, "SO: 909015", 100, 280, 0, "F E D E X - T 1", 8, 250)]
        [InlineData(909016, "Mi Paqueteria", 5, null, 1224, 792, "QTY: 2", 754, 700, 0, null, 0, 0)]
        [InlineData(909017, "DHL", 100, null, 288, 432, "Liv Pedido: LP77-A", 230, 320, 0, null, 0, 0)]
        [InlineData(909018, "Estafeta", 100, null, 288, 432, "SO: 909018", 170, 200, 0, "L I V E R P O O L", 38, 75)]
        public void P1_Base64Converter_ColocaSegunPaqueteriaYCliente(int so, string paqueteria, int cliente, string tipo, float ancho, float alto,
            string texto, double x, double y, int angulo, string banner, double bx, double by)
        {
            // The tracking is "EST" plus the order and 14 zeros, for example
            // "EST90901800000000000000", long enough for the branches that draw it as a barcode.
            Orden(so, cliente, "EST" + so + "00000000000000", tipo);
            // The input page has no barcode, so any barcode read afterwards was stamped by the
            // code.
            string entrada = Etiqueta(ancho, alto, (string)null);
            string salida = pdf.Base64Converter(entrada, so.ToString(), "909101", "SKU-9", 2, paqueteria, cliente, "LP77-A7-2");

            // A differing output shows that something was stamped.
            Assert.NotEqual(entrada, salida);
            BloquesCerrados(salida);
            using (PdfDocument d = Lee(salida))
            {
                Page p = d.GetPage(1);
                // The position and direction of the first stamped line depend on the carrier, the
                // customer and the page size. For example, FEDEX for customer 102 on a 612 x 792
                // page writes down the page from (110, 730).
                Assert.Equal((x, y, angulo), Donde(p, texto));
                if (banner != null)
                {
                    var (x2, y2, a2) = Donde(p, banner);
                    Assert.Equal((bx, by), (x2, y2));
                }
                else
                    Assert.DoesNotContain("L I", Texto(p));
            }
            // The Estafeta branches draw the order's full tracking number as a Code128 beside the banner.
            if (paqueteria == "Estafeta")
                Assert.Contains("EST" + so + "00000000000000", Codigos(Convert.FromBase64String(salida))[0]);
        }

        // An order with no tracking number yet, or one shorter than three characters, is stamped all the same.
        [Fact]
        public void P1_SinGuiaOConGuiaCortaTambienSeEstampa()
        {
            // "T1" is only two characters, and order 909025 has no tracking at all. Both must
            // still be stamped.
            Orden(909020, 81, "T1");
            Orden(909025, 81, null);
            string entrada = Etiqueta(288, 432, "333");
            using (PdfDocument d = Lee(pdf.Base64Converter(entrada, "909020", "909101", "SKU-9", 1, "DHL", 81, "REF")))
                Assert.Equal((230, 380, 0), Donde(d.GetPage(1), "SO: 909020"));
            using (PdfDocument d = Lee(pdf.Base64ConverterMultiBox(entrada, "909025", "DHL", "REF", "CAJA 1 DE 2", 1)))
                Assert.Contains("CAJA 1 DE 2", Texto(d.GetPage(1)));
        }

        [Fact]
        public void P1_MultiBoxTomaElClienteDeLaOrdenYEscribeSoloLosComentarios()
        {
            Orden(909021, 23, "TRK909021");
            // The box number 2 names the file 909021_2.pdf.
            string salida = pdf.Base64ConverterMultiBox(Etiqueta(288, 432, (string)null), "909021", "FEDEX", "REF", "CAJA 2 DE 3", 2);

            Assert.Equal(Convert.FromBase64String(salida), File.ReadAllBytes(Path.Combine(Guias, "909021_2.pdf")));
            using (PdfDocument d = Lee(salida))
            {
                Page p = d.GetPage(1);
                // Only the comment text is stamped, with a leading space, at (50, 120) in 30-point
                // type, and no "SO:" line is added.
                Assert.Equal((50, 120, 0), Donde(p, " CAJA 2 DE 3"));
                Assert.Equal(30, p.Letters[Texto(p).IndexOf("CAJA")].PointSize, 1);
                Assert.DoesNotContain("SO:", Texto(p));
            }
        }

        [Fact]
        public void P1_GarantiaReconoceFedexDentroDelNombreDeLaPaqueteria()
        {
            Orden(909022, 81, "TRK909022");
            // The carrier name only contains the word, and the garantía branch still applies its
            // layout and the customer 81 banner.
            string salida = pdf.Base64ConverterWarranty(Etiqueta(288, 432, (string)null), "909022", "FedEx Express Saver", 81);
            using (PdfDocument d = Lee(salida))
            {
                Page p = d.GetPage(1);
                Assert.Equal((20, 110, 0), Donde(p, "GARANTIA SO: 909022"));
                Assert.Equal((8, 100, 0), Donde(p, "N O R V E N T A"));
            }
        }

        [Fact]
        public void P1_Base64ConvertEstampaEnMemoriaSinLaBase()
        {
            // Base64Convert builds the result in memory, and the trailing %%EOF shows a complete
            // PDF. The asserts put SO at y 90 and QTY at y 130.
            string salida = pdf.Base64Convert(Etiqueta(288, 432, (string)null), "909023", "909101", "SKU-9", 4, "FEDEX", 80, "REF-23");
            Assert.EndsWith("%%EOF", Final(salida));
            using (PdfDocument d = Lee(salida))
            {
                Assert.Equal((100, 90, 0), Donde(d.GetPage(1), "SO: 909023"));
                Assert.Equal((100, 130, 0), Donde(d.GetPage(1), "QTY: 4"));
            }
        }

        [Fact]
        public void P1_AgregaImagenPoneLaImagenEnCadaPagina()
        {
            string salida = pdf.AgregaImagen(Etiqueta(288, 432, "1", "2"), "909024", "909101", "SKU-9", "1", "RAPPI", "5");
            using (PdfDocument d = Lee(salida))
                foreach (Page p in d.GetPages())
                {
                    // The added picture is the 16-point-wide image, which sets it apart from the
                    // barcode images, and it sits at (50, 50) on each page.
                    var img = p.GetImages().Single(i => i.Bounds.Width == 16);
                    Assert.Equal((50.0, 50.0), (img.Bounds.Left, img.Bounds.Bottom));
                }
        }

        // ---- P2: ZPL

        static string B64(string s) => Convert.ToBase64String(Encoding.ASCII.GetBytes(s));
        /// <summary>
        /// A sample label: a barcode line, an empty line, a BILL SENDER line and an old "SO:" line
        /// that the stamping must replace.
        /// </summary>
        const string ZplFedex = "^XA\n^FO284,524^BY3^BCN,107,N,N,N,A^FV42067200^FS\n\n^FO478,262^AdN,0,0^FWN^FH^FDBILL SENDER^FS\n^FO360,882^AdN,0,0^FWN^FH^FDSO:viejo^FS\n^XZ";

        [Fact]
        public void P2_ZplInsertaLosDatosTrasLosMarcadoresYQuitaLosDeAntes()
        {
            string salida = pdf.Base64ConverterZPL(B64(ZplFedex), "909030", "909101", "SKU-9", 3, "FEDEX", 100, "REF-30");

            // The banner takes the place of the empty line after the barcode. The old SO line
            // becomes five lines at x 360, y 882 to 962 in steps of 20, and a newline follows ^XZ.
            Assert.Equal("^XA\n^FO284,524^BY3^BCN,107,N,N,N,A^FV42067200^FS\n^FT200,1500^A0N,80,80^FDLIVERPOOL^FS\n"
                + "^FO478,262^AdN,0,0^FWN^FH^FDBILL SENDER^FS\n^FO360,882^AdN,0,0^FWN^FH^FDSO:909030^FS\n^FO360,902^AdN,0,0^FWN^FH^FDREFERENCE:REF-30^FS\n"
                + "^FO360,922^AdN,0,0^FWN^FH^FDSKU:909101^FS\n^FO360,942^AdN,0,0^FWN^FH^FDSELLER_SKU:SKU-9^FS\n^FO360,962^AdN,0,0^FWN^FH^FDQTY:3^FS\n^XZ\n", salida);

            salida = pdf.Base64ConverterZPL(B64("^XA\n^FO10,10^FDLiverpool^FS\n^XZ"), "909033", "909101", "SKU-9", 1, "FEDEX", 100, "REF");
            // A label without those markers gets its SO line straight after the line naming the
            // customer, at ^FT200,582. No ^FS may end up doubled.
            Assert.Contains("^FO10,10^FDLiverpool^FS\n^FT200,582^AdN,0,0^FWN^FH^FDSO:909033^FS", salida);
            Assert.DoesNotContain("FSFS", salida);
        }

        [Theory]
        [InlineData("UPS", "^FO160,1140^AdN,0,0^FWN^FH^FDSELLER_SKU:SKU-9 QTY:3^FS\r\n^XZ")]
        [InlineData("BigTicket", "^FT80,1450^A0N,35,25^FH^FDSELLER_SKU:SKU-9 QTY:3^FS\r\n^XZ")]
        [InlineData("DHL", "^FO10,10^FDX^FS\n^XZ\n")]
        public void P2_ZplDeUpsYBigTicketSeAnclaEnElFinDeEtiqueta(string paqueteria, string fin)
        {
            // Here one line goes before ^XZ, joined with CRLF. The DHL row leaves the label as it
            // was plus a final newline, with no SO line.
            string salida = pdf.Base64ConverterZPL(B64("^XA\n^FO10,10^FDX^FS\n^XZ"), "909031", "909101", "SKU-9", 3, paqueteria, 5, "REF");
            Assert.Contains(fin, salida);
            Assert.Equal(paqueteria == "DHL" ? 0 : 1, Regex.Matches(salida, "SO:909031").Count);
        }

        [Fact]
        public void P2_ZplDeVariasEtiquetasLasEstampaUnaPorUnaConSeparador()
        {
            string una = "^XA\n^FDLiverpool^FS\n^XZ";
            // Labels arrive as base64 pieces each ending in "$|$". The trailing separator leaves
            // an empty third piece after the split.
            string salida = pdf.Base64ConverterZPL(B64(una) + "$|$" + B64("^XA\n^FO1,1^FDY^FS\n^XZ") + "$|$", "909032", "909101", "SKU-9", 1, "FEDEX", 100, "REF");
            string[] piezas = salida.Split(new[] { "$|$" }, StringSplitOptions.None);

            Assert.Equal(3, piezas.Length);
            Assert.Equal("", piezas[2]);
            Assert.Contains("^FDLiverpool^FS\n^FT200,582^AdN,0,0^FWN^FH^FDSO:909032^FS", piezas[0]);
            Assert.DoesNotContain("FSFS", piezas[0]);
            // The second label matches none of the markers and comes back unchanged apart from the
            // final newline.
            Assert.Equal("^XA\n^FO1,1^FDY^FS\n^XZ\n", piezas[1]);
        }

        [Theory]
        [InlineData("^FO75,1155^BY3,2^BCN,200,N,N,N,N^FWN^FD>;7960-1234567^FS^FDCONFIRMACION^FS^FD2024-0001-0002-0003-004^FS", "79601234567")]
        [InlineData("^FDCONFIRMACION^FS^FD2024-0001-0002-0003-004^FS^FVTRACKING #: 12345 67890 12345 67890^FS", "2024000100020003004")]
        [InlineData("^FO20,20^FVTRACKING #: 12345 67890 12345 67890^FS", "12345678901234567890")]
        [InlineData("^XA^FO20,20^FDSIN GUIA^FS^XZ", null)]
        public void P2_BuscaGuiaZplProbandoLosTresPatronesEnOrden(string zpl, string guia)
        {
            Assert.Equal(guia, pdf.BuscaGuiaZPLFedexEstafetaLV(zpl));
        }

        // ---- P3: merge, split, rasterize, check, AMPM layout, lookups

        [Fact]
        public void P3_UneCopiandoPaginasOComoImagenParaEstafetaYValidaElPdf()
        {
            string[] guias = { Etiqueta(288, 432, "AB-1"), Etiqueta(288, 432, "AB-2", "AB-3") };
            string fedex = Path.GetFullPath("909040-fedex.pdf"), estafeta = Path.GetFullPath("909040-estafeta.pdf"), zpl = Path.GetFullPath("909040.zpl");
            // The same three pages are merged twice: once by copying the pages, and once for the
            // other carrier as one image per page.
            pdf.CreateMergedPDF(fedex, guias, "Fedex");
            pdf.CreateMergedPDF(estafeta, guias, "ESTAFETA");

            using (PdfDocument d = PdfDocument.Open(fedex))
                Assert.Equal(new[] { "GUIA 1", "GUIA 1", "GUIA 2" }, d.GetPages().Select(Texto).ToArray());
            using (PdfDocument d = PdfDocument.Open(estafeta))
            {
                Assert.Equal(3, d.NumberOfPages);
                // The image merge leaves no text on any page, only one picture each, yet the
                // barcodes still read in order.
                Assert.All(d.GetPages(), p => { Assert.Empty(p.Letters); Assert.Single(p.GetImages()); });
            }
            Assert.Equal(new[] { "AB-1", "AB-2", "AB-3" }, Codigos(File.ReadAllBytes(estafeta)).Select(c => c.Single()).ToArray());

            // A real PDF is valid. The ZPL file written next, and a path that does not exist, are
            // not.
            Assert.True(pdf.ValidaPDF(estafeta));
            Assert.True(pdf.CreateFileZPL("^XA^XZ", zpl));
            // CreateFileZPL writes the text followed by a line break.
            Assert.Equal("^XA^XZ" + Environment.NewLine, File.ReadAllText(zpl));
            Assert.False(pdf.ValidaPDF(zpl));
            Assert.False(pdf.ValidaPDF(Path.GetFullPath("909040-no-existe.pdf")));
        }

        [Fact]
        public void P3_DivideUnArchivoPorPagina()
        {
            // The middle page has no barcode and still gets its own file. Files are named order_n,
            // starting at 1.
            string[] archivos = pdf.CreateSplitPDF(Etiqueta(288, 432, "S1", null, "S3"), "909041");

            Assert.Equal(new[] { 1, 2, 3 }.Select(n => Path.Combine(Guias, "909041_" + n + ".pdf")).ToArray(), archivos);
            for (int n = 0; n < 3; n++)
                using (PdfDocument d = PdfDocument.Open(archivos[n]))
                    Assert.Equal(("GUIA " + (n + 1), 288.0, 432.0), (Texto(d.GetPage(1)), d.GetPage(1).Width, d.GetPage(1).Height));
        }

        [Fact]
        public void P3_ConvierteAPdfDeImagenesQueConservaLosCodigos()
        {
            string entrada = Etiqueta(288, 432, "R-1", null), archivo = Path.GetFullPath("909042.pdf");
            File.WriteAllBytes(archivo, Convert.FromBase64String(entrada));

            // The base64 form and the file form must both turn every page into one image, keep
            // page 1's barcode and read nothing on page 2.
            foreach (string salida in new[] { pdf.ConviertePDFEditable(entrada), pdf.ConviertePDFEditabletoFile(archivo) })
            {
                using (PdfDocument d = Lee(salida))
                    Assert.All(d.GetPages(), p => { Assert.Empty(p.Letters); Assert.Single(p.GetImages()); });
                Assert.Equal(new[] { "R-1", "" }, Codigos(Convert.FromBase64String(salida)).Select(c => string.Join(",", c)).ToArray());
                Assert.EndsWith("%%EOF", Final(salida));
            }
            // Shopee's labels go as images shrunk to fit 100 x 100 px.
            string shopee = pdf.ConviertePDFEditableShopee(entrada);
            using (PdfDocument d = Lee(shopee))
                Assert.All(d.GetPages(), p => Assert.Equal(100, p.GetImages().Single().HeightInSamples));
            Assert.EndsWith("%%EOF", Final(shopee));
            // Input that is not a PDF gives "0" instead of an exception.
            Assert.Equal("0", pdf.ConviertePDFEditable(B64("no es pdf")));
        }

        [Theory]
        [InlineData(288, 432, 98)]
        [InlineData(612, 792, 90)]
        public void P3_AmpmPoneCadaPaginaEnDiezPorVeinteCentimetros(float ancho, float alto, int escala)
        {
            // Each page goes onto a 10 x 20 cm sheet at the row's scale, 98 % or 90 %, and is
            // raised 100 points. A glyph at (x, y) on the source therefore lands at (x × scale /
            // 100, 100 + y × scale / 100).
            string salida = pdf.ManipulatePdfAMPM(Etiqueta(ancho, alto, "M1", "M2"), "909043");

            Assert.Equal(Convert.FromBase64String(salida), File.ReadAllBytes(Guias + @"\909043.pdf"));
            using (PdfDocument d = Lee(salida))
            {
                Assert.Equal(2, d.NumberOfPages);
                Page p = d.GetPage(2);
                Assert.Equal((283.5, 566.9), (Math.Round(p.Width, 1), Math.Round(p.Height, 1)));
                using (PdfDocument o = Lee(Etiqueta(ancho, alto, "M1", "M2")))
                {
                    var l = o.GetPage(2).Letters[0].StartBaseLine;
                    Assert.Equal((Math.Round(l.X * escala / 100, 1), Math.Round(100 + l.Y * escala / 100, 1), 0), Donde(p, "GUIA 2"));
                }
            }
            // Input that is not a PDF returns "0" here too.
            Assert.Equal("0", pdf.ManipulatePdfAMPM(B64("no es pdf"), "909043"));
        }

        [Fact]
        public void P3_ConsultasDeLaOrden()
        {
            Orden(909044, 27, "TRK909044", "me1");
            // For an existing order the four lookups return its shipping type, the customer as
            // text, the tracking and the customer as a number.
            Assert.Equal(("me1", "27", "TRK909044", 27), (pdf._ObtieneTipoEnvio("909044"), pdf._ObtienerCustomer_id("909044"), pdf._ObtieneTrackigNumber("909044"), pdf._ObtieneCustomerId("909044")));
            // A missing order gives empty strings and 0 instead of null or an exception.
            Assert.Equal(("", "", "", 0), (pdf._ObtieneTipoEnvio("909049"), pdf._ObtienerCustomer_id("909049"), pdf._ObtieneTrackigNumber("909049"), pdf._ObtieneCustomerId("909049")));
        }

        // ---- P4: kit page

        static void Kit(int so, int tipoOrden)
        {
            Orden(so, 100, "TRK" + so, tipoOrden: tipoOrden);
            Bd.Consulta("DELETE FROM product WHERE product_id BETWEEN 909401 AND 909403");
            // Kit 909401 is made of two COMP-A and one COMP-B, and the order holds 3 kits, so the
            // page must list 6 and 3.
            Bd.Consulta("INSERT INTO product (product_id, seller_sku, name) VALUES (909401,'KIT-9','Kit'),(909402,'COMP-A','A'),(909403,'COMP-B','B')");
            Bd.Consulta("DELETE FROM product_kit WHERE product_id=909401");
            Bd.Consulta("INSERT INTO product_kit (product_id, kit_product_id, quantity) VALUES (909401,909402,2),(909401,909403,1)");
            Bd.Consulta("DELETE FROM sale_order_detail WHERE sale_order_id=@p0", so);
            Bd.Consulta("INSERT INTO sale_order_detail (sale_order_id, product_id, quantity) VALUES (@p0,909401,3)", so);
        }

        [Fact]
        public void P4_AgregaLaPaginaDelKitConSusComponentesYGuias()
        {
            Kit(909050, 1);
            // Only the shipment_type 1 row is expected among the guides, next to the header's
            // tracking and the sale_order_tracking_number row.
            Bd.Consulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, shipment_type) VALUES (909050,'SLI909050',1),(909050,'OTRA',2)");
            Bd.Consulta("INSERT INTO sale_order_tracking_number (sale_order_id, tracking_number) VALUES (909050,'SOTN909050')");
            // The last argument, 1, asks for the kit page. The order's type is 1, so its guides
            // are listed.
            string salida = pdf.Manipulate_PDF_Add_Page_Info_Kit(Etiqueta(288, 432, "K1"), "909050", "909401", "KIT-9", 3, "FEDEX", 100, "REF-50", 1);

            Assert.Equal(Convert.FromBase64String(salida), File.ReadAllBytes(Guias + @"\909050.pdf"));
            using (PdfDocument d = Lee(salida))
            {
                Assert.Equal(2, d.NumberOfPages);
                // Both pages, the label and the added kit page, come out 288 points wide and 566.9
                // points high.
                Assert.All(d.GetPages(), p => Assert.Equal((288.0, 566.9), (p.Width, Math.Round(p.Height, 1))));
                Assert.Equal("GUIA 1", Texto(d.GetPage(1)));
                string kit = Texto(d.GetPage(2));
                // The page text has no separators, so each expected part is the letters of a line
                // or a table row run together.
                foreach (string parte in new[] { "KITS.O: 909050ID: 909401 - KIT-9 : 3Referencia : REF-50", "DETALLE DEL KIT", "Total Guias : 3",
                                                 "IDSKUCan909402COMP-A6909403COMP-B3", "GuiasTRK909050SLI909050SOTN909050" })
                    Assert.Contains(parte, kit);
            }
        }

        [Theory]
        [InlineData(1, 2, "No se pudieron obtener las guias")]
        [InlineData(0, 1, null)]
        public void P4_SinTipoDeOrdenUnoNoHayGuiasYSinBanderaNoHayPagina(int bandera, int tipoOrden, string aviso)
        {
            Kit(909051, tipoOrden);
            string entrada = Etiqueta(288, 432, "K1");
            foreach (string salida in new[] {
                pdf.Manipulate_PDF_Add_Page_Info_Kit(entrada, "909051", "909401", "KIT-9", 3, "FEDEX", 100, "REF", bandera),
                pdf.Manipulate_PDF_Add_Page_Info_Carrito(entrada, "909051", "909401", "KIT-9", 3, "FEDEX", 100, "REF", bandera) })
            {
                // With the flag at 0 the input comes back as it was, for both methods.
                if (aviso == null) { Assert.Equal(entrada, salida); continue; }
                using (PdfDocument d = Lee(salida))
                    Assert.Equal((true, false, true), (Texto(d.GetPage(2)).Contains(aviso), Texto(d.GetPage(2)).Contains("Total Guias"), Texto(d.GetPage(2)).EndsWith("909403COMP-B3")));
            }
        }

        // ---- P5: barcodes read off a label and registered

        static string Fedex(string guia) => "9622001900007" + "000000000" + guia; // 34 digits; the tracking number is 22-33

        /// <summary>
        /// One "tracking/carrier/user/pdf" string per label row. A '-' at the end means no page was
        /// stored for that guide.
        /// </summary>
        static string[] Registradas(int so) =>
            Bd.Consulta("SELECT CONCAT(s.tracking_number,'/',s.carrier_name,'/',s.user_id,'/',IF(t.tracking_base64 IS NULL,'-','pdf')) FROM shipping_label_info s LEFT JOIN sale_order_tracking_number t ON t.tracking_number=s.tracking_number AND t.sale_order_id=s.sale_order_id WHERE s.sale_order_id=@p0 ORDER BY s.id", so)
              .Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToArray();

        [Fact]
        public void P5_RegistraLasGuiasDeCadaPaginaAunqueUnaNoTengaCodigo()
        {
            // Carrier 1 registers under the name the expected strings show, and user 77 goes in
            // each row.
            Orden(909060, 100, "X", paqueteria: 1, articulos: 1);
            string entrada = Etiqueta(288, 432, Fedex("111122223333"), null, Fedex("444455556666"));

            Assert.Equal(entrada, pdf.LeeCodigoBarrasDePDF(entrada, "909060", 77));
            // The page without a barcode is skipped, and the guides of pages 1 and 3 are still
            // registered.
            Assert.Equal(new[] { "111122223333/Fedex/77/pdf", "444455556666/Fedex/77/pdf" }, Registradas(909060));
            // The stored PDF for a guide holds only the page it was read from.
            string pagina3 = (string)Bd.Valor("SELECT tracking_base64 FROM sale_order_tracking_number WHERE tracking_number='444455556666'");
            using (PdfDocument d = Lee(pagina3))
                Assert.Equal("GUIA 3", Texto(d.GetPage(1)));
        }

        [Theory]
        [InlineData(100, 5, new[] { "JJD000909061", "AB-NO-DHL", null }, new[] { "JJD000909061/DHL/7/pdf" })]
        [InlineData(100, 1, new[] { "9622001900007000000000555566667777" }, new string[0])]
        [InlineData(23, 1, new[] { "9622001900007000000000555566667777", null }, new string[0])]
        [InlineData(100, 1, new[] { "42067200", "9622001900007000000000555566667777" }, new[] { "555566667777/Fedex/7/pdf" })]
        public void P5_SoloClienteCienConVariasPaginasYCodigosDeSuPaqueteria(int cliente, int paqueteria, string[] codigos, string[] esperadas)
        {
            Orden(909061, cliente, "X", paqueteria: paqueteria);
            string entrada = Etiqueta(288, 432, codigos);
            Assert.Equal(entrada, pdf.LeeCodigoBarrasDePDF(entrada, "909061", 7));
            Assert.Equal(esperadas, Registradas(909061));
        }

        [Fact]
        public void P5_VariasOrdenesDeUnaReferenciaTomanUnaPaginaPorPieza()
        {
            // Both orders share the LPM909 reference prefix and are marked with two items each.
            // Their detail rows hold quantities 1 and 2.
            Orden(909071, 100, "X", referencia: "LPM909-01", articulos: 2);
            Orden(909072, 100, "X", referencia: "LPM909-02", articulos: 2);
            Bd.Consulta("DELETE FROM sale_order_detail WHERE sale_order_id IN (909071, 909072)");
            Bd.Consulta("INSERT INTO sale_order_detail (sale_order_id, product_id, quantity) VALUES (909071, 1, 1), (909072, 1, 2)");
            string entrada = Etiqueta(288, 432, Fedex("777100000001"), null, Fedex("777200000002"));

            // Reading for the second order also fills the first. Each takes its own page's guide,
            // and the returned PDF begins with page 3, the one holding 909072's guide.
            string salida = pdf.LeeCodigoBarrasDePDF(entrada, "909072", 5);

            Assert.Equal(new[] { "777100000001/Fedex/5/pdf" }, Registradas(909071));
            Assert.Equal(new[] { "777200000002/Fedex/5/pdf" }, Registradas(909072));
            using (PdfDocument d = Lee(salida))
                Assert.Equal("GUIA 3", Texto(d.GetPage(1)));
        }
    }
}
