// Stand-in for Estafeta's delivery-evidence service: a form POST carrying the account's API key and the
// shipment's shipmentIndex, answered with the HTML object that wraps the evidence PDF in base64. The PDF is
// made here from the outside world's data: Mundo "estafeta_envio"/<shipmentIndex> = {"referencia": "..."}.
namespace Outside
{
    public static class Estafeta
    {
        // The key of the account registered with Estafeta (stubs/outside.sql gives it to ENDPOINT_EVIDENCE_EA).
        private const string ApiKey = "merchant-estafeta-llave";

        public static void Map(WebApplication app)
        {
            app.MapPost("/estafeta/evidencias", async (HttpRequest req) =>
            {
                string envio = req.HasFormContentType ? (await req.ReadFormAsync())["shipmentIndex"].ToString() : "";
                if (req.Headers["apikey"] != ApiKey)
                    return Results.Json(new { message = "Invalid API key" }, statusCode: 401);
                if (envio == "")
                    return Results.Json(new { message = "shipmentIndex is required" }, statusCode: 400);
                var datos = Mundo.Toma("estafeta_envio", envio);
                if (datos == null)
                    return Results.Json(new { message = "Shipment not found" }, statusCode: 404);

                string pdf = Convert.ToBase64String(Evidencia(envio, datos["referencia"]?.ToString() ?? ""));
                return Results.Content("<object data='data:application/pdf;base64,  " + pdf + "'  width=\"100%\" height=\"600px\">", "text/html");
            });
        }

        /// <summary>One page with the shipment and its reference, the reference line last.</summary>
        private static byte[] Evidencia(string envio, string referencia) =>
            Pdf.Escribe(612, 792, 11, new[] { "Evidencia de entrega", "Guia: " + envio, "Referencia: " + referencia });
    }
}
