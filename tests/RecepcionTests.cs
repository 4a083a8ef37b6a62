// Reception of returned parcels (RecepcionPaquete): scanning per carrier, synchronization with the expected
// returns, closing a batch, and the FedEx/Estafeta lookups behind the scan.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MerchantBLLWinForm;
using Telerik.WinControls.UI;
using Xunit;

namespace MerchantTests
{
    /// <summary>
    /// Tests for the return-reception screen, driven through its handlers by name: each test seeds
    /// rows, opens the form, scans text as a scanner would, then checks the form's controls and the
    /// return_manifest rows.
    /// </summary>
    public class RecepcionTests
    {
        /// <summary>
        /// The value 301 serves as user, warehouse and reason id, and 3001 as product id; the
        /// manifest assertions compare user_id and warehouse_id against these same constants.
        /// </summary>
        private const int Usuario = 301, Almacen = 301, Producto = 3001, Razon = 301;

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one; INSERT IGNORE
        /// leaves rows that already exist as they are, so repeated runs don't fail on duplicate
        /// keys.
        /// </summary>
        public RecepcionTests()
        {
            // The carrier ids here are the ones the rule theory scans with; carrier 98 is
            // inactive, and the first test expects it to be left out of the carrier list.
            Bd.Consulta("INSERT IGNORE INTO carrier (carrier_id, carrier_name, active) VALUES (1,'Fedex',1),(5,'Paqueteria 5',1),(6,'Estafeta',1)," +
                "(7,'Mercado Libre',1),(13,'Senda',1),(15,'Paquetexpress',1),(18,'Gin',1),(28,'Kangu',1),(42,'A Mas',1),(55,'Amas',1),(99,'Otra',1),(98,'Inactiva',0)");
            // Warehouse 302 (type 2) is seeded only so that the first test can check it is not
            // offered in the warehouse list.
            Bd.Consulta("INSERT IGNORE INTO warehouse (warehouse_id, reference, active, warehouse_type_id) VALUES (@p0,'ALM-301',1,1),(302,'ALM-302',1,2)", Almacen);
            Bd.Consulta("INSERT IGNORE INTO `user` (user_id, user_name) VALUES (@p0,'recibe301')", Usuario);
            Bd.Consulta("INSERT IGNORE INTO product (product_id, seller_sku, name) VALUES (@p0,'SKU-301','Producto 301')", Producto);
            Bd.Consulta("INSERT IGNORE INTO return_reason (reason_id, reason_name) VALUES (@p0,'Producto dañado')", Razon);
        }

        /// <summary>An expected return of 2 units, known by its return tracking number or else by its order's reference.</summary>
        private static int Devolucion(string guia, string referencia)
        {
            // With a reference, a sale order header is created first and its id links the return,
            // so the return can only be found through that order's reference; without one,
            // sale_order_id stays null.
            object orden = referencia == null ? null
                : Bd.Valor("INSERT INTO sale_order_header (reference_order_number) VALUES (@p0); SELECT LAST_INSERT_ID();", referencia);
            // The quantity is fixed at 2, which is why every expected grid row ends in "|2".
            return Convert.ToInt32(Bd.Valor("INSERT INTO returns (sale_order_id, tracking_return, reason_id, product_id, quantity) VALUES (@p0,@p1,@p2,@p3,2); SELECT LAST_INSERT_ID();",
                orden, guia, Razon, Producto));
        }

        /// <summary>
        /// User_ID is set before Load because the manifest rows are later checked to carry Usuario;
        /// Load is what fills the carrier and warehouse lists.
        /// </summary>
        private static RecepcionPaquete Abre()
        {
            RecepcionPaquete forma = new RecepcionPaquete { User_ID = Usuario };
            Pantalla.Invoca(forma, "RecepcionPaquete_Load", forma, EventArgs.Empty);
            return forma;
        }

        /// <summary>
        /// Both lists are chosen before the text is typed, because the Enter key press that follows
        /// processes the scan against whatever carrier and warehouse are selected at that moment.
        /// </summary>
        private static void Escanea(RecepcionPaquete forma, int paqueteria, int almacen, string texto)
        {
            Elige(Pantalla.Campo<RadDropDownList>(forma, "CarrierListCB"), paqueteria);
            Elige(Pantalla.Campo<RadDropDownList>(forma, "WarehouseIdCB"), almacen);
            RadTextBox caja = Pantalla.Campo<RadTextBox>(forma, "TrackingNumberTXT");
            caja.Text = texto;
            Pantalla.Invoca(forma, "TrackingNumberTXT_KeyPress", caja, new KeyPressEventArgs('\r'));
        }

