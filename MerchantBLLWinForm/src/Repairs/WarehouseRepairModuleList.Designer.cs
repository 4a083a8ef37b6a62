namespace MerchantBLLWinForm.Repairs
{
    partial class WarehouseRepairModuleList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarehouseRepairModuleList));
            this.PNL_mainPanel = new System.Windows.Forms.Panel();
            this.DG_repairsList = new System.Windows.Forms.DataGridView();
            this._chk = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._repair_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._batch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._user_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._repairer_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._workbench_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._status_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._date_created = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._date_assigned = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._date_end = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._processed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._total = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GBX_topGroupBox = new System.Windows.Forms.GroupBox();
            this.LBL_repairsCount = new Telerik.WinControls.UI.RadLabel();
            this.LBL_averageTime = new System.Windows.Forms.Label();
            this.TXB_averageTimeLED = new Telerik.WinControls.UI.RadTextBox();
            this.LBL_actualTime = new System.Windows.Forms.Label();
            this.TXB_daysLED = new Telerik.WinControls.UI.RadTextBox();
            this.LBL_workbench = new System.Windows.Forms.Label();
            this.TXB_workbenchLED = new Telerik.WinControls.UI.RadTextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.BTN_newRepair = new Telerik.WinControls.UI.RadButton();
            this.BTN_applyActionMerch = new Telerik.WinControls.UI.RadButton();
            this.CBX_merchActions = new System.Windows.Forms.ComboBox();
            this.DTP_dateTo = new System.Windows.Forms.DateTimePicker();
            this.LBL_dateTo = new Telerik.WinControls.UI.RadLabel();
            this.LBL_dateFrom = new Telerik.WinControls.UI.RadLabel();
            this.DTP_dateFrom = new System.Windows.Forms.DateTimePicker();
            this.BTN_search = new Telerik.WinControls.UI.RadButton();
            this.TBX_search = new Telerik.WinControls.UI.RadTextBox();
            this.LBL_search = new Telerik.WinControls.UI.RadLabel();
            this.PNL_mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DG_repairsList)).BeginInit();
            this.GBX_topGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_repairsCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXB_averageTimeLED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXB_daysLED)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXB_workbenchLED)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BTN_newRepair)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BTN_applyActionMerch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_dateTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_dateFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BTN_search)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBX_search)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_search)).BeginInit();
            this.SuspendLayout();
            // 
            // PNL_mainPanel
            // 
            this.PNL_mainPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.PNL_mainPanel.Controls.Add(this.DG_repairsList);
            this.PNL_mainPanel.Controls.Add(this.GBX_topGroupBox);
            this.PNL_mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PNL_mainPanel.Location = new System.Drawing.Point(0, 0);
            this.PNL_mainPanel.Name = "PNL_mainPanel";
            this.PNL_mainPanel.Size = new System.Drawing.Size(925, 622);
            this.PNL_mainPanel.TabIndex = 0;
            // 
            // DG_repairsList
            // 
            this.DG_repairsList.AllowUserToAddRows = false;
            this.DG_repairsList.AllowUserToDeleteRows = false;
            this.DG_repairsList.AllowUserToResizeRows = false;
            this.DG_repairsList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.DG_repairsList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DG_repairsList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._chk,
            this._repair_id,
            this._batch,
            this._user_id,
            this._repairer_id,
            this._workbench_name,
            this._status_name,
            this._date_created,
            this._date_assigned,
            this._date_end,
            this._processed,
            this._total});
            this.DG_repairsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DG_repairsList.Location = new System.Drawing.Point(0, 107);
            this.DG_repairsList.Name = "DG_repairsList";
            this.DG_repairsList.RowHeadersVisible = false;
            this.DG_repairsList.RowHeadersWidth = 51;
            this.DG_repairsList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DG_repairsList.Size = new System.Drawing.Size(925, 515);
            this.DG_repairsList.TabIndex = 13;
            this.DG_repairsList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DG_repairsList_CellClick);
            this.DG_repairsList.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DG_repairsList_CellContentDoubleClick);
            this.DG_repairsList.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DG_repairsList_ColumnHeaderMouseClick);
            // 
            // _chk
            // 
            this._chk.HeaderText = "Chk";
            this._chk.MinimumWidth = 6;
            this._chk.Name = "_chk";
            this._chk.Width = 32;
            // 
            // _repair_id
            // 
            this._repair_id.HeaderText = "ID Reparacion";
            this._repair_id.MinimumWidth = 6;
            this._repair_id.Name = "_repair_id";
            this._repair_id.Width = 93;
            // 
            // _batch
            // 
            this._batch.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
            this._batch.HeaderText = "Batch";
            this._batch.MinimumWidth = 6;
            this._batch.Name = "_batch";
            this._batch.Width = 6;
            // 
            // _user_id
            // 
            this._user_id.HeaderText = "Usuario Creacion";
            this._user_id.MinimumWidth = 6;
            this._user_id.Name = "_user_id";
            this._user_id.Width = 104;
            // 
            // _repairer_id
            // 
            this._repairer_id.HeaderText = "Usuario Reparacion";
            this._repairer_id.MinimumWidth = 6;
            this._repairer_id.Name = "_repairer_id";
            this._repairer_id.Width = 115;
            // 
            // _workbench_name
            // 
            this._workbench_name.HeaderText = "Mesa";
            this._workbench_name.Name = "_workbench_name";
            this._workbench_name.Width = 58;
            // 
            // _status_name
            // 
            this._status_name.HeaderText = "Estatus";
            this._status_name.MinimumWidth = 6;
            this._status_name.Name = "_status_name";
            this._status_name.Width = 67;
            // 
            // _date_created
            // 
            this._date_created.HeaderText = "Fecha Creacion";
            this._date_created.MinimumWidth = 6;
            this._date_created.Name = "_date_created";
            this._date_created.Width = 98;
            // 
            // _date_assigned
            // 
            this._date_assigned.HeaderText = "Fecha Asignacion";
            this._date_assigned.MinimumWidth = 6;
            this._date_assigned.Name = "_date_assigned";
            this._date_assigned.Width = 107;
            // 
            // _date_end
            // 
            this._date_end.HeaderText = "Fecha Termino";
            this._date_end.MinimumWidth = 6;
            this._date_end.Name = "_date_end";
            this._date_end.Width = 95;
            // 
            // _processed
            // 
            this._processed.HeaderText = "Procesados";
            this._processed.Name = "_processed";
            this._processed.Width = 88;
            // 
            // _total
            // 
            this._total.HeaderText = "Total";
            this._total.Name = "_total";
            this._total.Width = 56;
            // 
            // GBX_topGroupBox
            // 
            this.GBX_topGroupBox.Controls.Add(this.LBL_repairsCount);
            this.GBX_topGroupBox.Controls.Add(this.LBL_averageTime);
            this.GBX_topGroupBox.Controls.Add(this.TXB_averageTimeLED);
            this.GBX_topGroupBox.Controls.Add(this.LBL_actualTime);
            this.GBX_topGroupBox.Controls.Add(this.TXB_daysLED);
            this.GBX_topGroupBox.Controls.Add(this.LBL_workbench);
            this.GBX_topGroupBox.Controls.Add(this.TXB_workbenchLED);
            this.GBX_topGroupBox.Controls.Add(this.groupBox3);
            this.GBX_topGroupBox.Controls.Add(this.DTP_dateTo);
            this.GBX_topGroupBox.Controls.Add(this.LBL_dateTo);
            this.GBX_topGroupBox.Controls.Add(this.LBL_dateFrom);
            this.GBX_topGroupBox.Controls.Add(this.DTP_dateFrom);
            this.GBX_topGroupBox.Controls.Add(this.BTN_search);
            this.GBX_topGroupBox.Controls.Add(this.TBX_search);
            this.GBX_topGroupBox.Controls.Add(this.LBL_search);
            this.GBX_topGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.GBX_topGroupBox.Location = new System.Drawing.Point(0, 0);
            this.GBX_topGroupBox.Name = "GBX_topGroupBox";
            this.GBX_topGroupBox.Size = new System.Drawing.Size(925, 107);
            this.GBX_topGroupBox.TabIndex = 12;
            this.GBX_topGroupBox.TabStop = false;
            // 
            // LBL_repairsCount
            // 
            this.LBL_repairsCount.Location = new System.Drawing.Point(179, 48);
            this.LBL_repairsCount.Name = "LBL_repairsCount";
            this.LBL_repairsCount.Size = new System.Drawing.Size(64, 18);
            this.LBL_repairsCount.TabIndex = 66;
            this.LBL_repairsCount.Text = "Registros: 0";
            // 
            // LBL_averageTime
            // 
            this.LBL_averageTime.AutoSize = true;
            this.LBL_averageTime.Location = new System.Drawing.Point(313, 58);
            this.LBL_averageTime.Name = "LBL_averageTime";
            this.LBL_averageTime.Size = new System.Drawing.Size(54, 26);
            this.LBL_averageTime.TabIndex = 65;
            this.LBL_averageTime.Text = "Tiempo \r\nPromedio:";
            this.LBL_averageTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXB_averageTimeLED
            // 
            this.TXB_averageTimeLED.BackColor = System.Drawing.Color.Black;
            this.TXB_averageTimeLED.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TXB_averageTimeLED.ForeColor = System.Drawing.Color.White;
            this.TXB_averageTimeLED.Location = new System.Drawing.Point(373, 58);
            this.TXB_averageTimeLED.Name = "TXB_averageTimeLED";
            this.TXB_averageTimeLED.Size = new System.Drawing.Size(172, 30);
            this.TXB_averageTimeLED.TabIndex = 63;
            this.TXB_averageTimeLED.Text = "0:00";
            this.TXB_averageTimeLED.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // LBL_actualTime
            // 
            this.LBL_actualTime.AutoSize = true;
            this.LBL_actualTime.Location = new System.Drawing.Point(325, 19);
            this.LBL_actualTime.Name = "LBL_actualTime";
            this.LBL_actualTime.Size = new System.Drawing.Size(42, 26);
            this.LBL_actualTime.TabIndex = 64;
            this.LBL_actualTime.Text = "Tiempo\r\nTotal:";
            this.LBL_actualTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXB_daysLED
            // 
            this.TXB_daysLED.BackColor = System.Drawing.Color.Black;
            this.TXB_daysLED.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TXB_daysLED.ForeColor = System.Drawing.Color.White;
            this.TXB_daysLED.Location = new System.Drawing.Point(373, 19);
            this.TXB_daysLED.Name = "TXB_daysLED";
            this.TXB_daysLED.Size = new System.Drawing.Size(172, 30);
            this.TXB_daysLED.TabIndex = 62;
            this.TXB_daysLED.Text = "0 - 00:00:00";
            this.TXB_daysLED.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // LBL_workbench
            // 
            this.LBL_workbench.AutoSize = true;
            this.LBL_workbench.Location = new System.Drawing.Point(557, 15);
            this.LBL_workbench.Name = "LBL_workbench";
            this.LBL_workbench.Size = new System.Drawing.Size(36, 13);
            this.LBL_workbench.TabIndex = 60;
            this.LBL_workbench.Text = "Mesa:";
            // 
            // TXB_workbenchLED
            // 
            this.TXB_workbenchLED.BackColor = System.Drawing.Color.Black;
            this.TXB_workbenchLED.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TXB_workbenchLED.ForeColor = System.Drawing.Color.White;
            this.TXB_workbenchLED.Location = new System.Drawing.Point(560, 27);
            this.TXB_workbenchLED.Name = "TXB_workbenchLED";
            this.TXB_workbenchLED.Size = new System.Drawing.Size(67, 60);
            this.TXB_workbenchLED.TabIndex = 58;
            this.TXB_workbenchLED.Text = "0";
            this.TXB_workbenchLED.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.BTN_newRepair);
            this.groupBox3.Controls.Add(this.BTN_applyActionMerch);
            this.groupBox3.Controls.Add(this.CBX_merchActions);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBox3.Location = new System.Drawing.Point(682, 16);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(240, 88);
            this.groupBox3.TabIndex = 41;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Acciones Merchant";
            // 
            // BTN_newRepair
            // 
            this.BTN_newRepair.Location = new System.Drawing.Point(6, 51);
            this.BTN_newRepair.Name = "BTN_newRepair";
            this.BTN_newRepair.Size = new System.Drawing.Size(225, 26);
            this.BTN_newRepair.TabIndex = 7;
            this.BTN_newRepair.Text = "Nueva Reparacion";
            this.BTN_newRepair.Click += new System.EventHandler(this.BTN_newRepair_Click);
            // 
            // BTN_applyActionMerch
            // 
            this.BTN_applyActionMerch.Location = new System.Drawing.Point(171, 15);
            this.BTN_applyActionMerch.Name = "BTN_applyActionMerch";
            this.BTN_applyActionMerch.Size = new System.Drawing.Size(60, 30);
            this.BTN_applyActionMerch.TabIndex = 7;
            this.BTN_applyActionMerch.Text = "Aceptar";
            this.BTN_applyActionMerch.Click += new System.EventHandler(this.BTN_applyActionMerch_Click);
            // 
            // CBX_merchActions
            // 
            this.CBX_merchActions.FormattingEnabled = true;
            this.CBX_merchActions.Location = new System.Drawing.Point(6, 19);
            this.CBX_merchActions.Name = "CBX_merchActions";
            this.CBX_merchActions.Size = new System.Drawing.Size(159, 21);
            this.CBX_merchActions.TabIndex = 0;
            // 
            // DTP_dateTo
            // 
            this.DTP_dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DTP_dateTo.Location = new System.Drawing.Point(52, 41);
            this.DTP_dateTo.Name = "DTP_dateTo";
            this.DTP_dateTo.Size = new System.Drawing.Size(121, 20);
            this.DTP_dateTo.TabIndex = 36;
            this.DTP_dateTo.Value = new System.DateTime(2018, 2, 12, 13, 58, 14, 0);
            // 
            // LBL_dateTo
            // 
            this.LBL_dateTo.Location = new System.Drawing.Point(9, 45);
            this.LBL_dateTo.Name = "LBL_dateTo";
            this.LBL_dateTo.Size = new System.Drawing.Size(37, 18);
            this.LBL_dateTo.TabIndex = 35;
            this.LBL_dateTo.Text = "Hasta:";
            // 
            // LBL_dateFrom
            // 
            this.LBL_dateFrom.Location = new System.Drawing.Point(6, 19);
            this.LBL_dateFrom.Name = "LBL_dateFrom";
            this.LBL_dateFrom.Size = new System.Drawing.Size(40, 18);
            this.LBL_dateFrom.TabIndex = 34;
            this.LBL_dateFrom.Text = "Desde:";
            // 
            // DTP_dateFrom
            // 
            this.DTP_dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DTP_dateFrom.Location = new System.Drawing.Point(52, 15);
            this.DTP_dateFrom.Name = "DTP_dateFrom";
            this.DTP_dateFrom.Size = new System.Drawing.Size(121, 20);
            this.DTP_dateFrom.TabIndex = 33;
            this.DTP_dateFrom.Value = new System.DateTime(2018, 2, 12, 0, 0, 0, 0);
            // 
            // BTN_search
            // 
            this.BTN_search.Location = new System.Drawing.Point(179, 72);
            this.BTN_search.Name = "BTN_search";
            this.BTN_search.Size = new System.Drawing.Size(87, 20);
            this.BTN_search.TabIndex = 6;
            this.BTN_search.Text = "Buscar";
            this.BTN_search.Click += new System.EventHandler(this.BTN_search_Click);
            // 
            // TBX_search
            // 
            this.TBX_search.Location = new System.Drawing.Point(52, 72);
            this.TBX_search.Name = "TBX_search";
            this.TBX_search.Size = new System.Drawing.Size(121, 20);
            this.TBX_search.TabIndex = 4;
            // 
            // LBL_search
            // 
            this.LBL_search.Location = new System.Drawing.Point(6, 75);
            this.LBL_search.Name = "LBL_search";
            this.LBL_search.Size = new System.Drawing.Size(41, 18);
            this.LBL_search.TabIndex = 3;
            this.LBL_search.Text = "Buscar:";
            // 
            // WarehouseRepairModuleList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(925, 622);
            this.Controls.Add(this.PNL_mainPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(941, 661);
            this.Name = "WarehouseRepairModuleList";
            this.Text = "Listado de reparaciones";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WarehouseRepairModuleList_FormClosed);
            this.Load += new System.EventHandler(this.WarehouseRepairModuleList_Load);
            this.PNL_mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DG_repairsList)).EndInit();
            this.GBX_topGroupBox.ResumeLayout(false);
            this.GBX_topGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_repairsCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXB_averageTimeLED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXB_daysLED)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXB_workbenchLED)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BTN_newRepair)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BTN_applyActionMerch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_dateTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_dateFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BTN_search)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBX_search)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_search)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        internal System.Windows.Forms.GroupBox GBX_topGroupBox;
        internal Telerik.WinControls.UI.RadButton BTN_newRepair;
        private System.Windows.Forms.Label LBL_averageTime;
        internal Telerik.WinControls.UI.RadTextBox TXB_averageTimeLED;
        private System.Windows.Forms.Label LBL_actualTime;
        internal Telerik.WinControls.UI.RadTextBox TXB_daysLED;
        private System.Windows.Forms.Label LBL_workbench;
        internal Telerik.WinControls.UI.RadTextBox TXB_workbenchLED;
        private System.Windows.Forms.GroupBox groupBox3;
        internal Telerik.WinControls.UI.RadButton BTN_applyActionMerch;
        private System.Windows.Forms.ComboBox CBX_merchActions;
        internal System.Windows.Forms.DateTimePicker DTP_dateTo;
        internal Telerik.WinControls.UI.RadLabel LBL_dateTo;
        internal Telerik.WinControls.UI.RadLabel LBL_dateFrom;
        internal System.Windows.Forms.DateTimePicker DTP_dateFrom;
        internal Telerik.WinControls.UI.RadButton BTN_search;
        internal Telerik.WinControls.UI.RadTextBox TBX_search;
        internal Telerik.WinControls.UI.RadLabel LBL_search;
        internal System.Windows.Forms.DataGridView DG_repairsList;
        internal Telerik.WinControls.UI.RadLabel LBL_repairsCount;
        private System.Windows.Forms.Panel PNL_mainPanel;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _chk;
        private System.Windows.Forms.DataGridViewTextBoxColumn _repair_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn _batch;
        private System.Windows.Forms.DataGridViewTextBoxColumn _user_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn _repairer_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn _workbench_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn _status_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn _date_created;
        private System.Windows.Forms.DataGridViewTextBoxColumn _date_assigned;
        private System.Windows.Forms.DataGridViewTextBoxColumn _date_end;
        private System.Windows.Forms.DataGridViewTextBoxColumn _processed;
        private System.Windows.Forms.DataGridViewTextBoxColumn _total;
    }
}
