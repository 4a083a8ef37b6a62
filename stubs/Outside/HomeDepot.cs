// Stands in for Home Depot's supplier API (DSCO): the shipment confirmation of a purchase order
// (ENDPOINT_HOME_DEPOT_CONFIRM in stubs/outside.sql), with the supplier's bearer token (AUTHORIZATION_HOME_DEPOT).
// The purchase orders are the outside world's data: Mundo collection "homedepot", keyed by PO number:
//   { "lineItems": [{ "dscoItemId", "lineNumber", "sku", "quantity" }] }
// Each accepted shipment is added to the order's "shipments" and answered 201 Created.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class HomeDepot
    {
        // The supplier's API token.
        private const string Token = "dsco-token-local";

        public static void Map(WebApplication app)
        {
            app.MapPost("/dsco/api/v3/order/shipment", async (HttpRequest req) => await Confirma(req));
        }

        private static IResult Falla(int estatus, string mensaje) =>
            Results.Json(new { status = "failure", messages = new[] { mensaje } }, statusCode: estatus);

        private static async Task<IResult> Confirma(HttpRequest req)
        {
            if (!string.Equals(req.Headers.Authorization.ToString(), "bearer " + Token, StringComparison.OrdinalIgnoreCase))
                return Falla(401, "Unauthorized");
            JsonObject cuerpo;
            try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonObject; }
            catch (Exception) { cuerpo = null; }
            string po = (string)cuerpo?["poNumber"];
            if (string.IsNullOrEmpty(po) || cuerpo["shipments"] is not JsonArray envios || envios.Count == 0)
                return Falla(400, "poNumber and shipments are required");
            if (Mundo.Toma("homedepot", po) is not JsonObject orden)
                return Falla(404, "Order " + po + " not found");
            JsonArray lineas = orden["lineItems"] as JsonArray ?? new JsonArray();
            JsonArray previos = orden["shipments"] as JsonArray ?? new JsonArray();
            foreach (JsonNode envio in envios)
            {
                if (string.IsNullOrEmpty((string)envio["trackingNumber"]) || string.IsNullOrEmpty((string)envio["shipCarrier"])
                    || !DateTime.TryParseExact((string)envio["shipDate"], "yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out _)
                    || envio["lineItems"] is not JsonArray partidas || partidas.Count == 0)
                    return Falla(400, "trackingNumber, shipCarrier, shipDate (yyyy-MM-ddTHH:mm:ssZ) and lineItems are required");
                foreach (JsonNode p in partidas)
                {
                    JsonNode linea = lineas.FirstOrDefault(l => (string)l["dscoItemId"] == (string)p["dscoItemId"]
                        && (int)l["lineNumber"] == (int)p["lineNumber"] && (string)l["sku"] == (string)p["sku"]);
                    if (linea == null)
                        return Falla(422, "Line " + (int)p["lineNumber"] + " (" + (string)p["sku"] + ") is not in order " + po);
                    int enviada = previos.SelectMany(e => e["lineItems"].AsArray()).Where(x => (int)x["lineNumber"] == (int)linea["lineNumber"]).Sum(x => (int)x["quantity"]);
                    if ((int)p["quantity"] <= 0 || enviada + (int)p["quantity"] > (int)linea["quantity"])
                        return Falla(422, "Quantity of line " + (int)linea["lineNumber"] + " exceeds what is left to ship");
                }
            }
            foreach (JsonNode envio in envios)
                previos.Add(envio.DeepClone());
            if (orden["shipments"] == null)
                orden["shipments"] = previos;
            Mundo.Pon("homedepot", po, orden);
            return Results.Json(new { status = "success", requestId = Guid.NewGuid().ToString() }, statusCode: 201);
        }
    }
}
