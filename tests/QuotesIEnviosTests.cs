// Jobs Q1 (iEnvios quote by zip and Cotiza) and Q3 (iEnvios label and status), against the IEnvios stand-in.
// mdlIEnvios uses the iEnvios request and reply types that live in mdlElektra.cs, so this file builds once
// mdlElektra.cs is in the library.
using System;
using System.Collections.Generic;
using MerchantBLLWPF.Modelos;
using Xunit;

namespace MerchantTests
{
    /// <summary>
    /// Each test builds its own mdlIEnvios, and the Q3 test chains its calls in order: Cotiza
    /// yields the folio, then Estatus and CreaGuia use that folio.
    /// </summary>
    public class QuotesIEnviosTests
    {
        /// <summary>
        /// Builds a one-product, one-box shipment from 54700 in which only the destination zip and
        /// the box weight vary; the defaults give the quote the tests expect, and a short destino
        /// such as "066" is refused.
        /// </summary>
        private static clsIEnvios Envio(string destino = "06600", string peso = "2") => new clsIEnvios
        {
            cp_origen = "54700", cp_destino = destino, clave = "CEDIS",
            productos = new List<ProductoIEnvios>
            {
                new ProductoIEnvios
                {
                    producto = "Licuadora", sku = "SKU-81",
                    medidas = new List<Medida> { new Medida { pieza = "Caja: 1", alto = "10", ancho = "20", largo = "30", peso = peso, cantidad = "1" } }
                }
            }
        };

        [Fact]
        public void Q1_iEnvios_quotes()
        {
            mdlIEnvios iEnvios = new mdlIEnvios();
            // QuoteByZip reduces the rates reply to a single string array, here the TERRESTRE
            // service at 363.00, which is the same tariff that Cotiza lists first below.
            Assert.Equal(new[] { "IEnvios", "TERRESTRE", "5", "363.00" }, iEnvios.QuoteByZip(iEnvios.GenerateRatesRequest(QuotesTests.Paquete())));

            clsRespuestaIEnvios respuesta = iEnvios.Cotiza(Envio());
            // Cotiza keeps every offered service in reply order, so index 0 is TERRESTRE.
            Assert.Equal(new[] { "TERRESTRE", "EXPRESS" }, respuesta.cotizacion.ConvertAll(c => c.servicio));
            Assert.Equal("363.00", respuesta.cotizacion[0].tarifa);
        }

        // A quote the service refuses comes back 200 with "error":true: QuoteByZip gives null, Cotiza throws the body.
        [Fact]
        public void Q1_iEnvios_error_true_branch()
        {
            mdlIEnvios iEnvios = new mdlIEnvios();
            // A weight of 80 is refused, and QuoteByZip reports that with null rather than an
            // exception.
            Assert.Null(iEnvios.QuoteByZip(iEnvios.GenerateRatesRequest(QuotesTests.Paquete(peso: "80"))));
            Exception error = Assert.Throws<Exception>(() => iEnvios.Cotiza(Envio(destino: "066")));
            Assert.Contains("\"error\":true", error.Message);
        }

        [Fact]
        public void Q3_iEnvios_label_and_status()
        {
            mdlIEnvios iEnvios = new mdlIEnvios();
            // The first quoted folio is the key for status, label and the recorded guía, and it
            // must read COTIZADA before any label exists.
            int folio = iEnvios.Cotiza(Envio()).cotizacion[0].folio;
            Assert.Equal("COTIZADA", iEnvios.Estatus(folio).data.estatus);
            clsEnviaIEnvios guia = new clsEnviaIEnvios
            {
                folio = folio,
                destinatario = new Destinatario
                {
                    nombre_completo = "Ana Ruiz", celular = "5512345678", correo = "ana@example.com",
                    direccion = new Direccion { cp = "06600", colonia = "Del Valle", calle = "Insurgentes Sur", num_ext = "1020", num_int = "", comentarios = "" }
                }
            };

            clsRespuestaEnviaIEnvios respuesta = iEnvios.CreaGuia(guia);

            Assert.True(respuesta.resultado);
            // The returned guía must match the one recorded under "ienvios" for the folio's string
            // form.
            Assert.Equal(respuesta.guia, (string)Mundo.Toma("ienvios", folio.ToString())["guia"]);
            clsRespuestaEstatusIEnvios estatus = iEnvios.Estatus(folio);
            Assert.Equal("1", estatus.data.clave_estatus);
            Assert.Equal("GUIA GENERADA", estatus.data.estatus);
            // A second label for the same folio is reported through error rather than thrown, and
            // Estatus on an unknown folio such as 1 also sets error.
            Assert.True(iEnvios.CreaGuia(guia).error);
            Assert.True(iEnvios.Estatus(1).error);
        }
    }
}
