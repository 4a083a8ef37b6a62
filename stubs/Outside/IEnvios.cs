// Stands in for the iEnvios API (ienvios.app): quotes (/api/cotizacion, hard-coded in mdlIEnvios.QuoteByZip and
// ENDPOINT_iENVIOSQUOTE), label creation from a quote's folio (ENDPOINT_iENVIOSLabel), the label status
// (ENDPOINT_iENVIOSStatus) and the label file. Every call needs the account's key in Authorization (the code sends it
// literally, and app.config's AuthorizationIEnvios holds the same). Errors in a request are answered 200 with
// "error":true, as the code expects. Each quoted service gets a folio, kept in Mundo collection "ienvios" with the
// quote, and after a label its tracking number (guia), recipient and status (clave_estatus, estatus).
using System.Globalization;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class IEnvios
    {
        private const string Llave = "YOUR_IENVIOS_API_KEY";
        private const string Host = "ienvios.app";
        private const double PesoMaximo = 70;

        private static int siguienteFolio = 78000;

        public static void Map(WebApplication app)
        {
            app.MapPost("/api/cotizacion", async (HttpRequest req) => Autoriza(req) ?? await Cotiza(req)).RequireHost(Host);
            app.MapPost("/api/guia", async (HttpRequest req) => Autoriza(req) ?? await Guia(req)).RequireHost(Host);
            app.MapGet("/api/estatus", (HttpRequest req) => Autoriza(req) ?? Estatus(req)).RequireHost(Host);
            app.MapGet("/api/etiquetas/{guia}.pdf", (string guia) =>
                Mundo.Todos("ienvios").Any(f => (string)f["guia"] == guia) ? Results.File(Pdf.Escribe(288, 432, 12, new[] { "iEnvios " + guia }), "application/pdf")
                : Results.NotFound()).RequireHost(Host);
        }

        private static IResult Falla(string mensaje) => Results.Json(new { error = true, resultado = false, mensaje });

        private static IResult Autoriza(HttpRequest req) =>
            req.Headers.Authorization.ToString() == Llave ? null : Results.Json(new { error = true, resultado = false, mensaje = "No autorizado" }, statusCode: 401);

        private static async Task<JsonObject> Cuerpo(HttpRequest req)
        {
            try { return JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonObject; }
            catch (Exception) { return null; }
        }

        private static bool CodigoPostal(string cp) => cp != null && cp.Length == 5 && cp.All(char.IsDigit);

        // Measures come as text (cm and kg); each piece weighs the larger of its weight and its volumetric weight.
        private static async Task<IResult> Cotiza(HttpRequest req)
        {
            JsonObject cuerpo = await Cuerpo(req);
            string origen = (string)cuerpo?["cp_origen"], destino = (string)cuerpo?["cp_destino"];
            if (!CodigoPostal(origen) || !CodigoPostal(destino))
                return Falla("Código postal inválido");
            if (string.IsNullOrEmpty((string)cuerpo["clave"]))
                return Falla("La clave es requerida");
            double peso = 0;
            foreach (JsonNode m in (cuerpo["productos"] as JsonArray ?? new JsonArray()).SelectMany(p => p["medidas"] as JsonArray ?? new JsonArray()))
            {
                if (!double.TryParse((string)m["peso"], NumberStyles.Float, CultureInfo.InvariantCulture, out double real)
                    || !double.TryParse((string)m["alto"], NumberStyles.Float, CultureInfo.InvariantCulture, out double alto)
                    || !double.TryParse((string)m["ancho"], NumberStyles.Float, CultureInfo.InvariantCulture, out double ancho)
                    || !double.TryParse((string)m["largo"], NumberStyles.Float, CultureInfo.InvariantCulture, out double largo)
                    || !int.TryParse((string)m["cantidad"], out int cantidad) || real <= 0 || cantidad <= 0)
                    return Falla("Medidas inválidas");
                peso += Math.Max(real, alto * ancho * largo / 5000) * cantidad;
            }
            if (peso == 0)
                return Falla("Los productos son requeridos");
            if (peso > PesoMaximo)
                return Falla("El peso excede el máximo de " + PesoMaximo + " kg");
            int zonas = Math.Abs(int.Parse(origen.Substring(0, 2)) - int.Parse(destino.Substring(0, 2)));
            double terrestre = 95 + 14 * Math.Ceiling(peso) + 5 * zonas;
            var cotizacion = new JsonArray();
            foreach (var (servicio, tarifa) in new[] { ("TERRESTRE", terrestre), ("EXPRESS", terrestre * 1.6) })
            {
                int folio = Interlocked.Increment(ref siguienteFolio);
                var c = new JsonObject
                {
                    ["respuesta"] = true,
                    ["error"] = null,
                    ["servicio"] = servicio,
                    ["folio"] = folio,
                    ["destino"] = "CP " + destino,
                    ["cp_destino"] = destino,
                    ["tarifa"] = tarifa.ToString("0.00", CultureInfo.InvariantCulture),
                    ["tarifa_string"] = tarifa.ToString("$#,0.00", CultureInfo.InvariantCulture),
                    ["productos"] = cuerpo["productos"].DeepClone(),
                };
                cotizacion.Add(c);
                Mundo.Pon("ienvios", folio.ToString(), new JsonObject
                {
                    ["folio"] = folio, ["cp_origen"] = origen, ["cotizacion"] = c.DeepClone(), ["clave_estatus"] = "0", ["estatus"] = "COTIZADA",
                });
            }
            return Results.Json(new JsonObject { ["cotizacion"] = cotizacion });
        }

        // A label is made once per quoted folio, for a recipient at the quoted postal code.
        private static async Task<IResult> Guia(HttpRequest req)
        {
            JsonObject cuerpo = await Cuerpo(req);
            JsonObject registro = cuerpo?["folio"] == null ? null : Mundo.Toma("ienvios", ((int)cuerpo["folio"]).ToString()) as JsonObject;
            if (registro == null)
                return Falla("Folio inexistente");
            if (registro["guia"] != null)
                return Falla("El folio ya tiene guía");
            JsonNode destinatario = cuerpo["destinatario"], direccion = destinatario?["direccion"];
            if (string.IsNullOrEmpty((string)destinatario?["nombre_completo"]) || string.IsNullOrEmpty((string)direccion?["calle"])
                || string.IsNullOrEmpty((string)direccion?["num_ext"]))
                return Falla("Nombre, calle y número exterior son requeridos");
            if ((string)direccion["cp"] != (string)registro["cotizacion"]["cp_destino"])
                return Falla("El código postal no corresponde a la cotización");
            string guia = "IE" + ((int)registro["folio"]).ToString("D10");
            registro["guia"] = guia;
            registro["destinatario"] = destinatario.DeepClone();
            registro["clave_estatus"] = "1";
            registro["estatus"] = "GUIA GENERADA";
            Mundo.Pon("ienvios", ((int)registro["folio"]).ToString(), registro);
            return Results.Json(new { error = false, resultado = true, guia, etiqueta = "https://" + Host + "/api/etiquetas/" + guia + ".pdf" });
        }

        private static IResult Estatus(HttpRequest req)
        {
            if (Mundo.Toma("ienvios", req.Query["folio_orden"].ToString()) is not JsonObject registro)
                return Results.Json(new { error = true, resultado = false, data = (object)null });
            return Results.Json(new { error = false, resultado = true, data = new { clave_estatus = (string)registro["clave_estatus"], estatus = (string)registro["estatus"] } });
        }
    }
}
