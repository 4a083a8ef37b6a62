// Stands in for the Tres Guerras quote API (ENDPOINT_TRES_GUERRAS_QUOTE in stubs/outside.sql). The client's user and
// password travel in the body (Access_Usr, Access_Pass), with no auth header. Refusals are answered 200 with the
// reason in "error", as the code reads them. The total comes from the package class (its weight range), the number
// of packages, the distance between the postal codes (their first two digits) and the pickup and home-delivery flags.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class TresGuerras
    {
        // The client's API account.
        private const string Usuario = "merchant-3g", Clave = "3g-clave-local";

        // Base price of one package of each class.
        private static readonly Dictionary<string, double> Clases = new()
        {
            ["4787"] = 310, ["4788"] = 520, ["4789"] = 890, ["4790"] = 1240,
        };

        public static void Map(WebApplication app)
        {
            app.MapPost("/tresguerras/api/cotizador", async (HttpRequest req) => await Cotiza(req));
        }

        private static IResult Error(string mensaje) => Results.Json(new { error = mensaje, total = (string)null });

        private static bool CodigoPostal(string cp) => cp != null && cp.Length == 5 && cp.All(char.IsDigit);

        private static async Task<IResult> Cotiza(HttpRequest req)
        {
            JsonObject cuerpo;
            try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonObject; }
            catch (Exception) { cuerpo = null; }
            if (cuerpo == null)
                return Results.Json(new { error = "Solicitud inválida", total = (string)null }, statusCode: 400);
            if ((string)cuerpo["Access_Usr"] != Usuario || (string)cuerpo["Access_Pass"] != Clave)
                return Error("Acceso denegado");
            string origen = (string)cuerpo["cp_origen"], destino = (string)cuerpo["cp_destino"];
            if (!CodigoPostal(origen) || !CodigoPostal(destino))
                return Error("Código postal inválido");
            if (!Clases.TryGetValue((string)cuerpo["clase_bultos_1"] ?? "", out double precio))
                return Error("Clase de bultos inválida");
            if (!int.TryParse((string)cuerpo["no_bultos_1"], out int bultos) || bultos < 1)
                return Error("Número de bultos inválido");
            int zonas = Math.Abs(int.Parse(origen.Substring(0, 2)) - int.Parse(destino.Substring(0, 2)));
            double total = bultos * precio * (1 + 0.03 * zonas)
                + ((string)cuerpo["bandera_recoleccion"] == "S" ? 85 : 0) + ((string)cuerpo["bandera_ead"] == "S" ? 95 : 0);
            return Results.Json(new { error = "", total = (total * 1.16).ToString("0.00", CultureInfo.InvariantCulture) });
        }
    }
}
