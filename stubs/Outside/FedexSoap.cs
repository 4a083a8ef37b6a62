// Stand-in for FedEx Web Services (SOAP 1.1, document/literal): RateService v24 getRates at
// https://ws.fedex.com/web-services/rate and ShipService v26 processShipment at .../web-services/ship.
// The accounts are the outside world's data: fedex-cuentas/{AccountNumber} = {Key, Password, MeterNumber}.
// Rates are computed from each package's weight, dimensions and the service; every shipped package gets a
// tracking number and a PDF label; a multi-piece shipment stays under the tracking number of its first
// package. Each package is kept in fedex-envios/{tracking}.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Outside
{
    public static class FedexSoap
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Rate = "http://fedex.com/ws/rate/v24";
        private static readonly XNamespace Ship = "http://fedex.com/ws/ship/v26";

        // Service: charge per shipment, per billable kg, and the heaviest package it takes.
        private static readonly Dictionary<string, (decimal Base, decimal PorKg, decimal MaxKg)> Servicios = new()
        {
            ["FEDEX_EXPRESS_SAVER"] = (145m, 18.5m, 68m),
            ["FEDEX_2_DAY_FREIGHT"] = (890m, 14m, 997m),
        };

        private static long siguienteGuia = 794600000000;
        private static readonly Dictionary<string, (int Total, string Servicio, HashSet<int> Piezas)> Maestras = new();

        public static void Map(WebApplication app)
        {
            app.MapPost("/web-services/rate", (HttpRequest req) => Atiende(req, Rate, "RateRequest", "crs", 24, Cotiza)).RequireHost("ws.fedex.com");
            app.MapPost("/web-services/ship", (HttpRequest req) => Atiende(req, Ship, "ProcessShipmentRequest", "ship", 26, Envia)).RequireHost("ws.fedex.com");
        }

        private static async Task<IResult> Atiende(HttpRequest req, XNamespace ns, string raiz, string servicio, int version,
            Func<XElement, XNamespace, List<XElement>> trabajo)
        {
            XElement peticion;
            try
            {
                peticion = XDocument.Parse(await new StreamReader(req.Body).ReadToEndAsync()).Root?.Element(Soap + "Body")?.Elements().FirstOrDefault();
            }
            catch (System.Xml.XmlException ex)
            {
                return Falla("Client", "Malformed request: " + ex.Message);
            }
            if (peticion == null || peticion.Name != ns + raiz)
                return Falla("Client", "Expected " + raiz + " in " + ns.NamespaceName);

            string respuesta = raiz == "RateRequest" ? "RateReply" : "ProcessShipmentReply";
            string error = null;
            XElement versionId = peticion.Element(ns + "Version");
            if (Texto(versionId, ns, "ServiceId") != servicio || Texto(versionId, ns, "Major") != version.ToString())
                error = "Invalid version";
            else if (!Autentica(peticion, ns))
                return Respuesta(ns, respuesta, servicio, "ERROR", "1000", "Authentication Failed", null);
            List<XElement> cuerpo = null;
            try
            {
                if (error == null)
                    cuerpo = trabajo(peticion.Element(ns + "RequestedShipment"), ns);
            }
            catch (RechazoFedex ex)
            {
                error = ex.Message;
            }
            return error != null
                ? Respuesta(ns, respuesta, servicio, "ERROR", "2001", error, null)
                : Respuesta(ns, respuesta, servicio, "SUCCESS", "0000", "Request was successfully processed.", cuerpo);
        }

        private static bool Autentica(XElement peticion, XNamespace ns)
        {
            XElement usuario = peticion.Element(ns + "WebAuthenticationDetail")?.Element(ns + "UserCredential");
            XElement cliente = peticion.Element(ns + "ClientDetail");
            string cuenta = Texto(cliente, ns, "AccountNumber");
            JsonNode datos = string.IsNullOrEmpty(cuenta) ? null : Mundo.Toma("fedex-cuentas", cuenta);
            return datos != null
                && (string)datos["Key"] == Texto(usuario, ns, "Key")
                && (string)datos["Password"] == Texto(usuario, ns, "Password")
                && (string)datos["MeterNumber"] == Texto(cliente, ns, "MeterNumber");
        }

        private class RechazoFedex : Exception
        {
            public RechazoFedex(string mensaje) : base(mensaje) { }
        }

        private record Paquete(int Secuencia, int Grupo, decimal Kg, decimal Largo, decimal Ancho, decimal Alto)
        {
            // Billable weight: the actual or the dimensional weight (cm³ / 5000), whichever is larger, up to the
            // next whole kilogram.
            public decimal KgCobrable => Math.Ceiling(Math.Max(Kg, Largo * Ancho * Alto / 5000m));
        }

        // Checks what both services need and returns the service and the packages.
        private static (string Servicio, List<Paquete> Paquetes) Revisa(XElement envio, XNamespace ns)
        {
            if (envio == null)
                throw new RechazoFedex("RequestedShipment is required");
            string servicio = Texto(envio, ns, "ServiceType");
            // This stub accepts only the two service types listed in Servicios, unlike FedEx,
            // which offers further service types.
            if (string.IsNullOrEmpty(servicio) || !Servicios.ContainsKey(servicio))
                throw new RechazoFedex("Service type is missing or invalid: '" + servicio + "'");
            foreach (string parte in new[] { "Shipper", "Recipient" })
            {
                XElement direccion = envio.Element(ns + parte)?.Element(ns + "Address");
                if (!System.Text.RegularExpressions.Regex.IsMatch(Texto(direccion, ns, "PostalCode") ?? "", @"^\d{5}$"))
                    throw new RechazoFedex(parte + " postal code is missing or invalid");
                // This stub requires both addresses to be in Mexico, unlike FedEx, which also
                // ships to and from other countries.
                if (Texto(direccion, ns, "CountryCode") != "MX")
                    throw new RechazoFedex(parte + " country code is missing or invalid");
            }
            var paquetes = new List<Paquete>();
            foreach (XElement p in envio.Elements(ns + "RequestedPackageLineItems"))
            {
                XElement medidas = p.Element(ns + "Dimensions");
                var paquete = new Paquete(Entero(Texto(p, ns, "SequenceNumber"), 1), Entero(Texto(p, ns, "GroupPackageCount"), 1),
                    Numero(Texto(p.Element(ns + "Weight"), ns, "Value")), Numero(Texto(medidas, ns, "Length")),
                    Numero(Texto(medidas, ns, "Width")), Numero(Texto(medidas, ns, "Height")));
                if (paquete.Kg <= 0 || paquete.Grupo < 1)
                    throw new RechazoFedex("Package weight and group package count must be greater than zero");
                if (paquete.Kg > Servicios[servicio].MaxKg)
                    throw new RechazoFedex("Package weight " + paquete.Kg.ToString(CultureInfo.InvariantCulture) + " KG exceeds the maximum for " + servicio);
                paquetes.Add(paquete);
            }
            if (paquetes.Count == 0)
                throw new RechazoFedex("At least one RequestedPackageLineItem is required");
            return (servicio, paquetes);
        }

        private static List<XElement> Cotiza(XElement envio, XNamespace ns)
        {
            var (servicio, paquetes) = Revisa(envio, ns);
            var tarifa = Servicios[servicio];
            decimal kg = paquetes.Sum(p => p.KgCobrable * p.Grupo);
            // This stub charges a fixed base plus a fixed rate per billable kg, with no surcharges
            // or taxes, unlike FedEx, whose rate replies itemize them.
            decimal total = Math.Round(tarifa.Base + tarifa.PorKg * kg, 2);
            return new List<XElement>
            {
                new XElement(ns + "RateReplyDetails",
                    new XElement(ns + "ServiceType", servicio),
                    new XElement(ns + "PackagingType", Texto(envio, ns, "PackagingType")),
                    new XElement(ns + "RatedShipmentDetails",
                        new XElement(ns + "ShipmentRateDetail",
                            new XElement(ns + "RateType", "PAYOR_ACCOUNT_PACKAGE"),
                            new XElement(ns + "TotalBillingWeight", new XElement(ns + "Units", "KG"), new XElement(ns + "Value", kg)),
                            new XElement(ns + "TotalNetCharge", new XElement(ns + "Currency", "MXN"),
                                new XElement(ns + "Amount", total.ToString("0.00", CultureInfo.InvariantCulture))))))
            };
        }

        private static List<XElement> Envia(XElement envio, XNamespace ns)
        {
            var (servicio, paquetes) = Revisa(envio, ns);
            if (paquetes.Count != 1 || paquetes[0].Grupo != 1)
                throw new RechazoFedex("Each processShipment request carries exactly one package");
            Paquete paquete = paquetes[0];
            string maestra = Texto(envio.Element(ns + "MasterTrackingId"), ns, "TrackingNumber");
            string guia;
            int total;
            lock (Maestras)
            {
                if (!string.IsNullOrEmpty(maestra))
                {
                    // A further piece of an open multi-piece shipment.
                    if (!Maestras.TryGetValue(maestra, out var mps))
                        throw new RechazoFedex("Master tracking number " + maestra + " was not found");
                    if (mps.Servicio != servicio)
                        throw new RechazoFedex("Service type " + servicio + " does not match the master shipment's " + mps.Servicio);
                    if (paquete.Secuencia < 2 || paquete.Secuencia > mps.Total || !mps.Piezas.Add(paquete.Secuencia))
                        throw new RechazoFedex("Sequence number " + paquete.Secuencia + " is invalid or already shipped for master " + maestra);
                    total = mps.Total;
                    guia = (++siguienteGuia).ToString();
                }
                else
                {
                    total = Math.Max(1, Entero(Texto(envio, ns, "PackageCount"), 1));
                    if (paquete.Secuencia != 1)
                        throw new RechazoFedex("The first package of a shipment must have sequence number 1");
                    guia = (++siguienteGuia).ToString();
                    if (total > 1)
                    {
                        maestra = guia;
                        Maestras[maestra] = (total, servicio, new HashSet<int> { 1 });
                    }
                }
            }

            XElement destino = envio.Element(ns + "Recipient");
            XElement direccion = destino?.Element(ns + "Address");
            var lineas = new List<string>
            {
                "FedEx  " + servicio,
                "TRK# " + guia,
                maestra != null ? "MPS " + maestra + "  pieza " + paquete.Secuencia + " de " + total : "pieza 1 de 1",
                "De: " + Texto(envio.Element(ns + "Shipper")?.Element(ns + "Contact"), ns, "CompanyName") + "  CP " + Texto(envio.Element(ns + "Shipper")?.Element(ns + "Address"), ns, "PostalCode"),
                "Para: " + Texto(destino?.Element(ns + "Contact"), ns, "PersonName"),
            };
            lineas.AddRange(direccion?.Elements(ns + "StreetLines").Select(e => e.Value) ?? Enumerable.Empty<string>());
            lineas.Add(Texto(direccion, ns, "City") + "  CP " + Texto(direccion, ns, "PostalCode"));
            lineas.Add("Peso: " + paquete.Kg.ToString(CultureInfo.InvariantCulture) + " KG");
            byte[] etiqueta = Pdf.Escribe(504, 342, 12, lineas);

            Mundo.Pon("fedex-envios", guia, new JsonObject
            {
                ["maestra"] = maestra,
                ["secuencia"] = paquete.Secuencia,
                ["piezas"] = total,
                ["servicio"] = servicio,
                ["destinatario"] = Texto(destino?.Element(ns + "Contact"), ns, "PersonName"),
                ["cp"] = Texto(direccion, ns, "PostalCode"),
                ["kg"] = paquete.Kg,
            });

            var detalle = new XElement(ns + "CompletedShipmentDetail");
            if (maestra != null)
                detalle.Add(new XElement(ns + "MasterTrackingId", new XElement(ns + "TrackingIdType", "FEDEX"), new XElement(ns + "TrackingNumber", maestra)));
            detalle.Add(new XElement(ns + "ServiceType", servicio),
                new XElement(ns + "CompletedPackageDetails",
                    new XElement(ns + "SequenceNumber", paquete.Secuencia),
                    new XElement(ns + "TrackingIds", new XElement(ns + "TrackingIdType", "FEDEX"), new XElement(ns + "TrackingNumber", guia)),
                    new XElement(ns + "Label",
                        new XElement(ns + "Type", "OUTBOUND_LABEL"),
                        new XElement(ns + "ImageType", "PDF"),
                        new XElement(ns + "Parts",
                            new XElement(ns + "DocumentPartSequenceNumber", 1),
                            new XElement(ns + "Image", Convert.ToBase64String(etiqueta))))));
            return new List<XElement> { detalle };
        }

        private static IResult Respuesta(XNamespace ns, string nombre, string servicio, string severidad, string codigo, string mensaje, List<XElement> cuerpo)
        {
            var respuesta = new XElement(ns + nombre,
                new XElement(ns + "HighestSeverity", severidad),
                new XElement(ns + "Notifications",
                    new XElement(ns + "Severity", severidad),
                    new XElement(ns + "Source", servicio),
                    new XElement(ns + "Code", codigo),
                    new XElement(ns + "Message", mensaje)));
            if (cuerpo != null)
                respuesta.Add(cuerpo);
            return Results.Text(new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap),
                new XElement(Soap + "Body", respuesta))).ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", Encoding.UTF8);
        }

        private static IResult Falla(string codigo, string texto)
        {
            var sobre = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap),
                new XElement(Soap + "Body", new XElement(Soap + "Fault",
                    new XElement("faultcode", "soapenv:" + codigo),
                    new XElement("faultstring", texto),
                    new XElement("detail", new XElement("desc", texto)))));
            return Results.Text(sobre.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", Encoding.UTF8, 500);
        }

        private static string Texto(XElement padre, XNamespace ns, string nombre) => padre?.Element(ns + nombre)?.Value;

        private static int Entero(string texto, int otro) => int.TryParse(texto, out int n) ? n : otro;

        private static decimal Numero(string texto) => decimal.TryParse(texto, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal n) ? n : 0m;
    }
}
