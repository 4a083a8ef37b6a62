namespace MerchantBLLWinForm.Repairs
{
    partial class WarehouseRepairModuleEndRepairModal
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarehouseRepairModuleEndRepairModal));
            this.GBX_mainGroupBox = new System.Windows.Forms.GroupBox();
            this.CBX_workbenchName = new Telerik.WinControls.UI.RadDropDownList();
            this.CBX_repairerName = new Telerik.WinControls.UI.RadDropDownList();
            this.LBL_workbenchName = new Telerik.WinControls.UI.RadLabel();
            this.LBL_repairerName = new System.Windows.Forms.Label();
            this.LBL_saleOrderId = new System.Windows.Forms.Label();
            this.LBL_sku = new System.Windows.Forms.Label();
            this.LBL_detailId = new System.Windows.Forms.Label();
            this.LBL_palletId = new System.Windows.Forms.Label();
            this.TBX_comment = new System.Windows.Forms.TextBox();
            this.LBL_comment = new Telerik.WinControls.UI.RadLabel();
            this.BTN_accept = new System.Windows.Forms.Button();
            this.CBX_location = new Telerik.WinControls.UI.RadDropDownList();
            this.CMBX_reason = new Telerik.WinControls.UI.RadDropDownList();
            this.Label2 = new Telerik.WinControls.UI.RadLabel();
            this.lblRecepcion = new System.Windows.Forms.Label();
            this.CHK_repaired = new System.Windows.Forms.CheckBox();
            this.GBX_mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CBX_workbenchName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CBX_repairerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_workbenchName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_comment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CBX_location)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CMBX_reason)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Label2)).BeginInit();
            this.SuspendLayout();
            // 
            // GBX_mainGroupBox
            // 
            this.GBX_mainGroupBox.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.GBX_mainGroupBox.Controls.Add(this.CHK_repaired);
            this.GBX_mainGroupBox.Controls.Add(this.CBX_workbenchName);
            this.GBX_mainGroupBox.Controls.Add(this.CBX_repairerName);
            this.GBX_mainGroupBox.Controls.Add(this.LBL_workbenchName);
            this.GBX_mainGroupBox.Controls.Add(this.LBL_repairerName);
            this.GBX_mainGroupBox.Controls.Add(this.LBL_saleOrderId);
            this.GBX_mainGroupBox.Controls.Add(this.LBL_sku);
            this.GBX_mainGroupBox.Controls.Add(this.LBL_detailId);
            this.GBX_mainGroupBox.Controls.Add(this.LBL_palletId);
            this.GBX_mainGroupBox.Controls.Add(this.TBX_comment);
            this.GBX_mainGroupBox.Controls.Add(this.LBL_comment);
            this.GBX_mainGroupBox.Controls.Add(this.BTN_accept);
            this.GBX_mainGroupBox.Controls.Add(this.CBX_location);
            this.GBX_mainGroupBox.Controls.Add(this.CMBX_reason);
            this.GBX_mainGroupBox.Controls.Add(this.Label2);
            this.GBX_mainGroupBox.Controls.Add(this.lblRecepcion);
            this.GBX_mainGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GBX_mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.GBX_mainGroupBox.Name = "GBX_mainGroupBox";
            this.GBX_mainGroupBox.Size = new System.Drawing.Size(472, 276);
            this.GBX_mainGroupBox.TabIndex = 2;
            this.GBX_mainGroupBox.TabStop = false;
            // 
            // CBX_workbenchName
            // 
            this.CBX_workbenchName.DropDownAnimationEnabled = true;
            this.CBX_workbenchName.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.CBX_workbenchName.Location = new System.Drawing.Point(309, 68);
            this.CBX_workbenchName.Name = "CBX_workbenchName";
            this.CBX_workbenchName.Size = new System.Drawing.Size(148, 20);
            this.CBX_workbenchName.TabIndex = 57;
            // 
            // CBX_repairerName
            // 
            this.CBX_repairerName.DropDownAnimationEnabled = true;
            this.CBX_repairerName.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.CBX_repairerName.Location = new System.Drawing.Point(86, 68);
            this.CBX_repairerName.Name = "CBX_repairerName";
            this.CBX_repairerName.Size = new System.Drawing.Size(148, 20);
            this.CBX_repairerName.TabIndex = 56;
            // 
            // LBL_workbenchName
            // 
            this.LBL_workbenchName.Location = new System.Drawing.Point(268, 68);
            this.LBL_workbenchName.Name = "LBL_workbenchName";
            this.LBL_workbenchName.Size = new System.Drawing.Size(35, 18);
            this.LBL_workbenchName.TabIndex = 59;
            this.LBL_workbenchName.Text = "Mesa:";
            // 
            // LBL_repairerName
            // 
            this.LBL_repairerName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LBL_repairerName.AutoSize = true;
            this.LBL_repairerName.Location = new System.Drawing.Point(20, 75);
            this.LBL_repairerName.Name = "LBL_repairerName";
            this.LBL_repairerName.Size = new System.Drawing.Size(60, 13);
            this.LBL_repairerName.TabIndex = 58;
            this.LBL_repairerName.Text = "Reparador:";
            // 
            // LBL_saleOrderId
            // 
            this.LBL_saleOrderId.AutoSize = true;
            this.LBL_saleOrderId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_saleOrderId.Location = new System.Drawing.Point(272, 38);
            this.LBL_saleOrderId.Name = "LBL_saleOrderId";
            this.LBL_saleOrderId.Size = new System.Drawing.Size(25, 13);
            this.LBL_saleOrderId.TabIndex = 55;
            this.LBL_saleOrderId.Text = "SO:";
            // 
            // LBL_sku
            // 
            this.LBL_sku.AutoSize = true;
            this.LBL_sku.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_sku.Location = new System.Drawing.Point(272, 16);
            this.LBL_sku.Name = "LBL_sku";
            this.LBL_sku.Size = new System.Drawing.Size(32, 13);
            this.LBL_sku.TabIndex = 54;
            this.LBL_sku.Text = "SKU:";
            // 
            // LBL_detailId
            // 
            this.LBL_detailId.AutoSize = true;
            this.LBL_detailId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_detailId.Location = new System.Drawing.Point(26, 38);
            this.LBL_detailId.Name = "LBL_detailId";
            this.LBL_detailId.Size = new System.Drawing.Size(51, 13);
            this.LBL_detailId.TabIndex = 53;
            this.LBL_detailId.Text = "Detail ID:";
            // 
            // LBL_palletId
            // 
            this.LBL_palletId.AutoSize = true;
            this.LBL_palletId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_palletId.Location = new System.Drawing.Point(43, 16);
            this.LBL_palletId.Name = "LBL_palletId";
            this.LBL_palletId.Size = new System.Drawing.Size(33, 13);
            this.LBL_palletId.TabIndex = 52;
            this.LBL_palletId.Text = "Pallet";
            // 
            // TBX_comment
            // 
            this.TBX_comment.Location = new System.Drawing.Point(86, 120);
            this.TBX_comment.Multiline = true;
            this.TBX_comment.Name = "TBX_comment";
            this.TBX_comment.Size = new System.Drawing.Size(371, 82);
            this.TBX_comment.TabIndex = 60;
            // 
            // LBL_comment
            // 
            this.LBL_comment.Location = new System.Drawing.Point(14, 122);
            this.LBL_comment.Name = "LBL_comment";
            this.LBL_comment.Size = new System.Drawing.Size(67, 18);
            this.LBL_comment.TabIndex = 50;
            this.LBL_comment.Text = "Comentario:";
            // 
            // BTN_accept
            // 
            this.BTN_accept.Location = new System.Drawing.Point(23, 241);
            this.BTN_accept.Name = "BTN_accept";
            this.BTN_accept.Size = new System.Drawing.Size(443, 23);
            this.BTN_accept.TabIndex = 61;
            this.BTN_accept.Text = "Aceptar";
            this.BTN_accept.UseVisualStyleBackColor = true;
            this.BTN_accept.Click += new System.EventHandler(this.BTN_accept_Click);
            // 
            // CBX_location
            // 
            this.CBX_location.DropDownAnimationEnabled = true;
            this.CBX_location.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.CBX_location.Location = new System.Drawing.Point(309, 94);
            this.CBX_location.Name = "CBX_location";
            this.CBX_location.Size = new System.Drawing.Size(148, 20);
            this.CBX_location.TabIndex = 59;
            // 
            // CMBX_reason
            // 
            this.CMBX_reason.DropDownAnimationEnabled = true;
            this.CMBX_reason.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.CMBX_reason.Location = new System.Drawing.Point(86, 94);
            this.CMBX_reason.Name = "CMBX_reason";
            this.CMBX_reason.Size = new System.Drawing.Size(148, 20);
            this.CMBX_reason.TabIndex = 58;
            // 
            // Label2
            // 
            this.Label2.Location = new System.Drawing.Point(251, 95);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(53, 18);
            this.Label2.TabIndex = 49;
            this.Label2.Text = "Locacion:";
            // 
            // lblRecepcion
            // 
            this.lblRecepcion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRecepcion.AutoSize = true;
            this.lblRecepcion.Location = new System.Drawing.Point(39, 101);
            this.lblRecepcion.Name = "lblRecepcion";
            this.lblRecepcion.Size = new System.Drawing.Size(42, 13);
            this.lblRecepcion.TabIndex = 48;
            this.lblRecepcion.Text = "Motivo;";
            // 
            // CHK_repaired
            // 
            this.CHK_repaired.AutoSize = true;
            this.CHK_repaired.Location = new System.Drawing.Point(86, 218);
            this.CHK_repaired.Name = "CHK_repaired";
            this.CHK_repaired.Size = new System.Drawing.Size(73, 17);
            this.CHK_repaired.TabIndex = 62;
            this.CHK_repaired.Text = "Reparado";
            this.CHK_repaired.UseVisualStyleBackColor = true;
            // 
            // WarehouseRepairModuleEndRepairModal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 276);
            this.Controls.Add(this.GBX_mainGroupBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(488, 315);
            this.MinimumSize = new System.Drawing.Size(488, 315);
            this.Name = "WarehouseRepairModuleEndRepairModal";
            this.Text = "Terminar Reparacion";
            this.Load += new System.EventHandler(this.WarehouseRepairModuleEndRepairModal_Load);
            this.GBX_mainGroupBox.ResumeLayout(false);
            this.GBX_mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CBX_workbenchName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CBX_repairerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_workbenchName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LBL_comment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CBX_location)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CMBX_reason)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Label2)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox GBX_mainGroupBox;
        private System.Windows.Forms.Label LBL_saleOrderId;
        private System.Windows.Forms.Label LBL_sku;
        private System.Windows.Forms.Label LBL_detailId;
        private System.Windows.Forms.Label LBL_palletId;
        private System.Windows.Forms.TextBox TBX_comment;
        internal Telerik.WinControls.UI.RadLabel LBL_comment;
        private System.Windows.Forms.Button BTN_accept;
        internal Telerik.WinControls.UI.RadDropDownList CBX_location;
        internal Telerik.WinControls.UI.RadDropDownList CMBX_reason;
        internal Telerik.WinControls.UI.RadLabel Label2;
        private System.Windows.Forms.Label lblRecepcion;
        internal Telerik.WinControls.UI.RadDropDownList CBX_workbenchName;
        internal Telerik.WinControls.UI.RadDropDownList CBX_repairerName;
        internal Telerik.WinControls.UI.RadLabel LBL_workbenchName;
        private System.Windows.Forms.Label LBL_repairerName;
        private System.Windows.Forms.CheckBox CHK_repaired;
    }
}
