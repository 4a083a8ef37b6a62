namespace MerchantBLLWinForm.valneMex {
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderRequest", Namespace="http://schemas.datacontract.org/2004/07/QuavoTia")]
    public class OrderRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string carrierField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string canal_ventasField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string cedisField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string consignatarioField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string fecha_carga_fullField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string fecha_entrega_fullField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string fecha_solicitud_fullField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string cliente_idField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ItemsRequest[] itemsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string num_guiaField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string sale_order_idField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string carrier {
            get {
                return this.carrierField;
            }
            set {
                if ((object.ReferenceEquals(this.carrierField, value) != true)) {
                    this.carrierField = value;
                    this.RaisePropertyChanged("carrier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string canal_ventas {
            get {
                return this.canal_ventasField;
            }
            set {
                if ((object.ReferenceEquals(this.canal_ventasField, value) != true)) {
                    this.canal_ventasField = value;
                    this.RaisePropertyChanged("canal_ventas");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cedis {
            get {
                return this.cedisField;
            }
            set {
                if ((object.ReferenceEquals(this.cedisField, value) != true)) {
                    this.cedisField = value;
                    this.RaisePropertyChanged("cedis");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string consignatario {
            get {
                return this.consignatarioField;
            }
            set {
                if ((object.ReferenceEquals(this.consignatarioField, value) != true)) {
                    this.consignatarioField = value;
                    this.RaisePropertyChanged("consignatario");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fecha_carga_full {
            get {
                return this.fecha_carga_fullField;
            }
            set {
                if ((object.ReferenceEquals(this.fecha_carga_fullField, value) != true)) {
                    this.fecha_carga_fullField = value;
                    this.RaisePropertyChanged("fecha_carga_full");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fecha_entrega_full {
            get {
                return this.fecha_entrega_fullField;
            }
            set {
                if ((object.ReferenceEquals(this.fecha_entrega_fullField, value) != true)) {
                    this.fecha_entrega_fullField = value;
                    this.RaisePropertyChanged("fecha_entrega_full");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string fecha_solicitud_full {
            get {
                return this.fecha_solicitud_fullField;
            }
            set {
                if ((object.ReferenceEquals(this.fecha_solicitud_fullField, value) != true)) {
                    this.fecha_solicitud_fullField = value;
                    this.RaisePropertyChanged("fecha_solicitud_full");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cliente_id {
            get {
                return this.cliente_idField;
            }
            set {
                if ((object.ReferenceEquals(this.cliente_idField, value) != true)) {
                    this.cliente_idField = value;
                    this.RaisePropertyChanged("cliente_id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ItemsRequest[] items {
            get {
                return this.itemsField;
            }
            set {
                if ((object.ReferenceEquals(this.itemsField, value) != true)) {
                    this.itemsField = value;
                    this.RaisePropertyChanged("items");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string num_guia {
            get {
                return this.num_guiaField;
            }
            set {
                if ((object.ReferenceEquals(this.num_guiaField, value) != true)) {
                    this.num_guiaField = value;
                    this.RaisePropertyChanged("num_guia");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string sale_order_id {
            get {
                return this.sale_order_idField;
            }
            set {
                if ((object.ReferenceEquals(this.sale_order_idField, value) != true)) {
                    this.sale_order_idField = value;
                    this.RaisePropertyChanged("sale_order_id");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ItemsRequest", Namespace="http://schemas.datacontract.org/2004/07/QuavoTia")]
    public class ItemsRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CantidadField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SKUField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Cantidad {
            get {
                return this.CantidadField;
            }
            set {
                if ((this.CantidadField.Equals(value) != true)) {
                    this.CantidadField = value;
                    this.RaisePropertyChanged("Cantidad");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SKU {
            get {
                return this.SKUField;
            }
            set {
                if ((object.ReferenceEquals(this.SKUField, value) != true)) {
                    this.SKUField = value;
                    this.RaisePropertyChanged("SKU");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderResponse", Namespace="http://schemas.datacontract.org/2004/07/QuavoTia")]
    public class OrderResponse : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NumOrdenCWField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NumOrdenLormelixField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NumOrdenCW {
            get {
                return this.NumOrdenCWField;
            }
            set {
                if ((object.ReferenceEquals(this.NumOrdenCWField, value) != true)) {
                    this.NumOrdenCWField = value;
                    this.RaisePropertyChanged("NumOrdenCW");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NumOrdenLormelix {
            get {
                return this.NumOrdenLormelixField;
            }
            set {
                if ((object.ReferenceEquals(this.NumOrdenLormelixField, value) != true)) {
                    this.NumOrdenLormelixField = value;
                    this.RaisePropertyChanged("NumOrdenLormelix");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Status {
            get {
                return this.StatusField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusField, value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReceiptRequest", Namespace="http://schemas.datacontract.org/2004/07/QuavoTia")]
    public class ReceiptRequest : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string blField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string carrierField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string cliente_idField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ContainersReceiptRequest[] contenedoresField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime etaField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string facturaField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ItemsRequest[] itemsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string masterField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string pedimentoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string poField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string purchase_order_idField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string supplierField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int total_packagesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int total_palletsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int total_unitsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string vehicle_numberField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string bl {
            get {
                return this.blField;
            }
            set {
                if ((object.ReferenceEquals(this.blField, value) != true)) {
                    this.blField = value;
                    this.RaisePropertyChanged("bl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string carrier {
            get {
                return this.carrierField;
            }
            set {
                if ((object.ReferenceEquals(this.carrierField, value) != true)) {
                    this.carrierField = value;
                    this.RaisePropertyChanged("carrier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string cliente_id {
            get {
                return this.cliente_idField;
            }
            set {
                if ((object.ReferenceEquals(this.cliente_idField, value) != true)) {
                    this.cliente_idField = value;
                    this.RaisePropertyChanged("cliente_id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ContainersReceiptRequest[] contenedores {
            get {
                return this.contenedoresField;
            }
            set {
                if ((object.ReferenceEquals(this.contenedoresField, value) != true)) {
                    this.contenedoresField = value;
                    this.RaisePropertyChanged("contenedores");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime eta {
            get {
                return this.etaField;
            }
            set {
                if ((this.etaField.Equals(value) != true)) {
                    this.etaField = value;
                    this.RaisePropertyChanged("eta");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string factura {
            get {
                return this.facturaField;
            }
            set {
                if ((object.ReferenceEquals(this.facturaField, value) != true)) {
                    this.facturaField = value;
                    this.RaisePropertyChanged("factura");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ItemsRequest[] items {
            get {
                return this.itemsField;
            }
            set {
                if ((object.ReferenceEquals(this.itemsField, value) != true)) {
                    this.itemsField = value;
                    this.RaisePropertyChanged("items");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string master {
            get {
                return this.masterField;
            }
            set {
                if ((object.ReferenceEquals(this.masterField, value) != true)) {
                    this.masterField = value;
                    this.RaisePropertyChanged("master");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string pedimento {
            get {
                return this.pedimentoField;
            }
            set {
                if ((object.ReferenceEquals(this.pedimentoField, value) != true)) {
                    this.pedimentoField = value;
                    this.RaisePropertyChanged("pedimento");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string po {
            get {
                return this.poField;
            }
            set {
                if ((object.ReferenceEquals(this.poField, value) != true)) {
                    this.poField = value;
                    this.RaisePropertyChanged("po");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string purchase_order_id {
            get {
                return this.purchase_order_idField;
            }
            set {
                if ((object.ReferenceEquals(this.purchase_order_idField, value) != true)) {
                    this.purchase_order_idField = value;
                    this.RaisePropertyChanged("purchase_order_id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string supplier {
            get {
                return this.supplierField;
            }
            set {
                if ((object.ReferenceEquals(this.supplierField, value) != true)) {
                    this.supplierField = value;
                    this.RaisePropertyChanged("supplier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int total_packages {
            get {
                return this.total_packagesField;
            }
            set {
                if ((this.total_packagesField.Equals(value) != true)) {
                    this.total_packagesField = value;
                    this.RaisePropertyChanged("total_packages");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int total_pallets {
            get {
                return this.total_palletsField;
            }
            set {
                if ((this.total_palletsField.Equals(value) != true)) {
                    this.total_palletsField = value;
                    this.RaisePropertyChanged("total_pallets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int total_units {
            get {
                return this.total_unitsField;
            }
            set {
                if ((this.total_unitsField.Equals(value) != true)) {
                    this.total_unitsField = value;
                    this.RaisePropertyChanged("total_units");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string vehicle_number {
            get {
                return this.vehicle_numberField;
            }
            set {
                if ((object.ReferenceEquals(this.vehicle_numberField, value) != true)) {
                    this.vehicle_numberField = value;
                    this.RaisePropertyChanged("vehicle_number");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
