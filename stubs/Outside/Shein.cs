// Stand-in for the Shein seller open API (ENDPOINT_BASE_SHEIN in stubs/outside.sql): confirming shipment of an order's
// packages and reading order details. Every call is signed: x-lt-openKeyId, x-lt-timestamp (ms, within five minutes)
// and x-lt-signature = 5-character random key + Base64(hex(HMAC-SHA256(secret + random key,
// "openKeyId&timestamp&path"))). The orders are the outside world's: Mundo "shein" by order number, in the form the
// order-detail reply gives them, e.g. {"orderNo":"..","orderStatus":2,"packageWaybillList":[{"packageNo":".."}]}.
// A confirmation is recorded in Mundo "shein_confirmaciones" by order number.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class Shein
    {
        // The seller's open key and its secret as the marketplace issued them (SHEIN_OPENKEY_ID, SHEIN_SECRETKEY).
        public const string OpenKeyId = "shein-openkey-local";
        public const string SecretKey = "shein-secreto-local";

        public static void Map(WebApplication app)
        {
            app.MapPost("/open-api/order/confirm-shipping", async (HttpRequest req) =>
            {
                if (Firma(req) is IResult error)
                    return error;
                JsonNode cuerpo = await Cuerpo(req);
                string orden = (string)cuerpo?["orderNo"];
                if (string.IsNullOrEmpty(orden) || cuerpo["expressNos"] is not JsonArray paquetes || paquetes.Count == 0)
                    return Respuesta("400", "orderNo and expressNos are required");
                if (Mundo.Toma("shein", orden) is not JsonObject pedido)
                    return Respuesta("404", "order " + orden + " not found");
                var propios = ((pedido["packageWaybillList"] as JsonArray) ?? new JsonArray()).Select(p => (string)p["packageNo"]).ToList();
                foreach (JsonNode p in paquetes)
                    if (!propios.Contains((string)p))
                        return Respuesta("404", "package " + p + " does not belong to order " + orden);
                Mundo.Pon("shein_confirmaciones", orden, cuerpo.DeepClone());
                return Respuesta("0", "OK");
            });

            app.MapPost("/open-api/order/order-detail", async (HttpRequest req) =>
            {
                if (Firma(req) is IResult error)
                    return error;
                if ((await Cuerpo(req))?["orderNoList"] is not JsonArray lista || lista.Count == 0)
                    return Respuesta("400", "orderNoList is required");
                var info = new JsonArray();
                foreach (JsonNode n in lista)
                    if (Mundo.Toma("shein", (string)n) is JsonObject pedido)
                        info.Add(pedido.DeepClone());
                return Respuesta("0", "OK", info);
            });
        }

        // Checks the key id, the freshness of the timestamp and the signature over key id, timestamp and path.
        private static IResult Firma(HttpRequest req)
        {
            string llave = req.Headers["x-lt-openKeyId"], hora = req.Headers["x-lt-timestamp"], firma = req.Headers["x-lt-signature"];
            if (llave != OpenKeyId)
                return Respuesta("401", "openKeyId not found");
            if (!long.TryParse(hora, out long ms) || Math.Abs(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - ms) > 300000)
                return Respuesta("401", "timestamp expired");
            if (firma == null || firma.Length < 6)
                return Respuesta("401", "signature error");
            string azar = firma.Substring(0, 5);
            using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(SecretKey + azar));
            string hex = Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(llave + "&" + hora + "&" + req.Path))).ToLowerInvariant();
            return firma == azar + Convert.ToBase64String(Encoding.UTF8.GetBytes(hex)) ? null : Respuesta("401", "signature error");
        }

        private static async Task<JsonNode> Cuerpo(HttpRequest req)
        {
            try { return JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()); }
            catch (Exception) { return null; }
        }

        private static IResult Respuesta(string codigo, string mensaje, JsonArray info = null)
        {
            var r = new JsonObject { ["code"] = codigo, ["msg"] = mensaje };
            if (info != null)
                r["info"] = info;
            return Results.Json(r);
        }
    }
}
