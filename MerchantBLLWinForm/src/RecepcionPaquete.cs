/*
 * Receives returned packages by scanning carrier labels into a batch. On load it generates a batch
 * code and fills the carrier and warehouse lists. Each Enter in the scan box checks the text
 * against rules chosen by the carrier id, derives a tracking number and sometimes a reference
 * number, rejects a tracking number already in return_manifest, inserts it, and runs one of two
 * stored-procedure syncs that add a grid row. The derived values pass through the public fields
 * var_tracking_number and var_references_number, and the code in BatchTxt ties inserts, syncs and
 * the close query together. Closing a reception asks for confirmation, queries the batch on a
 * background worker and, on success, clears the grid and issues a new batch code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MerchantBLLWinForm.AccessData;
using Microsoft.VisualBasic;
using MySqlConnector;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using MerchantBLLWinForm.Entities;
using WPF = MerchantBLLWPF.Modelos;

namespace MerchantBLLWinForm
{
    /// <summary>
    /// The form keeps the batch code, the grid rows and the last scan's values for its whole
    /// lifetime. Between scans only the labels and the scan box are cleared.
    /// </summary>
    public class RecepcionPaquete : RadForm
    {
        internal System.Windows.Forms.GroupBox GroupBox2;
        internal System.Windows.Forms.GroupBox GroupBox1;
        internal Telerik.WinControls.UI.RadLabel Label2;
        internal Telerik.WinControls.UI.RadLabel Label1;
        /// <summary>
        /// ValueMember is carrier_id, so SelectedValue is the id that picks the parsing case in the
        /// Enter handler.
        /// </summary>
        internal Telerik.WinControls.UI.RadDropDownList CarrierListCB;
        /// <summary>
        /// ValueMember is warehouse_id; the selected id is written into each return_manifest
        /// insert.
        /// </summary>
        internal Telerik.WinControls.UI.RadDropDownList WarehouseIdCB;
        /// <summary>
        /// Read-only. It holds the batch code that inserts, both sync procedures and the close
        /// query all use.
        /// </summary>
        internal Telerik.WinControls.UI.RadTextBox BatchTxt;
        /// <summary>
        /// Shows the message of any exception raised while a scan is processed.
        /// </summary>
        internal Telerik.WinControls.UI.RadLabel ErrorLbl;
        /// <summary>
        /// Shows the number of grid rows added in this batch, not a database count.
        /// </summary>
        internal Telerik.WinControls.UI.RadTextBox TotalCountTXT;
        internal Telerik.WinControls.UI.RadButton cmdCerrar;
        internal Telerik.WinControls.UI.RadTextBox TrackingNumberTXT;
        /// <summary>
        /// Shown in place of the grid while bwSincroniza runs, and hidden again by its completed
        /// handler.
        /// </summary>
        private Telerik.WinControls.UI.RadWaitingBar wbEspera;
        private Telerik.WinControls.UI.WaitingBarIndicatorElement waitingBarIndicatorElement2;
        private Telerik.WinControls.UI.WaitingBarIndicatorElement waitingBarIndicatorElement1;
        /// <summary>
        /// Gets one row per scan that reaches a sync method. Rows are added from four-element
        /// string arrays by position, not by field name.
        /// </summary>
        private Telerik.WinControls.UI.RadGridView gridDevoluciones;
        /// <summary>
        /// Runs the close-reception query off the UI thread. Its DoWork and RunWorkerCompleted
        /// handlers are wired in InitializeComponent.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwSincroniza;
        internal Telerik.WinControls.UI.RadLabel OKLbl;

        /// <summary>
        /// Designer container that Dispose releases before the base form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Written into the return_manifest insert and passed to both sync stored procedures.
        /// Nothing in this class sets it, so it stays 0 unless the caller assigns it before
        /// scanning.
        /// </summary>
        public int User_ID { get; set; }

        /// <summary>
        /// Data-access helper created once per form. sincronizaReferencia and sincroniza use it for
        /// the reason-detail, sync-info and fallback Sync reads.
        /// </summary>
        AD_RecepcionPaquete recepcionPaquete = new AD_RecepcionPaquete();

        /// <summary>
        /// Only builds the controls. The lists and the batch code are filled later by the Load
        /// handler.
        /// </summary>
        public RecepcionPaquete()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If loading the dropdowns fails, the error is shown in a message box and the form stays
        /// open with whatever lists did load.
        /// </summary>
        private void RecepcionPaquete_Load(object sender, EventArgs e)
        {
            try
            {
                int numero = 0;
                MerchantBLLWPF.Modelos.clsConexion cn = new MerchantBLLWPF.Modelos.clsConexion();

                var rnd = new Random();
                numero = rnd.Next(10000, 99999); // 5-digit random number
                // Random.Next excludes its upper bound, so numero runs from 10000 to 99998.
                // Appending the eight-character yyyyMMdd date gives a 13-character code, for
                // example 48213 followed by the day's date. Two receptions on the same day share a
                // code only if they draw the same five digits.
                BatchTxt.Text = numero + System.DateTime.Now.ToString("yyyyMMdd");
                TrackingNumberTXT.Focus();
                // The UNION adds a placeholder row with carrier_id 0 ahead of the carriers with
                // active = 1. The Enter handler rejects id 0 with "Seleccione paqueteria" before
                // it parses any text.
                CarrierListCB.DataSource = cn.TraeDataTable("SELECT 0 AS carrier_id,'- Seleccione paqueteria -' AS carrier_name\r\n            UNION\r\n            SELECT carrier_id, carrier_name FROM carrier WHERE active = 1 order by carrier_name; ");
                // Same pattern for warehouses: id 0 is the placeholder that is rejected later, and
                // only active warehouses with warehouse_type_id 1 are listed.
                WarehouseIdCB.DataSource = cn.TraeDataTable("SELECT 0 AS warehouse_id,'- Seleccione almacen -' AS reference\r\nUNION\r\nSELECT warehouse_id, reference FROM warehouse WHERE active=1 AND warehouse_type_id=1;");
            }
            catch (Exception ex)
            {
                RadMessageBox.ShowInTaskbar = true;
                RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        /// <summary>
        /// Results of the latest scan. Each Enter overwrites them before they are inserted and
        /// synced, and they stay readable after the scan ends.
        /// </summary>
        public string var_tracking_number = "";
        /// <summary>
        /// Reference derived for carriers 1, 7, 42 and 55. An empty value sends the scan to
        /// sincroniza instead of sincronizaReferencia unless the carrier is 1 or 42.
        /// </summary>
        public string var_references_number = "";

        /// <summary>
        /// Asks for confirmation, swaps the grid for the waiting bar and starts bwSincroniza. The
        /// grid becomes visible again only in bwSincroniza_RunWorkerCompleted, whether the work
        /// succeeded or failed.
        /// </summary>
        private void cmdCerrar_Click(object sender, EventArgs e)
        {
            if (RadMessageBox.Show("¿Esta seguro que desea cerrar esta recepcion?", "Cerrar recepcion", MessageBoxButtons.YesNo, RadMessageIcon.Question) == DialogResult.Yes)
            {
                wbEspera.StartWaiting();
                wbEspera.Visible = true;
                gridDevoluciones.Visible = false;
                // RunWorkerAsync returns at once. The query runs on a worker thread, and the form
                // reset happens in the completed handler.
                bwSincroniza.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Handles the scanner's keystrokes and parses the whole box text when Enter arrives. Each
        /// validation failure is thrown as an Exception whose message goes to the red label. All
        /// checks run before the insert, so a rejected scan writes nothing. A failure after the
        /// insert, during the sync, leaves the row in return_manifest.
        /// </summary>
        private void TrackingNumberTXT_KeyPress(object sender, KeyPressEventArgs e)
        {
            RadMessageBox.ShowInTaskbar = true;

            // The Audio object is created on every keystroke because the catch block uses it to
            // sound the alarm.
            Microsoft.VisualBasic.Devices.Audio audio = new Microsoft.VisualBasic.Devices.Audio();

            try
            {
                // Only Enter processes the scan. Other keys type into the box as usual.
                if (e.KeyChar == (char)Keys.Enter)
                {
                    // Text containing any of these six words, ignoring case, is cleared and
                    // dropped before any carrier check, with no error or sound. The
                    // non-short-circuit | evaluates all six searches and gives the same result as
                    // ||.
                    if (TrackingNumberTXT.Text.IndexOf("Peso", StringComparison.CurrentCultureIgnoreCase) >= 0 | TrackingNumberTXT.Text.IndexOf("Zona", StringComparison.CurrentCultureIgnoreCase) >= 0 | TrackingNumberTXT.Text.IndexOf("Servicio", StringComparison.CurrentCultureIgnoreCase) >= 0 | TrackingNumberTXT.Text.IndexOf("Municipio", StringComparison.CurrentCultureIgnoreCase) >= 0 | TrackingNumberTXT.Text.IndexOf("Estado", StringComparison.CurrentCultureIgnoreCase) >= 0 | TrackingNumberTXT.Text.IndexOf("Entrega", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        TrackingNumberTXT.Text = string.Empty;
                        return;
                    }

                    // The labels are cleared only after a scan passes the word filter, so a
                    // dropped scan leaves the previous message on screen.
                    ErrorLbl.Text = string.Empty;
                    OKLbl.Text = string.Empty;

                    // The batch is read before parsing, so the insert uses the code shown when
                    // Enter was pressed.
                    string batch = BatchTxt.Text;

                    int Carrier_ID;
                    int warehouse_id;

                    // SelectedValue is the id column from the dropdown's DataTable. With no
                    // selection it is null, ToString throws, and that exception's message appears
                    // in the error label.
                    Carrier_ID = int.Parse(CarrierListCB.SelectedValue.ToString());
                    warehouse_id = int.Parse(WarehouseIdCB.SelectedValue.ToString());

                    // The id 0 placeholders from the load queries stop here, before the text is
                    // examined.
                    if (Carrier_ID == 0) throw new Exception("Seleccione paqueteria");
                    if (warehouse_id == 0) throw new Exception("Seleccione Almacen");

                    // Each case checks the text's shape for one carrier id and sets both fields.
                    // Any id without its own case falls to the default rule of more than five
                    // characters.
                    switch (Carrier_ID)
                    {
                        // Accepts exactly 12 or 34 characters. A 34-character scan keeps its last
                        // 12 through Substring(22, 12), positions 22 to 33; a 12-character scan is
                        // used as is.
                        case 1:
                            {
                                //Guia Fedex
                                if (TrackingNumberTXT.Text.Length != 12 & TrackingNumberTXT.Text.Length != 34) throw new Exception("Guia Invalida");


                                var_tracking_number = TrackingNumberTXT.Text.Length == 12 ? TrackingNumberTXT.Text : TrackingNumberTXT.Text.Substring(22, 12);
                                // The reference comes from the tracking API. When MDOFedex returns
                                // empty, which includes any error, the tracking number itself
                                // becomes the reference. Carrier 1 is routed to
                                // sincronizaReferencia in any case.
                                var_references_number = MDOFedex(var_tracking_number);
                                if (var_references_number == "")
                                {
                                    var_references_number = var_tracking_number;
                                }
                                // A 20-character reference is cut to its first 10, so
                                // 12345678901234567890 becomes 1234567890. The same truncation
                                // follows every reference extraction below, and ?? turns a null
                                // into length 0.
                                if ((var_references_number ?? "").Length == 20)
                                {
                                    var_references_number = var_references_number.Substring(0, 10);
                                }

                                break;
                            }
                        // Handles three input shapes: text containing "]]]]", text containing
                        // "||||", and a plain 22-character guide. The "]" and "|" branches mirror
                        // each other with only the delimiter changed. "]" is tested first, so text
                        // holding both runs is parsed with "]".
                        case 7:
                            {
                                //Guia Mercado Libre
                                // A QR without the MX2 marker carries no reference; none is kept
                                // from an earlier scan.
                                var_references_number = "";

                                if (TrackingNumberTXT.Text.Contains("]]]]"))
                                {
                                    // The tracking number is the uppercased text cut at its first
                                    // "]".
                                    var_tracking_number = TrackingNumberTXT.Text.ToUpper();


                                    int firstIndex = var_tracking_number.IndexOf("]");
                                    int doubleIndex = var_tracking_number.IndexOf("]]");
                                    int tripleIndex = var_tracking_number.IndexOf("]]]");

                                    // Every "]]" or "]]]" begins with a "]", so the smallest index
                                    // is always the first single "]". It is at least 0 because the
                                    // text contains "]]]]". For example "abc]]]]xyz" gives the
                                    // tracking number "ABC".
                                    int minIndex = new[] { firstIndex, doubleIndex, tripleIndex }
                                    .Where(index => index >= 0)
                                    .DefaultIfEmpty(-1)
                                    .Min();

                                    if (minIndex != -1)
                                    {
                                        var_tracking_number = var_tracking_number.Substring(0, minIndex);
                                    }


                                    // Only scans with the "MX2]" marker carry a reference. Without
                                    // it the reference stays empty from the reset above, and the
                                    // scan goes to sincroniza. The marker is matched on the
                                    // original text, so the match is case-sensitive.
                                    if (TrackingNumberTXT.Text.Contains("MX2]") & Carrier_ID.Equals(7))
                                    {
                                        //Hemos detectado un QR.
                                        var_references_number = TrackingNumberTXT.Text;

                                        // A doubled marker means the reference follows the second
                                        // "MX2]". A single marker is handled in the else branch.
                                        if (var_references_number.Contains("MX2]MX2]"))
                                        {
                                            // (.+) captures everything after the first "MX2]MX2]"
                                            // up to the end of the line. For example
                                            // "X]MX2]MX2]R123]]Q" captures "R123]]Q".
                                            string pattern2 = @"MX2\]MX2\](.+)";

                                            Match match = Regex.Match(var_references_number, pattern2);

                                            if (match.Success)
                                            {
                                                string textAfterDelimiter = match.Groups[1].Value;

                                                // When the captured tail holds "]]", the reference
                                                // is the text before its first "]]", so "R123]]Q"
                                                // gives "R123". The lazy ^(.*?) makes the earliest
                                                // "]]" win.
                                                if (textAfterDelimiter.Contains("]]"))
                                                {
                                                    string patternAfterDelimiter = @"^(.*?)\]\]";
                                                    Match matchAfterDelimiter = Regex.Match(textAfterDelimiter, patternAfterDelimiter);

                                                    if (matchAfterDelimiter.Success)
                                                    {
                                                        string firstTextAfterDelimiter = matchAfterDelimiter.Groups[1].Value;

                                                        var_references_number = firstTextAfterDelimiter;
                                                        if ((var_references_number ?? "").Length == 20)
                                                        {
                                                            var_references_number = var_references_number.Substring(0, 10);
                                                        }

                                                    }
                                                }
                                                else
                                                {
                                                    if (textAfterDelimiter == "")
                                                    {
                                                        var_references_number = TrackingNumberTXT.Text;
                                                        // This fallback looks anywhere in the scan for "]",
                                                        // a space, exactly 22 digits and "]", and keeps the
                                                        // digits. With no match, the reference is left as
                                                        // the full scanned text.
                                                        string pattern = @"\] (\d{22})\]";

                                                        Match match2 = Regex.Match(var_references_number, pattern);

                                                        if (match2.Success)
                                                        {
                                                            string number = match2.Groups[1].Value;

                                                            var_references_number = number;
                                                            if ((var_references_number ?? "").Length == 20)
                                                            {
                                                                var_references_number = var_references_number.Substring(0, 10);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A tail without "]]" is taken whole, so "R123"
                                                        // stays "R123".
                                                        var_references_number = textAfterDelimiter;
                                                        if ((var_references_number ?? "").Length == 20)
                                                        {
                                                            var_references_number = var_references_number.Substring(0, 10);
                                                        }
                                                    }

                                                }

                                            }
                                        }
                                        else
                                        {
                                            // The lazy group stops at the first "]]]]" after
                                            // "MX2]", so "MX2]R55]]X]]]]" captures "R55]]X". If
                                            // the pattern does not match, the reference remains
                                            // the full scanned text.
                                            string pattern = @"MX2\](.*?)\]\]\]\]";

                                            Match match = Regex.Match(var_references_number, pattern);

                                            if (match.Success)
                                            {
                                                string contenidoEntreCorchetes = match.Groups[1].Value;

                                                // Inside that capture, the text before the first
                                                // "]]" wins, so "R55]]X" gives "R55".
                                                if (contenidoEntreCorchetes.Contains("]]"))
                                                {
                                                    string patternDespuesDuplicados = @"^(.*?)\]\]";

                                                    Match matchDespuesDuplicados = Regex.Match(contenidoEntreCorchetes, patternDespuesDuplicados);

                                                    if (matchDespuesDuplicados.Success)
                                                    {
                                                        string firstTextAfterDelimiter = matchDespuesDuplicados.Groups[1].Value;

                                                        var_references_number = firstTextAfterDelimiter;
                                                        if ((var_references_number ?? "").Length == 20)
                                                        {
                                                            var_references_number = var_references_number.Substring(0, 10);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Unlike the doubled-marker branch, this branch
                                                        // empties the reference when the inner pattern finds
                                                        // no match.
                                                        var_references_number = "";
                                                    }
                                                }
                                                else
                                                {
                                                    // An empty capture, as in "MX2]]]]]", falls back to
                                                    // the "]", space, 22-digit pattern on the whole
                                                    // scan. The reference is cleared if that also fails.
                                                    if (contenidoEntreCorchetes == "")
                                                    {
                                                        var_references_number = TrackingNumberTXT.Text;
                                                        string pattern2 = @"\] (\d{22})\]";
                                                        Match match2 = Regex.Match(var_references_number, pattern2);

                                                        if (match2.Success)
                                                        {
                                                            string number = match2.Groups[1].Value;

                                                            var_references_number = number;
                                                            if ((var_references_number ?? "").Length == 20)
                                                            {
                                                                var_references_number = var_references_number.Substring(0, 10);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var_references_number = "";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A capture without "]]" is used as the reference as
                                                        // it stands.
                                                        var_references_number = contenidoEntreCorchetes;
                                                        if ((var_references_number ?? "").Length == 20)
                                                        {
                                                            var_references_number = var_references_number.Substring(0, 10);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // Same parsing as the "]" branch with "|" as the delimiter.
                                    // The tracking number is the uppercased text before the first
                                    // "|", the reference follows "MX2|" or "MX2|MX2|", and the
                                    // fallback pattern is "|", a space, 22 digits, "|".
                                    if (TrackingNumberTXT.Text.Contains("||||"))
                                    {
                                        var_tracking_number = TrackingNumberTXT.Text.ToUpper();


                                        int firstIndex = var_tracking_number.IndexOf("|");
                                        int doubleIndex = var_tracking_number.IndexOf("||");
                                        int tripleIndex = var_tracking_number.IndexOf("|||");

                                        // As above, the smallest index is the first single "|".
                                        // For example "abc||||x" gives "ABC".
                                        int minIndex = new[] { firstIndex, doubleIndex, tripleIndex }
                                        .Where(index => index >= 0)
                                        .DefaultIfEmpty(-1)
                                        .Min();

                                        if (minIndex != -1)
                                        {
                                            var_tracking_number = var_tracking_number.Substring(0, minIndex);
                                        }

                                        // The marker is matched on the original text, so the match
                                        // is case-sensitive. Without it the reference stays empty.
                                        if (TrackingNumberTXT.Text.Contains("MX2|") & Carrier_ID.Equals(7))
                                        {
                                            //Hemos detectado un QR.
                                            var_references_number = TrackingNumberTXT.Text;

                                            if (var_references_number.Contains("MX2|MX2|"))
                                            {
                                                // Captures everything after the first "MX2|MX2|" to
                                                // the end of the line. A tail containing "||" is
                                                // then cut at its first "||".
                                                string pattern2 = @"MX2\|MX2\|(.+)";

                                                Match match = Regex.Match(var_references_number, pattern2);

                                                if (match.Success)
                                                {
                                                    string textAfterDelimiter = match.Groups[1].Value;

                                                    if (textAfterDelimiter.Contains("||"))
                                                    {
                                                        string patternAfterDelimiter = @"^(.*?)\|\|";
                                                        Match matchAfterDelimiter = Regex.Match(textAfterDelimiter, patternAfterDelimiter);

                                                        if (matchAfterDelimiter.Success)
                                                        {
                                                            string firstTextAfterDelimiter = matchAfterDelimiter.Groups[1].Value;

                                                            var_references_number = firstTextAfterDelimiter;
                                                            if ((var_references_number ?? "").Length == 20)
                                                            {
                                                                var_references_number = var_references_number.Substring(0, 10);
                                                            }

                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (textAfterDelimiter == "")
                                                        {
                                                            var_references_number = TrackingNumberTXT.Text;
                                                            // Same 22-digit fallback as the "]" branch. With no
                                                            // match, the reference stays the full scan.
                                                            string pattern = @"\| (\d{22})\|";

                                                            Match match2 = Regex.Match(var_references_number, pattern);

                                                            if (match2.Success)
                                                            {
                                                                string number = match2.Groups[1].Value;

                                                                var_references_number = number;
                                                                if ((var_references_number ?? "").Length == 20)
                                                                {
                                                                    var_references_number = var_references_number.Substring(0, 10);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var_references_number = textAfterDelimiter;
                                                            if ((var_references_number ?? "").Length == 20)
                                                            {
                                                                var_references_number = var_references_number.Substring(0, 10);
                                                            }
                                                        }

                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // The lazy group stops at the first "||||" after
                                                // "MX2|". For example "MX2|R7||Z||||" captures
                                                // "R7||Z", which the next step cuts to "R7".
                                                string pattern = @"MX2\|(.*?)\|\|\|\|";

                                                Match match = Regex.Match(var_references_number, pattern);

                                                if (match.Success)
                                                {
                                                    string contenidoEntreCorchetes = match.Groups[1].Value;

                                                    if (contenidoEntreCorchetes.Contains("||"))
                                                    {
                                                        string patternDespuesDuplicados = @"^(.*?)\|\|";

                                                        Match matchDespuesDuplicados = Regex.Match(contenidoEntreCorchetes, patternDespuesDuplicados);

                                                        if (matchDespuesDuplicados.Success)
                                                        {
                                                            string firstTextAfterDelimiter = matchDespuesDuplicados.Groups[1].Value;

                                                            var_references_number = firstTextAfterDelimiter;
                                                            if ((var_references_number ?? "").Length == 20)
                                                            {
                                                                var_references_number = var_references_number.Substring(0, 10);
                                                            }

                                                        }
                                                        else
                                                        {
                                                            // Empties the reference when the inner pattern does
                                                            // not match, as in the "]" branch.
                                                            var_references_number = "";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // An empty capture falls back to the 22-digit
                                                        // pattern and clears the reference if that finds
                                                        // nothing.
                                                        if (contenidoEntreCorchetes == "")
                                                        {
                                                            var_references_number = TrackingNumberTXT.Text;
                                                            string pattern2 = @"\| (\d{22})\|";

                                                            Match match2 = Regex.Match(var_references_number, pattern2);

                                                            if (match2.Success)
                                                            {
                                                                string number = match2.Groups[1].Value;

                                                                var_references_number = number;
                                                                if ((var_references_number ?? "").Length == 20)
                                                                {
                                                                    var_references_number = var_references_number.Substring(0, 10);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                var_references_number = "";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var_references_number = contenidoEntreCorchetes;
                                                            if ((var_references_number ?? "").Length == 20)
                                                            {
                                                                var_references_number = var_references_number.Substring(0, 10);
                                                            }
                                                        }
                                                    }
                                                }

                                            }
                                        }

                                    }
                                    else
                                    {
                                        //Guia sin QR

                                        if (TrackingNumberTXT.Text.Length != 22)
                                        {
                                            // A scan without either four-delimiter run must be
                                            // exactly 22 characters. Any other length stops here,
                                            // before any remote call.
                                            throw new Exception("Guia Invalida");
                                        }

                                        // The uppercased scan is both the tracking number stored
                                        // in the manifest and the key for the evidence lookup.
                                        var_tracking_number = TrackingNumberTXT.Text.ToUpper();
                                        //********Se extrae la lectura del pdf de la guia de Mercado libre para extraer el tracking number 22 ME**********
                                        WPF.clsConexion cn = new WPF.clsConexion();
                                        // Both helpers share one new connection object. The string
                                        // returned by GetEvidence is passed to
                                        // ExtractTrackingFromPdf to obtain the reference.
                                        Estafeta _rastreoMercadoLibre = new Estafeta(cn);
                                        Repairs.Service.AppService _AppService = new Repairs.Service.AppService(cn);

                                        // An empty evidence is retried once after a one-second pause
                                        // that blocks the UI thread. A second empty result aborts
                                        // the scan with "Si información".
                                        string evidencia_base64 = _rastreoMercadoLibre.GetEvidence(var_tracking_number);
                                        if (string.IsNullOrEmpty(evidencia_base64))
                                        {
                                            System.Threading.Thread.Sleep(1000);
                                            evidencia_base64 = _rastreoMercadoLibre.GetEvidence(var_tracking_number);
                                        }
                                        if (string.IsNullOrEmpty(evidencia_base64))
                                        {
                                            throw new Exception("Si información");
                                        }

                                        // Only Item1 of the returned tuple is used, and it becomes
                                        // the reference.
                                        var trackingInfo = _AppService.ExtractTrackingFromPdf(evidencia_base64);

                                        string TrackingNumber = trackingInfo.Item1;
                                        // An empty value, or the bare label "referencia:", counts
                                        // as no reference and rejects the scan. The comparison is
                                        // in lower case, so "Referencia:" also matches.
                                        if (string.IsNullOrEmpty(TrackingNumber) || TrackingNumber.ToLower() == "referencia:")
                                        {
                                            throw new Exception("Si información");
                                        }

                                        // Same 20-to-10 truncation as in the other branches. Any
                                        // other length is kept whole.
                                        if (TrackingNumber.Length == 20)
                                        {
                                            var_references_number = TrackingNumber;
                                            var_references_number = var_references_number.Substring(0, 10);
                                        }
                                        else
                                        {
                                            var_references_number = TrackingNumber;
                                        }
                                    }
                                }


                                break;
                            }
                        case 5:
                            {

                                // Accepts 10 or 21 characters unchanged and sets no reference, so
                                // the scan syncs through sincroniza.
                                if (TrackingNumberTXT.Text.Length != 10 & TrackingNumberTXT.Text.Length != 21) throw new Exception("Guia Invalida");


                                var_tracking_number = TrackingNumberTXT.Text;
                                var_references_number = "";
                                break;
                            }
                        case 6:
                            {
                                //Guia Estafeta
                                if (TrackingNumberTXT.Text.Length == 30)
                                {
                                    // A 30-character scan keeps the 8 characters at positions 1 to
                                    // 8, dropping the first character and everything after
                                    // position 8. An 8-character scan is used unchanged.
                                    var_tracking_number = TrackingNumberTXT.Text.Substring(1, 8);
                                    var_references_number = "";
                                }
                                else
                                {
                                    if (TrackingNumberTXT.Text.Length == 8)
                                    {
                                        var_tracking_number = TrackingNumberTXT.Text;
                                        var_references_number = "";
                                    }
                                    else
                                    {
                                        throw new Exception("Guia Invalida");
                                    }
                                }
                                break;
                            }
                        case 15:
                            {
                                //Guia Paquetexpress

                                MatchCollection matches = Regex.Matches(TrackingNumberTXT.Text, @"\b\d{11}\b");
                                // \b\d{11}\b matches only a run of exactly 11 digits not touching
                                // other letters or digits. "X 12345678901 Y" yields 12345678901,
                                // while a 12-digit run or digits joined to letters do not match.
                                // The first match is taken.
                                if (matches.Count <= 0) throw new Exception("Guia Invalida");
                                var_tracking_number = matches[0].Value;
                                var_references_number = "";
                                break;
                            }
                        case 13:
                            {
                                //Guia Senda
                                if (TrackingNumberTXT.Text.Length != 14 & TrackingNumberTXT.Text.Length != 20 & TrackingNumberTXT.Text.Length != 13 && TrackingNumberTXT.Text.Length != 11) throw new Exception("Guia Invalida");


                                // The allowed lengths are 11, 13, 14 and 20, and mixing & with &&
                                // gives the same boolean result. A 20-character scan is cut to its
                                // first 14 characters and written back into the box before
                                // uppercasing.
                                if (TrackingNumberTXT.Text.Length > 14) TrackingNumberTXT.Text = TrackingNumberTXT.Text.Substring(0, 14);


                                var_tracking_number = TrackingNumberTXT.Text.ToUpper();
                                var_references_number = "";
                                break;
                            }
                        case 18:
                            {
                                //Guia Gin
                                int firstIndex = 0;

                                // Walks backwards to find the last non-digit. firstIndex becomes
                                // its 1-based position, which is also the 0-based start of the
                                // digits after it. For "AB12345" the loop stops at i = 2 ("B"),
                                // and Substring(2) leaves "12345". If every character is a digit,
                                // firstIndex stays 0 and the text is kept whole.
                                for (int i = TrackingNumberTXT.Text.Length; i >= 1; i--)
                                {
                                    int value = 0;
                                    bool success = int.TryParse(TrackingNumberTXT.Text[i - 1].ToString(), out value);
                                    if (success == false)
                                    {

                                        firstIndex = i;
                                        break;
                                    }
                                }

                                // The trailing digits are written back into the box, and the
                                // 3-character minimum applies to them alone, so "AB12" becomes
                                // "12" and is rejected.
                                TrackingNumberTXT.Text = TrackingNumberTXT.Text.Substring(firstIndex);

                                if (TrackingNumberTXT.Text.Length < 3) throw new Exception("Guia Invalida");

                                var_tracking_number = TrackingNumberTXT.Text.Trim();
                                var_references_number = "";
                                break;
                            }
                        case 28:
                            {
                                //Guia Kangu


                                if (TrackingNumberTXT.Text.Length == 32)
                                {
                                    var_tracking_number = TrackingNumberTXT.Text;

                                    // A 32-character scan is regrouped 8-4-4-4-12 with hyphens
                                    // into 36 characters. For example
                                    // 0123456789abcdef0123456789abcdef becomes
                                    // 01234567-89ab-cdef-0123-456789abcdef.
                                    var_tracking_number = var_tracking_number.Substring(0, 8) + "-" + var_tracking_number.Substring(8, 4) + "-" + var_tracking_number.Substring(12, 4) + "-" + var_tracking_number.Substring(16, 4) + "-" + var_tracking_number.Substring(20, 12);
                                    var_references_number = "";
                                }
                                else
                                {
                                    if (TrackingNumberTXT.Text.Length == 36)
                                    {
                                        // A 36-character scan is kept at its length, and every
                                        // apostrophe becomes a hyphen. Any length other than 32 or
                                        // 36 is rejected.
                                        var_tracking_number = TrackingNumberTXT.Text.Replace("'", "-");
                                        var_references_number = "";
                                    }
                                    else throw new Exception("Guia Invalida");
                                }

                                break;
                            }
                        case 42:
                            {
                                //Guia A Más
                                if (TrackingNumberTXT.Text.Length < 3) throw new Exception("Guia Invalida");

                                // With an apostrophe, apostrophes become hyphens and line feeds
                                // are removed; without one, only surrounding whitespace is
                                // trimmed. Either way the reference equals the tracking number,
                                // and carrier 42 goes to sincronizaReferencia regardless.
                                if (TrackingNumberTXT.Text.Contains("'"))
                                {
                                    //Obtenemos el numero de paquete
                                    var_tracking_number = TrackingNumberTXT.Text.Replace("'", "-").Replace("\n", "");
                                    var_references_number = var_tracking_number;

                                }
                                else
                                {
                                    var_tracking_number = TrackingNumberTXT.Text.Trim();
                                    var_references_number = var_tracking_number;

                                }
                                break;
                            }
                        case 55:
                            {
                                //Guia Amas

                                if (TrackingNumberTXT.Text.Length < 3) throw new Exception("Guia Invalida");

                                var_tracking_number = TrackingNumberTXT.Text.Trim();
                                // After trimming, every "!" and "%" is removed, so "!AB%12"
                                // becomes "AB12". The length check ran on the raw text, so the
                                // cleaned value can be shorter than 3.
                                var_tracking_number = var_tracking_number.Replace("!", "").Replace("%", "");
                                var_references_number = var_tracking_number;
                                break;
                            }

                        default:
                            {
                                // Any other carrier id is accepted as typed when it has more than
                                // five characters, with no reference.
                                if (TrackingNumberTXT.Text.Length <= 5) throw new Exception("Guia Invalida");


                                var_tracking_number = TrackingNumberTXT.Text;
                                var_references_number = "";
                                break;
                            }
                    }

                    // _validTrackingNumber returns true only when no return_manifest row in any
                    // batch has this tracking number, so a guide can be received once overall. The
                    // check and the insert are separate statements.
                    if (!_validTrackingNumber(var_tracking_number)) throw new Exception("Guia Duplicada");
                    WPF.clsConexion cn_final = new WPF.clsConexion();

                    // date_sync and id_return start as NULL, and date_created comes from the
                    // database clock through NOW(). All values are bound as parameters.
                    cn_final.EjecutaConsulta("INSERT INTO return_manifest (batch, carrier_id, warehouse_id, user_id, date_created, date_sync, trackingnumber_return, id_return) VALUES (@batch, @carrier_id, @warehouse_id, @user_id, NOW(), NULL, @trackingnumber_return, NULL)", new MySqlParameter[] { new MySqlParameter("@batch", batch), new MySqlParameter("@carrier_id", Carrier_ID), new MySqlParameter("@warehouse_id", warehouse_id), new MySqlParameter("@user_id", User_ID), new MySqlParameter("@trackingnumber_return", var_tracking_number) }, CommandType.Text);

                    // Scans with a reference, and every carrier 1 or 42 scan, go to the stored
                    // procedure that also takes the reference; the rest use the plain one. Each
                    // path adds one grid row, and the total is then recounted from the grid.
                    if (var_references_number != "" || Carrier_ID == 42 || Carrier_ID == 1)
                    {
                        sincronizaReferencia(var_tracking_number, var_references_number);
                        _getTotalShipmentManifest();
                    }
                    else
                    {
                        sincroniza(var_tracking_number);
                        _getTotalShipmentManifest();
                    }


                    // Reached only on success. The box is cleared and refocused so the scanner can
                    // send the next guide.
                    TrackingNumberTXT.Text = "";
                    TrackingNumberTXT.Focus();
                }
            }
            catch (Exception ex)
            {
                // Background play lets the handler return while the alarm sounds. The label gets
                // the exception's message, which is either the Spanish text thrown above or a
                // library message for unexpected failures.
                audio.Play(Properties.Resources.SmokeAlarm, AudioPlayMode.Background);
                ErrorLbl.Text = "";
                ErrorLbl.Text = ex.Message;
                TrackingNumberTXT.Text = string.Empty;
                TrackingNumberTXT.Focus();
            }
        }

        /// <summary>
        /// Runs SP_ReturnRecepcionSyncII_New for one guide in the current batch, then reads its
        /// reason detail and sync info to build one grid row of guide, reason, seller SKU and
        /// quantity. The procedure call and the two reads sit outside the try, so their exceptions
        /// reach the caller's catch after the manifest row is already inserted.
        /// </summary>
        public void sincronizaReferencia(string var_tracking_number, string var_references_number)
        {
            MerchantBLLWPF.Modelos.clsConexion cn = new MerchantBLLWPF.Modelos.clsConexion();
            string reason_name = "";
            string seller_sku = "";
            string quantity = "0";
            List<string[]> filas_sincronizacion = new List<string[]>(); // Para guardar las filas

            string batch = BatchTxt.Text;

            // A copy of the guide for the grid. The parameter var_tracking_number is reused below
            // to hold id_return.
            string var_tracking_number_2 = var_tracking_number;
            // Parameters bind by name to the procedure's in_batch, in_guia, var_user_id and
            // var_numberReferences.
            cn.EjecutaConsulta("SP_ReturnRecepcionSyncII_New", new MySqlParameter[] { new MySqlParameter("in_batch", MySqlDbType.VarChar) { Value = batch }, new MySqlParameter("in_guia", MySqlDbType.VarChar) { Value = var_tracking_number_2 }, new MySqlParameter("var_user_id", MySqlDbType.Int32) { Value = User_ID }, new MySqlParameter("var_numberReferences", MySqlDbType.VarChar) { Value = var_references_number } }, CommandType.StoredProcedure);

            // Both reads run after the procedure, so they see whatever it wrote for this guide and
            // batch.
            var get_reason_detail = recepcionPaquete.GetReasonDetail(var_tracking_number_2);
            var get_info_sync = recepcionPaquete.GetInfoSync(batch, var_tracking_number_2);

            try
            {
                //get_reason_detail datatable.rows.count sea mayor a 0 y datatable != null sea diferente de vacio lo siguiente
                if (get_reason_detail.Rows.Count > 0 && get_reason_detail != null && get_reason_detail.Rows[0][0].ToString() != "")
                {
                    // Only the first row is read, and its first column must be non-empty for the
                    // detail to be used.
                    reason_name = get_reason_detail.Rows[0]["reason_name"].ToString();
                    seller_sku = get_reason_detail.Rows[0]["seller_sku"].ToString();
                    quantity = get_reason_detail.Rows[0]["quantity"].ToString();
                }
                else
                { //En caso de que el datatable.rows.count sea igual a 0 o datatable==null ejecuta lo siguiente
                    // Without a usable reason row, the reason becomes "No Sincroniza" with blank
                    // SKU and quantity. The row can still count as synced if id_return is found
                    // below.
                    reason_name = "No Sincroniza";
                    seller_sku = "";
                    quantity = "";
                }

                //Obtiene return_id de la consulta
                if (get_info_sync.Rows.Count > 0 && get_info_sync != null && get_info_sync.Rows[0][0].ToString() != "")
                {
                    // A non-empty id_return in the first sync-info row marks the guide as synced.
                    var_tracking_number = get_info_sync.Rows[0]["id_return"].ToString();
                }
                else
                {
                    var_tracking_number = "";
                }

                // When sync-info rows exist, the grid shows the reason detail if id_return was
                // found, and a "No Sincroniza" row with "---" placeholders otherwise.
                if (get_info_sync.Rows.Count > 0 && get_info_sync != null)
                {
                    if (var_tracking_number != "")
                    {
                        filas_sincronizacion.Add(new string[] { var_tracking_number_2, reason_name, seller_sku, quantity });
                    }
                    else
                    {
                        filas_sincronizacion.Add(new string[] { var_tracking_number_2, "No Sincroniza", "---", "---" });
                    }
                }
                else
                {
                    //tabla temporal
                    DataTable dt_2 = recepcionPaquete.Sync(batch, var_tracking_number_2);
                    // Without sync-info rows, recepcionPaquete.Sync is asked instead, and its
                    // first row's id_return decides the same two outcomes.
                    string id_return = dt_2.Rows[0]["id_return"].ToString();

                    if (dt_2.Rows.Count > 0 && id_return != "")
                    {
                        filas_sincronizacion.Add(new string[] { var_tracking_number_2, reason_name, seller_sku, quantity });
                    }
                    else
                    {
                        filas_sincronizacion.Add(new string[] { var_tracking_number_2, "No Sincroniza", "---", "---" });
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while reading the results still adds a "No Sincroniza" row, so a
                // call that gets past the procedure adds exactly one grid row.
                filas_sincronizacion.Add(new string[] { var_tracking_number_2, "No Sincroniza", "---", "---" });
            }
            // Positional add: the four strings fill the tracking number, reason, seller SKU and
            // quantity columns in that order.
            foreach (var filaSync in filas_sincronizacion)
                gridDevoluciones.Rows.Add(filaSync);
        }

        /// <summary>
        /// Same flow as sincronizaReferencia, but it calls SP_ReturnRecepcionSyncII with no
        /// reference parameter. It handles scans without a reference from carriers other than 1 and
        /// 42. A change to the row-building rules must be made in both methods to keep the grid
        /// consistent.
        /// </summary>
        public void sincroniza(string var_tracking_number)
        {
            MerchantBLLWPF.Modelos.clsConexion cn = new MerchantBLLWPF.Modelos.clsConexion();
            string reason_name = "";
            string seller_sku = "";
            string quantity = "0";
            List<string[]> filas_sincronizacion = new List<string[]>(); // Para guardar las filas de sincronizacion

            string batch = BatchTxt.Text;
            // Kept for the grid, since the parameter is overwritten with id_return below.
            string var_tracking_number_2 = var_tracking_number;

            // Three parameters only: in_batch, in_guia and var_user_id.
            cn.EjecutaConsulta("SP_ReturnRecepcionSyncII", new MySqlParameter[] { new MySqlParameter("in_batch", MySqlDbType.VarChar) { Value = batch }, new MySqlParameter("in_guia", MySqlDbType.VarChar) { Value = var_tracking_number_2 }, new MySqlParameter("var_user_id", MySqlDbType.Int32) { Value = User_ID } }, CommandType.StoredProcedure);

            var get_reason_detail = recepcionPaquete.GetReasonDetail(var_tracking_number_2);
            var get_info_sync = recepcionPaquete.GetInfoSync(batch,var_tracking_number_2);

            try
            {
                //get_reason_detail datatable.rows.count sea mayor a 0 y datatable != null sea diferente de vacio lo siguiente
                if (get_reason_detail.Rows.Count > 0 && get_reason_detail != null && get_reason_detail.Rows[0][0].ToString() != "")
                {
                    reason_name = get_reason_detail.Rows[0]["reason_name"].ToString();
                    seller_sku = get_reason_detail.Rows[0]["seller_sku"].ToString();
                    quantity = get_reason_detail.Rows[0]["quantity"].ToString();
                }
                else
                { //En caso de que el datatable.rows.count sea igual a 0 o datatable==null ejecuta lo siguiente
                    reason_name = "No Sincroniza";
                    seller_sku = "";
                    quantity = "";
                }

                //Obtiene return_id de la consulta
                if (get_info_sync.Rows.Count > 0 && get_info_sync != null && get_info_sync.Rows[0][0].ToString() != "")
                {
                    // A non-empty id_return here marks the guide as synced, as in
                    // sincronizaReferencia.
                    var_tracking_number = get_info_sync.Rows[0]["id_return"].ToString();
                }
                else
                {
                    var_tracking_number = "";
                }

                if (get_info_sync.Rows.Count > 0 && get_info_sync != null)
                {
                    if (var_tracking_number != "")
                    {
                        filas_sincronizacion.Add(new string[] { var_tracking_number_2, reason_name, seller_sku, quantity });
                    }
                    else
                    {
                        filas_sincronizacion.Add(new string[] { var_tracking_number_2, "No Sincroniza", "---", "---" });
                    }
                }
                else
                {
                    // Fallback used when sync info is empty, with the same two outcomes as in
                    // sincronizaReferencia.
                    DataTable dt_2 = recepcionPaquete.Sync(batch, var_tracking_number_2);
                    string id_return = dt_2.Rows[0]["id_return"].ToString();

                    if (dt_2.Rows.Count > 0 && id_return != "")
                    {
                        filas_sincronizacion.Add(new string[] { var_tracking_number_2, reason_name, seller_sku, quantity });
                    }
                    else
                    {
                        filas_sincronizacion.Add(new string[] { var_tracking_number_2, "No Sincroniza", "---", "---" });
                    }
                }
            }
            catch (Exception)
            {
                // Any read failure still yields one "No Sincroniza" row.
                filas_sincronizacion.Add(new string[] { var_tracking_number_2, "No Sincroniza", "---", "---" });
            }

            foreach (var filaSync in filas_sincronizacion)
                gridDevoluciones.Rows.Add(filaSync);
        }

        /// <summary>
        /// Returns true when the guide is new, meaning COUNT(id) over all of return_manifest,
        /// regardless of batch, is 0. A null argument is searched as an empty string. An empty
        /// result table counts as not new, which the caller reports as "Guia Duplicada".
        /// </summary>
        private bool _validTrackingNumber(object tracking_number)
        {
            MerchantBLLWPF.Modelos.clsConexion cn = new MerchantBLLWPF.Modelos.clsConexion();
            DataTable dtManifiestoEnvio = cn.TraeDataTable("SELECT COUNT(id) FROM return_manifest WHERE trackingnumber_return = @trackingnumber_return", new MySqlParameter[] { new MySqlParameter("@trackingnumber_return", tracking_number != null ? tracking_number.ToString() : "") }, CommandType.Text);
            if (dtManifiestoEnvio.Rows.Count == 0) return false;
            // COUNT without GROUP BY returns one row, and its text is parsed, so "0" gives true
            // and "1" gives false.
            return int.Parse(dtManifiestoEnvio.Rows[0][0].ToString()) <= 0;
        }

        /// <summary>
        /// N0 adds group separators, so 1234 shows as "1,234" under an English culture.
        /// </summary>
        private void _getTotalShipmentManifest()
        {
            TotalCountTXT.Text = gridDevoluciones.Rows.Count.ToString("N0");
        }

        /// <summary>
        /// Clears the grid, count and error label, and issues a fresh batch code the same way as
        /// the Load handler, so later scans go into a new batch. OKLbl and the dropdown selections
        /// are left unchanged.
        /// </summary>
        private void _restart()
        {
            TotalCountTXT.Text = "0";
            gridDevoluciones.Rows.Clear();
            ErrorLbl.Text = "";

            int numero = 0;
            var rnd = new Random();
            numero = rnd.Next(10000, 99999); // 5-digit random number
            BatchTxt.Text = numero + System.DateTime.Now.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread. It reads the batch code and carrier text from the
        /// controls, then selects the batch's manifest rows joined to carrier, warehouse and user
        /// names. The inner joins leave out rows whose ids have no match. A query failure reaches
        /// bwSincroniza_RunWorkerCompleted as e.Error.
        /// </summary>
        private void bwSincroniza_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            string batch = BatchTxt.Text;
            string carrier = CarrierListCB.Text;

            MerchantBLLWPF.Modelos.clsConexion cn = new MerchantBLLWPF.Modelos.clsConexion();
            DataTable dtManifiestoEnvio = cn.TraeDataTable("SELECT "
                         + "trackingnumber_return aS tracking_number,"
                         + "a.carrier_id,"
                         + "b.carrier_name,"
                         + "a.batch,"
                         + "c.reference,"
                         + "d.user_name,"
                         + "a.date_created,"
                         + "'' aS date_printed "
                         + "FROM "
                         + "return_manifest AS a "
                         + "INNER JOIN carrier AS b ON a.carrier_id = b.carrier_id "
                         + "INNER JOIN warehouse AS c ON a.warehouse_id = c.warehouse_id "
                         + "INNER JOIN `user` AS d ON a.user_id = d.user_id WHERE a.batch = @batch", new MySqlParameter[] { new MySqlParameter("@batch", batch) }, CommandType.Text);
        }

        /// <summary>
        /// Requests a new access token using the active m_configuration_apis row for the given
        /// endpoint name, and stores it through mldFedex.upd_Token. It returns false on any
        /// exception, including a missing configuration row, an unknown method name or a non-JSON
        /// body. Otherwise it returns true, whether or not the status was OK.
        /// </summary>
        public bool RefresToken(string nomEnpointRefresh)
        {
            WPF.FedexModels fedexModels = new WPF.FedexModels();
            WPF.mldFedex fedex = new WPF.mldFedex();
            WPF.clsConexion cn = new WPF.clsConexion();
            try
            {
                DataTable dt = cn.TraeDataTable("SELECT * FROM m_configuration_apis WHERE nombreEndpoint = @nombreEndpoint and activo = 1;", new MySqlParameter[] { new MySqlParameter("@nombreEndpoint", nomEnpointRefresh) }, CommandType.Text);
                fedexModels.url = dt.Rows[0]["url"].ToString();
                fedexModels.Method = dt.Rows[0]["method_type"].ToString();
                fedexModels.Params_key = dt.Rows[0]["params_key"].ToString();
                fedexModels.Params_value = dt.Rows[0]["params_values"].ToString();
                fedexModels.Class_Response = dt.Rows[0]["class_response"].ToString();

                Dictionary<string, string> paramsDict = new Dictionary<string, string>();

                // params_key and params_values are "|"-separated lists paired by index, so "a|b"
                // with "1|2" gives {a: 1, b: 2}. A repeated key, or fewer values than keys, throws
                // and makes the method return false.
                string[] Params_key = fedexModels.Params_key.Split('|');
                string[] Params_value = fedexModels.Params_value.Split('|');

                for (int i = 0; i < Params_key.Length; i++)
                {
                    string key = Params_key[i];
                    string value = Params_value[i];
                    paramsDict.Add(key, value);
                }
                // The method name from the table is parsed into RestSharp.Method ignoring case, so
                // "post" and "POST" both work. No headers are sent, only the parameter dictionary.
                var response = WPF.UtilsHelper.ApiManager(fedexModels.url, (RestSharp.Method)Enum.Parse(typeof(RestSharp.Method), fedexModels.Method, true), null, paramsDict);
                // The body is deserialized before the status is checked, so an unparsable body
                // ends in the catch.
                var responseFedex = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(response.Content);
                if (response.StatusDescription == "OK")
                {
                    var token = responseFedex["access_token"].ToString();
                    // The stored value packs the authorization value and the content type
                    // separated by "|", for example "Bearer XYZ|application/json".
                    token = "Bearer " + token + "|application/json";
                    fedex.upd_Token(token);
                }
                return true;    
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Calls the Fedex tracking endpoint described by the ENDPOINT_FEDEX_TRACKING row and
        /// returns the value GetFedex extracts, or "" on any exception or non-OK, non-Unauthorized
        /// status. renovado is true on the one call repeated after a token refresh.
        /// </summary>
        public string MDOFedex(string trackingNumber, bool renovado = false)
        {
            // Each call creates a new connection and reads the ENDPOINT_FEDEX_TRACKING
            // configuration again, including the repeated call after a token refresh.
            WPF.FedexModels fedexModels = new WPF.FedexModels();
            WPF.mldFedex fedex = new WPF.mldFedex();
            WPF.clsConexion cn = new WPF.clsConexion();
            string response_1 = "";

            try
            {
                DataTable dt = cn.TraeDataTable("SELECT * FROM m_configuration_apis WHERE nombreEndpoint = 'ENDPOINT_FEDEX_TRACKING' and activo = 1;");
                fedexModels.url = dt.Rows[0]["url"].ToString();
                fedexModels.Method = dt.Rows[0]["method_type"].ToString();
                fedexModels.Header_key = dt.Rows[0]["header_key"].ToString();
                fedexModels.Header_value = dt.Rows[0]["header_values"].ToString();
                fedexModels.Body_template = dt.Rows[0]["body_template"].ToString();
                fedexModels.Body_key = dt.Rows[0]["body_key"].ToString();
                fedexModels.Class_Response = dt.Rows[0]["class_response"].ToString();
                // The body_key column is read, then replaced by the tracking number, which is what
                // fills the template.
                fedexModels.Body_key = trackingNumber;

                Dictionary<string, string> dichHeader = new Dictionary<string, string>();
                Dictionary<string, string> paramsDict = new Dictionary<string, string>();

                // Header names and values are "|"-separated lists paired by index into dichHeader.
                // paramsDict stays empty for this call.
                string[] headerKeys = fedexModels.Header_key.Split('|');
                string[] headerValues = fedexModels.Header_value.Split('|');

                for (int i = 0; i < headerKeys.Length; i++)
                {
                    string key = headerKeys[i];
                    string value = headerValues[i];
                    dichHeader.Add(key, value);
                }

                // Every "#trackingNumber" in the template becomes the quoted number. For example
                // '{"id": #trackingNumber}' with 123456789012 becomes '{"id": "123456789012"}'.
                string template = fedexModels.Body_template.Replace("#trackingNumber", "\"" + fedexModels.Body_key + "\"");
                // class_response must be a type name that Type.GetType can resolve. The response
                // body is deserialized into that type and handed to GetFedex.
                Type resultType = Type.GetType(fedexModels.Class_Response);
                var response = WPF.UtilsHelper.ApiManager(fedexModels.url, (RestSharp.Method)Enum.Parse(typeof(RestSharp.Method), fedexModels.Method, true), dichHeader, paramsDict, template);
                var deserializedResponse = Newtonsoft.Json.JsonConvert.DeserializeObject(response.Content, resultType);
                string prueba = deserializedResponse.ToString();
                if (response.StatusDescription == "OK")
                {
                    if (deserializedResponse != null)
                    {
                        response_1 = fedex.GetFedex(deserializedResponse);
                    }
                }
                else if (response.StatusDescription == "Unauthorized" && !renovado)
                {
                    // On Unauthorized, the token is refreshed and the call repeated once. An
                    // Unauthorized answer to the repeated call gives "".
                    RefresToken("ENDPOINT_TOKEN_FEDEX");
                    // The repeated call passes renovado = true, so the recursion goes at most one
                    // level deep.
                    response_1 = MDOFedex(trackingNumber, true);
                }
                return response_1;
            }
            catch
            {
                return "";
            }
        }



        /// <summary>
        /// Runs on the UI thread after the worker ends. On success the form is reset for a new
        /// batch. A worker exception is rethrown into the local catch only so it can be shown in a
        /// message box, and the grid, batch and count are then kept. The finally block brings the
        /// grid back in both cases.
        /// </summary>
        private void bwSincroniza_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    // limpiamos el formulario
                    _restart();
                }
                else
                    throw e.Error;
            }
            catch (Exception ex)
            {
                RadMessageBox.ShowInTaskbar = true;
                RadMessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            finally
            {
                wbEspera.Visible = false;
                gridDevoluciones.Visible = true;
            }
        }

        /// <summary>
        /// Releases the designer components container, if one exists, before the base form's own
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. It creates the scan box, the warehouse and carrier dropdowns
        /// bound through their id value members, the read-only batch box, the count box, and the
        /// grid with four read-only columns that the sync methods fill by position. It also wires
        /// the Load, KeyPress, Click and worker events that drive the form, and the waiting bar
        /// starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecepcionPaquete));
            this.GroupBox2 = new System.Windows.Forms.GroupBox();
            this.gridDevoluciones = new Telerik.WinControls.UI.RadGridView();
            this.wbEspera = new Telerik.WinControls.UI.RadWaitingBar();
            this.waitingBarIndicatorElement2 = new Telerik.WinControls.UI.WaitingBarIndicatorElement();
            this.waitingBarIndicatorElement1 = new Telerik.WinControls.UI.WaitingBarIndicatorElement();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.Label2 = new Telerik.WinControls.UI.RadLabel();
            this.Label1 = new Telerik.WinControls.UI.RadLabel();
            this.OKLbl = new Telerik.WinControls.UI.RadLabel();
            this.CarrierListCB = new Telerik.WinControls.UI.RadDropDownList();
            this.WarehouseIdCB = new Telerik.WinControls.UI.RadDropDownList();
            this.BatchTxt = new Telerik.WinControls.UI.RadTextBox();
            this.ErrorLbl = new Telerik.WinControls.UI.RadLabel();
            this.TotalCountTXT = new Telerik.WinControls.UI.RadTextBox();
            this.cmdCerrar = new Telerik.WinControls.UI.RadButton();
            this.TrackingNumberTXT = new Telerik.WinControls.UI.RadTextBox();
            this.bwSincroniza = new System.ComponentModel.BackgroundWorker();
            this.GroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDevoluciones)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDevoluciones.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wbEspera)).BeginInit();
            this.GroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OKLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CarrierListCB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarehouseIdCB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BatchTxt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorLbl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TotalCountTXT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdCerrar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrackingNumberTXT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // GroupBox2
            // 
            this.GroupBox2.Controls.Add(this.gridDevoluciones);
            this.GroupBox2.Controls.Add(this.wbEspera);
            this.GroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GroupBox2.Location = new System.Drawing.Point(0, 159);
            this.GroupBox2.Name = "GroupBox2";
            this.GroupBox2.Size = new System.Drawing.Size(1133, 383);
            this.GroupBox2.TabIndex = 9;
            this.GroupBox2.TabStop = false;
            this.GroupBox2.Text = "Manifiesto";
            // 
            // gridDevoluciones
            // 
            this.gridDevoluciones.AutoScroll = true;
            this.gridDevoluciones.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDevoluciones.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.gridDevoluciones.Location = new System.Drawing.Point(3, 18);
            // 
            // 
            // 
            this.gridDevoluciones.MasterTemplate.AllowAddNewRow = false;
            this.gridDevoluciones.MasterTemplate.AllowDeleteRow = false;
            this.gridDevoluciones.MasterTemplate.AllowEditRow = false;
            this.gridDevoluciones.MasterTemplate.AutoGenerateColumns = false;
            this.gridDevoluciones.MasterTemplate.AutoSizeColumnsMode = Telerik.WinControls.UI.GridViewAutoSizeColumnsMode.Fill;
            gridViewTextBoxColumn1.FieldName = "carrier_name";
            gridViewTextBoxColumn1.HeaderText = "Tracking number";
            gridViewTextBoxColumn1.Name = "carrier_name";
            gridViewTextBoxColumn1.ReadOnly = true;
            gridViewTextBoxColumn1.Width = 263;
            gridViewTextBoxColumn2.HeaderText = "Razon";
            gridViewTextBoxColumn2.Name = "reason_detail";
            gridViewTextBoxColumn2.Width = 409;
            gridViewTextBoxColumn3.HeaderText = "SellerSku";
            gridViewTextBoxColumn3.Name = "seller_sku";
            gridViewTextBoxColumn3.Width = 366;
            gridViewTextBoxColumn4.HeaderText = "Cantidad";
            gridViewTextBoxColumn4.Name = "quantity";
            gridViewTextBoxColumn4.Width = 91;
            this.gridDevoluciones.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4});
            this.gridDevoluciones.MasterTemplate.EnableAlternatingRowColor = true;
            this.gridDevoluciones.MasterTemplate.EnableGrouping = false;
            this.gridDevoluciones.MasterTemplate.HorizontalScrollState = Telerik.WinControls.UI.ScrollState.AlwaysShow;
            this.gridDevoluciones.MasterTemplate.SelectionMode = Telerik.WinControls.UI.GridViewSelectionMode.CellSelect;
            this.gridDevoluciones.MasterTemplate.ShowFilteringRow = false;
            this.gridDevoluciones.MasterTemplate.ShowRowHeaderColumn = false;
            this.gridDevoluciones.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.gridDevoluciones.Name = "gridDevoluciones";
            this.gridDevoluciones.ReadOnly = true;
            this.gridDevoluciones.ShowGroupPanel = false;
            this.gridDevoluciones.Size = new System.Drawing.Size(1127, 362);
            this.gridDevoluciones.TabIndex = 4;
            // 
            // wbEspera
            // 
            this.wbEspera.Location = new System.Drawing.Point(354, 145);
            this.wbEspera.Name = "wbEspera";
            this.wbEspera.Size = new System.Drawing.Size(320, 24);
            this.wbEspera.TabIndex = 0;
            this.wbEspera.Visible = false;
            this.wbEspera.WaitingIndicators.Add(this.waitingBarIndicatorElement2);
            this.wbEspera.WaitingIndicators.Add(this.waitingBarIndicatorElement1);
            // 
            // waitingBarIndicatorElement2
            // 
            this.waitingBarIndicatorElement2.Name = "waitingBarIndicatorElement2";
            this.waitingBarIndicatorElement2.StretchHorizontally = false;
            // 
            // waitingBarIndicatorElement1
            // 
            this.waitingBarIndicatorElement1.Name = "waitingBarIndicatorElement1";
            this.waitingBarIndicatorElement1.StretchHorizontally = false;
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.Label2);
            this.GroupBox1.Controls.Add(this.Label1);
            this.GroupBox1.Controls.Add(this.OKLbl);
            this.GroupBox1.Controls.Add(this.CarrierListCB);
            this.GroupBox1.Controls.Add(this.WarehouseIdCB);
            this.GroupBox1.Controls.Add(this.BatchTxt);
            this.GroupBox1.Controls.Add(this.ErrorLbl);
            this.GroupBox1.Controls.Add(this.TotalCountTXT);
            this.GroupBox1.Controls.Add(this.cmdCerrar);
            this.GroupBox1.Controls.Add(this.TrackingNumberTXT);
            this.GroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.GroupBox1.Location = new System.Drawing.Point(0, 0);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(1133, 159);
            this.GroupBox1.TabIndex = 8;
            this.GroupBox1.TabStop = false;
            // 
            // Label2
            // 
            this.Label2.Location = new System.Drawing.Point(612, 54);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(62, 18);
            this.Label2.TabIndex = 16;
            this.Label2.Text = "Paqueteria:";
            // 
            // Label1
            // 
            this.Label1.Location = new System.Drawing.Point(622, 15);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(52, 18);
            this.Label1.TabIndex = 15;
            this.Label1.Text = "Almacen:";
            // 
            // OKLbl
            // 
            this.OKLbl.BackColor = System.Drawing.Color.LimeGreen;
            this.OKLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OKLbl.ForeColor = System.Drawing.Color.White;
            this.OKLbl.Location = new System.Drawing.Point(30, 79);
            this.OKLbl.Name = "OKLbl";
            this.OKLbl.Size = new System.Drawing.Size(2, 2);
            this.OKLbl.TabIndex = 12;
            // 
            // CarrierListCB
            // 
            this.CarrierListCB.DisplayMember = "carrier_name";
            this.CarrierListCB.DropDownAnimationEnabled = true;
            this.CarrierListCB.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.CarrierListCB.Location = new System.Drawing.Point(679, 51);
            this.CarrierListCB.Name = "CarrierListCB";
            this.CarrierListCB.Size = new System.Drawing.Size(162, 20);
            this.CarrierListCB.TabIndex = 14;
            this.CarrierListCB.ValueMember = "carrier_id";
            // 
            // WarehouseIdCB
            // 
            this.WarehouseIdCB.DisplayMember = "reference";
            this.WarehouseIdCB.DropDownAnimationEnabled = true;
            this.WarehouseIdCB.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.WarehouseIdCB.Location = new System.Drawing.Point(679, 12);
            this.WarehouseIdCB.Name = "WarehouseIdCB";
            this.WarehouseIdCB.Size = new System.Drawing.Size(162, 20);
            this.WarehouseIdCB.TabIndex = 13;
            this.WarehouseIdCB.ValueMember = "warehouse_id";
            // 
            // BatchTxt
            // 
            this.BatchTxt.Location = new System.Drawing.Point(847, 121);
            this.BatchTxt.Name = "BatchTxt";
            this.BatchTxt.ReadOnly = true;
            this.BatchTxt.Size = new System.Drawing.Size(100, 20);
            this.BatchTxt.TabIndex = 12;
            // 
            // ErrorLbl
            // 
            this.ErrorLbl.BackColor = System.Drawing.Color.Red;
            this.ErrorLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ErrorLbl.ForeColor = System.Drawing.Color.White;
            this.ErrorLbl.Location = new System.Drawing.Point(6, 79);
            this.ErrorLbl.Name = "ErrorLbl";
            this.ErrorLbl.Size = new System.Drawing.Size(2, 2);
            this.ErrorLbl.TabIndex = 11;
            // 
            // TotalCountTXT
            // 
            this.TotalCountTXT.BackColor = System.Drawing.Color.Black;
            this.TotalCountTXT.Font = new System.Drawing.Font("Microsoft Sans Serif", 35F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TotalCountTXT.ForeColor = System.Drawing.Color.White;
            this.TotalCountTXT.Location = new System.Drawing.Point(848, 12);
            this.TotalCountTXT.Name = "TotalCountTXT";
            this.TotalCountTXT.Size = new System.Drawing.Size(100, 58);
            this.TotalCountTXT.TabIndex = 9;
            this.TotalCountTXT.Text = "0";
            this.TotalCountTXT.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cmdCerrar
            // 
            this.cmdCerrar.Location = new System.Drawing.Point(848, 84);
            this.cmdCerrar.Name = "cmdCerrar";
            this.cmdCerrar.Size = new System.Drawing.Size(100, 23);
            this.cmdCerrar.TabIndex = 8;
            this.cmdCerrar.Text = "Cerrar";
            this.cmdCerrar.Click += new System.EventHandler(this.cmdCerrar_Click);
            // 
            // TrackingNumberTXT
            // 
            this.TrackingNumberTXT.Font = new System.Drawing.Font("Microsoft Sans Serif", 35F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrackingNumberTXT.Location = new System.Drawing.Point(3, 12);
            this.TrackingNumberTXT.Name = "TrackingNumberTXT";
            this.TrackingNumberTXT.Size = new System.Drawing.Size(603, 58);
            this.TrackingNumberTXT.TabIndex = 1;
            this.TrackingNumberTXT.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TrackingNumberTXT_KeyPress);
            // 
            // bwSincroniza
            // 
            this.bwSincroniza.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSincroniza_DoWork);
            this.bwSincroniza.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSincroniza_RunWorkerCompleted);
            // 
            // RecepcionPaquete
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1133, 542);
            this.Controls.Add(this.GroupBox2);
            this.Controls.Add(this.GroupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RecepcionPaquete";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "RecepcionPaquete";
            this.Load += new System.EventHandler(this.RecepcionPaquete_Load);
            this.GroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridDevoluciones.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDevoluciones)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wbEspera)).EndInit();
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OKLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CarrierListCB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WarehouseIdCB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BatchTxt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorLbl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TotalCountTXT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdCerrar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrackingNumberTXT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

    }

}