        /// <summary>
        /// First throws when no item has the value, so a carrier or warehouse the form did not
        /// offer fails the test here; the refused-scan cases pass 0 to select the placeholder
        /// entries.
        /// </summary>
        private static void Elige(RadDropDownList lista, int valor)
        {
            lista.SelectedIndex = lista.Items.First(i => Convert.ToInt32(i.Value) == valor).Index;
        }

        /// <summary>
        /// Each grid row is flattened into its cell values joined by '|', for example
        /// "301000000001|Producto dañado|SKU-301|2": tracking number, reason, SKU and quantity.
        /// </summary>
        private static List<string> Filas(RecepcionPaquete forma)
        {
            return Pantalla.Campo<DataGridView>(forma, "gridDevoluciones").Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
        }

        private static string Texto(RecepcionPaquete forma, string control)
        {
            return Pantalla.Campo<Control>(forma, control).Text;
        }

        /// <summary>
        /// A scan writes its row under the scanned tracking number, so this is how the tests find
        /// that row's batch, ids and sync date.
        /// </summary>
        private static DataTable Manifiesto(string guia)
        {
            return Bd.Consulta("SELECT batch, carrier_id, warehouse_id, user_id, id_return, date_sync FROM return_manifest WHERE trackingnumber_return = @p0", guia);
        }

        [Fact]
        public void EscaneoDeGuiaFedexQuedaEnElManifiestoSincronizada()
        {
            // FedEx is set to answer this tracking number with reference 3010000001; the return
            // has no return tracking number, so the match can only go through this lookup.
            Mundo.Pon("fedex_guia", "301000000001", new { referencia = "3010000001" });
            int devolucion = Devolucion(null, "3010000001");
            new Pantalla().Ejecuta(() =>
            {
                using (RecepcionPaquete forma = Abre())
                {
                    // Both lists start with a placeholder entry and leave out the inactive carrier
                    // and the warehouse of type 2.
                    List<RadListDataItem> paqueterias = Pantalla.Campo<RadDropDownList>(forma, "CarrierListCB").Items.ToList();
                    List<RadListDataItem> almacenes = Pantalla.Campo<RadDropDownList>(forma, "WarehouseIdCB").Items.ToList();
                    Assert.Equal("- Seleccione paqueteria -", paqueterias[0].Text);
                    Assert.Contains(paqueterias, i => Convert.ToInt32(i.Value) == 1);
                    Assert.DoesNotContain(paqueterias, i => Convert.ToInt32(i.Value) == 98);
                    Assert.Equal("- Seleccione almacen -", almacenes[0].Text);
                    Assert.Contains(almacenes, i => Convert.ToInt32(i.Value) == Almacen);
                    Assert.DoesNotContain(almacenes, i => Convert.ToInt32(i.Value) == 302);

                    Escanea(forma, 1, Almacen, "301000000001");

                    // A matched scan leaves no error, adds one row, sets the count to 1 and
                    // empties the box for the next scan.
                    Assert.Equal("", Texto(forma, "ErrorLbl"));
                    Assert.Equal(new[] { "301000000001|Producto dañado|SKU-301|2" }, Filas(forma));
                    Assert.Equal("1", Texto(forma, "TotalCountTXT"));
                    Assert.Equal("", Texto(forma, "TrackingNumberTXT"));
                    // Single also asserts that exactly one manifest row exists; a non-null
                    // date_sync is what marks it as synchronized with the return.
                    DataRow fila = Manifiesto("301000000001").Rows.Cast<DataRow>().Single();
                    Assert.Equal(Texto(forma, "BatchTxt"), fila["batch"]);
                    Assert.Equal(new object[] { 1, Almacen, Usuario, devolucion }, new[] { fila["carrier_id"], fila["warehouse_id"], fila["user_id"], fila["id_return"] });
                    Assert.NotEqual(DBNull.Value, fila["date_sync"]);
                }
            });
        }

        /// <summary>
        /// Mono's WinForms context hands every post to the process's first UI thread, not to this test's one; the
        /// worker's completion comes back to this thread through this queue instead.
        /// </summary>
        private sealed class Cola : SynchronizationContext
        {
            /// <summary>
            /// Callbacks sit here until the test's own loop runs them on its thread; Send is not
            /// overridden and keeps the base behavior.
            /// </summary>
            public readonly ConcurrentQueue<Action> Pendientes = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                // Post only queues the callback and never runs it, so nothing happens until the
                // queue is drained.
                Pendientes.Enqueue(() => d(state));
            }
        }

