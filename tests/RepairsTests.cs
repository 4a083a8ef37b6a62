// Repair module (jobs W3–W9) through its screens as the program opens them.
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MerchantBLLWinForm.Repairs;
using MerchantBLLWinForm.Repairs.Model;
using MerchantBLLWinForm.Repairs.Repository;
using MerchantBLLWinForm.Repairs.Service;
using MerchantBLLWPF.Modelos;
using Telerik.WinControls.UI;
using Xunit;

namespace MerchantTests
{
    /// <summary>
    /// Tests for the repair screens, opened as the program opens them; each test makes its own sale
    /// order under a random tracking number so that batches and rows never collide between tests.
    /// </summary>
    public class RepairsTests
    {
        /// <summary>
        /// Set once per test run, these are the texts chosen in the outcome dialog's repairer and
        /// workbench lists.
        /// </summary>
        private static readonly string Tecnico, Mesa;

        static RepairsTests()
        {
            // Six hex characters keep the two users unique across runs.
            string sufijo = Guid.NewGuid().ToString("N").Substring(0, 6);
            // Both texts used later come from the email column: the role-1 user's real email for
            // the repairer list, and the role-2 user's "Mesa 7 …" value for the workbench list.
            Bd.Consulta("INSERT INTO `user`(user_name, email, repair_role) VALUES (@p0, @p1, 1), (@p2, @p3, 2)",
                "tecnico" + sufijo, "tecnico" + sufijo + "@merchant.mx", "mesa" + sufijo, "Mesa 7 " + sufijo);
            Tecnico = "tecnico" + sufijo + "@merchant.mx";
            Mesa = "Mesa 7 " + sufijo;
        }

        /// <summary>A sale order with one product, found by its tracking number.</summary>
        private static (string orden, string guia, string sku, string producto) Orden()
        {
            // "RP" plus 8 upper-case hex characters serves as the tracking number and, with
            // "SKU-", "750" or "REF" in front, as the SKU, codebar and order reference.
            string guia = "RP" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
            object producto = Bd.Valor("INSERT INTO product(seller_sku, codebar, name, provider) VALUES (@p0, @p1, 'Licuadora', 'Proveedor'); SELECT LAST_INSERT_ID()", "SKU-" + guia, "750" + guia);
            // The cost of 120.5 matches the ultimo_costo that the pallet test stores.
            Bd.Consulta("INSERT INTO product_cost(product_id, cost) VALUES (@p0, 120.5)", producto);
            object orden = Bd.Valor("INSERT INTO sale_order_header(reference_order_number, tracking_number) VALUES (@p0, @p1); SELECT LAST_INSERT_ID()", "REF" + guia, guia);
            Bd.Consulta("INSERT INTO sale_order_detail(sale_order_id, product_id) VALUES (@p0, @p1)", orden, producto);
            // Ids are handed back as strings because the repository and screens take string ids.
            return (orden.ToString(), guia, "SKU-" + guia, producto.ToString());
        }

        private static RepairsRepository Repositorio() => new RepairsRepository(new clsConexion());

        /// <summary>
        /// Option 1 creates a repair for the batch; the first cell of the first row is taken as the
        /// new repair id.
        /// </summary>
        private static string NuevaReparacion(string batch)
        {
            return Repositorio().GetRepair(option: 1, batch: batch, userId: "1").Rows[0][0].ToString();
        }

        /// <summary>
        /// Show raises Load, which fills the detail grid for this repair.
        /// </summary>
        private static WarehouseRepairModuleRepairDetail Detalle(string repairId, string batch)
        {
            var detalle = new WarehouseRepairModuleRepairDetail { CurrentUserId = "1", CurrentUserName = "admin", Batch = batch, RepairId = repairId };
            detalle.Show();
            return detalle;
        }

        /// <summary>
        /// The Enter key press is what makes the search box act on its text.
        /// </summary>
        private static void Escanea(WarehouseRepairModuleRepairDetail detalle, string texto)
        {
            Pantalla.Campo<RadTextBox>(detalle, "TBX_search").Text = texto;
            Pantalla.Invoca(detalle, "TBX_search_KeyPress", detalle, new KeyPressEventArgs('\r'));
        }

