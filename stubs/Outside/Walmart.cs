// Stand-in for the Walmart Mexico marketplace API (marketplace.walmartapis.com): the token for the seller's client
// credentials, reading an order by purchase order, and the label image of a shipment (the ENDPOINT_WM_PANGEA_LABEL
// route in stubs/outside.sql). Orders and labels need a token this service issued and still valid. The orders are
// the outside world's: Mundo "walmart" by purchase order, e.g. {"purchaseOrderId":"..","orderLines":[{
// "orderLineStatus":[{"status":"Shipped"}]}],"shipments":[{"carrier":"..","trackingNumber":"..","label":"<PNG base64>"}]}.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Walmart
    {
        // The seller's client credentials as the marketplace registered them (the value the code sends).
        public const string Credenciales = "<WALMART_CLIENT_CREDENTIALS_BASE64>";

        private static readonly ConcurrentDictionary<string, DateTime> tokens = new();

        public static void Map(WebApplication app)
        {
            app.MapPost("/v3/token", async (HttpRequest req) =>
            {
                if (Encabezados(req) is IResult error)
                    return error;
                if (!req.HasFormContentType || (await req.ReadFormAsync())["grant_type"] != "client_credentials")
                    return Error(400, "INVALID_REQUEST", "grant_type must be client_credentials");
                string token = "wm-" + Guid.NewGuid().ToString("N");
                tokens[token] = DateTime.UtcNow.AddSeconds(900);
                return Results.Json(new JsonObject { ["access_token"] = token, ["token_type"] = "Bearer", ["expires_in"] = 900 });
            }).RequireHost("marketplace.walmartapis.com");

            app.MapGet("/v3/orders", (HttpRequest req) =>
            {
                if ((Encabezados(req) ?? Token(req)) is IResult error)
                    return error;
                if (string.IsNullOrEmpty(req.Headers["WM_CONSUMER.CHANNEL.TYPE"]))
                    return Error(400, "INVALID_REQUEST_HEADER", "WM_CONSUMER.CHANNEL.TYPE is required");
                string po = req.Query["purchaseOrderId"];
                if (Mundo.Toma("walmart", po ?? "") is not JsonObject orden)
                    return Error(404, "CONTENT_NOT_FOUND", "No order found for purchaseOrderId " + po);
                return Results.Json(new JsonObject { ["order"] = new JsonArray(orden.DeepClone()) });
            }).RequireHost("marketplace.walmartapis.com");

            app.MapGet("/v3/pangea/label/{tracking}", (string tracking, HttpRequest req) =>
            {
                if ((Encabezados(req) ?? Token(req)) is IResult error)
                    return error;
                JsonNode envio = Mundo.Todos("walmart").SelectMany(o => (o["shipments"] as JsonArray) ?? new JsonArray())
                    .FirstOrDefault(s => (string)s["trackingNumber"] == tracking && s["label"] != null);
                if (envio == null)
                    return Error(404, "CONTENT_NOT_FOUND", "No label for tracking number " + tracking);
                return Results.Bytes(Convert.FromBase64String((string)envio["label"]), "image/png");
            }).RequireHost("marketplace.walmartapis.com");
        }

        // The headers every call needs: the seller's credentials, the service name, a correlation id and the market.
        private static IResult Encabezados(HttpRequest req)
        {
            if (req.Headers.Authorization != "Basic " + Credenciales)
                return Error(401, "UNAUTHORIZED", "Invalid client credentials");
            foreach (string h in new[] { "WM_SVC.NAME", "WM_QOS.CORRELATION_ID", "WM_MARKET" })
                if (string.IsNullOrEmpty(req.Headers[h]))
                    return Error(400, "INVALID_REQUEST_HEADER", h + " is required");
            if (!string.Equals(req.Headers["WM_MARKET"], "mx", StringComparison.OrdinalIgnoreCase))
                return Error(400, "INVALID_REQUEST_HEADER", "WM_MARKET must be MX");
            return null;
        }

        private static IResult Token(HttpRequest req) =>
            tokens.TryGetValue(req.Headers["WM_SEC.ACCESS_TOKEN"].ToString(), out DateTime vence) && vence > DateTime.UtcNow
                ? null : Error(401, "UNAUTHORIZED", "Invalid or expired access token");

        private static IResult Error(int estatus, string codigo, string mensaje) =>
            Results.Json(new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["code"] = codigo, ["description"] = mensaje }) },
                statusCode: estatus);
    }
}
