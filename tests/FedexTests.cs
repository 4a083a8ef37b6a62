// FedEx (clsFedex: rate, shipments, Carta Porte), the FedEx return sync rows (mldFedex), Redpack
// (clsMultiRedpack) and the SERVER Parametros client: jobs F1-F6 against the stand-ins and MariaDB, then the
// rules they rest on. Order ids start with 1010.
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Actualizador_Fedex.FEDEX_SERVER_PARAMETROS;
using MerchantBLLWPF.Modelos;
using MerchantBLLWPF.wsFedexRate;
using MerchantBLLWPF.wsFedexShip;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MerchantTests
{
    public class FedexTests
    {
        private static string Ajuste(string nombre) => ConfigurationManager.AppSettings[nombre];

        static FedexTests()
        {
            // Mono's System.Web, loaded by the first SOAP client, puts its own configuration system in place of
            // the program's. In the program's AppDomain that one still reads the exe's config; in the runner's
            // test AppDomain it reads none, and every later setting and connection string would be missing.
            // The first client is made here and the test assembly's configuration put back.
            FieldInfo sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object propio = sistema?.GetValue(null);
            new RateService().Dispose();
            if (sistema != null)
                sistema.SetValue(null, propio);
        }

        public FedexTests()
        {
            // The FedEx account the program's settings name, as FedEx holds it.
            Mundo.Pon("fedex-cuentas", Ajuste("AccountNumber"), new { Key = Ajuste("Key"), Password = Ajuste("Password"), MeterNumber = Ajuste("MeterNumber") });
        }

        private static DataRow Fila(params object[] pares)
        {
            DataTable t = new DataTable();
            for (int i = 0; i < pares.Length; i += 2)
                t.Columns.Add((string)pares[i], pares[i + 1].GetType());
            return t.Rows.Add(Enumerable.Range(0, pares.Length / 2).Select(i => pares[2 * i + 1]).ToArray());
        }

        // The rows the callers hand to clsFedex: warehouse, order and product.
        private static DataRow Origen() => Fila("warehouse_id", 7, "contact_name", "Almacen Norte", "company", "Comercial Ejemplo",
            "contact_email", "almacen@example.com", "contact_phone", "8110000000", "address_1", "Av. Industrial 100", "address_2", "Bodega 1",
            "city", "Apodaca", "statecode", "NL", "zipcode", "66600", "state_2", "Nuevo Leon", "zipcode_2", "66600");

        private static DataRow Destino(int so, string cp = "44100", int cantidad = 1) => Fila("sale_order_id", so, "shipping_recipient", "Ana Ruiz",
            "shipping_phone", "3310000000", "shipping_address1", "Calle Morelos 25", "shipping_address2", "Int 4", "shipping_neighborhood", "Centro",
            "shipping_city", "Guadalajara", "shipping_zipcode", cp, "state", "Jalisco", "zipcode", cp, "quantity", cantidad,
            "total_cost_tax_inc", 1499.90m, "Customer_id", 100);

        private static DataRow Producto(decimal kg = 2m) => Fila("weight", kg, "height", 10m, "length", 30m, "width", 20m,
            "seller_sku", "SKU-1010", "product_name", "Licuadora 3 velocidades", "category_id", "01010101");

        private static string Guia(ProcessShipmentReply r) => r.CompletedShipmentDetail.CompletedPackageDetails[0].TrackingIds[0].TrackingNumber;

        /// <summary>The order's pcg_request rows: source, purchase_order_id, request_str.</summary>
        private static string[][] Log(int so) => Bd.Consulta("SELECT source, purchase_order_id, request_str FROM pcg_request WHERE sale_order_id = @p0 ORDER BY id", so)
            .Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => v.ToString()).ToArray()).ToArray();

        // F1: the quote prices one product (2 kg, 30x20x10 cm: 2 billable kg) with the express saver service, keeps
        // that service in Tipo and logs the exchange without the credentials.
        [Fact]
        public void F1_CotizaYRegistra()
        {
            clsFedex fedex = new clsFedex();
            RateReply r = fedex.Cotiza(Origen(), Destino(1010001), Producto(), "1010001", "REF-1010001", 1);

            Assert.Equal(MerchantBLLWPF.wsFedexRate.NotificationSeverityType.SUCCESS, r.HighestSeverity);
            Assert.Equal(182.00m, r.RateReplyDetails[0].RatedShipmentDetails[0].ShipmentRateDetail.TotalNetCharge.Amount);
            Assert.Equal("FEDEX_EXPRESS_SAVER", fedex.Tipo);
            string[] log = Assert.Single(Log(1010001));
            Assert.Equal(new[] { "Merch Fedex", "REF-1010001" }, log.Take(2));
            Assert.DoesNotContain(Ajuste("Password"), log[2]);
        }

        // F2: one label; the stand-in's PDF comes back in the reply.
        [Fact]
        public void F2_CreaGuiaConEtiqueta()
        {
            clsFedex fedex = new clsFedex();
            fedex.Cotiza(Origen(), Destino(1010002), Producto(), "1010002", "REF-1010002", 1);
            ProcessShipmentReply r = fedex.CreaGuia(Origen(), Destino(1010002), Producto(), "1010002", "REF-1010002");

            Assert.Equal(MerchantBLLWPF.wsFedexShip.NotificationSeverityType.SUCCESS, r.HighestSeverity);
            byte[] pdf = r.CompletedShipmentDetail.CompletedPackageDetails[0].Label.Parts[0].Image;
            Assert.Contains("TRK# " + Guia(r), Encoding.ASCII.GetString(pdf));
            Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(pdf));
            Assert.Equal("Ana Ruiz", (string)Mundo.Toma("fedex-envios", Guia(r))["destinatario"]);
            Assert.Equal(2, Log(1010002).Length);
        }

        // F3: the Carta Porte of a shipped parcel is filed and logged; the street is address1 plus address2, the postal code
        // and the goods key keep their leading zero.
        [Fact]
        public void F3_CreaCartaPorte()
        {
            clsFedex fedex = new clsFedex();
            fedex.Cotiza(Origen(), Destino(1010003), Producto(), "1010003", "REF-1010003", 1);
            string guia = Guia(fedex.CreaGuia(Origen(), Destino(1010003), Producto(), "1010003", "REF-1010003"));

            Assert.True(fedex.CreaCartaPorte(Origen(), Destino(1010003, "06600", 2), Producto(), "1010003", "REF-1010003", guia));
            Assert.True(fedex.CreaCartaPorteReturn(Origen(), Destino(1010003, "06600"), Producto(), "1010003", "REF-1010003", guia));

            DataRow fila = Bd.Consulta("SELECT tracking_number, customer_id, estatus, source, request_str FROM pcg_carta_porte WHERE sale_order_id = @p0", 1010003).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { guia, 100, "Carta Porte registrada para la guia " + guia, "Merch Fedex - Carta Porte" }, fila.ItemArray.Take(4));
            Assert.Contains("\"calle\":\"Calle Morelos 25 Int 4\"", (string)fila["request_str"]);
            Assert.Contains("\"bienesTransp\":\"01010101\"", (string)fila["request_str"]);
            JToken carta = Mundo.Toma("fedex-cartaporte", guia)["CustomerCartaPorteDalsavel"];
            Assert.Equal("01010101", (string)carta["mercancias"]["mercancia"][0]["bienesTransp"]);
            JToken ubicaciones = carta["ubicaciones"]["ubicacion"];
            // The return (filed last) goes from the customer to the warehouse.
            Assert.Equal("Calle Morelos 25 Int 4", (string)ubicaciones[0]["domicilio"]["calle"]);
            Assert.Equal("Ana Ruiz", (string)ubicaciones[0]["origen"]["nombreRemitente"]);
            Assert.Equal("06600", (string)ubicaciones[0]["domicilio"]["codigoPostal"]);
        }

        // F4: a return is added once, found by tracking number and identifiers, and then updated in place.
        [Fact]
        public void F4_SincronizaDevolucion()
        {
            mldFedex sync = new mldFedex();
            Assert.Null(sync.validaReg("101000000004", "REF-A"));
            sync.AddSaleOrderTracking("101000000004", "FEDEX", "REF-A", "2026-03-01", "Entregado al remitente");
            Assert.Equal("101000000004", sync.validaReg("101000000004", "REF-A"));

            sync.UpdateSaleOrderTracking("101000000004", "REF-B", "2026-03-05");
            Assert.Null(sync.validaReg("101000000004", "REF-A"));
            Assert.Equal("101000000004", sync.validaReg("101000000004", "REF-B"));
            DataRow fila = Bd.Consulta("SELECT carrier_return, date_return, events_descripcion, comments FROM returns_orders_sync WHERE tracking_return = @p0", "101000000004").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "FEDEX", "2026-03-05", "Entregado al remitente", "Sync_Fedex" }, fila.ItemArray);
        }

        // An order, its product and the warehouse for Redpack, the shared folio and one assigned to the user; Redpack
        // knows the program's client credentials and the user.
        private static void OrdenRedpack(int so, string folioUsuario, int usuario)
        {
            string cliente = (string)Bd.Valor("SELECT value FROM m_configuration WHERE name = 'RedPack_Cliente'");
            Mundo.Pon("redpack-apps", "<REDPACK_CLIENT_CREDENTIALS>", new { nombre = "Merchant" });
            Mundo.Pon("redpack-usuarios", "merchant1010", new { password = "clave1010", idClient = cliente });
            Bd.Consulta("INSERT INTO warehouse (warehouse_id, company, contact_name, contact_email, contact_phone, address_1, address_2, state, country, zipcode) VALUES (1010, 'Comercial Ejemplo', 'Almacen Norte', 'almacen@example.com', '8110000000', 'Av. Industrial 100', 'Apodaca', 'Nuevo Leon', 'Mexico', '66600') ON DUPLICATE KEY UPDATE company = company");
            Bd.Consulta("INSERT INTO product (product_id, seller_sku, name, product_name, weight, height, width, length) VALUES (@p0, 'SKU-1010', 'Licuadora', 'Licuadora \"3 vel\"', 3, 20.4, 25, 30.6)", so);
            Bd.Consulta("INSERT INTO sale_order_header (sale_order_id, reference_order_number, shipping_recipient, shipping_address1, shipping_address2, shipping_city, shipping_state, shipping_zipcode, shipping_neighborhood, shipping_phone, comments, total_cost_tax_inc) VALUES (@p0, @p1, 'Ana Ruiz', 'Calle Morelos', '25', 'Guadalajara', 'Jalisco', '44100', 'Centro', '3310000000', 'Tocar\ntimbre', 1499.90)", so, "REF-" + so);
            Bd.Consulta("INSERT INTO sale_order_detail (sale_order_id, product_id, quantity) VALUES (@p0, @p0, 3)", so);
            Bd.Consulta("INSERT INTO sale_order_folio (folio, carrier_id, estatus, user_id_assigned) VALUES (@p0, 6, 1, 0), (@p1, 6, 1, @p2)", "F" + so + "S", folioUsuario, usuario);
        }

        // F5: the token is stored; the label holds three parcels, each with its tracking number and label, under
        // the folio assigned to the user rather than the shared one, and is logged under the order's reference.
        [Fact]
        public void F5_RedpackTokenYMultiguia()
        {
            OrdenRedpack(1010005, "F1010005U", 10);
            clsMultiRedpack redpack = new clsMultiRedpack();
            AttributosResponseTokenRedpack token = redpack._Redpack_GetAccessToken("merchant1010", "clave1010", "REF-1010005", "1010005");
            Assert.Equal(token.AccessToken, Bd.Valor("SELECT value FROM m_configuration WHERE name = 'ACCESSTOKE-REDPACK'"));
            Assert.Equal(token.RefreshToken, Bd.Valor("SELECT value FROM m_configuration WHERE name = 'TOKEN-REFRESH-REDPACK'"));

            AttributeRespuestaMultiPackRedpack r = redpack._MultiPack_Redpack("1010005", token.AccessToken, "1010", 3, "1010005", "10");

            Assert.Equal("F1010005U", r.TrackingNumber);
            Assert.Equal(new[] { 1, 2, 3 }, r.Parcels.Select(p => p.Piece));
            Assert.Equal(3, r.Parcels.Select(p => p.TrackingNumber).Distinct().Count());
            Assert.All(r.Parcels, p => Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(Convert.FromBase64String(p.Label))));
            JToken envio = Mundo.Toma("redpack-guias", "F1010005U")["envio"];
            Assert.Equal(new[] { "Licuadora \"3 vel\"", "Tocartimbre", "25", "20", "31" },
                new[] { (string)envio["parcels"][0]["description"], (string)envio["target"]["reference1"], (string)envio["target"]["externalNumber"], (string)envio["parcels"][0]["high"], (string)envio["parcels"][0]["length"] });
            Assert.Equal(new[] { "Redpack_multiguia- Token |REF-1010005|http://127.0.0.1/redpack/oauth/token", "Merch multipack  RedPack|REF-1010005" },
                Log(1010005).Select(l => l[0] == "Merch multipack  RedPack" ? l[0] + "|" + l[1] : string.Join("|", l)));
        }

        // F6: each operation of the SERVER Parametros client reaches the service with its parameters and returns
        // what the service answers.
        [Fact]
        public void F6_ServerParametros()
        {
            SERVERParametrosPortTypeClient cliente = new SERVERParametrosPortTypeClient();
            JObject r = JObject.Parse(cliente.CLIENTES("2026-01-01", "2026-01-31", "TK1010", "C7", "ML", "XAXX010101000"));
            JObject s = JObject.Parse(cliente.BUSCAORDEN("MLM1010"));

            Assert.Equal("CLIENTES", (string)r["operacion"]);
            Assert.Equal(new[] { "2026-01-01", "2026-01-31", "TK1010", "C7", "ML", "XAXX010101000" }, ((JObject)r["recibido"]).Properties().Select(p => (string)p.Value));
            Assert.Equal("BUSCAORDEN", (string)s["operacion"]);
            Assert.Equal("MLM1010", (string)Mundo.Toma("server-parametros", "BUSCAORDEN")["recibido"]["CodProductoMarketPlace"]);
        }

        // A FAILURE/ERROR quote is asked once more with FEDEX_2_DAY_FREIGHT, whose reply stands as it comes,
        // and Tipo follows the service last asked for: 80 kg is too heavy for express saver, freight prices it.
        [Fact]
        public void Cotiza_ReintentaConFleteYGuardaTipo()
        {
            clsFedex fedex = new clsFedex();
            RateReply r = fedex.Cotiza(Origen(), Destino(1010010), Producto(80), "1010010", "REF-1010010", 1);

            Assert.Equal(MerchantBLLWPF.wsFedexRate.NotificationSeverityType.SUCCESS, r.HighestSeverity);
            Assert.Equal("FEDEX_2_DAY_FREIGHT", fedex.Tipo);
            Assert.Equal(2010.00m, r.RateReplyDetails[0].RatedShipmentDetails[0].ShipmentRateDetail.TotalNetCharge.Amount);
        }

        // Tipo goes from Cotiza into the shipment; without a quote the shipment has no service and FedEx refuses it.
        [Fact]
        public void CreaGuia_UsaElServicioDeCotiza()
        {
            ProcessShipmentReply sinCotizar = new clsFedex().CreaGuia(Origen(), Destino(1010011), Producto(80), "1010011", "REF-1010011");
            Assert.Equal(MerchantBLLWPF.wsFedexShip.NotificationSeverityType.ERROR, sinCotizar.HighestSeverity);
            Assert.Contains("Service type", sinCotizar.Notifications[0].Message);

            clsFedex fedex = new clsFedex();
            fedex.Cotiza(Origen(), Destino(1010011), Producto(80), "1010011", "REF-1010011", 1);
            ProcessShipmentReply r = fedex.CreaGuia(Origen(), Destino(1010011), Producto(80), "1010011", "REF-1010011");
            Assert.Equal("FEDEX_2_DAY_FREIGHT", (string)Mundo.Toma("fedex-envios", Guia(r))["servicio"]);
        }

        // A multi-piece shipment: CreaMultiguas opens it and gives the master tracking id; MPS adds each further
        // piece under it with its own tracking number; a piece shipped twice or an unknown master is refused.
        [Fact]
        public void MPS_AgregaPiezasBajoLaGuiaMaestra()
        {
            clsFedex fedex = new clsFedex();
            fedex.Cotiza(Origen(), Destino(1010012), Producto(), "1010012", "REF-1010012", 3);
            ProcessShipmentReply primera = fedex.CreaMultiguas(Origen(), Destino(1010012), Producto(), "1010012", "REF-1010012", "3");
            string maestra = primera.CompletedShipmentDetail.MasterTrackingId.TrackingNumber;
            Assert.Equal(maestra, Guia(primera));

            ProcessShipmentReply[] piezas = { fedex.MPS(Origen(), Destino(1010012), Producto(), "1010012", "REF-1010012", maestra, "2"),
                fedex.MPS(Origen(), Destino(1010012), Producto(), "1010012", "REF-1010012", maestra, "3") };
            Assert.All(piezas, p => Assert.Equal(maestra, p.CompletedShipmentDetail.MasterTrackingId.TrackingNumber));
            Assert.Equal(3, new[] { maestra, Guia(piezas[0]), Guia(piezas[1]) }.Distinct().Count());
            Assert.Contains("pieza 3 de 3", Encoding.ASCII.GetString(piezas[1].CompletedShipmentDetail.CompletedPackageDetails[0].Label.Parts[0].Image));

            Assert.Equal(MerchantBLLWPF.wsFedexShip.NotificationSeverityType.ERROR, fedex.MPS(Origen(), Destino(1010012), Producto(), "1010012", "REF-1010012", maestra, "2").HighestSeverity);
            Assert.Equal(MerchantBLLWPF.wsFedexShip.NotificationSeverityType.ERROR, fedex.MPS(Origen(), Destino(1010012), Producto(), "1010012", "REF-1010012", "799999999999", "2").HighestSeverity);
        }

        // Carta Porte counts as filed only on status 200: an unknown tracking number (404) gives false; the outbound
        // filing still records the service's message.
        [Fact]
        public void CartaPorte_SoloEstatus200EsExito()
        {
            clsFedex fedex = new clsFedex();
            string guia = "101099999999";
            Assert.False(fedex.CreaCartaPorte(Origen(), Destino(1010013), Producto(), "1010013", "REF-1010013", guia));
            Assert.False(fedex.CreaCartaPorteReturn(Origen(), Destino(1010013), Producto(), "1010013", "REF-1010013", guia));
            Assert.Contains("La guia 101099999999 no existe", (string)Bd.Valor("SELECT estatus FROM pcg_carta_porte WHERE tracking_number = @p0 ORDER BY id DESC", guia));
        }

        // Redpack's reply is one object inside [ ]: the brackets are stripped before reading it. An error reply (here
        // for a rejected token) is a bare object, so stripping leaves no JSON and the call gives null without a log row.
        [Fact]
        public void MultiPack_ErrorSinCorchetesDaNull()
        {
            OrdenRedpack(1010014, "F1010014U", 1010014);

            Assert.Null(new clsMultiRedpack()._MultiPack_Redpack("1010014", "caducado", "1010", 2, "1010014", "1010014"));
            Assert.DoesNotContain(Log(1010014), l => l[0] == "Merch multipack  RedPack");
        }
    }
}