        /// <summary>Answers the outcome dialog: repairer, workbench, reason and location by their texts.</summary>
        private static Action<Form> Resultado(string razon, string ubicacion, bool reparado, string comentario = "probado")
        {
            // Each list is set by the text of an item; First throws if that text is not offered,
            // which fails the test. Accept is clicked only after every field is set.
            return f =>
            {
                Pantalla.Campo<RadDropDownList>(f, "CBX_repairerName").SelectedIndex = Pantalla.Campo<RadDropDownList>(f, "CBX_repairerName").Items.First(i => i.Text == Tecnico).Index;
                Pantalla.Campo<RadDropDownList>(f, "CBX_workbenchName").SelectedIndex = Pantalla.Campo<RadDropDownList>(f, "CBX_workbenchName").Items.First(i => i.Text == Mesa).Index;
                Pantalla.Campo<RadDropDownList>(f, "CMBX_reason").SelectedIndex = Pantalla.Campo<RadDropDownList>(f, "CMBX_reason").Items.First(i => i.Text == razon).Index;
                Pantalla.Campo<RadDropDownList>(f, "CBX_location").SelectedIndex = Pantalla.Campo<RadDropDownList>(f, "CBX_location").Items.First(i => i.Text == ubicacion).Index;
                Pantalla.Campo<CheckBox>(f, "CHK_repaired").Checked = reparado;
                Pantalla.Campo<TextBox>(f, "TBX_comment").Text = comentario;
                Pantalla.Campo<Button>(f, "BTN_accept").PerformClick();
            };
        }

        /// <summary>
        /// The reasons are picked by their row position in the stored procedure's result; position
        /// 0 is the one the not-saved case treats as having no reason.
        /// </summary>
        private static string Razon(int posicion) => Bd.Consulta("CALL SP_RMA_GetReasons").Rows[posicion]["reason_category"].ToString();

        [Fact]
        public void NuevaReparacion_CreaElBatchYAbreSuDetalle()
        {
            // Yes answers the confirmation that comes before a new repair is created.
            var pantalla = new Pantalla().Responde(DialogResult.Yes);
            pantalla.Ejecuta(() =>
            {
                var lista = new WarehouseRepairModuleList { CurrentUserId = "1", CurrentUserName = "admin" };
                lista.Show();
                Pantalla.Campo<Button>(lista, "BTN_newRepair").PerformClick();
                // The detail screen opened by the button is taken as the last form of that type in
                // OpenForms.
                var detalle = Application.OpenForms.OfType<WarehouseRepairModuleRepairDetail>().Last();
                Assert.Equal(detalle.Batch, Bd.Valor("SELECT batch FROM repairs WHERE repair_id = @p0", detalle.RepairId));
                // The batch is five digits followed by today's date in yyyyMMdd form.
                Assert.Matches(@"^\d{5}" + DateTime.Now.ToString("yyyyMMdd") + "$", detalle.Batch);
                detalle.Close();
                lista.Close();
            });
        }

        [Fact]
        public void Escaneo_AgregaLaOrdenUnaVezYCuentaLasFilas()
        {
            var orden = Orden();
            // A leading digit plus the tracking number makes the batch unique to this test.
            string batch = "9" + orden.guia;
            string repairId = NuevaReparacion(batch);
            new Pantalla().Ejecuta(() =>
            {
                var detalle = Detalle(repairId, batch);
                Escanea(detalle, orden.guia);
                var grid = Pantalla.Campo<DataGridView>(detalle, "DGV_repairsDetail");
                Assert.Equal(1, grid.RowCount);
                Assert.Equal(orden.orden, grid.Rows[0].Cells["_sale_order_id"].Value.ToString());
                Assert.Equal("1", Pantalla.Campo<RadTextBox>(detalle, "TBX_totalCount").Text);

                // Scanning the order id finds the same order again, so it is refused as a
                // duplicate instead of being added.
                Escanea(detalle, orden.orden);
                Assert.Equal("NUMERO DE ORDEN DUPLICADA, VALIDAR", Pantalla.Campo<RadTextBox>(detalle, "TBX_errors").Text);
                // An unknown text gives a not-found error, and the grid keeps its single row.
                Escanea(detalle, "NOEXISTE" + orden.guia);
                Assert.StartsWith("NO SE ENCONTRÓ", Pantalla.Campo<RadTextBox>(detalle, "TBX_errors").Text);
                Assert.Equal(1, grid.RowCount);
                detalle.Close();
            });
        }

