// Stand-in for FedEx's REST services the reception screen calls: the OAuth token (client credentials, form
// post) and Track (bearer token). Tokens live an hour; an unknown or expired one is refused with 401.
// The outside world's data: Mundo "fedex_guia"/<tracking number> = {"referencia": "<shipper reference>"};
// issued tokens are kept as Mundo "fedex_token"/<token> = {"expira": <unix seconds>}.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Outside
{
    /// <summary>
    /// Answers two posts: a client-credentials form that, when its id and secret match the fixed
    /// pair, stores a random hex token expiring an hour ahead through Mundo and returns it; and a
    /// tracking query that needs a stored, unexpired bearer token and returns, for each tracking
    /// number, its shipper reference from Mundo or a per-number NOT_FOUND error. Request failures
    /// share one JSON error shape.
    /// </summary>
    public static class Fedex
    {
        // The account registered with FedEx (stubs/outside.sql gives it to ENDPOINT_TOKEN_FEDEX).
        private const string ClienteId = "merchant-fedex";
        private const string ClienteSecreto = "merchant-fedex-secreto";
        private const int Vigencia = 3600;

        public static void Map(WebApplication app)
        {
            app.MapPost("/fedex/oauth/token", async (HttpRequest req) =>
            {
                if (!req.HasFormContentType)
                    return Error(400, "BAD_REQUEST", "Form body expected");
                var forma = await req.ReadFormAsync();
                if (forma["grant_type"] != "client_credentials")
                    return Error(400, "BAD_REQUEST", "Unsupported grant_type");
                if (forma["client_id"] != ClienteId || forma["client_secret"] != ClienteSecreto)
                    return Error(401, "NOT_AUTHORIZED", "Invalid client credentials");

                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
                Mundo.Pon("fedex_token", token, new JsonObject { ["expira"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Vigencia });
                return Results.Json(new { access_token = token, token_type = "bearer", expires_in = Vigencia });
            });

            app.MapPost("/fedex/track/v1/trackingnumbers", async (HttpRequest req) =>
            {
                JsonNode cuerpo;
                try { cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()); }
                catch (System.Text.Json.JsonException) { cuerpo = null; }
                string autorizacion = req.Headers.Authorization.ToString();
                JsonNode token = autorizacion.StartsWith("Bearer ") ? Mundo.Toma("fedex_token", autorizacion.Substring(7).Trim()) : null;
                if (token == null || (long)token["expira"] < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                    return Error(401, "NOT_AUTHORIZED", "Invalid or expired access token");
                var guias = (cuerpo?["trackingInfo"] as JsonArray)?.Select(g => g?["trackingNumberInfo"]?["trackingNumber"]?.ToString()).ToList();
                if (guias == null || guias.Count == 0 || guias.Any(string.IsNullOrEmpty))
                    return Error(400, "BAD_REQUEST", "trackingInfo.trackingNumberInfo.trackingNumber is required");

                var resultados = new JsonArray();
                foreach (string guia in guias)
                {
                    var resultado = new JsonObject { ["trackingNumberInfo"] = new JsonObject { ["trackingNumber"] = guia } };
                    string referencia = Mundo.Toma("fedex_guia", guia)?["referencia"]?.ToString();
                    if (referencia == null)
                        resultado["error"] = new JsonObject { ["code"] = "NOT_FOUND", ["message"] = "Tracking number not found" };
                    else
                        resultado["additionalTrackingInfo"] = new JsonObject
                        {
                            ["packageIdentifiers"] = new JsonArray(new JsonObject { ["type"] = "SHIPPER_REFERENCE", ["values"] = new JsonArray(referencia) })
                        };
                    resultados.Add(new JsonObject { ["trackingNumber"] = guia, ["trackResults"] = new JsonArray(resultado) });
                }
                return Results.Json(new JsonObject { ["output"] = new JsonObject { ["completeTrackResults"] = resultados } });
            });
        }

        private static IResult Error(int estado, string codigo, string mensaje) =>
            Results.Json(new { errors = new[] { new { code = codigo, message = mensaje } } }, statusCode: estado);
    }
}
