// Stands in for the Moova B2B API behind Código Envío (api-prod.moova.io): the price estimate (hard-coded in
// mdlCodigoEnvio.QuoteByZip), shipment creation and its label (URL_CREA_MOVA in stubs/outside.sql), and the label
// file the label URL points at. Each API call needs the account's Authorization key and one of its appIds.
// The price comes from the parcel (the larger of its weight and its volumetric weight) and the distance between the
// postal codes given (their first two digits, the state's zone). Shipments are kept in Mundo collection "moova",
// keyed by shipment id.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Moova
    {
        // The account's key and its two applications (quotes and shipments).
        private const string Llave = "moova-llave-local";
        /// <summary>
        /// Only this fixed key and these two appIds are accepted, whereas the live service checks
        /// the credentials it issued to each account.
        /// </summary>
        private static readonly string[] Aplicaciones = { "moova-app-cotiza", "moova-app-envios" };
        private const string Host = "api-prod.moova.io";

        private static int siguienteId = 7800;

        public static void Map(WebApplication app)
        {
            app.MapPost("/b2b/budgets/estimate", async (HttpRequest req) => Autoriza(req) ?? await Estima(req)).RequireHost(Host);
            app.MapPost("/b2b/shippings", async (HttpRequest req) => Autoriza(req) ?? await Crea(req)).RequireHost(Host);
            app.MapGet("/b2b/shippings/{id}/label", (string id, HttpRequest req) => Autoriza(req) ?? Etiqueta(id)).RequireHost(Host);
            // The label served here is a bare one-page PDF holding only the shipment id and
            // destination address, not a printable carrier label.
            app.MapGet("/b2b/labels/{id}.pdf", (string id) =>
                Mundo.Toma("moova", id) is JsonObject envio ? Results.File(Pdf.Escribe(288, 432, 12, new[] { "Codigo Envio " + id + " " + (string)envio["to"]["address"] }), "application/pdf")
                : Results.NotFound()).RequireHost(Host);
        }

        private static IResult Error(int estatus, string mensaje) => Results.Json(new { status = estatus, message = mensaje }, statusCode: estatus);

        private static IResult Autoriza(HttpRequest req)
        {
            if (req.Headers.Authorization.ToString() != Llave)
                return Error(401, "Unauthorized");
            return Aplicaciones.Contains(req.Query["appId"].ToString()) ? null : Error(403, "Invalid appId");
        }

        private static async Task<JsonObject> Cuerpo(HttpRequest req)
        {
            try { return JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonObject; }
            catch (Exception) { return null; }
        }

        // Net price in whole pesos, or the reason the request cannot be priced.
        private static (int neto, string falla) Precio(JsonObject cuerpo)
        {
            string origen = (string)cuerpo?["from"]?["postalCode"], destino = (string)cuerpo?["to"]?["postalCode"];
            if (!CodigoPostal(origen) || !CodigoPostal(destino))
                return (0, "from.postalCode and to.postalCode must be 5-digit postal codes");
            if (cuerpo["items"] is not JsonArray items || items.Count == 0)
                return (0, "items are required");
            double peso = 0;
            foreach (JsonNode i in items)
            {
                double real = (double)i["weight"], volumetrico = (double)i["length"] * (double)i["width"] * (double)i["height"] / 5000;
                if (real <= 0 || (double)i["length"] <= 0 || (double)i["width"] <= 0 || (double)i["height"] <= 0)
                    return (0, "Every item needs weight and dimensions");
                peso += Math.Max(real, volumetrico) * Math.Max(1, (int)i["quantity"]);
            }
            int zonas = Math.Abs(int.Parse(origen.Substring(0, 2)) - int.Parse(destino.Substring(0, 2)));
            return ((int)Math.Round(79 + 12 * Math.Ceiling(peso) + 4 * zonas), null);
        }

        private static bool CodigoPostal(string cp) => cp != null && cp.Length == 5 && cp.All(char.IsDigit);

        private static async Task<IResult> Estima(HttpRequest req)
        {
            var (neto, falla) = Precio(await Cuerpo(req));
            if (falla != null)
                return Error(422, falla);
            double impuestos = Math.Round(neto * 0.16, 2);
            int id = Interlocked.Increment(ref siguienteId);
            return Results.Json(new
            {
                size_id = 1, size_name = "Paquete", price = neto,
                billing = new { net_price = neto, taxes = impuestos, gross_price = neto + impuestos },
                price_formatted = (neto + impuestos).ToString("$#,0.00", CultureInfo.InvariantCulture), currency = "MXN", symbol = "$",
                quote_id = id, budget_id = id, token = Guid.NewGuid().ToString("N"), status = "OK", message = (string)null,
            });
        }

        private static string Direccion(JsonNode d) =>
            string.Join(", ", new[] { ((string)d?["street"] + " " + (string)d?["number"]).Trim(), (string)d?["city"], (string)d?["state"], (string)d?["postalCode"] }
                .Where(p => !string.IsNullOrEmpty(p)));

        // A shipment needs the recipient and the destination street besides what the estimate needs.
        private static async Task<IResult> Crea(HttpRequest req)
        {
            JsonObject cuerpo = await Cuerpo(req);
            var (neto, falla) = Precio(cuerpo);
            if (falla == null && (string.IsNullOrEmpty((string)cuerpo["to"]["street"]) || string.IsNullOrEmpty((string)cuerpo["contact"]?["firstName"])))
                falla = "to.street and contact.firstName are required";
            if (falla != null)
                return Error(422, falla);
            string id = Guid.NewGuid().ToString("N");
            string contacto = ((string)cuerpo["contact"]["firstName"] + " " + (string)cuerpo["contact"]["lastName"]).Trim();
            string precio = (neto * 1.16).ToString("0.00", CultureInfo.InvariantCulture);
            var envio = new JsonObject
            {
                ["id"] = id,
                ["type"] = (string)cuerpo["type"] ?? "regular",
                ["price"] = precio,
                ["priceFormatted"] = "$" + precio,
                ["currency"] = "MXN",
                ["from"] = new JsonObject { ["address"] = Direccion(cuerpo["from"]) },
                ["to"] = new JsonObject
                {
                    ["address"] = Direccion(cuerpo["to"]), ["contact"] = contacto,
                    ["email"] = (string)cuerpo["contact"]["email"], ["phone"] = (string)cuerpo["contact"]["phone"],
                },
                ["status"] = "READY",
                ["internalCode"] = (string)cuerpo["internalCode"],
                ["description"] = (string)cuerpo["description"],
                ["statusHistory"] = new JsonArray(new JsonObject { ["status"] = "READY", ["createdAt"] = DateTime.UtcNow.ToString("o") }),
                ["activeSettings"] = new JsonArray(new JsonObject { ["id"] = 1, ["name"] = "tracking", ["laravel_through_key"] = id }),
                ["items"] = cuerpo["items"].DeepClone(),
                ["createdAt"] = DateTime.UtcNow.ToString("o"),
            };
            Mundo.Pon("moova", id, envio);
            return Results.Json(envio, statusCode: 201);
        }

        private static IResult Etiqueta(string id) =>
            Mundo.Toma("moova", id) == null ? Error(404, "Shipping not found")
                : Results.Json(new { label = "https://" + Host + "/b2b/labels/" + id + ".pdf" });
    }
}
