// Stand-in for the ClaroShop / Sears seller API (selfservice.claroshop.com/apicm/v1): the order detail and the
// label annex. Each path carries the seller's public key, the signature and the date-time it signs: the signature
// is the SHA-256 (lowercase hex) of public key + date-time + private key; an unknown key or a signature that does
// not match is refused. The orders are the outside world's: Mundo "claroshop" (by cs_id) and "sears" (by sr_id,
// asked for with canal=SR), e.g. {"estatuspedido":{"estatus":"Enviado"},"guias":{"<tracking>":"<PDF base64>"}}.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class ClaroShop
    {
        // Public key -> private key of each seller.
        private static readonly Dictionary<string, string> Llaves = new() { ["CLAROSHOP_PUBLIC_KEY"] = "CLAROSHOP_PRIVATE_KEY" };

        public static void Map(WebApplication app)
        {
            var api = app.MapGroup("/apicm/v1/{publica}/{firma}/{fecha}").RequireHost("selfservice.claroshop.com");

            api.MapGet("/pedidos", (string publica, string firma, string fecha, string action, string nopedido) =>
            {
                if (!FirmaValida(publica, firma, fecha))
                    return Error(401, "Firma no válida");
                if (action != "detallepedido")
                    return Error(400, "Acción no válida");
                if (Mundo.Toma("claroshop", nopedido ?? "") is not JsonObject pedido)
                    return Error(404, "Pedido no encontrado");
                JsonObject detalle = pedido.DeepClone().AsObject();
                detalle.Remove("guias");
                return Results.Content(detalle.ToJsonString(), "application/json");
            });

            api.MapGet("/Anexos/{id}", (string publica, string firma, string fecha, string id, string guia, string mensajeria, string canal) =>
            {
                if (!FirmaValida(publica, firma, fecha))
                    return Error(401, "Firma no válida");
                if (string.IsNullOrEmpty(guia) || string.IsNullOrEmpty(mensajeria))
                    return Error(400, "Faltan guia o mensajeria");
                if (Mundo.Toma(canal == "SR" ? "sears" : "claroshop", id) is not JsonObject pedido)
                    return Error(404, "Pedido no encontrado");
                if (pedido["guias"]?[guia] is not JsonNode etiqueta)
                    return Error(404, "La guía no pertenece al pedido");
                JsonObject respuesta = new()
                {
                    ["guia"] = new JsonObject { ["tipo_documento"] = "guia", ["base64"] = etiqueta.GetValue<string>() },
                    ["estatus"] = "success",
                    ["mensaje"] = "Guía " + guia + " del pedido " + id
                };
                return Results.Content(respuesta.ToJsonString(), "application/json");
            });
        }

        private static bool FirmaValida(string publica, string firma, string fecha)
        {
            if (!Llaves.TryGetValue(publica, out string privada))
                return false;
            string esperada = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(publica + fecha + privada)));
            return esperada == firma;
        }

        private static IResult Error(int codigo, string mensaje) =>
            Results.Json(new JsonObject { ["estatus"] = "error", ["mensaje"] = mensaje }, statusCode: codigo);
    }
}
