// Stand-in for the outside world: every marketplace and carrier API the code calls, on 127.0.0.1:443 and :80.
// Each service keeps its state in memory (Mundo) and answers from it; a test puts the data the outside world
// holds through the /_mundo route and reads back what the code posted.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using Outside;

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
app.MapDelete("/_mundo", () => { Mundo.Limpia(); return Results.Ok(); });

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

        public static void Limpia() => datos.Clear();
    }
}