        [Fact]
        public void Terminar_GuardaElResultadoYEditarLoCambia()
        {
            var orden = Orden();
            string batch = "8" + orden.guia;
            string repairId = NuevaReparacion(batch);
            // This puts the order's product on the repair as one detail line, whose id is read
            // next.
            Repositorio().AddRepair(4, repairId: repairId, saleOrderId: orden.orden, productId: orden.producto);
            string detailId = Bd.Valor("SELECT id FROM repairs_detail WHERE repair_id = @p0", repairId).ToString();
            string razon = Razon(2);
            // The dialogs are answered in the order they appear: the Terminar outcome (Scrap,
            // repaired) and its OK, the OK for the already-finished warning, the edit to Stock and
            // not repaired with its OK, then an edit whose 1001-character comment the database
            // refuses.
            var pantalla = new Pantalla().Responde(Resultado(razon, "Scrap", true)).Responde(DialogResult.OK)
                .Responde(DialogResult.OK)
                .Responde(Resultado(Razon(1), "Stock", false)).Responde(DialogResult.OK)
                .Responde(Resultado(Razon(3), "Scrap", true, new string('x', 1001))).Responde(DialogResult.OK);
            pantalla.Ejecuta(() =>
            {
                var detalle = Detalle(repairId, batch);
                var grid = Pantalla.Campo<DataGridView>(detalle, "DGV_repairsDetail");
                // Cell 0 is the row's selection checkbox, which Apply acts on.
                grid.Rows[0].Cells[0].Value = true;
                Pantalla.Campo<ComboBox>(detalle, "CBX_actions").SelectedItem = "Terminar";
                Pantalla.Campo<Button>(detalle, "BTN_apply").PerformClick();

                DataRow fila = Bd.Consulta("SELECT d.*, r.reason_category FROM repairs_detail d JOIN repair_reason r ON r.id = d.reason_id WHERE d.id = @p0", detailId).Rows[0];
                Assert.Equal(razon, fila["reason_category"]);
                // "Scrap" is stored as location_type_id 9 and "Stock" as 1.
                Assert.Equal("9", fila["location_type_id"].ToString());
                Assert.Equal("1", fila["repaired"].ToString());
                Assert.Equal("Terminado", grid.Rows[0].Cells[15].Value);

                // A finished line is not finished twice; the warning names its detail id.
                grid.Rows[0].Cells[0].Value = true;
                Pantalla.Invoca(detalle, "BTN_apply_Click", null, EventArgs.Empty);
                Assert.Contains("El Detail ID " + detailId + " ya se encuentra como Terminado", pantalla.Mensajes);

                // Double-clicking cell (1,0) opens the outcome dialog for editing the first line.
                Pantalla.Invoca(detalle, "DGV_repairsDetail_CellContentDoubleClick", grid, new DataGridViewCellEventArgs(1, 0));
                fila = Bd.Consulta("SELECT * FROM repairs_detail WHERE id = @p0", detailId).Rows[0];
                Assert.Equal("1", fila["location_type_id"].ToString());
                Assert.Equal("0", fila["repaired"].ToString());
                Assert.Equal(Bd.Valor("SELECT id FROM repair_reason WHERE reason_category = @p0", Razon(1)).ToString(), fila["reason_id"].ToString());

                // A change the database refuses says so and leaves the line as it was.
                Pantalla.Invoca(detalle, "DGV_repairsDetail_CellContentDoubleClick", grid, new DataGridViewCellEventArgs(1, 0));
                Assert.Contains(pantalla.Mensajes, m => m.Contains("Data too long"));
                Assert.Equal("0", Bd.Valor("SELECT repaired FROM repairs_detail WHERE id = @p0", detailId).ToString());
                detalle.Close();
            });
        }

