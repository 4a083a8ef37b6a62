// Stands in for the Mirakl seller API of three marketplaces: Liverpool (liverpool-prod.mirakl.net), Coppel
// (coppel.mirakl.net) and Total Play (totalplaymx-prod.mirakl.net). Only the routes the code calls: order query,
// tracking update, ship confirmation, shipment creation and the download of order documents as a ZIP.
// The orders are the outside world's data: Mundo collection "liverpool", "coppel" or "totalplay", keyed by order id:
//   { "order_id", "order_state": "SHIPPING", "shop_id"?, "shipping_tracking"?, "shipping_company"?,
//     "shipping_type_code"?, "order_lines": [{ "offer_sku", "quantity" }],
//     "documents": [{ "type": "Guia", "file_name": "x.pdf" | "x.gif", "zpl"? }] }
// Documents are made here: a one-page PDF label, a GIF, or the given ZPL text. What the code posts is written
// back into the order (shipping_tracking..., order_state, shipments).
using System.IO.Compression;
using System.Text;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Mirakl
    {
        // Each marketplace's API key for the seller's account (Total Play's comes from m_configuration).
        private static readonly (string host, string coleccion, string llave)[] Tiendas =
        {
            ("liverpool-prod.mirakl.net", "liverpool", "YOUR_LIVERPOOL_API_KEY"),
            ("coppel.mirakl.net", "coppel", "YOUR_COPPEL_API_KEY"),
            ("totalplaymx-prod.mirakl.net", "totalplay", "tp-llave-local"),
        };

        public static void Map(WebApplication app)
        {
            foreach (var (host, coleccion, llave) in Tiendas)
            {
                app.MapGet("/api/orders", (HttpRequest req) => Autoriza(req, llave) ?? ListaOrdenes(req, coleccion)).RequireHost(host);
                app.MapPut("/api/orders/{id}/tracking", async (string id, HttpRequest req) =>
                    Autoriza(req, llave) ?? await Rastreo(req, coleccion, id)).RequireHost(host);
                app.MapPut("/api/orders/{id}/ship", async (string id, HttpRequest req) => Autoriza(req, llave) ?? await Envia(req, coleccion, id)).RequireHost(host);
                app.MapPost("/api/shipments", async (HttpRequest req) => Autoriza(req, llave) ?? await Embarques(req, coleccion)).RequireHost(host);
                app.MapGet("/api/orders/documents/download", (HttpRequest req) => Autoriza(req, llave) ?? Documentos(req, coleccion)).RequireHost(host);
            }
        }

        private static IResult Error(int estatus, string mensaje) =>
            Results.Json(new { status = estatus, message = mensaje }, statusCode: estatus);

        private static IResult Autoriza(HttpRequest req, string llave) =>
            req.Headers.Authorization.ToString() == llave ? null : Error(401, "Unauthorized");

        // The order as the shop of the request sees it: an order of another shop is not found.
        private static JsonObject Orden(HttpRequest req, string coleccion, string id)
        {
            string tienda = req.Query["shop_id"].ToString();
            JsonObject orden = Mundo.Toma(coleccion, id) as JsonObject;
            if (orden == null || (tienda != "" && (string)orden["shop_id"] != tienda))
                return null;
            return orden;
        }

        private static IResult ListaOrdenes(HttpRequest req, string coleccion)
        {
            var ordenes = new JsonArray();
            foreach (string id in req.Query["order_ids"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries))
                if (Orden(req, coleccion, id) is JsonObject o)
                    ordenes.Add(o.DeepClone());
            return Results.Json(new JsonObject { ["orders"] = ordenes, ["total_count"] = ordenes.Count });
        }

        private static async Task<IResult> Rastreo(HttpRequest req, string coleccion, string id)
        {
            JsonObject orden = Orden(req, coleccion, id);
            if (orden == null)
                return Error(404, "Order with id '" + id + "' not found");
            JsonObject cuerpo;
            try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonObject; }
            catch (Exception) { cuerpo = null; }
            if (cuerpo == null)
                return Error(400, "Invalid body");
            string codigo = (string)cuerpo["carrier_code"], nombre = (string)cuerpo["carrier_name"];
            if (string.IsNullOrEmpty(codigo) && string.IsNullOrEmpty(nombre))
                return Error(400, "carrier_code or carrier_name is required");
            orden["shipping_carrier_code"] = codigo;
            orden["shipping_company"] = nombre ?? codigo;
            orden["shipping_tracking"] = (string)cuerpo["tracking_number"];
            orden["shipping_tracking_url"] = (string)cuerpo["carrier_url"];
            Mundo.Pon(coleccion, id, orden);
            return await SinContenido();
        }

        // A 204 that reaches Mono's client at once, with no network in between, is now and then read as "Operation
        // aborted"; a real reply comes after some latency, which this short pause stands for.
        private static async Task<IResult> SinContenido()
        {
            await Task.Delay(30);
            return Results.NoContent();
        }

        // Only an order waiting to ship can be confirmed; confirming it again is a bad request.
        private static async Task<IResult> Envia(HttpRequest req, string coleccion, string id)
        {
            JsonObject orden = Orden(req, coleccion, id);
            if (orden == null)
                return Error(404, "Order with id '" + id + "' not found");
            if ((string)orden["order_state"] != "SHIPPING")
                return Error(400, "Order '" + id + "' is in state " + (string)orden["order_state"] + ", not SHIPPING");
            orden["order_state"] = "SHIPPED";
            Mundo.Pon(coleccion, id, orden);
            return await SinContenido();
        }

        // Each shipment takes quantities of the order's lines; shipped:true ships the order once all is sent.
        // Created when at least one shipment is made, Bad Request when none is.
        private static async Task<IResult> Embarques(HttpRequest req, string coleccion)
        {
            JsonObject cuerpo;
            try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonObject; }
            catch (Exception) { cuerpo = null; }
            if (cuerpo?["shipments"] is not JsonArray embarques || embarques.Count == 0)
                return Error(400, "shipments is required");
            var errores = new JsonArray();
            var hechos = new JsonArray();
            foreach (JsonNode e in embarques)
            {
                string id = (string)e["order_id"];
                JsonObject orden = id == null ? null : Orden(req, coleccion, id);
                string falla = orden == null ? "Order not found"
                    : (string)orden["order_state"] != "SHIPPING" ? "Order is not in state SHIPPING"
                    : e["shipment_lines"] is not JsonArray lineas || lineas.Count == 0 ? "shipment_lines is required"
                    : FaltaCantidad(orden, lineas);
                if (falla != null)
                {
                    errores.Add(new JsonObject { ["order_id"] = id, ["message"] = falla });
                    continue;
                }
                var registro = e.DeepClone().AsObject();
                registro["id"] = Guid.NewGuid().ToString();
                if (orden["shipments"] is not JsonArray previos)
                    orden["shipments"] = previos = new JsonArray();
                previos.Add(registro);
                if (e["shipped"]?.GetValue<bool>() == true && Pendiente(orden) == 0)
                    orden["order_state"] = "SHIPPED";
                Mundo.Pon(coleccion, id, orden);
                hechos.Add(new JsonObject { ["id"] = (string)registro["id"], ["order_id"] = id });
            }
            return Results.Json(new JsonObject { ["shipment_errors"] = errores, ["shipment_success"] = hechos }, statusCode: hechos.Count > 0 ? 201 : 400);
        }

        // Null when the order still has the quantities asked for each offer, else the reason.
        private static string FaltaCantidad(JsonObject orden, JsonArray lineas)
        {
            foreach (JsonNode l in lineas)
            {
                string sku = (string)l["offer_sku"];
                int pedida = (orden["order_lines"] as JsonArray ?? new JsonArray()).Where(o => (string)o["offer_sku"] == sku).Sum(o => (int)o["quantity"]);
                int enviada = Enviadas(orden).Where(o => (string)o["offer_sku"] == sku).Sum(o => (int)o["quantity"]);
                if (pedida == 0)
                    return "Offer '" + sku + "' is not in the order";
                if ((int)l["quantity"] <= 0 || enviada + (int)l["quantity"] > pedida)
                    return "Quantity of offer '" + sku + "' exceeds what is left to ship";
            }
            return null;
        }

        private static IEnumerable<JsonNode> Enviadas(JsonObject orden) =>
            (orden["shipments"] as JsonArray ?? new JsonArray()).SelectMany(s => s["shipment_lines"] as JsonArray);

        private static int Pendiente(JsonObject orden) =>
            (orden["order_lines"] as JsonArray ?? new JsonArray()).Sum(o => (int)o["quantity"]) - Enviadas(orden).Sum(o => (int)o["quantity"]);

        private static IResult Documentos(HttpRequest req, string coleccion)
        {
            string[] codigos = req.Query["document_codes"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries);
            var zip = new MemoryStream();
            int n = 0;
            using (var archivo = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (string id in req.Query["order_ids"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries))
                    foreach (JsonNode d in Orden(req, coleccion, id)?["documents"] as JsonArray ?? new JsonArray())
                    {
                        if (codigos.Length > 0 && !codigos.Contains((string)d["type"]))
                            continue;
                        string nombre = (string)d["file_name"];
                        byte[] datos = d["zpl"] != null ? Encoding.ASCII.GetBytes((string)d["zpl"])
                            : nombre.EndsWith(".gif", StringComparison.OrdinalIgnoreCase) ? Gif()
                            : Pdf.Escribe(288, 432, 14, new[] { "Guia " + id + " " + nombre });
                        using (Stream s = archivo.CreateEntry(nombre).Open())
                            s.Write(datos);
                        n++;
                    }
            return n == 0 ? Error(404, "No document found") : Results.File(zip.ToArray(), "application/zip", "documents.zip");
        }

        // A 1x1 GIF image.
        private static byte[] Gif() => Convert.FromHexString("47494638396101000100800000000000FFFFFF21F90401000000002C00000000010001000002024401003B");
    }
}
