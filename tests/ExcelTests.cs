// Invoices imported from a workbook and auto-invoices sent to the point of sale (jobs E1 and E2, clsImportaExcel), on
// workbooks the tests make, then the rules they rest on: 100-row insert batches, the OK/error rows of the auto-invoice
// log and its error file.
using System;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using MerchantBLLWPF.Modelos;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MerchantTests
{
    public class ExcelTests
    {
        private static readonly object[] ColumnasFacturas = { "fecha de venta", "no.Ordenplataforma", "Folio", "Serie", "UUID", "sale_order_id", "EstadoSAT" };
        private static readonly object[] ColumnasAF = { "sale_order_id", "Número de operación", "customer_id", "Título", "Precio unitario", "Cantidad", "SKU de la publicación" };

        public ExcelTests()
        {
            // The error log goes to C:\MerchantExport, a folder the code expects to exist (as a name with a backslash,
            // or as C:/MerchantExport when Mono maps backslashes).
            Directory.CreateDirectory("C:/MerchantExport");
            Directory.CreateDirectory(@"C:\MerchantExport");
        }

        // E1: the user checks the sheets of the workbook, then imports the invoices of the second one.
        [Fact]
        public void ImportaFacturasDeLaHoja()
        {
            string ruta = Libro("i11-facturas.xlsx", new object[][] { new object[] { "otra hoja" } },
                new[]
                {
                    ColumnasFacturas,
                    new object[] { new DateTime(2024, 3, 15), "11-ML-1", "F101", "A", "UUID-11-1", 1100001, "Vigente" },
                    new object[] { "2024-04-02", "11-ML-2", "F102", "A", "UUID-11-2", 1100002, "Cancelado" },
                    new object[] { "sin fecha", "11-ML-3", "F103", null, "UUID-11-3", 1100003, "Vigente" }
                });
            clsImportaExcel excel = new clsImportaExcel();

            Assert.Equal(2, excel.VerificaExcel(ruta));
            DataTable hoja = excel.ExcelADatatable(ruta, 2);
            Assert.Equal(ColumnasFacturas.Cast<string>(), hoja.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(3, hoja.Rows.Count);

            excel.ImportaExcel(ruta, 2);
            DataTable filas = Bd.Consulta("SELECT reference_order_number, folio, serie, UUID, DATE_FORMAT(date_created, '%Y-%m-%d') creada, email, DATE_FORMAT(invoice_date, '%Y-%m-%d') factura, type, SAT_status FROM invoice_info WHERE sale_order_id BETWEEN 1100001 AND 1100003 ORDER BY sale_order_id");
            Assert.Equal(new[] { "11-ML-1|F101|A|UUID-11-1|2024-03-15||2024-03-15|Factura|Vigente",
                                 "11-ML-2|F102|A|UUID-11-2|2024-04-02||2024-04-02|Factura|Cancelado",
                                 "11-ML-3|F103||UUID-11-3||||Factura|Vigente" },
                filas.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }

        // Rows go in statements of 100: a bad row stops the import with the error, and the batches before its own stay.
        [Theory]
        [InlineData(150, 100)]
        [InlineData(250, 200)]
        public void ImportaEnLotesDe100(int filaMala, int quedan)
        {
            int inicio = 1110000 + filaMala * 1000;
            object[][] filas = new[] { ColumnasFacturas }.Concat(Enumerable.Range(1, 250).Select(n => new object[]
                { "2024-05-01", "11-LOTE-" + n, "L" + n, "B", "UUID-L-" + n, n == filaMala ? (object)"no es pedido" : inicio + n, "Vigente" })).ToArray();
            string ruta = Libro("i11-lotes-" + filaMala + ".xlsx", filas);

            Assert.ThrowsAny<Exception>(() => new clsImportaExcel().ImportaExcel(ruta, 1));
            Assert.Equal((long)quedan, Bd.Valor("SELECT COUNT(*) FROM invoice_info WHERE sale_order_id BETWEEN @p0 AND @p1", inicio + 1, inicio + 250));
        }

        // E2: each row of the sheet is sent to the point of sale with its product's category and the price before
        // tax; the sale is recorded there and its request logged as OK.
        [Fact]
        public void EnviaAutofacturas()
        {
            Bd.Consulta("INSERT INTO product (seller_sku, name, product_name, reference, category_id) VALUES ('I11-SKU A', 'Funda', 'Funda', 'I11-R-A', 5101), ('I11-OTRO', 'Cargador', 'Cargador', 'I11-REF-B', 5102)");
            string ruta = Libro("i11-af.xlsx", new[]
            {
                ColumnasAF,
                new object[] { 1100101, "2000011000101", 7, "Funda + mica & cable niño", 116, 2, "I11-SKU A" },
                new object[] { 1100102, "2000011000102", 7, "Cargador", 232, 1, "I11-REF-B" }
            });

            new clsImportaExcel().EnviaAF(ruta, 1);

            JToken venta = Mundo.Toma("pos", "2000011000101_1100101_G");
            Assert.Equal("5101", (string)venta["items"][0]["stock_id"]);
            Assert.Equal("2000011000101_1100101_Funda + mica & cable niño", (string)venta["items"][0]["description"]);
            Assert.Equal(100m, Math.Round((decimal)venta["items"][0]["price"], 6));
            Assert.Equal(2, (int)venta["items"][0]["qty"]);
            Assert.Equal("5102", (string)Mundo.Toma("pos", "2000011000102_1100102_G")["items"][0]["stock_id"]);

            DataTable log = Bd.Consulta("SELECT sale_order_id, reference_order_number, source, response_id, response_str, request_str FROM autofactura_request WHERE sale_order_id IN (1100101, 1100102) ORDER BY sale_order_id");
            Assert.Equal(new[] { "1100101|2000011000101|OT|1|OK: OK", "1100102|2000011000102|OT|1|OK: OK" },
                log.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Take(5))));
            Assert.StartsWith("ref=2000011000102_1100102_G&items[0][stock_id]=5102&items[0][description]=2000011000102_1100102_Cargador&items[0][price]=200", (string)log.Rows[1]["request_str"]);
            Assert.EndsWith("&items[0][discount]=0&items[0][qty]=1", (string)log.Rows[1]["request_str"]);
        }

        // A refused sale is logged with response_id '0' and the service's message; a row that fails before the call
        // (no such product) is not logged there; both go to the error file and the next rows are still sent.
        [Fact]
        public void FilasConErrorQuedanEnBitacoraYArchivo()
        {
            Bd.Consulta("INSERT INTO product (seller_sku, name, product_name, category_id) VALUES ('I11-SIN-CAT', 'Sin categoría', 'Sin categoría', NULL), ('I11-BIEN', 'Bien', 'Bien', 5103)");
            string ruta = Libro("i11-af-errores.xlsx", new[]
            {
                ColumnasAF,
                new object[] { 1100201, "2000011000201", 7, "Sin categoría", 116, 1, "I11-SIN-CAT" },
                new object[] { 1100202, "2000011000202", 7, "No existe", 116, 1, "I11-NO-EXISTE" },
                new object[] { 1100203, "2000011000203", 7, "Bien", 58, 3, "I11-BIEN" }
            });
            DateTime antes = DateTime.Now.AddSeconds(-1);

            new clsImportaExcel().EnviaAF(ruta, 1);
            // Sent again, the sale already recorded is refused by the point of sale.
            new clsImportaExcel().EnviaAF(ruta, 1);

            DataTable log = Bd.Consulta("SELECT sale_order_id, response_id, response_str FROM autofactura_request WHERE sale_order_id BETWEEN 1100201 AND 1100203 ORDER BY id");
            Assert.Equal(new[]
            {
                "1100201|0|ERROR: items[0] needs stock_id and description", "1100203|1|OK: OK",
                "1100201|0|ERROR: items[0] needs stock_id and description", "1100203|0|ERROR: A sale with this ref already exists"
            }, log.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));

            string[] errores = new[] { "C:/MerchantExport", @"C:\MerchantExport" }.SelectMany(d => Directory.GetFiles(d, "errorlog_EnviaAF_*.txt"))
                .Where(f => File.GetLastWriteTime(f) >= antes).Select(File.ReadAllText).ToArray();
            Assert.Contains(errores, t => t.Contains("SO: 1100203 A sale with this ref already exists"));
        }

        private static string Libro(string nombre, params object[][][] hojas)
        {
            string ruta = Path.GetFullPath(nombre);
            using (XLWorkbook libro = new XLWorkbook())
            {
                foreach (object[][] filas in hojas)
                {
                    IXLWorksheet hoja = libro.AddWorksheet("Hoja" + (libro.Worksheets.Count + 1));
                    for (int f = 0; f < filas.Length; f++)
                        for (int c = 0; c < filas[f].Length; c++)
                            hoja.Cell(f + 1, c + 1).SetValue(filas[f][c]);
                }
                libro.SaveAs(ruta);
            }
            return ruta;
        }
    }
}