        /// <summary>An outcome not saved, for want of a reason or because the database refuses it, is told as such.</summary>
        [Theory]
        [InlineData(0, 7, "No se guardo la informacion, vuelva a intentarlo")]
        [InlineData(1, 1001, "Data too long")]
        public void Resultado_QueNoSeGuardaLoDice(int razon, int largo, string mensaje)
        {
            var orden = Orden();
            string repairId = NuevaReparacion("7" + orden.guia);
            Repositorio().AddRepair(4, repairId: repairId, saleOrderId: orden.orden, productId: orden.producto);
            // Case 0 chooses reason position 0 with a short comment; case 1 chooses a real reason
            // with a 1001-character comment.
            var pantalla = new Pantalla().Responde(Resultado(Razon(razon), "Stock", true, new string('x', largo))).Responde(DialogResult.OK);
            pantalla.Ejecuta(() =>
            {
                var detalle = Detalle(repairId, "7" + orden.guia);
                Pantalla.Campo<DataGridView>(detalle, "DGV_repairsDetail").Rows[0].Cells[0].Value = true;
                Pantalla.Campo<ComboBox>(detalle, "CBX_actions").SelectedItem = "Terminar";
                Pantalla.Campo<Button>(detalle, "BTN_apply").PerformClick();
                detalle.Close();
            });
            Assert.Contains(pantalla.Mensajes, m => m.Contains(mensaje));
            Assert.DoesNotContain("La información se guardo correctammente.", pantalla.Mensajes);
            // Either way reason_id stays NULL, so nothing was written.
            Assert.Equal(DBNull.Value, Bd.Valor("SELECT reason_id FROM repairs_detail WHERE repair_id = @p0", repairId));
        }

        /// <summary>A line not finished yet has nothing to preselect; it opens for editing all the same.</summary>
        [Fact]
        public void Editar_LineaSinTerminar()
        {
            var orden = Orden();
            string repairId = NuevaReparacion("3" + orden.guia);
            Repositorio().AddRepair(4, repairId: repairId, saleOrderId: orden.orden, productId: orden.producto);
            new Pantalla().Responde(Resultado(Razon(1), "Stock", true)).Responde(DialogResult.OK).Ejecuta(() =>
            {
                var detalle = Detalle(repairId, "3" + orden.guia);
                Pantalla.Invoca(detalle, "DGV_repairsDetail_CellContentDoubleClick", Pantalla.Campo<DataGridView>(detalle, "DGV_repairsDetail"), new DataGridViewCellEventArgs(1, 0));
                detalle.Close();
            });
            // The edit was saved: "Stock" stored as location 1.
            Assert.Equal("1", Bd.Valor("SELECT location_type_id FROM repairs_detail WHERE repair_id = @p0", repairId).ToString());
        }

        [Fact]
        public void Listado_BuscaMuestraTiemposYCierraElBatch()
        {
            var orden = Orden();
            string batch = "6" + orden.guia;
            string repairId = NuevaReparacion(batch);
            // Yes confirms closing the batch, and OK dismisses the success message.
            var pantalla = new Pantalla().Responde(DialogResult.Yes).Responde(DialogResult.OK);
            pantalla.Ejecuta(() =>
            {
                var lista = new WarehouseRepairModuleList { CurrentUserId = "1", CurrentUserName = "admin" };
                lista.Show();
                Pantalla.Campo<RadTextBox>(lista, "TBX_search").Text = repairId;
                Pantalla.Campo<Button>(lista, "BTN_search").PerformClick();
                var grid = Pantalla.Campo<DataGridView>(lista, "DG_repairsList");
                Assert.Equal(1, grid.RowCount);
                Assert.Equal(batch, grid.Rows[0].Cells["_batch"].Value.ToString());
                Assert.Equal("Registros: 1", Pantalla.Campo<Label>(lista, "LBL_repairsCount").Text);

                // Clicking a row shows its elapsed time as "days - hh:mm:ss", close to zero for a
                // repair that was just created.
                Pantalla.Invoca(lista, "DG_repairsList_CellClick", grid, new DataGridViewCellEventArgs(1, 0));
                Assert.Matches(@"^0 - 00:00:\d\d$", Pantalla.Campo<RadTextBox>(lista, "TXB_daysLED").Text);

                // The batch is closed through the checked row in the list, and the grid's status
                // is updated without a new search.
                grid.Rows[0].Cells["_chk"].Value = true;
                Pantalla.Campo<ComboBox>(lista, "CBX_merchActions").SelectedItem = "Cerrar Batch";
                Pantalla.Campo<Button>(lista, "BTN_applyActionMerch").PerformClick();
                Assert.Equal("Terminado", grid.Rows[0].Cells["_status_name"].Value.ToString());
                lista.Close();
            });
            Assert.Contains("Informacion cambiada con exito", pantalla.Mensajes);
            Assert.Equal("Terminado", Bd.Valor("SELECT s.status_name FROM repairs r JOIN repair_status s ON s.status_id = r.status_id WHERE r.repair_id = @p0", repairId));
        }

