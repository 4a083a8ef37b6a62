// Stand-in for the Elektra seller center API (elektra.mysellercenter.com/sellercenter/api/v1): reading an order and
// posting an invoice with its carrier and tracking number. Every call needs the seller's bearer token. The orders are
// the outside world's: Mundo "elektra" by order id, e.g. {"id":"..","status":"..","items":[{"id":"..","quantity":1}],
// "packageAttachment":{"packages":[...]}}; an accepted invoice is added to the order's packages.
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Elektra
    {
        // The token the marketplace issued to the seller (ENDPOINT_EK_TOKEN in stubs/outside.sql).
        public const string TokenVendedor = "ek-token-vendedor-local";

        public static void Map(WebApplication app)
        {
            var api = app.MapGroup("/sellercenter/api/v1/orders").RequireHost("elektra.mysellercenter.com");

            api.MapGet("/{id}", (string id, HttpRequest req) =>
            {
                if (!Autorizado(req))
                    return Error(401, "Unauthorized");
                return Mundo.Toma("elektra", id) is JsonObject orden
                    ? Results.Content(orden.ToJsonString(), "application/json")
                    : Error(404, "Order " + id + " not found");
            });

            api.MapPost("/{id}/invoice", async (string id, HttpRequest req) =>
            {
                if (!Autorizado(req))
                    return Error(401, "Unauthorized");
                if (Mundo.Toma("elektra", id) is not JsonObject orden)
                    return Error(404, "Order " + id + " not found");
                JsonObject factura;
                try { factura = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()).AsObject(); }
                catch (Exception) { return Error(400, "Invalid body"); }

                string numero = (string)factura["invoiceNumber"];
                if (string.IsNullOrEmpty(numero) || string.IsNullOrEmpty((string)factura["trackingNumber"])
                    || string.IsNullOrEmpty((string)factura["courier"]) || factura["items"] is not JsonArray items || items.Count == 0)
                    return Error(400, "invoiceNumber, courier, trackingNumber and items are required");

                JsonObject adjunto = orden["packageAttachment"] as JsonObject;
                if (adjunto == null)
                    orden["packageAttachment"] = adjunto = new JsonObject();
                JsonArray paquetes = adjunto["packages"] as JsonArray;
                if (paquetes == null)
                    adjunto["packages"] = paquetes = new JsonArray();
                if (paquetes.Any(p => (string)p["invoiceNumber"] == numero))
                    return Error(409, "Invoice " + numero + " already exists");

                foreach (JsonNode item in items)
                {
                    JsonNode pedido = (orden["items"] as JsonArray)?.FirstOrDefault(i => (string)i["id"] == (string)item["id"]);
                    if (pedido == null)
                        return Error(400, "Item " + item["id"] + " is not in order " + id);
                    if ((int)item["quantity"] < 1 || (int)item["quantity"] > (int)pedido["quantity"])
                        return Error(400, "Invalid quantity for item " + item["id"]);
                }

                paquetes.Add(factura.DeepClone());
                return Results.Json(new JsonObject { ["orderId"] = id, ["invoiceNumber"] = numero, ["packages"] = paquetes.Count });
            });
        }

        private static bool Autorizado(HttpRequest req) => req.Headers.Authorization == "Bearer " + TokenVendedor;

        private static IResult Error(int codigo, string mensaje) =>
            Results.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = codigo, ["message"] = mensaje } }, statusCode: codigo);
    }
}
