// Stand-in for Estafeta's delivery-evidence service: a form POST carrying the account's API key and the
// shipment's shipmentIndex, answered with the HTML object that wraps the evidence PDF in base64. The PDF is
// made here from the outside world's data: Mundo "estafeta_envio"/<shipmentIndex> = {"referencia": "..."}.
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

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
        private static byte[] Evidencia(string envio, string referencia)
        {
            var documento = new PdfDocumentBuilder();
            var letra = documento.AddStandard14Font(Standard14Font.Helvetica);
            var pagina = documento.AddPage(PageSize.Letter);
            pagina.AddText("Evidencia de entrega", 16, new PdfPoint(50, 720), letra);
            pagina.AddText("Guia: " + envio, 11, new PdfPoint(50, 690), letra);
            pagina.AddText("Referencia: " + referencia, 11, new PdfPoint(50, 670), letra);
            return documento.Build();
        }
    }
}