        [Fact]
        public void TarimaYCodigoDeBarras_RegistranYTerminan()
        {
            var orden = Orden();
            string batch = "5" + orden.guia;
            var tarimas = new PalletRepository(new clsConexion()) { CurrentUserId = "1" };
            var pantalla = new Pantalla().Responde(DialogResult.OK);
            double tarima = 0, repetida = 0;
            pantalla.Ejecuta(() =>
            {
                // A second header for the same batch returns 0 and shows a warning instead of
                // creating a pallet.
                tarima = tarimas.InsertHeader(batch, "3");
                repetida = tarimas.InsertHeader(batch, "3");
                // The apostrophe in the product name is dropped on save: "Licuadora d'uso" is
                // stored as "Licuadora duso".
                tarimas.InsertDetail(new DB_Repairs { pallet_id = tarima.ToString(), codebar = "750" + orden.guia, product_id = "1", seller_sku = orden.sku, provider = "Proveedor", id_costo = "1", ultimo_costo = "120.5", product_name = "Licuadora d'uso" });

                // DGVAddRow fills the grid through these column names, so a standalone grid with
                // the same names is enough.
                var grid = new DataGridView();
                foreach (string c in new[] { "_sale_order_id", "_seller_sku", "_product_id", "_item", "_provider", "_codebar", "_quantity", "_id_costo", "_ultimo_costo", "_user", "_date" })
                    grid.Columns.Add(c, c);
                // Even with ten zeros in front of the tracking number, the order is still found,
                // and the search box is then emptied.
                var busca = new RadTextBox { Text = "0000000000" + orden.guia };
                var errores = new RadTextBox();
                var servicio = new RepairsService(Repositorio(), tarimas, new clsConexion()) { CurrentUserName = "admin" };
                servicio.DGVAddRow(ref grid, ref busca, ref errores, new UI_Props { Search = busca.Text });
                Assert.Equal(orden.sku, grid.Rows[0].Cells["_seller_sku"].Value);
                Assert.Equal("", busca.Text);
            });
            Assert.True(tarima > 0);
            Assert.Equal(0, repetida);
            Assert.Contains("Ya existe información almacenada con el batch: " + batch + ",verifique.", pantalla.Mensajes);
            Assert.Equal("Licuadora duso", Bd.Valor("SELECT product_name FROM pallet_detail WHERE pallet_id = @p0", tarima));

            string repairId = NuevaReparacion("4" + orden.guia);
            Repositorio().AddRepair(4, repairId: repairId, saleOrderId: orden.orden, productId: orden.producto);
            string detailId = Bd.Valor("SELECT id FROM repairs_detail WHERE repair_id = @p0", repairId).ToString();
            string etiqueta = null;
            // The barcode "RMA-1-<detail id>-" opens the outcome dialog for that detail line; its
            // label names the order as "SO:" followed by the id, and the Scrap outcome stores
            // location 9.
            new Pantalla().Responde(f => { etiqueta = Pantalla.Campo<Label>(f, "LBL_saleOrderId").Text; Resultado(Razon(2), "Scrap", true)(f); })
                .Ejecuta(() => Repositorio().EndRepairByCodebar(new UI_Props { Search = "RMA-1-" + detailId + "-" }));
            Assert.Equal("SO:" + orden.orden, etiqueta);
            Assert.Equal("9", Bd.Valor("SELECT location_type_id FROM repairs_detail WHERE id = @p0", detailId).ToString());
        }
    }
}
