// Stand-in for Telerik UI for WinForms (a commercial control suite that can't be had here).
// Only the types and members the forms use, each built on the plain WinForms control it looks like.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public enum RadMessageIcon { Info, Question, Exclamation, Error }

    public enum RadDropDownStyle { DropDown, DropDownList }

    public class RootRadElement
    {
        public bool ApplyShapeToControl { get; set; }
        public bool AutoSize { get; set; }
    }

    /// <summary>Modal message box; its buttons give back the user's answer.</summary>
    public static class RadMessageBox
    {
        public static bool ShowInTaskbar { get; set; }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
        {
            using (Form caja = new Form { Text = icon + ": " + caption, Name = "RadMessageBox", ShowInTaskbar = ShowInTaskbar, FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false, ClientSize = new Size(420, 130) })
            {
                caja.Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(396, 70) });
                // Only YesNo gets its own buttons here, and every other MessageBoxButtons value,
                // OKCancel and YesNoCancel included, shows just OK. RadMessageBox shows the
                // buttons asked for.
                DialogResult[] respuestas = buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.Yes, DialogResult.No } : new[] { DialogResult.OK };
                for (int i = 0; i < respuestas.Length; i++)
                    caja.Controls.Add(new Button { Text = respuestas[i].ToString(), DialogResult = respuestas[i], Location = new Point(240 + 90 * i - 90 * (respuestas.Length - 1), 92) });
                return caja.ShowDialog();
            }
        }
    }
}

namespace Telerik.WinControls.UI
{
    public enum GridViewAutoSizeColumnsMode { None, Fill }
    public enum ScrollState { AutoHide, AlwaysShow, AlwaysHide }
    public enum GridViewSelectionMode { FullRowSelect, CellSelect }

    public class RadForm : System.Windows.Forms.Form, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadLabel : Label, ISupportInitialize
    {
        public RadLabel() { AutoSize = true; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadTextBox : TextBox, ISupportInitialize
    {
        public RootRadElement RootElement { get; } = new RootRadElement();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadButton : Button, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadListDataItem
    {
        public object Value { get; set; }
        public string Text { get; set; }
        public int Index { get; set; }
        public override string ToString() { return Text; }
    }

    /// <summary>Drop-down bound to a DataTable; its items are rebuilt whichever of DataSource, DisplayMember
    /// and ValueMember is set last, and the first item is selected.</summary>
    public class RadDropDownList : ComboBox, ISupportInitialize
    {
        private object _origen;
        private string _texto = "", _valor = "";

        public RadDropDownList() { base.DropDownStyle = ComboBoxStyle.DropDownList; }

        public new object DataSource { get { return _origen; } set { _origen = value; Reconstruye(); } }
        public new string DisplayMember { get { return _texto; } set { _texto = value ?? ""; Reconstruye(); } }
        public new string ValueMember { get { return _valor; } set { _valor = value ?? ""; Reconstruye(); } }
        public new object SelectedValue { get { return (SelectedItem as RadListDataItem)?.Value; } }
        public new IEnumerable<RadListDataItem> Items { get { return base.Items.Cast<RadListDataItem>(); } }
        /// <summary>
        /// The Telerik style is only stored, and the box stays a DropDownList. DropDown therefore
        /// never lets the user type, unlike in RadDropDownList.
        /// </summary>
        public new RadDropDownStyle DropDownStyle { get; set; }
        public bool DropDownAnimationEnabled { get; set; }

        private void Reconstruye()
        {
            base.Items.Clear();
            // Only a DataTable fills the list, and any other source leaves it empty.
            // RadDropDownList also binds other lists and collections.
            DataTable tabla = _origen as DataTable;
            if (tabla == null)
                return;
            foreach (DataRow fila in tabla.Rows)
                base.Items.Add(new RadListDataItem
                {
                    Index = base.Items.Count,
                    Text = Convert.ToString(tabla.Columns.Contains(_texto) ? fila[_texto] : fila[0]),
                    Value = tabla.Columns.Contains(_valor) ? fila[_valor] : fila[0]
                });
            if (base.Items.Count > 0)
                SelectedIndex = 0;
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class WaitingBarIndicatorElement
    {
        public string Name { get; set; }
        public bool StretchHorizontally { get; set; }
    }

    public class RadWaitingBar : ProgressBar, ISupportInitialize
    {
        public List<WaitingBarIndicatorElement> WaitingIndicators { get; } = new List<WaitingBarIndicatorElement>();
        public void StartWaiting() { Style = ProgressBarStyle.Marquee; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class TableViewDefinition
    {
    }

    public class GridViewDataColumn
    {
        public string FieldName { get; set; }
        public string HeaderText { get; set; }
        public string Name { get; set; }
        public bool ReadOnly { get; set; }
        public int Width { get; set; } = 100;
    }

    public class GridViewTextBoxColumn : GridViewDataColumn
    {
    }

    public class GridViewColumnCollection : System.Collections.ObjectModel.Collection<GridViewDataColumn>
    {
        private readonly DataGridView _grid;
        internal GridViewColumnCollection(DataGridView grid) { _grid = grid; }

        public void AddRange(GridViewDataColumn[] columnas)
        {
            foreach (GridViewDataColumn columna in columnas)
            {
                // Columns reach the grid only through AddRange. Add, whose columns RadGridView
                // shows, here only records the column in this collection.
                Add(columna);
                _grid.Columns.Add(new DataGridViewTextBoxColumn
                {
                    Name = columna.Name, HeaderText = columna.HeaderText, DataPropertyName = columna.FieldName,
                    ReadOnly = columna.ReadOnly, Width = columna.Width
                });
            }
        }
    }

    public class GridViewTemplate : ISupportInitialize
    {
        private readonly RadGridView _grid;
        internal GridViewTemplate(RadGridView grid) { _grid = grid; Columns = new GridViewColumnCollection(grid); }

        public GridViewColumnCollection Columns { get; }
        public bool AllowAddNewRow { get { return _grid.AllowUserToAddRows; } set { _grid.AllowUserToAddRows = value; } }
        public bool AllowDeleteRow { get { return _grid.AllowUserToDeleteRows; } set { _grid.AllowUserToDeleteRows = value; } }
        /// <summary>
        /// AllowEditRow, alternating row colours, grouping and the filtering row are only stored
        /// and change nothing on the grid. In RadGridView each of them changes what the user sees
        /// or can do.
        /// </summary>
        public bool AllowEditRow { get; set; }
        public bool AutoGenerateColumns { get { return _grid.AutoGenerateColumns; } set { _grid.AutoGenerateColumns = value; } }
        public bool EnableAlternatingRowColor { get; set; }
        public bool EnableGrouping { get; set; }
        public bool ShowFilteringRow { get; set; }
        public bool ShowRowHeaderColumn { get { return _grid.RowHeadersVisible; } set { _grid.RowHeadersVisible = value; } }
        public GridViewAutoSizeColumnsMode AutoSizeColumnsMode
        {
            get { return _grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? GridViewAutoSizeColumnsMode.Fill : GridViewAutoSizeColumnsMode.None; }
            set { _grid.AutoSizeColumnsMode = value == GridViewAutoSizeColumnsMode.Fill ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        }
        public ScrollState HorizontalScrollState { get; set; }
        public GridViewSelectionMode SelectionMode { get; set; }
        public TableViewDefinition ViewDefinition { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RadGridView : DataGridView
    {
        public RadGridView() { MasterTemplate = new GridViewTemplate(this); }
        public GridViewTemplate MasterTemplate { get; }
        public bool AutoScroll { get; set; }
        public bool ShowGroupPanel { get; set; }
    }
}