        /// <summary>
        /// Each case uses its own tracking number so that its manifest row cannot be confused with
        /// the other case's.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.Yes, "3010000091")]
        [InlineData(DialogResult.No, "3010000092")]
        public void CerrarLaRecepcionIniciaOtroBatch(DialogResult respuesta, string guia)
        {
            // The confirmation dialog is answered with respuesta: Yes closes the batch, No leaves
            // the form as it was.
            Pantalla pantalla = new Pantalla().Responde(respuesta);
            pantalla.Ejecuta(() =>
            {
                using (RecepcionPaquete forma = Abre())
                {
                    // Carrier 99 accepts plain digits without a carrier lookup, so this gives one
                    // grid row and one manifest row in the current batch.
                    Escanea(forma, 99, Almacen, guia);
                    string batch = Texto(forma, "BatchTxt");
                    Cola cola = new Cola();
                    // With AutoInstall off, creating controls does not replace the Cola with
                    // WinForms' own context; the finally block turns it back on so that later
                    // tests get the usual context.
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    SynchronizationContext.SetSynchronizationContext(cola);
                    try
                    {
                        Pantalla.Invoca(forma, "cmdCerrar_Click", forma, EventArgs.Empty);
                        DateTime limite = DateTime.Now.AddSeconds(30);
                        // Only a Yes starts the close, so only then is the loop entered; it pumps
                        // messages and drains the queued callbacks until BatchTxt changes, giving
                        // up after 30 seconds.
                        while (respuesta == DialogResult.Yes && Texto(forma, "BatchTxt") == batch && DateTime.Now < limite)
                        {
                            Application.DoEvents();
                            while (cola.Pendientes.TryDequeue(out Action pendiente))
                                pendiente();
                            Thread.Sleep(20);
                        }
                    }
                    finally
                    {
                        WindowsFormsSynchronizationContext.AutoInstall = true;
                    }

                    // The batch is renewed only on Yes, yet it is 13 digits either way; Yes also
                    // clears the grid and the count, while the manifest row keeps the old batch.
                    Assert.Equal(respuesta == DialogResult.Yes, Texto(forma, "BatchTxt") != batch);
                    Assert.Matches("^[0-9]{13}$", Texto(forma, "BatchTxt"));
                    Assert.Equal(respuesta == DialogResult.Yes ? 0 : 1, Filas(forma).Count);
                    Assert.Equal(respuesta == DialogResult.Yes ? "0" : "1", Texto(forma, "TotalCountTXT"));
                    Assert.Equal(batch, Manifiesto(guia).Rows[0]["batch"]);
                }
            });
            // Both answers are preceded by exactly one message, the confirmation question.
            Assert.Contains("¿Esta seguro que desea cerrar esta recepcion?", pantalla.Mensajes.Single());
        }

