// Stands in for the Admin API of the seven Shopify stores the store classes post to (mdlBrivanex NF, mdlFenvoria JM,
// mdlSoltevia HZ, mdlMonkey LM, mdlDordevio AK, mdlRalverix GK, mdlTelrizo CT). stubs/outside.sql points each
// ENDPOINT_SHOPIFY_xx at http://127.0.0.1/shopify/{store}/admin/api/2024-01/ and each store checks its own
// X-Shopify-Access-Token (ACCESS_TOKEN_SHOPIFY_xx there). Only the two routes the code calls:
//   GET  orders/{id}/fulfillment_orders.json  the order's fulfillment orders, made from the outside world's order;
//   POST fulfillments.json                    fulfils fulfillment order lines with tracking info (201).
// The orders are the outside world's data: Mundo collection "shopify", key "{store}-{order id}":
//   { "line_items": [{ "id", "quantity" }], "location"?: { "id", "name" } }   (the store's own location if none)
// The fulfillment orders are kept in the order ("fulfillment_orders"), and each fulfillment posted is added to its
// "fulfillments" with the tracking company, number and URL.
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Shopify
    {
        // Each store's Admin API access token.
        private static readonly Dictionary<string, string> Tokens = new()
        {
            ["brivanex"] = "shpat-brivanex-local",
            ["fenvoria"] = "shpat-fenvoria-local",
            ["soltevia"] = "shpat-soltevia-local",
            ["lemurkids"] = "shpat-lemurkids-local",
            ["dordevio"] = "shpat-dordevio-local",
            ["ralverix"] = "shpat-ralverix-local",
            ["telrizo"] = "shpat-telrizo-local",
        };

        private static long siguienteId = 7_100_000_000;

        // Which order ("{store}-{order id}") each fulfillment order was made for.
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<long, string> Surtidos = new();

        public static void Map(WebApplication app)
        {
            app.MapGet("/shopify/{tienda}/admin/api/{version}/orders/{id}/fulfillment_orders.json",
                (string tienda, string id, HttpRequest req) => Autoriza(req, tienda) ?? OrdenesDeSurtido(tienda, id));
            app.MapPost("/shopify/{tienda}/admin/api/{version}/fulfillments.json",
                async (string tienda, HttpRequest req) => Autoriza(req, tienda) ?? await Surte(tienda, req));
        }

        private static IResult Error(int estatus, object errores) => Results.Json(new { errors = errores }, statusCode: estatus);

        private static IResult Autoriza(HttpRequest req, string tienda)
        {
            if (!Tokens.TryGetValue(tienda, out string token))
                return Error(404, "Not Found");
            return req.Headers["X-Shopify-Access-Token"].ToString() == token ? null
                : Error(401, "[API] Invalid API key or access token (unrecognized login or wrong password)");
        }

        // The order's fulfillment orders; the first request makes one with every line of the order.
        private static JsonObject Orden(string tienda, string id)
        {
            if (Mundo.Toma("shopify", tienda + "-" + id) is not JsonObject orden)
                return null;
            if (orden["fulfillment_orders"] is JsonArray)
                return orden;
            long idOrden = long.Parse(id), idSurtido = Interlocked.Increment(ref siguienteId);
            string ahora = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            var lineas = new JsonArray();
            foreach (JsonNode l in orden["line_items"] as JsonArray ?? new JsonArray())
                lineas.Add(new JsonObject
                {
                    ["id"] = Interlocked.Increment(ref siguienteId),
                    ["fulfillment_order_id"] = idSurtido,
                    ["quantity"] = (int)l["quantity"],
                    ["line_item_id"] = (long)l["id"],
                    ["fulfillable_quantity"] = (int)l["quantity"],
                });
            JsonNode lugar = orden["location"] ?? new JsonObject { ["id"] = 1, ["name"] = "Shop location" };
            orden["fulfillment_orders"] = new JsonArray(new JsonObject
            {
                ["id"] = idSurtido,
                ["order_id"] = idOrden,
                ["assigned_location_id"] = lugar["id"].DeepClone(),
                ["request_status"] = "unsubmitted",
                ["status"] = "open",
                ["line_items"] = lineas,
                ["fulfill_at"] = ahora,
                ["created_at"] = ahora,
                ["updated_at"] = ahora,
                ["assigned_location"] = new JsonObject { ["location_id"] = lugar["id"].DeepClone(), ["name"] = lugar["name"]?.DeepClone() },
            });
            Surtidos[idSurtido] = tienda + "-" + id;
            Mundo.Pon("shopify", tienda + "-" + id, orden);
            return orden;
        }

        private static IResult OrdenesDeSurtido(string tienda, string id)
        {
            JsonObject orden = Orden(tienda, id);
            return orden == null ? Error(404, "Not Found")
                : Results.Json(new JsonObject { ["fulfillment_orders"] = orden["fulfillment_orders"].DeepClone() });
        }

        // Every line asked for must belong to a fulfillment order of this store and have that much left to fulfil.
        private static async Task<IResult> Surte(string tienda, HttpRequest req)
        {
            JsonObject cuerpo;
            try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync())?["fulfillment"] as JsonObject; }
            catch (Exception) { cuerpo = null; }
            if (cuerpo?["line_items_by_fulfillment_order"] is not JsonArray grupos || grupos.Count == 0)
                return Error(400, new { fulfillment = new[] { "Required parameter missing or invalid" } });
            var surtidas = new List<(string clave, JsonObject linea, int cantidad)>();
            foreach (JsonNode g in grupos)
            {
                long idSurtido = (long)g["fulfillment_order_id"];
                string clave = Surtidos.TryGetValue(idSurtido, out string c) && c.StartsWith(tienda + "-") ? c : null;
                var lineas = ((clave == null ? null : Mundo.Toma("shopify", clave))?["fulfillment_orders"] as JsonArray)
                    ?.FirstOrDefault(f => (long)f["id"] == idSurtido)?["line_items"] as JsonArray;
                if (lineas == null)
                    return Error(404, "Not Found");
                foreach (JsonNode pedida in g["fulfillment_order_line_items"] as JsonArray ?? new JsonArray())
                {
                    JsonObject linea = lineas.OfType<JsonObject>().FirstOrDefault(l => (long)l["id"] == (long)pedida["id"]);
                    int cantidad = (int)pedida["quantity"];
                    if (linea == null)
                        return Error(422, new { fulfillment = new[] { "Invalid fulfillment order line item id" } });
                    if (cantidad <= 0 || cantidad > (int)linea["fulfillable_quantity"])
                        return Error(422, new { fulfillment = new[] { "Invalid fulfillment order line item quantity requested." } });
                    surtidas.Add((clave, linea, cantidad));
                }
            }
            if (surtidas.Count == 0)
                return Error(422, new { fulfillment = new[] { "No fulfillment order line items" } });
            JsonObject rastreo = cuerpo["tracking_info"] as JsonObject ?? new JsonObject();
            var surtido = new JsonObject
            {
                ["id"] = Interlocked.Increment(ref siguienteId),
                ["status"] = "success",
                ["tracking_company"] = rastreo["company"]?.DeepClone(),
                ["tracking_number"] = rastreo["number"]?.DeepClone(),
                ["tracking_url"] = rastreo["url"]?.DeepClone(),
                ["line_items"] = new JsonArray(surtidas.Select(s => (JsonNode)new JsonObject
                {
                    ["id"] = (long)s.linea["line_item_id"],
                    ["quantity"] = s.cantidad,
                }).ToArray()),
            };
            foreach (var (clave, linea, cantidad) in surtidas)
                linea["fulfillable_quantity"] = (int)linea["fulfillable_quantity"] - cantidad;
            foreach (string clave in surtidas.Select(s => s.clave).Distinct())
            {
                JsonObject orden = Mundo.Toma("shopify", clave).AsObject();
                foreach (JsonNode fo in orden["fulfillment_orders"].AsArray())
                    if (fo["line_items"].AsArray().All(l => (int)l["fulfillable_quantity"] == 0))
                        fo["status"] = "closed";
                if (orden["fulfillments"] is not JsonArray previos)
                    orden["fulfillments"] = previos = new JsonArray();
                previos.Add(surtido.DeepClone());
                Mundo.Pon("shopify", clave, orden);
            }
            return Results.Json(new JsonObject { ["fulfillment"] = surtido }, statusCode: 201);
        }
    }
}
