// Stand-in for Redpack's API: the OAuth2 password-grant token (POST /redpack/oauth/token) and the label
// service (POST /redpack/guias). The outside world's data: redpack-apps/{client credentials sent as Basic}
// and redpack-usuarios/{username} = {password, idClient}. A label request is a JSON array of shipments; each
// needs the bearer token, the user's idClient, an unused folio as trackingNumber, the addresses and its
// parcels; the answer holds one object per shipment, with a tracking number and a PDF label per parcel.
// Accepted shipments are kept in redpack-guias/{folio}.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Outside
{
    public static class Redpack
    {
        private static readonly Dictionary<string, string> Tokens = new();
        private static long siguienteGuia = 1209000000;

        public static void Map(WebApplication app)
        {
            app.MapPost("/redpack/oauth/token", async (HttpRequest req) =>
            {
                string autorizacion = req.Headers.Authorization.ToString();
                if (!autorizacion.StartsWith("Basic ") || Mundo.Toma("redpack-apps", autorizacion.Substring(6)) == null)
                    return Results.Json(new JsonObject { ["error"] = "unauthorized", ["error_description"] = "Bad client credentials" }, statusCode: 401);
                if (!req.HasFormContentType)
                    return Results.Json(new JsonObject { ["error"] = "invalid_request", ["error_description"] = "Form body required" }, statusCode: 400);
                IFormCollection forma = await req.ReadFormAsync();
                if (forma["grant_type"] != "password")
                    return Results.Json(new JsonObject { ["error"] = "unsupported_grant_type", ["error_description"] = "Unsupported grant type" }, statusCode: 400);
                string usuario = forma["username"];
                JsonNode datos = string.IsNullOrEmpty(usuario) ? null : Mundo.Toma("redpack-usuarios", usuario);
                if (datos == null || (string)datos["password"] != forma["password"])
                    return Results.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Bad credentials" }, statusCode: 400);
                string token = Guid.NewGuid().ToString("N"), refresco = Guid.NewGuid().ToString("N");
                // Tokens stay valid for the life of the process. The expires_in sent back is not
                // enforced here, and the refresh token is never kept. An OAuth2 server, by
                // contrast, rejects a token once it has expired and can exchange its refresh token
                // for a new one.
                lock (Tokens)
                    Tokens[token] = usuario;
                return Results.Json(new JsonObject
                {
                    ["access_token"] = token,
                    ["token_type"] = "bearer",
                    ["refresh_token"] = refresco,
                    ["expires_in"] = 43199,
                    ["scope"] = "read write",
                });
            });

            app.MapPost("/redpack/guias", async (HttpRequest req) =>
            {
                string autorizacion = req.Headers.Authorization.ToString();
                string usuario = null;
                lock (Tokens)
                    if (autorizacion.StartsWith("Bearer "))
                        Tokens.TryGetValue(autorizacion.Substring(7), out usuario);
                if (usuario == null)
                    return Results.Json(new JsonObject { ["error"] = "invalid_token", ["error_description"] = "Invalid access token" }, statusCode: 401);
                string idCliente = (string)Mundo.Toma("redpack-usuarios", usuario)?["idClient"];

                JsonArray envios;
                try
                {
                    envios = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()) as JsonArray;
                }
                catch (System.Text.Json.JsonException)
                {
                    envios = null;
                }
                if (envios == null || envios.Count == 0)
                    return Error("El cuerpo debe ser un arreglo JSON de envios");

                var respuesta = new JsonArray();
                foreach (JsonNode envio in envios)
                {
                    string folio = Texto(envio?["trackingNumber"]);
                    if (Texto(envio?["idClient"]) != idCliente)
                        return Error("idClient no corresponde al usuario");
                    if (string.IsNullOrEmpty(folio))
                        return Error("trackingNumber requerido");
                    if (Mundo.Toma("redpack-guias", folio) != null)
                        return Error("El folio " + folio + " ya fue utilizado");
                    foreach (string lado in new[] { "origin", "target" })
                    {
                        if (!Regex.IsMatch(Texto(envio?[lado]?["zipCode"]) ?? "", @"^\d{5}$"))
                            return Error(lado + ".zipCode invalido");
                        if (string.IsNullOrWhiteSpace(Texto(envio?[lado]?["name"])) || string.IsNullOrWhiteSpace(Texto(envio?[lado]?["street"])))
                            return Error(lado + ".name y " + lado + ".street requeridos");
                    }
                    if (envio?["serviceType"]?["id"] == null || envio?["deliveryType"]?["id"] == null)
                        return Error("serviceType y deliveryType requeridos");
                    JsonArray paquetes = envio?["parcels"] as JsonArray;
                    if (paquetes == null || paquetes.Count == 0)
                        return Error("parcels requerido");

                    var guias = new JsonArray();
                    foreach (JsonNode p in paquetes)
                    {
                        if (Numero(p?["weigth"]) <= 0 || Numero(p?["high"]) <= 0 || Numero(p?["length"]) <= 0 || Numero(p?["width"]) <= 0)
                            return Error("Peso y medidas de cada parcel deben ser mayores a cero");
                    }
                    foreach (JsonNode p in paquetes)
                    {
                        string guia = Interlocked.Increment(ref siguienteGuia).ToString();
                        byte[] pdf = Pdf.Escribe(288, 432, 12, new List<string>
                        {
                            "REDPACK",
                            "Guia " + guia,
                            "Folio " + folio + "  pieza " + Texto(p["piece"]) + " de " + paquetes.Count,
                            "De: " + Texto(envio["origin"]["company"]) + "  CP " + Texto(envio["origin"]["zipCode"]),
                            "Para: " + Texto(envio["target"]["name"]),
                            Texto(envio["target"]["street"]) + " " + Texto(envio["target"]["externalNumber"]),
                            Texto(envio["target"]["suburb"]) + ", " + Texto(envio["target"]["city"]) + "  CP " + Texto(envio["target"]["zipCode"]),
                            "Ref: " + Texto(envio["target"]["reference1"]),
                            "Peso: " + Texto(p["weigth"]) + " kg",
                        });
                        guias.Add(new JsonObject { ["piece"] = Numero(p["piece"]), ["trackingNumber"] = guia, ["label"] = Convert.ToBase64String(pdf) });
                    }
                    Mundo.Pon("redpack-guias", folio, new JsonObject { ["idClient"] = idCliente, ["envio"] = envio.DeepClone(), ["parcels"] = guias.DeepClone() });
                    respuesta.Add(new JsonObject { ["trackingNumber"] = folio, ["parcels"] = guias });
                }
                return Results.Json(respuesta);
            });
        }

        private static IResult Error(string mensaje) =>
            Results.Json(new JsonObject { ["error"] = "bad_request", ["message"] = mensaje }, statusCode: 400);

        private static string Texto(JsonNode nodo) => nodo is JsonValue v ? v.ToString() : null;

        private static int Numero(JsonNode nodo) => nodo is JsonValue v && int.TryParse(v.ToString(), out int n) ? n : 0;
    }
}
