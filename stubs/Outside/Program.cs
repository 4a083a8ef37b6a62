// Stand-in for the outside world: every marketplace and carrier API the code calls, on 127.0.0.1:443 and :80.
// Each service keeps its state in memory (Mundo) and answers from it; a test puts the data the outside world
// holds through the /_mundo route and reads back what the code posted.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using Outside;
using System.Text;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(k =>
{
    k.Listen(IPAddress.Loopback, 80);
    k.Listen(IPAddress.Loopback, 443, o => o.UseHttps(X509CertificateLoader.LoadPkcs12FromFile(
        Path.Combine(builder.Environment.ContentRootPath, "certs", "outside.pfx"), "outside")));
});
var app = builder.Build();

// The outside world's data: PUT /_mundo/{coleccion}/{clave} stores a JSON document; GET reads it back.
app.MapPut("/_mundo/{coleccion}/{clave}", async (string coleccion, string clave, HttpRequest req) =>
{
    Mundo.Pon(coleccion, clave, JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()));
    // 200 with an empty body rather than 204: Mono's client now and then aborts on an immediate 204.
    return Results.Ok();
});
app.MapGet("/_mundo/{coleccion}/{clave}", (string coleccion, string clave) =>
    Mundo.Toma(coleccion, clave) is JsonNode n ? Results.Content(n.ToJsonString(), "application/json") : Results.NotFound());

ClaroShop.Map(app);
Elektra.Map(app);
Linio.Map(app);
Fedex.Map(app);
Estafeta.Map(app);
Walmart.Map(app);
Shein.Map(app);
Amazon.Map(app);
PuntoDeVenta.Map(app);
FedexSoap.Map(app);
FedexCartaPorte.Map(app);
Redpack.Map(app);
ServerParametros.Map(app);
Shopify.Map(app);
Dramelio.Map(app);
HomeDepot.Map(app);
Moova.Map(app);
IEnvios.Map(app);
TresGuerras.Map(app);
MercadoLibre.Map(app);
Mirakl.Map(app);
LiverpoolLogistica.Map(app);
app.Run();

namespace Outside
{
    /// <summary>In-memory state of the outside world, by collection and key.</summary>
    public static class Mundo
    {
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, JsonNode> datos = new();

        public static void Pon(string coleccion, string clave, JsonNode valor) => datos[coleccion + "/" + clave] = valor;

        public static JsonNode Toma(string coleccion, string clave) => datos.TryGetValue(coleccion + "/" + clave, out var v) ? v : null;

        public static IEnumerable<JsonNode> Todos(string coleccion) =>
            datos.Where(p => p.Key.StartsWith(coleccion + "/")).Select(p => p.Value);
    }

    /// <summary>The PDFs the services hand out (labels, delivery evidence): a page of the given size in points per list of
    /// lines, in Helvetica (WinAnsi, so Spanish letters pass), from the top left down.</summary>
    public static class Pdf
    {
        public static byte[] Escribe(int ancho, int alto, int tamaño, params IEnumerable<string>[] paginas)
        {
            Encoding latin = Encoding.Latin1;
            var objetos = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", paginas.Select((_, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + paginas.Length + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            };
            for (int i = 0; i < paginas.Length; i++)
            {
                var texto = new StringBuilder("BT /F1 " + tamaño + " Tf " + tamaño * 4 / 3 + " TL 24 " + (alto - 36) + " Td\n");
                foreach (string linea in paginas[i])
                    texto.Append('(').Append((linea ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                texto.Append("ET");
                objetos.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + ancho + " " + alto + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objetos.Add("<< /Length " + latin.GetByteCount(texto.ToString()) + " >>\nstream\n" + texto + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var posiciones = new List<int>();
            foreach (string objeto in objetos)
            {
                posiciones.Add(latin.GetByteCount(pdf.ToString()));
                pdf.Append(posiciones.Count).Append(" 0 obj\n").Append(objeto).Append("\nendobj\n");
            }
            int xref = latin.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objetos.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int p in posiciones)
                pdf.Append(p.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objetos.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return latin.GetBytes(pdf.ToString());
        }
    }
}
