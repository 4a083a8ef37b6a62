/*
 * Shows and saves the refund record of one sale order in a WPF dialog. The caller sets
 * SaleOrderID, UserId and EsEdicion before showing the window. The Loaded handler fills the four
 * combo boxes from fixed values and three catalog tables and, in edit mode, copies the
 * sale_order_refunds row into the controls. The save handler reads the same controls back into
 * named MySQL parameters, runs the update in edit mode and sets DialogResult. Failures in either
 * handler appear in a message box and leave the window open.
 */
using MerchantBLLWPF.Modelos;
using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace MerchantBLLWPF.Formas
{
    /// <summary>
    /// Lógica de interacción para Reembolsos.xaml: the sale_order_refunds row of one sale order.
    /// </summary>
    public partial class Reembolsos : Window
    {
        /// <summary>
        /// The user who saves the refund; it is recorded in user_id.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// True to show and update the existing row of SaleOrderID; the listing always opens the dialog so.
        /// </summary>
        public bool EsEdicion { get; set; }

        /// <summary>
        /// Key of the sale order, used both to look up and to update the refund row and shown in
        /// SaleOrderTxt; it is bound as a string parameter.
        /// </summary>
        public string SaleOrderID { get; set; }

        public Reembolsos()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on the window's Loaded event, so SaleOrderID and EsEdicion must be assigned before
        /// the window is shown or the lookup runs with their defaults.
        /// </summary>
        private void Reembolsos_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var conexion = new clsConexion();

                // The refund types are the three the listing names: T Total, P Parcial, any other Compensacion.
                cmbTipo.ItemsSource = new[] { new cmbReembolso { Texto = "Total", Valor = "T" }, new cmbReembolso { Texto = "Parcial", Valor = "P" }, new cmbReembolso { Texto = "Compensacion", Valor = "C" } };

                // Each catalog query has no parameters; the id becomes Valor and the name becomes
                // Texto, both as text, so they can match the ToString values taken from the refund
                // row below.
                var dtCatalogo = conexion.TraeDataTable("SELECT payment_id, payment_name FROM sale_order_payment_list ORDER BY 2", new MySqlConnector.MySqlParameter[0], CommandType.Text);
                cmbPago.ItemsSource = dtCatalogo.Rows.Cast<DataRow>().Select(dr => new cmbReembolso { Texto = dr["payment_name"].ToString(), Valor = dr["payment_id"].ToString() }).ToArray();

                dtCatalogo = conexion.TraeDataTable("SELECT id, bank_name FROM bank_name ORDER BY 2", new MySqlConnector.MySqlParameter[0], CommandType.Text);
                cmbBanco.ItemsSource = dtCatalogo.Rows.Cast<DataRow>().Select(dr => new cmbReembolso { Texto = dr["bank_name"].ToString(), Valor = dr["id"].ToString() }).ToArray();

                // Merchandise states are ordered by id (column 1), not by name like the payment
                // and bank catalogs.
                dtCatalogo = conexion.TraeDataTable("SELECT id, state_name FROM return_merchandise_state ORDER BY 1", new MySqlConnector.MySqlParameter[0], CommandType.Text);
                cmbEstatusMercancia.ItemsSource = dtCatalogo.Rows.Cast<DataRow>().Select(dr => new cmbReembolso { Texto = dr["state_name"].ToString(), Valor = dr["id"].ToString() }).ToArray();

                SaleOrderTxt.Text = SaleOrderID;

                if (EsEdicion)
                {
                    // If the sale order has no refund row, Rows[0] throws and the catch shows the error.
                    var drRecord = conexion.TraeDataTable("SELECT * FROM sale_order_refunds WHERE sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[1] { new MySqlConnector.MySqlParameter("@sale_order_id", SaleOrderID) }, CommandType.Text).Rows[0];

                    // The as-cast yields null for a DBNull, leaving the date picker empty instead
                    // of throwing.
                    dtSolicitud.SelectedDate = drRecord["FechaSolicitudDevolucion"] as DateTime?;
                    var tipo = drRecord["TipoDevolucion"].ToString();
                    // Any stored code other than T or P selects the C item; for example, a stored
                    // "X" shows Compensacion.
                    cmbTipo.SelectedValue = tipo == "T" || tipo == "P" ? tipo : "C";
                    cmbPago.SelectedValue = drRecord["payment_id"].ToString();
                    cmbBanco.SelectedValue = drRecord["bank_id"].ToString();
                    ClabeTxt.Text = drRecord["CLABE"].ToString();
                    FacturaTxt.Text = drRecord["Factura"].ToString();
                    cmbEstatusMercancia.SelectedValue = drRecord["EstatusMercanciaID"].ToString();
                    dtEntradaAlmacen.SelectedDate = drRecord["FechaEntradaAlmacen"] as DateTime?;
                    ObservacionTxt.Text = drRecord["Observacion"].ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void CmdGuardar_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Parameters take the controls' current values; a date picker with no date passes
                // null, and an unselected combo passes a null SelectedValue.
                var parametros = new MySqlConnector.MySqlParameter[]
                {
                    new MySqlConnector.MySqlParameter("@sale_order_id", SaleOrderID),
                    new MySqlConnector.MySqlParameter("@FechaSolicitudDevolucion", dtSolicitud.SelectedDate),
                    new MySqlConnector.MySqlParameter("@TipoDevolucion", cmbTipo.SelectedValue),
                    new MySqlConnector.MySqlParameter("@payment_id", cmbPago.SelectedValue),
                    new MySqlConnector.MySqlParameter("@bank_id", cmbBanco.SelectedValue),
                    new MySqlConnector.MySqlParameter("@CLABE", ClabeTxt.Text),
                    new MySqlConnector.MySqlParameter("@Factura", FacturaTxt.Text),
                    new MySqlConnector.MySqlParameter("@EstatusMercanciaID", cmbEstatusMercancia.SelectedValue),
                    new MySqlConnector.MySqlParameter("@FechaEntradaAlmacen", dtEntradaAlmacen.SelectedDate),
                    new MySqlConnector.MySqlParameter("@Observacion", ObservacionTxt.Text),
                    new MySqlConnector.MySqlParameter("@user_id", UserId)
                };

                // A field left empty goes as NULL; the columns the listing joins on (payment, bank, merchandise
                // state) refuse it, and the catch shows the error without closing the dialog.
                var conexion = new clsConexion();
                // The update finds the row by sale_order_id and overwrites user_id with UserId, so
                // the row records whoever saved it last.
                if (EsEdicion)
                    conexion.EjecutaConsulta("UPDATE sale_order_refunds SET FechaSolicitudDevolucion=@FechaSolicitudDevolucion, TipoDevolucion=@TipoDevolucion, payment_id=@payment_id, bank_id=@bank_id, CLABE=@CLABE, Factura=@Factura, EstatusMercanciaID=@EstatusMercanciaID, FechaEntradaAlmacen=@FechaEntradaAlmacen, Observacion=@Observacion, user_id=@user_id WHERE sale_order_id=@sale_order_id", parametros, CommandType.Text);

                MessageBox.Show("Reembolso guardado correctamente.", "Reembolso guardado", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Reached only when no exception was thrown above; setting DialogResult closes a
                // window opened with ShowDialog and makes that call return true.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
