// Stand-in for the SERVER Parametros SOAP service (namespace http://tempuri.org/) that
// Actualizador_Fedex.FEDEX_SERVER_PARAMETROS.SERVERParametrosPortTypeClient calls at http://127.0.0.1/SERVERParametros.
// Each operation (named by its SOAPAction) is recorded with the parameters it was sent in
// server-parametros/{operation}, and its return is the JSON of that record.
using System.Text;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Outside
{
    public static class ServerParametros
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static int folio;

        public static void Map(WebApplication app)
        {
            app.MapPost("/SERVERParametros", async (HttpRequest req) =>
            {
                string operacion = req.Headers["SOAPAction"].ToString().Trim('"');
                operacion = operacion.StartsWith(Tempuri.NamespaceName) ? operacion.Substring(Tempuri.NamespaceName.Length) : "";
                XElement envoltura;
                try
                {
                    envoltura = XDocument.Parse(await new StreamReader(req.Body).ReadToEndAsync()).Root?.Element(Soap + "Body")?.Elements().FirstOrDefault();
                }
                catch (System.Xml.XmlException)
                {
                    envoltura = null;
                }
                // The operation's element, inside the wrapper the client puts around it.
                XElement peticion = envoltura?.Element(Tempuri + operacion) ?? envoltura?.Element(operacion);
                if (operacion == "" || peticion == null)
                    return Results.Text(new XElement(Soap + "Envelope", new XElement(Soap + "Body", new XElement(Soap + "Fault",
                        new XElement("faultcode", "SOAP-ENV:Client"), new XElement("faultstring", "Operation not found")))).ToString(),
                        "text/xml; charset=utf-8", Encoding.UTF8, 500);

                var recibido = new JsonObject();
                foreach (XElement campo in peticion.Elements())
                    recibido[campo.Name.LocalName] = campo.Value;
                var registro = new JsonObject { ["operacion"] = operacion, ["folio"] = Interlocked.Increment(ref folio), ["recibido"] = recibido };
                Mundo.Pon("server-parametros", operacion, registro);

                var respuesta = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "SOAP-ENV", Soap),
                    new XElement(Soap + "Body", new XElement(Tempuri + (envoltura.Name.LocalName + "Response"),
                        new XElement(Tempuri + (operacion + "Response"), new XElement(Tempuri + "return", registro.ToJsonString())))));
                return Results.Text(respuesta.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", Encoding.UTF8);
            });
        }
    }
}
