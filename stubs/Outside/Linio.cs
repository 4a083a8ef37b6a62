// Stand-in for the Linio seller center API (sellercenter-api.linio.com.mx): the GetOrderItems action. The request is
// signed: Signature is the HMAC-SHA256 (lowercase hex), keyed with the user's API key, of every other parameter
// sorted by name, each name and value percent-encoded (RFC 3986, uppercase escapes) and joined as name=value with
// "&". An unknown user or a signature that does not match is refused. The orders are the outside world's:
// Mundo "linio" by OrderId, e.g. {"OrderItems":[{"OrderItemId":"..","Status":"shipped","ShipmentProvider":"..",
// "TrackingCode":".."}]}. Like the real reply, one item comes as an object and several as an array.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Linio
    {
        // User -> API key of each seller.
        private static readonly Dictionary<string, string> Llaves = new() { ["vendedor@tienda.example"] = "YOUR_API_KEY" };

        public static void Map(WebApplication app)
        {
            app.MapGet("/", (HttpRequest req) =>
            {
                var parametros = req.Query.Where(p => p.Key != "Signature").OrderBy(p => p.Key, StringComparer.Ordinal).ToList();
                string usuario = req.Query["UserID"];
                if (usuario == null || !Llaves.TryGetValue(usuario, out string llave))
                    return Error(req, "Invalid UserID");
                string texto = string.Join("&", parametros.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value.ToString())));
                string firma = Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(llave), Encoding.UTF8.GetBytes(texto)));
                if (firma != req.Query["Signature"])
                    return Error(req, "Signature mismatch");
                if (req.Query["Version"] != "1.0" || string.IsNullOrEmpty(req.Query["Timestamp"]))
                    return Error(req, "Version or Timestamp missing or invalid");
                if (req.Query["Action"] != "GetOrderItems")
                    return Error(req, "Invalid Action");

                string orden = req.Query["OrderId"];
                if (string.IsNullOrEmpty(orden) || Mundo.Toma("linio", orden) is not JsonObject pedido || pedido["OrderItems"] is not JsonArray items)
                    return Error(req, "Invalid OrderId");
                JsonNode item = items.Count == 1 ? items[0].DeepClone() : items.DeepClone();
                JsonObject respuesta = new()
                {
                    ["SuccessResponse"] = new JsonObject
                    {
                        ["Head"] = new JsonObject
                        {
                            ["RequestId"] = "",
                            ["RequestAction"] = "GetOrderItems",
                            ["ResponseType"] = "OrderItems",
                            ["Timestamp"] = DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz")
                        },
                        ["Body"] = new JsonObject { ["OrderItems"] = new JsonObject { ["OrderItem"] = item } }
                    }
                };
                return Results.Content(respuesta.ToJsonString(), "application/json");
            }).RequireHost("sellercenter-api.linio.com.mx");
        }

        private static IResult Error(HttpRequest req, string mensaje) =>
            Results.Json(new JsonObject
            {
                ["ErrorResponse"] = new JsonObject
                {
                    ["Head"] = new JsonObject
                    {
                        ["RequestAction"] = (string)req.Query["Action"],
                        ["ErrorType"] = "Sender",
                        ["ErrorMessage"] = mensaje
                    }
                }
            }, statusCode: 400);
    }
}
