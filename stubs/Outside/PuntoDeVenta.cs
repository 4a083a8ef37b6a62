// Stand-in for the point-of-sale service's sales API (pos-sales.example/modules/PDV/api_pdv/pdv/sales/), to which
// clsAutoFactura posts each sale to be invoiced. The company's account is checked from the Company, User and Password
// headers, which it takes over HTTPS only; the form carries ref and items[n][stock_id], [description], [price],
// [discount], [qty]. Each sale accepted gets the next transaction number and is recorded in Mundo "pos" by its ref (a
// ref already recorded is refused); the answer is {success, msg, trans_no, ref}, msg "OK" when recorded.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Outside
{
    public static class PuntoDeVenta
    {
        // The account the point of sale issued to the company (the values clsAutoFactura sends).
        private const string Empresa = "<COMPANY_ID>", Usuario = "<USER>", Clave = "<PASSWORD>";

        private static readonly object candado = new();
        private static int ultimaTransaccion;

        public static void Map(WebApplication app)
        {
            app.MapPost("/modules/PDV/api_pdv/pdv/sales/", async (HttpRequest req) =>
            {
                if (!req.IsHttps)
                    return Error(403, "HTTPS required");
                if (req.Headers["Company"] != Empresa || req.Headers["User"] != Usuario || req.Headers["Password"] != Clave)
                    return Error(401, "Invalid credentials");
                if (!req.HasFormContentType)
                    return Error(400, "Expected a form");
                IFormCollection forma = await req.ReadFormAsync();
                string referencia = forma["ref"];
                if (string.IsNullOrEmpty(referencia))
                    return Error(400, "ref is required");

                JsonArray partidas = new();
                for (int n = 0; forma.Keys.Any(k => k.StartsWith("items[" + n + "]")); n++)
                {
                    string campo(string nombre) => forma["items[" + n + "][" + nombre + "]"];
                    if (string.IsNullOrEmpty(campo("stock_id")) || string.IsNullOrEmpty(campo("description")))
                        return Error(400, "items[" + n + "] needs stock_id and description");
                    if (!decimal.TryParse(campo("price"), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal precio) || precio < 0)
                        return Error(400, "items[" + n + "][price] must be a number");
                    if (!int.TryParse(campo("qty"), NumberStyles.None, CultureInfo.InvariantCulture, out int cantidad) || cantidad < 1)
                        return Error(400, "items[" + n + "][qty] must be a positive integer");
                    decimal descuento = 0;
                    if (campo("discount") != null && !decimal.TryParse(campo("discount"), NumberStyles.Number, CultureInfo.InvariantCulture, out descuento))
                        return Error(400, "items[" + n + "][discount] must be a number");
                    partidas.Add(new JsonObject
                    {
                        ["stock_id"] = campo("stock_id"), ["description"] = campo("description"), ["price"] = precio,
                        ["discount"] = descuento, ["qty"] = cantidad
                    });
                }
                if (partidas.Count == 0)
                    return Error(400, "items are required");

                int transaccion;
                lock (candado)
                {
                    if (Mundo.Toma("pos", referencia) != null)
                        return Error(409, "A sale with this ref already exists");
                    transaccion = ++ultimaTransaccion;
                    Mundo.Pon("pos", referencia, new JsonObject { ["ref"] = referencia, ["trans_no"] = transaccion, ["items"] = partidas });
                }
                return Results.Json(new JsonObject { ["success"] = true, ["msg"] = "OK", ["trans_no"] = transaccion, ["ref"] = referencia });
            }).RequireHost("pos-sales.example");
        }

        // No error text contains "OK": the client takes any msg holding it, in any case, as success.
        private static IResult Error(int codigo, string mensaje) =>
            Results.Json(new JsonObject { ["success"] = false, ["msg"] = mensaje, ["trans_no"] = null, ["ref"] = null }, statusCode: codigo);
    }
}