        /// <summary>
        /// Each carrier's rule: the tracking number kept, and the reference (null: none) that the return is found by;
        /// with a reference the return has no return tracking number, so only the reference can match it.
        /// "fuera" is what FedEx (carrier 1) or Estafeta (carrier 7) hold for the tracking number.
        /// </summary>
        [Theory]
        [InlineData(1, "301000000011", "301000000011", "3010000011", "3010000011", null)]
        [InlineData(1, "3010000000000000000000301000000012", "301000000012", "3010000012", "3010000012", null)]
        [InlineData(1, "301000000013", "301000000013", "301000000013", null, null)]
        [InlineData(1, "301000000014", "301000000014", "3010000014", "30100000140000000000", null)]
        [InlineData(1, "30100000001", null, null, null, "Guia Invalida")]
        [InlineData(7, "301ab0000021]]]]MX2]3010000021]]]]", "301AB0000021", "3010000021", null, null)]
        [InlineData(7, "301ab0000022||||MX2|MX2|3010000022||x", "301AB0000022", "3010000022", null, null)]
        [InlineData(7, "3010000000000000000023", "3010000000000000000023", "3010000023", "3010000023", null)]
        [InlineData(7, "3010000000000000000024", null, null, null, "Si información")]
        [InlineData(7, "301000000000000000002", null, null, null, "Guia Invalida")]
        [InlineData(5, "3010000051", "3010000051", null, null, null)]
        [InlineData(5, "301000005", null, null, null, "Guia Invalida")]
        [InlineData(6, "X30100061000000000000000000000", "30100061", null, null, null)]
        [InlineData(6, "30100062", "30100062", null, null, null)]
        [InlineData(6, "301000063", null, null, null, "Guia Invalida")]
        [InlineData(15, "PQX 30100000151 MX", "30100000151", null, null, null)]
        [InlineData(15, "PQ 3010015", null, null, null, "Guia Invalida")]
        [InlineData(13, "sen3010001300000000X", "SEN30100013000", null, null, null)]
        [InlineData(13, "301000001302", null, null, null, "Guia Invalida")]
        [InlineData(18, "GIN-301018", "301018", null, null, null)]
        [InlineData(18, "GIN-01", null, null, null, "Guia Invalida")]
        [InlineData(28, "30102801aaaabbbbccccddddeeeeffff", "30102801-aaaa-bbbb-cccc-ddddeeeeffff", null, null, null)]
        [InlineData(28, "30102802'aaaa'bbbb'cccc'ddddeeeeffff", "30102802-aaaa-bbbb-cccc-ddddeeeeffff", null, null, null)]
        [InlineData(28, "3010280300000000000000000000", null, null, null, "Guia Invalida")]
        [InlineData(42, "AM'30104201", "AM-30104201", "AM-30104201", null, null)]
        [InlineData(55, " AM!3010%5501 ", "AM30105501", "AM30105501", null, null)]
        [InlineData(99, "3010099", "3010099", null, null, null)]
        [InlineData(99, "30109", null, null, null, "Guia Invalida")]
        public void ReglaDeCadaPaqueteria(int paqueteria, string escaneo, string guia, string referencia, string fuera, string error)
        {
            // The lookup is primed with the scanned text, except for a 34-character scan, which is
            // keyed by its last 12 characters: "3010000000000000000000301000000012".Substring(22)
            // gives "301000000012".
            if (fuera != null)
                Mundo.Pon(paqueteria == 1 ? "fedex_guia" : "estafeta_envio", escaneo.Length == 34 ? escaneo.Substring(22) : escaneo, new { referencia = fuera });
            // Refused scans need no return; otherwise the return is found either by its order
            // reference or by the tracking number that is kept.
            int devolucion = error != null ? 0 : referencia != null ? Devolucion(null, referencia) : Devolucion(guia, null);
            new Pantalla().Ejecuta(() =>
            {
                using (RecepcionPaquete forma = Abre())
                {
                    Escanea(forma, paqueteria, Almacen, escaneo);

                    // Success leaves the error label empty rather than null.
                    Assert.Equal(error ?? "", Texto(forma, "ErrorLbl"));
                    if (error != null)
                    {
                        Assert.Empty(Filas(forma));
                        // A refused scan writes nothing under the form's batch.
                        Assert.Equal(0L, Bd.Valor("SELECT COUNT(*) FROM return_manifest WHERE batch = @p0", Texto(forma, "BatchTxt")));
                        return;
                    }
                    // The grid shows the kept tracking number, not the raw scan: "PQX 30100000151
                    // MX" on carrier 15 shows as "30100000151".
                    Assert.Equal(new[] { guia + "|Producto dañado|SKU-301|2" }, Filas(forma));
                    // The manifest row is linked to the return that the rule found.
                    Assert.Equal(devolucion, Manifiesto(guia).Rows[0]["id_return"]);
                }
            });
        }

        /// <summary>A Mercado Libre QR with no reference after one with it: the second parcel isn't matched by the first's.</summary>
        [Theory]
        [InlineData("301ab0000031]]]]MX2]3010000031]]]]", "301ab0000032]]]]X]]]]", "3010000031")]
        [InlineData("301ab0000033||||MX2|MX2|3010000033||x", "301ab0000034||||X||||", "3010000033")]
        public void QrSinReferenciaNoTomaLaDelEscaneoAnterior(string primero, string segundo, string referencia)
        {
            // Only the first QR's reference has a return waiting for it.
            Devolucion(null, referencia);
            new Pantalla().Ejecuta(() =>
            {
                using (RecepcionPaquete forma = Abre())
                {
                    Escanea(forma, 7, Almacen, primero);
                    Escanea(forma, 7, Almacen, segundo);
                    // The second row shows the first 12 characters in upper case, "301ab0000032"
                    // becoming "301AB0000032", and "No Sincroniza", so the first scan's reference
                    // was not carried over.
                    Assert.Equal(segundo.Substring(0, 12).ToUpper() + "|No Sincroniza|---|---", Filas(forma)[1]);
                }
            });
        }

