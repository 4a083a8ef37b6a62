// Stand-in for Amazon's login-with-Amazon token service (refresh-token grant, ENPOINT-API-TOKEN-AMZ) and the
// selling partner orders API's shipment confirmation (ENDPOINT_AMZ_CONFIRM), both in stubs/outside.sql. The
// confirmation needs an access token this service issued and still valid, and answers 204 when it accepts it. The
// orders are the outside world's: Mundo "amazon" by order id, e.g. {"marketplaceId":"A1AM78C64UM0Y8","orderItems":[
// {"orderItemId":"..","quantity":2}]}; each accepted package is added to the order's "packages".
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Amazon
    {
        // The seller's application and the refresh token it was given (client_id_AMZ, client_secret_AMZ, token_AMZ).
        public const string ClientId = "amzn1.application-oa2-client.local";
        public const string ClientSecret = "amzn-secreto-local";
        public const string RefreshToken = "Atzr|refresh-local";

        private static readonly ConcurrentDictionary<string, DateTime> tokens = new();

        public static void Map(WebApplication app)
        {
            app.MapPost("/auth/o2/token", async (HttpRequest req) =>
            {
                if (!req.HasFormContentType)
                    return TokenError(400, "invalid_request", "The request must be form-encoded");
                var f = await req.ReadFormAsync();
                if (f["grant_type"] != "refresh_token")
                    return TokenError(400, "unsupported_grant_type", "Only refresh_token is supported");
                if (f["client_id"] != ClientId || f["client_secret"] != ClientSecret)
                    return TokenError(401, "invalid_client", "Client authentication failed");
                if (f["refresh_token"] != RefreshToken)
                    return TokenError(400, "invalid_grant", "The refresh token is invalid");
                string token = "Atza|" + Guid.NewGuid().ToString("N");
                tokens[token] = DateTime.UtcNow.AddSeconds(3600);
                return Results.Json(new JsonObject { ["access_token"] = token, ["refresh_token"] = RefreshToken, ["token_type"] = "bearer", ["expires_in"] = 3600 });
            });

            app.MapPost("/orders/v0/orders/{orderId}/shipmentConfirmation", async (string orderId, HttpRequest req) =>
            {
                if (!tokens.TryGetValue(req.Headers["x-amz-access-token"].ToString(), out DateTime vence) || vence <= DateTime.UtcNow)
                    return Error(403, "Unauthorized", "Access to requested resource is denied.");
                JsonNode cuerpo;
                try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()); }
                catch (Exception) { return Error(400, "InvalidInput", "The body is not valid JSON"); }
                if (Mundo.Toma("amazon", orderId) is not JsonObject orden)
                    return Error(404, "NotFound", "Order " + orderId + " not found");
                if ((string)cuerpo?["marketplaceId"] != (string)orden["marketplaceId"])
                    return Error(400, "InvalidInput", "marketplaceId does not match the order");
                if (cuerpo["packageDetail"] is not JsonObject paquete)
                    return Error(400, "InvalidInput", "packageDetail is required");
                foreach (string campo in new[] { "packageReferenceId", "carrierCode", "trackingNumber", "shipDate" })
                    if (string.IsNullOrEmpty((string)paquete[campo]))
                        return Error(400, "InvalidInput", campo + " is required");
                if ((string)paquete["carrierCode"] == "Other" && string.IsNullOrEmpty((string)paquete["carrierName"]))
                    return Error(400, "InvalidInput", "carrierName is required when carrierCode is Other");
                if (!DateTimeOffset.TryParse((string)paquete["shipDate"], out _))
                    return Error(400, "InvalidInput", "shipDate is not a valid date");
                if (paquete["orderItems"] is not JsonArray partidas || partidas.Count == 0)
                    return Error(400, "InvalidInput", "orderItems is required");
                foreach (JsonNode p in partidas)
                {
                    JsonNode propia = ((orden["orderItems"] as JsonArray) ?? new JsonArray()).FirstOrDefault(i => (string)i["orderItemId"] == (string)p["orderItemId"]);
                    if (propia == null)
                        return Error(400, "InvalidInput", "Order item " + p["orderItemId"] + " is not in order " + orderId);
                    if ((int)p["quantity"] < 1 || (int)p["quantity"] > (int)propia["quantity"])
                        return Error(400, "InvalidInput", "Invalid quantity for order item " + p["orderItemId"]);
                }
                if (orden["packages"] is not JsonArray paquetes)
                    orden["packages"] = paquetes = new JsonArray();
                paquetes.Add(paquete.DeepClone());
                // A 204 that reaches Mono's client at once, with no network in between, is now and then read as
                // "Operation aborted"; a real reply comes after some latency, which this short pause stands for.
                await Task.Delay(30);
                return Results.NoContent();
            });
        }

        private static IResult TokenError(int estatus, string error, string descripcion) =>
            Results.Json(new JsonObject { ["error"] = error, ["error_description"] = descripcion }, statusCode: estatus);

        private static IResult Error(int estatus, string codigo, string mensaje) =>
            Results.Json(new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["code"] = codigo, ["message"] = mensaje }) },
                statusCode: estatus);
    }
}
