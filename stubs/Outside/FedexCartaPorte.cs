// Stand-in for FedEx Mexico's Carta Porte service: POST https://ws.fedex.com/LAC/ServicesAPI/mx/cartaporte/customers.
// It validates the waybill (a FedEx tracking number the ship service issued, one origin and one destination
// location with their address, RFC and postal code, the goods with quantity, weight and value), keeps the
// accepted one in fedex-cartaporte/{guia} and answers {status, message}.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Outside
{
    public static class FedexCartaPorte
    {
        public static void Map(WebApplication app)
        {
            app.MapPost("/LAC/ServicesAPI/mx/cartaporte/customers", async (HttpRequest req) =>
            {
                JsonNode cuerpo;
                try
                {
                    cuerpo = JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync());
                }
                catch (System.Text.Json.JsonException)
                {
                    return Responde(400, "El cuerpo no es JSON");
                }
                JsonNode carta = cuerpo?["CustomerCartaPorteDalsavel"];
                var errores = new List<string>();
                string guia = Texto(carta?["guia"]);
                if (string.IsNullOrEmpty(guia))
                    errores.Add("guia requerida");
                else if (Mundo.Toma("fedex-envios", guia) == null)
                    return Responde(404, "La guia " + guia + " no existe");

                JsonArray ubicaciones = carta?["ubicaciones"]?["ubicacion"] as JsonArray;
                if (ubicaciones == null || ubicaciones.Count != 2)
                    errores.Add("ubicaciones.ubicacion debe tener un origen y un destino");
                else
                {
                    JsonNode origen = ubicaciones.FirstOrDefault(u => u?["origen"] != null);
                    JsonNode destino = ubicaciones.FirstOrDefault(u => u?["destino"] != null);
                    if (origen == null || destino == null || origen == destino)
                        errores.Add("ubicaciones.ubicacion debe tener un origen y un destino");
                    else
                    {
                        Persona(origen["origen"], "origen", "nombreRemitente", "rfcRemitente", errores);
                        Persona(destino["destino"], "destino", "nombreDestinatario", "rfcDestinatario", errores);
                        Domicilio(origen["domicilio"], "origen", errores);
                        Domicilio(destino["domicilio"], "destino", errores);
                    }
                }

                JsonNode mercancias = carta?["mercancias"];
                JsonArray lista = mercancias?["mercancia"] as JsonArray;
                if (!Regex.IsMatch(Texto(mercancias?["numTotalMercancias"]) ?? "", @"^[1-9]\d*$"))
                    errores.Add("mercancias.numTotalMercancias invalido");
                if (lista == null || lista.Count == 0)
                    errores.Add("mercancias.mercancia requerida");
                else
                    foreach (JsonNode m in lista)
                    {
                        if (!Regex.IsMatch(Texto(m?["bienesTransp"]) ?? "", @"^\d+$"))
                            errores.Add("bienesTransp invalido");
                        if (string.IsNullOrWhiteSpace(Texto(m?["descripcion"])))
                            errores.Add("descripcion requerida");
                        if (!Regex.IsMatch(Texto(m?["cantidad"]) ?? "", @"^[1-9]\d*$"))
                            errores.Add("cantidad invalida");
                        if (string.IsNullOrEmpty(Texto(m?["claveUnidad"])))
                            errores.Add("claveUnidad requerida");
                        if (!decimal.TryParse(Texto(m?["pesoEnKg"]), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal kg) || kg <= 0)
                            errores.Add("pesoEnKg invalido");
                        if (!decimal.TryParse(Texto(m?["valorMercancia"]), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal valor) || valor < 0)
                            errores.Add("valorMercancia invalido");
                        if (Texto(m?["moneda"]) != "MXN")
                            errores.Add("moneda invalida");
                    }

                if (errores.Count > 0)
                    return Responde(400, string.Join("; ", errores));
                Mundo.Pon("fedex-cartaporte", guia, cuerpo);
                return Responde(200, "Carta Porte registrada para la guia " + guia);
            }).RequireHost("ws.fedex.com");
        }

        private static void Persona(JsonNode persona, string lado, string nombre, string rfc, List<string> errores)
        {
            if (string.IsNullOrWhiteSpace(Texto(persona?[nombre])))
                errores.Add(lado + "." + nombre + " requerido");
            if (!Regex.IsMatch(Texto(persona?[rfc]) ?? "", @"^[A-ZÑ&]{3,4}\d{6}[A-Z0-9]{3}$"))
                errores.Add(lado + "." + rfc + " invalido");
        }

        private static void Domicilio(JsonNode domicilio, string lado, List<string> errores)
        {
            string calle = Texto(domicilio?["calle"]);
            if (string.IsNullOrWhiteSpace(calle) || calle.Length > 100)
                errores.Add(lado + ".domicilio.calle requerida, de 100 caracteres a lo mas");
            if (string.IsNullOrWhiteSpace(Texto(domicilio?["estado"])))
                errores.Add(lado + ".domicilio.estado requerido");
            if (Texto(domicilio?["pais"]) != "MEX")
                errores.Add(lado + ".domicilio.pais invalido");
            if (!Regex.IsMatch(Texto(domicilio?["codigoPostal"]) ?? "", @"^\d{5}$"))
                errores.Add(lado + ".domicilio.codigoPostal invalido");
        }

        private static string Texto(JsonNode nodo) => nodo is JsonValue v ? v.ToString() : null;

        private static IResult Responde(int estatus, string mensaje) =>
            Results.Json(new JsonObject { ["status"] = estatus, ["message"] = mensaje }, statusCode: estatus);
    }
}
