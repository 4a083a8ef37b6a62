// Stands in for the Dramelio marketplace API: the password-grant token (ENDPOINT_DRAMELIO_URL, with the client's
// Authorization and the seller's user and password in the query) and the shipment confirmation of an order
// (ENDPOINT_DRAMELIO_CONFIRM, with a bearer token this service issued). stubs/outside.sql points both here.
// The orders are the outside world's data: Mundo collection "dramelio", keyed by order id:
//   { "items": [{ "id", "quantity" }] }
// Each confirmation is added to the order's "shipments" (courier, tracking number and URL, items, invoice number),
// and the order's "status" becomes "SHIPPED" once every item is sent.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Dramelio
    {
        // The seller's account and the client's credentials (the matching rows are in stubs/outside.sql).
        private const string Usuario = "merchant-dramelio", Clave = "dramelio-clave-local", Cliente = "Basic ZHJhbWVsaW8tYXBwOmxvY2Fs";

        private static readonly ConcurrentDictionary<string, DateTime> Tokens = new();

        public static void Map(WebApplication app)
        {
            app.MapPost("/dramelio/oauth/token", (HttpRequest req) => Token(req));
            app.MapPost("/dramelio/api/orders/{id}/ship", async (string id, HttpRequest req) => await Confirma(id, req));
        }

        private static IResult Token(HttpRequest req)
        {
            if (req.Headers.Authorization.ToString() != Cliente)
                return Results.Json(new { error = "invalid_client" }, statusCode: 401);
            if (req.Query["grant_type"] != "password" || req.Query["username"] != Usuario || req.Query["password"] != Clave)
                return Results.Json(new { error = "invalid_grant", error_description = "Bad credentials" }, statusCode: 400);
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = DateTime.UtcNow.AddHours(1);
            return Results.Json(new { access_token = token, token_type = "bearer", expires_in = 3600 });
        }

        private static async Task<IResult> Confirma(string id, HttpRequest req)
        {
            string autorizacion = req.Headers.Authorization.ToString();
            if (!autorizacion.StartsWith("Bearer ") || !Tokens.TryGetValue(autorizacion.Substring(7), out DateTime vence) || vence < DateTime.UtcNow)
                return Results.Json(new { error = "invalid_token" }, statusCode: 401);
            if (Mundo.Toma("dramelio", id) is not JsonObject orden)
                return Results.Json(new { message = "Order " + id + " not found" }, statusCode: 404);
            JsonObject cuerpo;
            try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonObject; }
            catch (Exception) { cuerpo = null; }
            if (cuerpo == null || string.IsNullOrEmpty((string)cuerpo["courier"]) || string.IsNullOrEmpty((string)cuerpo["trackingNumber"])
                || string.IsNullOrEmpty((string)cuerpo["invoiceNumber"]) || cuerpo["items"] is not JsonArray items || items.Count == 0)
                return Results.Json(new { message = "courier, trackingNumber, invoiceNumber and items are required" }, statusCode: 400);
            JsonArray envios = orden["shipments"] as JsonArray ?? new JsonArray();
            foreach (JsonNode item in items)
            {
                string idItem = (string)item["id"];
                int pedida = (orden["items"] as JsonArray ?? new JsonArray()).Where(i => (string)i["id"] == idItem).Sum(i => (int)i["quantity"]);
                int enviada = envios.SelectMany(e => e["items"].AsArray()).Where(i => (string)i["id"] == idItem).Sum(i => (int)i["quantity"]);
                if (pedida == 0)
                    return Results.Json(new { message = "Item " + idItem + " is not in order " + id }, statusCode: 422);
                if ((int)item["quantity"] <= 0 || enviada + (int)item["quantity"] > pedida)
                    return Results.Json(new { message = "Quantity of item " + idItem + " exceeds what is left to ship" }, statusCode: 422);
            }
            envios.Add(cuerpo.DeepClone());
            if (orden["shipments"] == null)
                orden["shipments"] = envios;
            bool completa = (orden["items"] as JsonArray ?? new JsonArray()).All(i =>
                envios.SelectMany(e => e["items"].AsArray()).Where(x => (string)x["id"] == (string)i["id"]).Sum(x => (int)x["quantity"]) >= (int)i["quantity"]);
            orden["status"] = completa ? "SHIPPED" : "PARTIALLY_SHIPPED";
            Mundo.Pon("dramelio", id, orden);
            return Results.Json(new { orderId = id, status = (string)orden["status"] });
        }
    }
}
