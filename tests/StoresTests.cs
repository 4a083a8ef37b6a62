// Jobs S1–S3: tracking posted to the Shopify stores, shipments confirmed to Dramelio and to Home Depot, against
// the stand-ins of stubs/Outside (Shopify, Dramelio, HomeDepot) and MariaDB.
using System;
using System.Linq;
using MerchantBLLWPF.Modelos;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MerchantTests
{
    /// <summary>
    /// The tests share one database and one set of seeded marketplace orders, so each test seeds
    /// its own order numbers, POs and item ids (7001, 7100+id, DR-7001…DR-7003, HD7001…HD7003) and
    /// the cases do not read each other's data.
    /// </summary>
    public class StoresTests
    {
        /// <summary>
        /// Seeds a store order whose line item ids are orden*10+n for n from 1 to lineas, all with
        /// the same quantity; for example, orden 7001 with one line gives the single id 70011 that
        /// the fulfilment checks look for.
        /// </summary>
        private static void PonOrdenShopify(string tienda, long orden, int cantidad, int lineas = 1) =>
            Mundo.Pon("shopify", tienda + "-" + orden, new { line_items = Enumerable.Range(1, lineas).Select(n => new { id = orden * 10 + n, quantity = cantidad }), location = new { id = 71, name = "CEDIS" } });

        /// <summary>
        /// Inserts the carrier only when no row with that name exists, so repeated calls across
        /// tests never duplicate it; an existing row keeps its URL and the one passed here is
        /// ignored.
        /// </summary>
        private static void PonCarrier(string nombre, string url) =>
            Bd.Consulta("INSERT INTO carrier (carrier_name, tracking_url) SELECT @p0, @p1 FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM carrier WHERE carrier_name=@p0)", nombre, url);

        // A configuration row is spoiled for the action and put back afterwards.
        private static void ConFilaAlterada(string nombre, Action accion)
        {
            // Appends the four characters '-mal' to the named value, and the finally block strips
            // exactly four characters again; the value comes back even when the action's assertion
            // throws, so later tests see the row intact.
            Bd.Consulta("UPDATE m_configuration SET value=CONCAT(value,'-mal') WHERE name=@p0", nombre);
            try { accion(); }
            finally { Bd.Consulta("UPDATE m_configuration SET value=LEFT(value, CHAR_LENGTH(value)-4) WHERE name=@p0", nombre); }
        }

        /// <summary>
        /// The quantity sent ("2") is smaller than the order's quantity (3), and the fulfilment
        /// must carry the quantity sent, not the ordered one.
        /// </summary>
        [Fact]
        public void S1_Swichi_posts_the_tracking_to_the_store()
        {
            PonOrdenShopify("brivanex", 7001, 3);

            Assert.True(new GlobalProgram().Swichi(110, "7001", "2", "FEDEX", "7940001"));

            JToken surtido = Mundo.Toma("shopify", "brivanex-7001")["fulfillments"][0];
            Assert.Equal("7940001", (string)surtido["tracking_number"]);
            // The tracking URL is built from the carrier name and the tracking number, here FEDEX
            // and 7940001.
            Assert.Equal("https://www.fedex.com/fedextrack/?trknbr=7940001", (string)surtido["tracking_url"]);
            // 70011 is 7001*10+1, the id of the order's only line as seeded by PonOrdenShopify.
            Assert.Equal(70011L, (long)surtido["line_items"][0]["id"]);
            Assert.Equal(2, (int)surtido["line_items"][0]["quantity"]);
        }

        // Each id reaches its own store (with that store's token) and every line of the order is fulfilled; 201 is true,
        // a refused fulfilment is false.
        [Theory]
        [InlineData(98, "fenvoria")]
        [InlineData(107, "telrizo")]
        [InlineData(108, "ralverix")]
        [InlineData(110, "brivanex")]
        [InlineData(111, "dordevio")]
        [InlineData(112, "lemurkids")]
        [InlineData(116, "soltevia")]
        public void S1_each_store_id_posts_to_its_store_and_reports_the_outcome(int mk, string tienda)
        {
            // Each store id gets its own order number, so the cases never share an order; for
            // example, id 98 gives order 7198 with line ids 71981 and 71982.
            long orden = 7100 + mk;
            PonOrdenShopify(tienda, orden, 1, 2);
            GlobalProgram programa = new GlobalProgram();

            Assert.True(programa.Swichi(mk, orden.ToString(), "1", "REDPACK", "RP" + orden));
            // The same call repeated for the same order is the refused-fulfilment case and must
            // report false.
            Assert.False(programa.Swichi(mk, orden.ToString(), "1", "REDPACK", "RP" + orden));

            JArray surtidos = (JArray)Mundo.Toma("shopify", tienda + "-" + orden)["fulfillments"];
            // One fulfilment is posted per order line, in line order, each carrying that line's id
            // as its first item.
            Assert.Equal(new[] { orden * 10 + 1, orden * 10 + 2 }, surtidos.Select(s => (long)s["line_items"][0]["id"]));
            Assert.All(surtidos, s => Assert.Equal("https://www.redpack.com.mx/es/rastreo/?guias=RP" + orden, (string)s["tracking_url"]));
        }

        [Fact]
        public void S1_ids_without_a_store_post_nothing()
        {
            // 109 is not among the store ids of the theory above, so no store is called and the
            // result is false.
            Assert.False(new GlobalProgram().Swichi(109, "7001", "1", "FEDEX", "X"));
        }

        [Fact]
        public void S1_an_order_the_store_does_not_have_gives_false()
        {
            // The null-conditional also covers a null reply, so the order is shown to be missing
            // however GetOrdersFul reports it.
            Assert.Null(new mdlTelrizo().GetOrdersFul("7999")?.fulfillment_orders);
            Assert.False(new GlobalProgram().Swichi(107, "7999", "1", "FEDEX", "X"));
        }

        [Theory]
        [InlineData("REDPACK", "https://www.redpack.com.mx/es/rastreo/?guias=T1")]
        [InlineData("FEDEX", "https://www.fedex.com/fedextrack/?trknbr=T1")]
        [InlineData("PAQUETEXPRESS", "https://www.paquetexpress.com.mx/rastreo/T1")]
        [InlineData("IENVIOS", "https://ienvios.mx/rastrea.html")]
        [InlineData("99MINUTOS", "https://tracking.99minutos.com/search/T1")]
        [InlineData("99MIN", "https://tracking.99minutos.com/search/T1")]
        [InlineData("CODIGO ENVIO", "https://codigoenvio.moova.io/external?id=T1")]
        [InlineData("Fedex", "")]
        public void S1_carrier_tracking_url_table_is_the_same_in_every_store(string carrier, string url)
        {
            // Every store class must map carriers the same way; matching is case-sensitive
            // ("Fedex" gives an empty string), and IENVIOS gives a fixed page without the tracking
            // number.
            Assert.Equal(url, new mdlBrivanex().URLcarrier(carrier, "T1"));
            Assert.Equal(url, new mdlFenvoria().URLcarrier(carrier, "T1"));
            Assert.Equal(url, new mdlSoltevia().URLcarrier(carrier, "T1"));
            Assert.Equal(url, new mdlMonkey().URLcarrier(carrier, "T1"));
            Assert.Equal(url, new mdlDordevio().URLcarrier(carrier, "T1"));
            Assert.Equal(url, new mdlRalverix().URLcarrier(carrier, "T1"));
            Assert.Equal(url, new mdlTelrizo().URLcarrier(carrier, "T1"));
        }

        [Fact]
        public void S2_Dramelio_confirms_the_shipment()
        {
            // The #tracking marker in the stored URL is replaced by the tracking number, as the
            // trackingUrl check below shows with G7001.
            PonCarrier("I7 PAQUETERIA", "https://rastreo.example/?guia=#tracking");
            Mundo.Pon("dramelio", "DR-7001", new { items = new[] { new { id = "IT-71", quantity = 2 } } });

            Assert.Equal("OK", new mdlDramelio().ConfirmDramelio("G7001", "I7 PAQUETERIA", "DR-7001", 2, "IT-71", "7001"));

            JToken orden = Mundo.Toma("dramelio", "DR-7001");
            JToken envio = orden["shipments"][0];
            Assert.Equal("SHIPPED", (string)orden["status"]);
            // The courier sent is not the carrier name passed in; it comes from mdlDramelio's own
            // mapping.
            Assert.Equal("LORMELIX", (string)envio["courier"]);
            Assert.Equal("https://rastreo.example/?guia=G7001", (string)envio["trackingUrl"]);
            Assert.Equal("G7001", (string)envio["trackingNumber"]);
            // The invoice number is "inv-" followed by the last argument, 7001.
            Assert.Equal("inv-7001", (string)envio["invoiceNumber"]);
            Assert.Equal(2, (int)envio["items"][0]["quantity"]);
        }

        // A carrier with no row, and the marketplace refusing the item, give "ALERT".
        [Theory]
        [InlineData("SIN PAQUETERIA", "IT-72", 1)]
        [InlineData("I7 PAQUETERIA", "IT-00", 1)]
        public void S2_Dramelio_refusals_give_alert(string carrier, string item, int cantidad)
        {
            PonCarrier("I7 PAQUETERIA", "https://rastreo.example/?guia=#tracking");
            Mundo.Pon("dramelio", "DR-7002", new { items = new[] { new { id = "IT-72", quantity = 2 } } });

            // Both cases must stop before anything is posted: the first has no carrier row, and in
            // the second the item id does not match the order's item IT-72.
            Assert.Equal("ALERT", new mdlDramelio().ConfirmDramelio("G7002", carrier, "DR-7002", cantidad, item, "7002"));
            Assert.Null(Mundo.Toma("dramelio", "DR-7002")["shipments"]);
        }

        [Fact]
        public void S3_Home_Depot_confirms_the_shipment()
        {
            // Deleting before inserting keeps a single item row for the PO when the test is run
            // again.
            Bd.Consulta("DELETE FROM m_homedepot_orderitem WHERE poNumber='HD7001'");
            Bd.Consulta("INSERT INTO m_homedepot_orderitem (poNumber, dscoItemId, lineNumber, sku) VALUES ('HD7001', '7700001', 1, 'SKU-71')");
            Mundo.Pon("homedepot", "HD7001", new { lineItems = new[] { new { dscoItemId = "7700001", lineNumber = 1, sku = "SKU-71", quantity = 2 } } });

            // The argument order is quantity, carrier, tracking number, PO; the carrier is sent
            // both as shipCarrier and as the service level code.
            Assert.Equal("OK", new mdlHomeDepot().ConfirmHD(2, "FEDEX", "7940007001", "HD7001"));

            JToken envio = Mundo.Toma("homedepot", "HD7001")["shipments"][0];
            Assert.Equal("7940007001", (string)envio["trackingNumber"]);
            Assert.Equal("FEDEX", (string)envio["shipCarrier"]);
            Assert.Equal("FEDEX", (string)envio["shippingServiceLevelCode"]);
            Assert.Equal("7700001", (string)envio["lineItems"][0]["dscoItemId"]);
            Assert.Equal(2, (int)envio["lineItems"][0]["quantity"]);
        }

        // Código Envío numbers go cut to 8 characters; one shorter than that, or a PO with no item row, gives null.
        [Theory]
        [InlineData("CODIGO ENVIO", "ABCD1234EFGH5678", "HD7002", "ABCD1234")]
        [InlineData("CODIGO ENVIO", "ABC12", "HD7002", null)]
        [InlineData("REDPACK", "ABCD1234EFGH5678", "HD7999", null)]
        public void S3_Home_Depot_tracking_rules(string carrier, string guia, string po, string enviada)
        {
            // The order is seeded again at the start of each case, and the shipments check below
            // relies on that fresh order rather than on what an earlier case posted.
            Bd.Consulta("DELETE FROM m_homedepot_orderitem WHERE poNumber='HD7002'");
            Bd.Consulta("INSERT INTO m_homedepot_orderitem (poNumber, dscoItemId, lineNumber, sku) VALUES ('HD7002', '7700002', 1, 'SKU-72')");
            Mundo.Pon("homedepot", "HD7002", new { lineItems = new[] { new { dscoItemId = "7700002", lineNumber = 1, sku = "SKU-72", quantity = 1 } } });

            // The result is "OK" when a shipment is posted and null otherwise; for example,
            // "ABCD1234EFGH5678" is sent as "ABCD1234", "ABC12" is rejected, and HD7999 has no
            // item row.
            Assert.Equal(enviada == null ? null : "OK", new mdlHomeDepot().ConfirmHD(1, carrier, guia, po));
            // The ?[0] lets the cases with no posted shipment read as null instead of throwing.
            Assert.Equal(enviada, (string)Mundo.Toma("homedepot", "HD7002")["shipments"]?[0]["trackingNumber"]);
        }

        // Without the right credentials the token is refused and nothing reaches the marketplace.
        [Fact]
        public void S2_S3_token_flows()
        {
            // With the configuration intact a token is issued, so the null results below come only
            // from the spoiled rows.
            Assert.NotNull(new mdlDramelio().TokenDramelio());
            PonCarrier("I7 PAQUETERIA", "https://rastreo.example/?guia=#tracking");
            Mundo.Pon("dramelio", "DR-7003", new { items = new[] { new { id = "IT-73", quantity = 1 } } });
            Bd.Consulta("DELETE FROM m_homedepot_orderitem WHERE poNumber='HD7003'");
            Bd.Consulta("INSERT INTO m_homedepot_orderitem (poNumber, dscoItemId, lineNumber, sku) VALUES ('HD7003', '7700003', 1, 'SKU-73')");
            Mundo.Pon("homedepot", "HD7003", new { lineItems = new[] { new { dscoItemId = "7700003", lineNumber = 1, sku = "SKU-73", quantity = 1 } } });

            // With the password spoiled, no token is issued and the confirmation falls back to
            // "ALERT".
            ConFilaAlterada("PASSWORD_DRAMELIO", () =>
            {
                Assert.Null(new mdlDramelio().TokenDramelio());
                Assert.Equal("ALERT", new mdlDramelio().ConfirmDramelio("G7003", "I7 PAQUETERIA", "DR-7003", 1, "IT-73", "7003"));
            });
            // A spoiled authorization value makes ConfirmHD return null instead of "OK".
            ConFilaAlterada("AUTHORIZATION_HOME_DEPOT", () => Assert.Null(new mdlHomeDepot().ConfirmHD(1, "FEDEX", "G7003", "HD7003")));

            // Checked after both rows are restored: neither marketplace order received a shipment
            // while its credentials were spoiled.
            Assert.Null(Mundo.Toma("dramelio", "DR-7003")["shipments"]);
            Assert.Null(Mundo.Toma("homedepot", "HD7003")["shipments"]);
        }
    }
}
