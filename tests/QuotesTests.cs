// Jobs Q1–Q2: quotes by zip code (Código Envío, Tres Guerras) and the Código Envío label with its records, against
// the stand-ins of stubs/Outside (Moova, TresGuerras) and MariaDB. iEnvios is in QuotesIEnviosTests.cs.
using System.Collections.Generic;
using System.Data;
using MerchantBLLWPF.Modelos;
using MerchantBLLWPF.Modelos.Moova.Quotes;
using MerchantBLLWPF.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MerchantTests
{
    /// <summary>
    /// The tests share database rows, so each Q2 test clears its own sale order id (8001, 8002 or
    /// 8004) through Prepara first, and the password change in the refusal test is undone in a
    /// finally block.
    /// </summary>
    public class QuotesTests
    {
        // From the warehouse (54700) to Mexico City (06600): 48 zones apart.
        public static Dictionary<string, string> Paquete(string peso = "2", string largo = "30", string ancho = "20", string alto = "10") =>
            new Dictionary<string, string>
            {
                ["FromPostalcode"] = "54700", ["ToPostalcode"] = "06600", ["Weight"] = peso, ["Length"] = largo, ["Width"] = ancho, ["Height"] = alto,
                ["FromStreetlines"] = "Av. Primero de Mayo 12", ["FromCity"] = "Cuautitlan Izcalli", ["FromStateorprovincecode"] = "MEX", ["WarehouseName"] = "CEDIS",
            };

        [Fact]
        public void Q1_quotes_by_zip_code()
        {
            mdlCodigoEnvio codigoEnvio = new mdlCodigoEnvio();
            // mdlCodigoEnvio.QuoteByZip takes the request built by GenerateRatesRequest, while
            // mdlTresGuerras takes the parcel in its constructor and quotes with no argument.
            Assert.Equal(new[] { "Codigo Envio", "x1", "5", "342.20" }, codigoEnvio.QuoteByZip(codigoEnvio.GenerateRatesRequest(Paquete())));
            Assert.Equal(new[] { "Tres Guerras", "Regular", "5", "1086.22" }, new mdlTresGuerras(Paquete()).QuoteByZip());
        }

        // The larger of the weight and H/100·L/100·W/100·400 is what counts; above 50 there is no quote.
        [Theory]
        [InlineData("50", "10", "10", "10", true)]
        [InlineData("1", "60", "50", "50", false)]
        [InlineData("50.5", "10", "10", "10", false)]
        public void Q1_Tres_Guerras_volumetric_weight_and_50_kg_limit(string peso, string largo, string ancho, string alto, bool cotiza)
        {
            // For 10×10×10 the formula gives 0.1·0.1·0.1·400 = 0.4, so the weight of 50 counts and
            // sits exactly on the limit, which still quotes. For 60×50×50 it gives 0.6·0.5·0.5·400
            // = 60, which is above 50. A weight of 50.5 is above 50 by itself.
            mdlTresGuerras tresGuerras = new mdlTresGuerras(Paquete(peso, largo, ancho, alto));

            // For a refused parcel GenerateRatesRequest is null, hence the null-conditional, and
            // the class value is checked only when a quote is expected.
            Assert.Equal(cotiza ? "4787" : null, tresGuerras.GenerateRatesRequest()?.clase_bultos_1);
            Assert.Equal(cotiza, tresGuerras.QuoteByZip() != null);
        }

        // A refused quote gives null: bad credentials (Tres Guerras' "error"), an unpriceable parcel, a missing value.
        [Fact]
        public void Q1_refused_quotes_give_null()
        {
            // Appending '-mal' adds four characters, and the LEFT(...-4) in finally strips them
            // off, so the stored password is restored even if the assertion fails and later quotes
            // see the original value.
            Bd.Consulta("UPDATE m_configuration SET value=CONCAT(value,'-mal') WHERE name='PASSWORD_TRES_GUERRAS'");
            try { Assert.Null(new mdlTresGuerras(Paquete()).QuoteByZip()); }
            finally { Bd.Consulta("UPDATE m_configuration SET value=LEFT(value, CHAR_LENGTH(value)-4) WHERE name='PASSWORD_TRES_GUERRAS'"); }

            mdlCodigoEnvio codigoEnvio = new mdlCodigoEnvio();
            // A zero height still yields a request, but QuoteByZip gives null for it, whereas a
            // missing FromCity makes GenerateRatesRequest itself return null.
            Assert.Null(codigoEnvio.QuoteByZip(codigoEnvio.GenerateRatesRequest(Paquete(alto: "0"))));
            Dictionary<string, string> sinCiudad = Paquete();
            sinCiudad.Remove("FromCity");
            Assert.Null(codigoEnvio.GenerateRatesRequest(sinCiudad));
            // An empty dictionary, lacking every key, gives a null quote instead of an exception.
            Assert.Null(new mdlTresGuerras(new Dictionary<string, string>()).QuoteByZip());
        }

        /// <summary>
        /// Takes the origin, configuration and items from a rate request for the default Paquete,
        /// so the label is for the same parcel as the 342.20 quote; ron serves as the internalCode
        /// and as the description suffix.
        /// </summary>
        private static Request_Creacion_CodEnvio Solicitud(string ron)
        {
            AtributosRequestQuoteByZipMoova cotizacion = new mdlCodigoEnvio().GenerateRatesRequest(Paquete());
            return new Request_Creacion_CodEnvio
            {
                type = "x1", internalCode = ron, description = "Pedido " + ron,
                from = cotizacion.from,
                to = new From { street = "Insurgentes Sur", number = "1020", city = "Ciudad de Mexico", state = "CDMX", postalCode = "06600", country = "MX" },
                contact = new Contacto_CodEnvio { firstName = "Ana", lastName = "Ruiz", email = "ana@example.com", phone = "5512345678" },
                conf = cotizacion.conf, items = cotizacion.items,
            };
        }

        /// <summary>
        /// The INSERT adds the carrier row only when it is missing, so repeated runs don't
        /// duplicate it. The DELETEs clear earlier rows for this order, so Rows[0] and the COUNT
        /// checks see only this run. The counter is set to '4' so that a success can be seen
        /// resetting it to "0" and a refusal can be seen leaving it.
        /// </summary>
        private static void Prepara(string so)
        {
            Bd.Consulta("INSERT INTO carrier (carrier_name) SELECT 'CODIGO ENVIO' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM carrier WHERE carrier_name='CODIGO ENVIO')");
            Bd.Consulta("DELETE FROM shipping_label_info WHERE sale_order_id=@p0", so);
            Bd.Consulta("DELETE FROM sale_order_tracking_number WHERE sale_order_id=@p0", so);
            Bd.Consulta("DELETE FROM pcg_request WHERE sale_order_id=@p0", so);
            Bd.Consulta("UPDATE m_configuration SET value='4' WHERE name='CONTADOR-ERRORES-CODIGOENVIAME'");
        }

        [Fact]
        public void Q2_Codigo_Envio_label_is_created_and_recorded()
        {
            Prepara("8001");

            // The arguments after the request are token, purchase order, sale order, user id and
            // amount, as the later checks on pcg_request, user_id and shipment_cost show.
            string guia = new mdlCodigoEnvio().Crea_Guia(Solicitud("RON-8001"), "token", "RON-8001", "8001", "7", "100");

            JToken envio = Mundo.Toma("moova", guia);
            Assert.Equal("RON-8001", (string)envio["internalCode"]);
            DataRow etiqueta = Bd.Consulta("SELECT * FROM sale_order_tracking_number WHERE sale_order_id=8001").Rows[0];
            Assert.Equal(guia, etiqueta["tracking_number"]);
            Assert.StartsWith("JVBERi0", (string)etiqueta["tracking_base64"]);
            DataRow info = Bd.Consulta("SELECT * FROM shipping_label_info WHERE sale_order_id=8001").Rows[0];
            Assert.Equal(guia, info["tracking_number"]);
            Assert.Equal("CODIGO ENVIO", info["carrier_name"]);
            Assert.Equal("x1", info["service_type"]);
            // The amount of 100 is below the price of 342.20, so the price is what gets recorded.
            Assert.Equal(342.20m, info["shipment_cost"]);
            Assert.Equal(1, info["shipment_type"]);
            Assert.Equal(7, info["user_id"]);
            // Two request rows must be logged for this order and purchase order under the two
            // listed sources.
            Assert.Equal(2L, Bd.Valor("SELECT COUNT(*) FROM pcg_request WHERE sale_order_id=8001 AND purchase_order_id='RON-8001' AND source IN ('Merch CreatedLabel Codigo Envio', 'Merchant Getlabel Codigo Envio')"));
            Assert.Equal("0", Bd.Valor("SELECT value FROM m_configuration WHERE name='CONTADOR-ERRORES-CODIGOENVIAME'"));
        }

        // The recorded cost is the higher of the carrier's price (342.20) and the caller's amount.
        [Theory]
        [InlineData("8002", "400.5", 400.50)]
        public void Q2_cost_is_the_higher_of_price_and_amount(string so, string monto, double costo)
        {
            Prepara(so);

            Assert.NotNull(new mdlCodigoEnvio().Crea_Guia(Solicitud("RON-" + so), "token", "RON-" + so, so, "7", monto));

            // max(342.20, 400.5) = 400.50, so here the caller's amount is what gets recorded.
            Assert.Equal((decimal)costo, Bd.Valor("SELECT shipment_cost FROM shipping_label_info WHERE sale_order_id=@p0", so));
        }

        // A refused shipment gives null, records nothing and leaves the error counter as it was.
        [Fact]
        public void Q2_refused_shipment_records_nothing()
        {
            Prepara("8004");
            Request_Creacion_CodEnvio solicitud = Solicitud("RON-8004");
            // Removing the contact is what gets this shipment refused.
            solicitud.contact = null;

            Assert.Null(new mdlCodigoEnvio().Crea_Guia(solicitud, "token", "RON-8004", "8004", "7", "100"));

            Assert.Equal(0L, Bd.Valor("SELECT COUNT(*) FROM shipping_label_info WHERE sale_order_id=8004"));
            Assert.Equal(0L, Bd.Valor("SELECT COUNT(*) FROM pcg_request WHERE sale_order_id=8004"));
            Assert.Equal("4", Bd.Valor("SELECT value FROM m_configuration WHERE name='CONTADOR-ERRORES-CODIGOENVIAME'"));
        }
    }
}