        /// <summary>Scans refused before anything is written, and a parcel no return is waiting for.</summary>
        [Theory]
        [InlineData(0, Almacen, "3010000071", false, "Seleccione paqueteria", "")]
        [InlineData(99, 0, "3010000072", false, "Seleccione Almacen", "")]
        [InlineData(99, Almacen, "3010000073", true, "Guia Duplicada", "")]
        [InlineData(99, Almacen, "Peso 3 kg", false, "", "")]
        [InlineData(99, Almacen, "3010000074", false, "", "3010000074|No Sincroniza|---|---")]
        public void EscaneosRechazadosOSinDevolucion(int paqueteria, int almacen, string escaneo, bool yaRecibida, string error, string fila)
        {
            // A manifest row already holding this tracking number, under another batch, makes the
            // scan a duplicate.
            if (yaRecibida)
                Bd.Consulta("INSERT INTO return_manifest (batch, carrier_id, warehouse_id, user_id, date_created, trackingnumber_return) VALUES ('0000120260101', 99, @p0, @p1, NOW(), @p2)", Almacen, Usuario, escaneo);
            new Pantalla().Ejecuta(() =>
            {
                using (RecepcionPaquete forma = Abre())
                {
                    Escanea(forma, paqueteria, almacen, escaneo);

                    Assert.Equal(error, Texto(forma, "ErrorLbl"));
                    Assert.Equal(fila == "" ? new string[0] : new[] { fila }, Filas(forma));
                    Assert.Equal("", Texto(forma, "TrackingNumberTXT"));
                    // A row is written to the form's batch only when a grid row appears; refused
                    // and ignored scans such as "Peso 3 kg" write none.
                    Assert.Equal(fila == "" ? 0L : 1L, Bd.Valor("SELECT COUNT(*) FROM return_manifest WHERE batch = @p0", Texto(forma, "BatchTxt")));
                    // The tracking number is then found once, either in the earlier row or in the
                    // new unsynchronized one, and never twice.
                    Assert.Equal(yaRecibida || fila != "" ? 1L : 0L, Bd.Valor("SELECT COUNT(*) FROM return_manifest WHERE trackingnumber_return = @p0", escaneo));
                }
            });
        }

        /// <summary>A refused token is renewed and stored, and the track call repeated.</summary>
        [Fact]
        public void FedexRenuevaElTokenRechazado()
        {
            // The stored header carries a bearer token FedEx does not know, so the first track
            // call is refused.
            Bd.Consulta("UPDATE m_configuration_apis SET header_values = @p0 WHERE nombreEndpoint = 'ENDPOINT_FEDEX_TRACKING'", "Bearer desconocido-301|application/json");
            // The reference comes back with its spaces removed: " 30100 00081 " becomes
            // "3010000081".
            Mundo.Pon("fedex_guia", "301000000081", new { referencia = " 30100 00081 " });
            string referencia = null;
            new Pantalla().Ejecuta(() =>
            {
                // MDOFedex is called directly, with no Load and no user set.
                using (RecepcionPaquete forma = new RecepcionPaquete())
                    referencia = forma.MDOFedex("301000000081");
            });

            Assert.Equal("3010000081", referencia);
            string guardado = (string)Bd.Valor("SELECT header_values FROM m_configuration_apis WHERE nombreEndpoint = 'ENDPOINT_FEDEX_TRACKING'");
            Assert.Matches("^Bearer [0-9a-f]+\\|application/json$", guardado);
            // The token sits between "Bearer " (7 characters) and '|', and it must be one that the
            // FedEx side knows as issued.
            Assert.NotNull(Mundo.Toma("fedex_token", guardado.Substring(7, guardado.IndexOf('|') - 7)));
        }

        /// <summary>With the token refused and the account refused too, the lookup gives up after one renewal.</summary>
        [Fact]
        public void FedexConLaCuentaRechazadaNoInsiste()
        {
            Bd.Consulta("UPDATE m_configuration_apis SET header_values = @p0 WHERE nombreEndpoint = 'ENDPOINT_FEDEX_TRACKING'", "Bearer desconocido-302|application/json");
            // The token request's parameters are altered so that the renewal is refused too.
            Bd.Consulta("UPDATE m_configuration_apis SET params_values = REPLACE(params_values, 'merchant-fedex-secreto', 'otro-secreto') WHERE nombreEndpoint = 'ENDPOINT_TOKEN_FEDEX'");
            string referencia = null;
            try
            {
                new Pantalla().Ejecuta(() =>
                {
                    using (RecepcionPaquete forma = new RecepcionPaquete())
                        referencia = forma.MDOFedex("301000000082");
                });
            }
            finally
            {
                // The parameters are put back even if the lookup throws, so that later FedEx tests
                // can still renew their token.
                Bd.Consulta("UPDATE m_configuration_apis SET params_values = REPLACE(params_values, 'otro-secreto', 'merchant-fedex-secreto') WHERE nombreEndpoint = 'ENDPOINT_TOKEN_FEDEX'");
            }
            // Giving up yields an empty string, not null and not an exception.
            Assert.Equal("", referencia);
        }
    }
}
