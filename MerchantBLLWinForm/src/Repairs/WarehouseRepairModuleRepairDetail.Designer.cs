namespace MerchantBLLWinForm.Repairs
{
    partial class WarehouseRepairModuleRepairDetail
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarehouseRepairModuleRepairDetail));
            this.PNL_mainPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.DGV_repairsDetail = new System.Windows.Forms.DataGridView();
            this.GBX_mainTop = new System.Windows.Forms.GroupBox();
            this.GBX_infoHeaders = new System.Windows.Forms.GroupBox();
            this.LBL_repairId = new Telerik.WinControls.UI.RadLabel();
            this.LBL_createdAt = new Telerik.WinControls.UI.RadLabel();
            this.LBL_batch = new Telerik.WinControls.UI.RadLabel();
            this.GBX_searchSKU = new System.Windows.Forms.GroupBox();
            this.TBX_totalCount = new Telerik.WinControls.UI.RadTextBox();
            this.TBX_search = new Telerik.WinControls.UI.RadTextBox();
            this.TBX_errors = new Telerik.WinControls.UI.RadTextBox();
            this.GBX_actions = new System.Windows.Forms.GroupBox();
            this.CBX_actions = new System.Windows.Forms.ComboBox();
            this.BTN_apply = new Telerik.WinControls.UI.RadButton();
            this.PNL_mainPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_repairsDetail)).BeginInit();
            this.GBX_mainTop.SuspendLayout();
            this.GBX_infoHeaders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_repairId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_createdAt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_batch)).BeginInit();
            this.GBX_searchSKU.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TBX_totalCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBX_search)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBX_errors)).BeginInit();
            this.GBX_actions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BTN_apply)).BeginInit();
            this.SuspendLayout();
            // 
            // PNL_mainPanel
            // 
            this.PNL_mainPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.PNL_mainPanel.Controls.Add(this.panel1);
            this.PNL_mainPanel.Controls.Add(this.GBX_mainTop);
            this.PNL_mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PNL_mainPanel.Location = new System.Drawing.Point(0, 0);
            this.PNL_mainPanel.Name = "PNL_mainPanel";
            this.PNL_mainPanel.Size = new System.Drawing.Size(1325, 641);
            this.PNL_mainPanel.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.DGV_repairsDetail);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 122);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1325, 519);
            this.panel1.TabIndex = 25;
            // 
            // DGV_repairsDetail
            // 
            this.DGV_repairsDetail.AllowUserToAddRows = false;
            this.DGV_repairsDetail.AllowUserToDeleteRows = false;
            this.DGV_repairsDetail.AllowUserToResizeRows = false;
            this.DGV_repairsDetail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.DGV_repairsDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGV_repairsDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGV_repairsDetail.Location = new System.Drawing.Point(0, 0);
            this.DGV_repairsDetail.Margin = new System.Windows.Forms.Padding(2);
            this.DGV_repairsDetail.Name = "DGV_repairsDetail";
            this.DGV_repairsDetail.RowHeadersVisible = false;
            this.DGV_repairsDetail.RowHeadersWidth = 51;
            this.DGV_repairsDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGV_repairsDetail.Size = new System.Drawing.Size(1325, 519);
            this.DGV_repairsDetail.TabIndex = 17;
            this.DGV_repairsDetail.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGV_repairsDetail_CellContentDoubleClick);
            // 
            // GBX_mainTop
            // 
            this.GBX_mainTop.Controls.Add(this.GBX_infoHeaders);
            this.GBX_mainTop.Controls.Add(this.GBX_searchSKU);
            this.GBX_mainTop.Controls.Add(this.GBX_actions);
            this.GBX_mainTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.GBX_mainTop.Location = new System.Drawing.Point(0, 0);
            this.GBX_mainTop.Name = "GBX_mainTop";
            this.GBX_mainTop.Size = new System.Drawing.Size(1325, 122);
            this.GBX_mainTop.TabIndex = 24;
            this.GBX_mainTop.TabStop = false;
            // 
            // GBX_infoHeaders
            // 
            this.GBX_infoHeaders.Controls.Add(this.LBL_repairId);
            this.GBX_infoHeaders.Controls.Add(this.LBL_createdAt);
            this.GBX_infoHeaders.Controls.Add(this.LBL_batch);
            this.GBX_infoHeaders.Dock = System.Windows.Forms.DockStyle.Left;
            this.GBX_infoHeaders.Location = new System.Drawing.Point(796, 16);
            this.GBX_infoHeaders.Name = "GBX_infoHeaders";
            this.GBX_infoHeaders.Size = new System.Drawing.Size(268, 103);
            this.GBX_infoHeaders.TabIndex = 23;
            this.GBX_infoHeaders.TabStop = false;
            this.GBX_infoHeaders.Text = "Info";
            // 
            // LBL_repairId
            // 
            this.LBL_repairId.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_repairId.Location = new System.Drawing.Point(14, 23);
            this.LBL_repairId.Margin = new System.Windows.Forms.Padding(2);
            this.LBL_repairId.Name = "LBL_repairId";
            this.LBL_repairId.Size = new System.Drawing.Size(81, 21);
            this.LBL_repairId.TabIndex = 3;
            this.LBL_repairId.Text = "Reparacion:";
            // 
            // LBL_createdAt
            // 
            this.LBL_createdAt.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_createdAt.Location = new System.Drawing.Point(14, 44);
            this.LBL_createdAt.Margin = new System.Windows.Forms.Padding(2);
            this.LBL_createdAt.Name = "LBL_createdAt";
            this.LBL_createdAt.Size = new System.Drawing.Size(55, 21);
            this.LBL_createdAt.TabIndex = 4;
            this.LBL_createdAt.Text = "Creado:";
            // 
            // LBL_batch
            // 
            this.LBL_batch.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_batch.Location = new System.Drawing.Point(14, 67);
            this.LBL_batch.Margin = new System.Windows.Forms.Padding(2);
            this.LBL_batch.Name = "LBL_batch";
            this.LBL_batch.Size = new System.Drawing.Size(46, 21);
            this.LBL_batch.TabIndex = 15;
            this.LBL_batch.Text = "Batch:";
            // 
            // GBX_searchSKU
            // 
            this.GBX_searchSKU.Controls.Add(this.TBX_totalCount);
            this.GBX_searchSKU.Controls.Add(this.TBX_search);
            this.GBX_searchSKU.Controls.Add(this.TBX_errors);
            this.GBX_searchSKU.Dock = System.Windows.Forms.DockStyle.Left;
            this.GBX_searchSKU.Location = new System.Drawing.Point(3, 16);
            this.GBX_searchSKU.Name = "GBX_searchSKU";
            this.GBX_searchSKU.Size = new System.Drawing.Size(793, 103);
            this.GBX_searchSKU.TabIndex = 22;
            this.GBX_searchSKU.TabStop = false;
            this.GBX_searchSKU.Text = "Busqueda SKU/Guia/SO/rReference";
            // 
            // TBX_totalCount
            // 
            this.TBX_totalCount.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.TBX_totalCount.AutoSize = false;
            this.TBX_totalCount.BackColor = System.Drawing.Color.Black;
            this.TBX_totalCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 35F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TBX_totalCount.ForeColor = System.Drawing.Color.White;
            this.TBX_totalCount.Location = new System.Drawing.Point(681, 26);
            this.TBX_totalCount.Name = "TBX_totalCount";
            this.TBX_totalCount.Size = new System.Drawing.Size(106, 71);
            this.TBX_totalCount.TabIndex = 52;
            this.TBX_totalCount.Text = "0";
            this.TBX_totalCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TBX_search
            // 
            this.TBX_search.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TBX_search.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TBX_search.Location = new System.Drawing.Point(15, 29);
            this.TBX_search.Name = "TBX_search";
            // 
            // 
            // 
            this.TBX_search.RootElement.AutoSize = false;
            this.TBX_search.Size = new System.Drawing.Size(660, 36);
            this.TBX_search.TabIndex = 20;
            this.TBX_search.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TBX_search_KeyPress);
            // 
            // TBX_errors
            // 
            this.TBX_errors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TBX_errors.BackColor = System.Drawing.Color.Red;
            this.TBX_errors.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TBX_errors.ForeColor = System.Drawing.Color.White;
            this.TBX_errors.Location = new System.Drawing.Point(15, 68);
            this.TBX_errors.Name = "TBX_errors";
            this.TBX_errors.ReadOnly = true;
            // 
            // 
            // 
            this.TBX_errors.RootElement.AutoSize = false;
            this.TBX_errors.Size = new System.Drawing.Size(660, 29);
            this.TBX_errors.TabIndex = 21;
            this.TBX_errors.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TBX_errors.Visible = false;
            // 
            // GBX_actions
            // 
            this.GBX_actions.Controls.Add(this.CBX_actions);
            this.GBX_actions.Controls.Add(this.BTN_apply);
            this.GBX_actions.Dock = System.Windows.Forms.DockStyle.Right;
            this.GBX_actions.Location = new System.Drawing.Point(1069, 16);
            this.GBX_actions.Margin = new System.Windows.Forms.Padding(2);
            this.GBX_actions.Name = "GBX_actions";
            this.GBX_actions.Padding = new System.Windows.Forms.Padding(2);
            this.GBX_actions.Size = new System.Drawing.Size(253, 103);
            this.GBX_actions.TabIndex = 19;
            this.GBX_actions.TabStop = false;
            this.GBX_actions.Text = "Acciones Merchant";
            // 
            // CBX_actions
            // 
            this.CBX_actions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.CBX_actions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBX_actions.FormattingEnabled = true;
            this.CBX_actions.Location = new System.Drawing.Point(21, 29);
            this.CBX_actions.Margin = new System.Windows.Forms.Padding(2);
            this.CBX_actions.Name = "CBX_actions";
            this.CBX_actions.Size = new System.Drawing.Size(207, 21);
            this.CBX_actions.TabIndex = 6;
            // 
            // BTN_apply
            // 
            this.BTN_apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.BTN_apply.Location = new System.Drawing.Point(21, 59);
            this.BTN_apply.Margin = new System.Windows.Forms.Padding(2);
            this.BTN_apply.Name = "BTN_apply";
            this.BTN_apply.Size = new System.Drawing.Size(207, 29);
            this.BTN_apply.TabIndex = 3;
            this.BTN_apply.Text = "Aplicar";
            this.BTN_apply.Click += new System.EventHandler(this.BTN_apply_Click);
            // 
            // WarehouseRepairModuleRepairDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1325, 641);
            this.Controls.Add(this.PNL_mainPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1341, 680);
            this.Name = "WarehouseRepairModuleRepairDetail";
            this.Text = "Detalle Reparacion";
            this.Load += new System.EventHandler(this.WarehouseRepairModuleRepairDetail_Load);
            this.PNL_mainPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGV_repairsDetail)).EndInit();
            this.GBX_mainTop.ResumeLayout(false);
            this.GBX_infoHeaders.ResumeLayout(false);
            this.GBX_infoHeaders.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_repairId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_createdAt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_batch)).EndInit();
            this.GBX_searchSKU.ResumeLayout(false);
            this.GBX_searchSKU.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TBX_totalCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBX_search)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBX_errors)).EndInit();
            this.GBX_actions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BTN_apply)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel PNL_mainPanel;
        internal System.Windows.Forms.DataGridView DGV_repairsDetail;
        internal System.Windows.Forms.GroupBox GBX_actions;
        internal System.Windows.Forms.ComboBox CBX_actions;
        internal Telerik.WinControls.UI.RadButton BTN_apply;
        internal Telerik.WinControls.UI.RadTextBox TBX_search;
        internal Telerik.WinControls.UI.RadTextBox TBX_errors;
        internal Telerik.WinControls.UI.RadLabel LBL_batch;
        internal Telerik.WinControls.UI.RadLabel LBL_createdAt;
        internal Telerik.WinControls.UI.RadLabel LBL_repairId;
        private System.Windows.Forms.GroupBox GBX_searchSKU;
        private System.Windows.Forms.GroupBox GBX_infoHeaders;
        private System.Windows.Forms.GroupBox GBX_mainTop;
        internal Telerik.WinControls.UI.RadTextBox TBX_totalCount;
        private System.Windows.Forms.Panel panel1;
    }
}
