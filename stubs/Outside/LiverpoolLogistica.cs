// Stands in for the Liverpool logistics service that registers a seller's shipment and its label (the ENPOINT-LP
// endpoint of m_configuration, pointed here at http://127.0.0.1/liverpool/logistica/guias). It checks the apikey
// header and the body's required fields, answers {"TipoRespuesta":"OK"|"ERR","Respuesta":...} and keeps each
// registered shipment in Mundo collection "liverpool-logistica", keyed by the body's referencia.
using System.Text.Json.Nodes;

namespace Outside
{
    public static class LiverpoolLogistica
    {
        private const string Llave = "lp-logistica-llave-local";

        private static readonly string[] Requeridos =
        {
            "hdr.remitente.id_solicitante", "hdr.remitente.remision", "hdr.remitente.referencia", "hdr.remitente.centro",
            "hdr.remitente.empresaDesc", "hdr.remitente.calle_centro", "hdr.remitente.cp_centro",
            "hdr.destinatario.nombre_cliente", "hdr.destinatario.tel_cliente", "hdr.destinatario.calle_cliente",
            "hdr.destinatario.cp_cliente", "hdr.totales.no_bultos", "articulos.0.peso", "pl3.id", "guiaid", "etiqueta",
        };

        public static void Map(WebApplication app)
        {
            app.MapPost("/liverpool/logistica/guias", async (HttpRequest req) =>
            {
                if (req.Headers["apikey"].ToString() != Llave)
                    return Results.Json(new { message = "Invalid apikey" }, statusCode: 401);
                JsonObject cuerpo;
                try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonObject; }
                catch (Exception) { cuerpo = null; }
                if (cuerpo == null)
                    return Respuesta("ERR", "El cuerpo no es JSON válido");
                var faltan = Requeridos.Where(c => string.IsNullOrWhiteSpace(Valor(cuerpo, c))).ToList();
                if (faltan.Count > 0)
                    return Respuesta("ERR", "Campos requeridos vacíos: " + string.Join(", ", faltan));
                Span<byte> etiqueta = new byte[Valor(cuerpo, "etiqueta").Length];
                if (!Convert.TryFromBase64String(Valor(cuerpo, "etiqueta"), etiqueta, out _))
                    return Respuesta("ERR", "La etiqueta no es base64");
                string referencia = Valor(cuerpo, "hdr.remitente.referencia");
                Mundo.Pon("liverpool-logistica", referencia, cuerpo);
                return Respuesta("OK", "Guía " + Valor(cuerpo, "guiaid") + " registrada con referencia " + referencia);
            });
        }

        private static IResult Respuesta(string tipo, string texto) => Results.Json(new JsonObject { ["TipoRespuesta"] = tipo, ["Respuesta"] = texto });

        // The value at a dotted path (array positions by number), as text; null when absent.
        private static string Valor(JsonNode nodo, string ruta)
        {
            foreach (string parte in ruta.Split('.'))
                nodo = nodo is JsonArray a ? (int.TryParse(parte, out int i) && i < a.Count ? a[i] : null) : nodo?[parte];
            return nodo is JsonValue v ? v.ToString() : null;
        }
    }
}
