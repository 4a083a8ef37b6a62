// Stand-in for the Mercado Libre API (api.mercadolibre.com), only the routes mdlMercadoLibre calls: orders,
// shipments, shipment labels, buyer messages, shipment updates, seller notifications and shipment splits.
// Every call needs the seller's bearer token. The outside world's data (put by tests through Mundo):
//   ml_orders/{order id}       {id, status, pack_id?, buyer:{id}, shipping:{id}, quantity?}
//   ml_shipments/{shipment id} {id, status, substatus, tracking_number, logistic_type, receiver_id?}
// What the code posts is kept there too: the shipment is updated, ml_mensajes/{pack} and
// ml_notificaciones/{shipment} list what was sent, ml_splits/{shipment} holds the split body.
using System.Text;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class MercadoLibre
    {
        private const string Host = "api.mercadolibre.com";

        // The seller's access token and the seller it belongs to.
        private const string TokenVendedor = "APP_USR-158689680-local";
        private const long Vendedor = 158689680;

        public static void Map(WebApplication app)
        {
            app.MapGet("/orders/{id}", (string id, HttpRequest req) => Autoriza(req) ??
                (Mundo.Toma("ml_orders", id) is JsonNode o ? Results.Json(o) : Error(404, "order_not_found", "Order " + id + " not found")))
                .RequireHost(Host);

            app.MapGet("/shipments/{id}", (string id, HttpRequest req) => Autoriza(req) ??
                (Mundo.Toma("ml_shipments", id) is JsonNode s ? Results.Json(s) : Error(404, "not_found", "Shipment " + id + " not found")))
                .RequireHost(Host);

            // One label page per shipment asked for.
            app.MapGet("/shipment_labels", (HttpRequest req) =>
            {
                if (Autoriza(req) is IResult r) return r;
                // Only pdf is served here, and any other response_type gets a 400; Mercado Libre's
                // own label route also answers response_type=zpl2.
                if (req.Query["response_type"] != "pdf") return Error(400, "bad_request", "response_type must be pdf");
                List<JsonNode> envios = new();
                foreach (string id in req.Query["shipment_ids"].ToString().Split(','))
                {
                    if (Mundo.Toma("ml_shipments", id.Trim()) is not JsonNode s) return Error(404, "not_found", "Shipment " + id + " not found");
                    envios.Add(s);
                }
                return Results.File(Etiqueta(envios), "application/pdf");
            }).RequireHost(Host);

            app.MapPost("/messages/action_guide/packs/{pack}/option", async (string pack, HttpRequest req) =>
            {
                if (Autoriza(req) is IResult r) return r;
                JsonNode body = await Cuerpo(req);
                if (Orden(pack) == null) return Error(404, "not_found", "Pack " + pack + " not found");
                if (string.IsNullOrEmpty((string)body?["option_id"]) || string.IsNullOrEmpty((string)body["text"]))
                    return Error(400, "bad_request", "option_id and text are required");
                return Guarda(pack, new JsonObject { ["option_id"] = (string)body["option_id"], ["text"] = (string)body["text"] });
            }).RequireHost(Host);

            app.MapPost("/messages/packs/{pack}/sellers/{seller}", async (string pack, long seller, HttpRequest req) =>
            {
                if (Autoriza(req) is IResult r) return r;
                JsonNode body = await Cuerpo(req);
                JsonNode orden = Orden(pack);
                if (body == null) return Error(400, "bad_request", "Invalid JSON body");
                if (orden == null) return Error(404, "not_found", "Pack " + pack + " not found");
                if (seller != Vendedor || req.Query["tag"] != "post_sale" || body?["from"]?["user_id"]?.ToString() != Vendedor.ToString())
                    return Error(403, "forbidden", "The message must come from the pack's seller with tag post_sale");
                if (body["to"]?["user_id"]?.ToString() != orden["buyer"]?["id"]?.ToString())
                    return Error(400, "bad_request", "The receiver is not the pack's buyer");
                if (string.IsNullOrEmpty((string)body["text"])) return Error(400, "bad_request", "text is required");
                return Guarda(pack, new JsonObject { ["to"] = body["to"]["user_id"].ToString(), ["text"] = (string)body["text"] });
            }).RequireHost(Host);

            app.MapPut("/shipments/{id}", async (string id, HttpRequest req) =>
            {
                if (Autoriza(req) is IResult r) return r;
                JsonNode body = await Cuerpo(req);
                if (body == null) return Error(400, "bad_request", "Invalid JSON body");
                if (Mundo.Toma("ml_shipments", id) is not JsonNode s) return Error(404, "not_found", "Shipment " + id + " not found");
                if (s["receiver_id"] != null && body["receiver_id"] != null && s["receiver_id"].ToString() != body["receiver_id"].ToString())
                    return Error(400, "bad_request", "receiver_id is not the shipment's receiver");
                foreach (string campo in new[] { "status", "tracking_number", "speed", "service_id" })
                    if (body[campo] != null) s[campo] = body[campo].DeepClone();
                Mundo.Pon("ml_shipments", id, s);
                return Results.Json(s);
            }).RequireHost(Host);

            app.MapPost("/shipments/{id}/seller_notifications", async (string id, HttpRequest req) =>
            {
                if (Autoriza(req) is IResult r) return r;
                JsonNode body = await Cuerpo(req);
                if (body == null) return Error(400, "bad_request", "Invalid JSON body");
                if (Mundo.Toma("ml_shipments", id) is not JsonNode s) return Error(404, "not_found", "Shipment " + id + " not found");
                if (string.IsNullOrEmpty((string)body["tracking_number"]) || string.IsNullOrEmpty((string)body["status"])
                    || !DateTimeOffset.TryParse((string)body["payload"]?["date"], out _))
                    return Error(400, "bad_request", "tracking_number, status and payload.date are required");
                s["status"] = (string)body["status"];
                s["tracking_number"] = (string)body["tracking_number"];
                s["tracking_url"] = (string)body["tracking_url"];
                Mundo.Pon("ml_shipments", id, s);
                Agrega("ml_notificaciones", id, body);
                return Results.Json(s, statusCode: 201);
            }).RequireHost(Host);

            // Splits a shipment into new ones: by orders (shipments) or by packs of order quantities (packs).
            app.MapPost("/shipments/{id}/split", async (string id, HttpRequest req) =>
            {
                if (Autoriza(req) is IResult r) return r;
                JsonNode body = await Cuerpo(req);
                if (body == null) return Error(400, "bad_request", "Invalid JSON body");
                if (Mundo.Toma("ml_shipments", id) is not JsonNode s) return Error(404, "not_found", "Shipment " + id + " not found");
                Dictionary<string, JsonNode> ordenes = Mundo.Todos("ml_orders").Where(o => o["shipping"]?["id"]?.ToString() == id)
                    .ToDictionary(o => o["id"].ToString());
                JsonArray grupos = (body["packs"] ?? body["shipments"]) as JsonArray;
                bool porCantidad = body["packs"] != null;
                if (grupos == null || (porCantidad ? grupos.Count < 2 || string.IsNullOrEmpty((string)body["reason"]) : grupos.Count < 1))
                    return Error(400, "bad_request", "reason and at least two packs, or at least one shipment, are required");
                Dictionary<string, double> cantidades = new();
                foreach (JsonNode g in grupos)
                {
                    if (!porCantidad && string.IsNullOrEmpty((string)g["reason"])) return Error(400, "bad_request", "reason is required");
                    if (g["orders"] is not JsonArray os || os.Count == 0) return Error(400, "bad_request", "Every group needs orders");
                    foreach (JsonNode o in os)
                    {
                        string oid = o["id"]?.ToString();
                        if (oid == null || !ordenes.ContainsKey(oid)) return Error(400, "bad_request", "Order " + oid + " is not in shipment " + id);
                        double q = porCantidad ? (double?)o["quantity"] ?? 0 : 0;
                        if (porCantidad && q <= 0) return Error(400, "bad_request", "Order " + oid + " has a quantity of " + q);
                        cantidades[oid] = cantidades.GetValueOrDefault(oid) + q;
                    }
                }
                if (porCantidad && cantidades.Any(c => c.Value != ((double?)ordenes[c.Key]["quantity"] ?? 1)))
                    return Error(400, "bad_request", "The packs' quantities do not add up to the orders' quantities");
                if (!porCantidad && cantidades.Count >= ordenes.Count)
                    return Error(400, "bad_request", "Nothing left in shipment " + id);
                JsonArray nuevos = new();
                for (int k = 0; k < grupos.Count; k++)
                {
                    // Mercado Libre issues the new shipment ids itself, but this stub derives them
                    // from the split shipment's id, in the order of the groups in the body:
                    // splitting shipment 4001 into two groups gives 4001*10+0+1 = 40011 and
                    // 4001*10+1+1 = 40012.
                    JsonNode nuevo = new JsonObject { ["id"] = long.Parse(id) * 10 + k + 1, ["status"] = "ready_to_ship",
                        ["logistic_type"] = s["logistic_type"]?.DeepClone(), ["orders"] = grupos[k]["orders"].DeepClone() };
                    Mundo.Pon("ml_shipments", nuevo["id"].ToString(), nuevo);
                    nuevos.Add(nuevo.DeepClone());
                }
                Mundo.Pon("ml_splits", id, body);
                return Results.Json(new JsonObject { ["id"] = long.Parse(id), ["shipments"] = nuevos });
            }).RequireHost(Host);
        }

        private static IResult Autoriza(HttpRequest req)
        {
            string token = req.Query["access_token"];
            if (req.Headers.Authorization.ToString() != "Bearer " + TokenVendedor || (token != null && token != TokenVendedor))
                return Error(401, "unauthorized", "invalid access token");
            return null;
        }

        private static IResult Error(int status, string error, string message) =>
            Results.Json(new JsonObject { ["message"] = message, ["error"] = error, ["status"] = status }, statusCode: status);

        private static async Task<JsonNode> Cuerpo(HttpRequest req)
        {
            try { return JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()); }
            catch (System.Text.Json.JsonException) { return null; }
        }

        // The order a pack stands for: its pack_id, or the order itself when it has no pack.
        private static JsonNode Orden(string pack) =>
            Mundo.Todos("ml_orders").FirstOrDefault(o => o["pack_id"]?.ToString() == pack || o["id"]?.ToString() == pack);

        private static IResult Guarda(string pack, JsonObject mensaje)
        {
            mensaje["id"] = Guid.NewGuid().ToString("N");
            mensaje["status"] = "available";
            Agrega("ml_mensajes", pack, mensaje);
            return Results.Json(mensaje, statusCode: 201);
        }

        private static void Agrega(string coleccion, string clave, JsonNode valor)
        {
            JsonArray lista = Mundo.Toma(coleccion, clave) as JsonArray ?? new JsonArray();
            lista.Add(valor.DeepClone());
            Mundo.Pon(coleccion, clave, lista);
        }

        // A 4x6 in PDF label, one page per shipment, with its id and tracking number.
        private static byte[] Etiqueta(List<JsonNode> envios) =>
            Pdf.Escribe(288, 432, 16, envios.Select(e => new[] { "MERCADO LIBRE", "Envio " + e["id"], "Guia " + e["tracking_number"] }).ToArray());
    }
}
