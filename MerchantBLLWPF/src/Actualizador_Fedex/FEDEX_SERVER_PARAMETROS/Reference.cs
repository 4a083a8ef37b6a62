namespace Actualizador_Fedex.FEDEX_SERVER_PARAMETROS {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("RequestXMLCFDI", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class RequestXMLCFDIRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string USUARIO;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string STATUS;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Order;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ListOrderItemsResponse;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AddendaDomicilioReceptor;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("RequestXMLCFDIResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class RequestXMLCFDIResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("CLIENTES", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class CLIENTESRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FECHA1;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FECHA2;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TOKEN;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CODE;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MARKET;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RFC;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("CLIENTESResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class CLIENTESResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("ORDENES", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class ORDENESRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FECHA1;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FECHA2;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TOKEN;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RFC;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CODE;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string MARKET;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("ORDENESResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class ORDENESResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("DESCARGACFDI", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class DESCARGACFDIRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FECHA1;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string FECHA2;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TOKEN;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RFC;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CODE;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string tipocomprobante;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("DESCARGACFDIResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class DESCARGACFDIResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("PRODUCTOS", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class PRODUCTOSRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CodProducto;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string NombreProducto;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ClaveProdServ;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Unidad;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CodProductoMarketPlace;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ClaveUnidad;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RFC;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("valuename", IsNullable=true)]
        public string valuename;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string sku;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("PRODUCTOSResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class PRODUCTOSResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("BUSCATODASORDENES", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class BUSCATODASORDENESRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CodProductoMarketPlace;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string identificador;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("BUSCATODASORDENESResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class BUSCATODASORDENESResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("BUSCAORDEN", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class BUSCAORDENRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CodProductoMarketPlace;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("BUSCAORDENResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class BUSCAORDENResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("SendRequestXML", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class SendRequestXMLRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Request;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string STATUS;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SalesChannel;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string PurchaseDate;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SellerOrderId;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Partner;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Mat;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string CU;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("SendRequestXMLResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class SendRequestXMLResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("Leads", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class LeadsRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string InteresadoEn;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string RazonInteres;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Explicainteres;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Estado;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Nombre;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Correo;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Telefono;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Infoextra;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Fecha;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Elicitador;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Usuario;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("LeadsResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class LeadsResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("Soporte", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class SoporteRequest {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string TipoReporte;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Orden;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string SitioOrden;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Estado;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Nombre;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Correo;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Telefono;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Observaciones;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Fecha;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Elicitador;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Usuario;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute("SoporteResponse", Namespace="http://tempuri.org/", IsNullable=true)]
    public partial class SoporteResponse {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SERVERParametrosPortTypeClient : System.ServiceModel.ClientBase<SERVERParametrosPortType>, SERVERParametrosPortType {
        
        public SERVERParametrosPortTypeClient() {
        }
        
        public SERVERParametrosPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SERVERParametrosPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SERVERParametrosPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SERVERParametrosPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RequestXMLCFDIResponse SERVERParametrosPortType.RequestXMLCFDI(RequestXMLCFDIRequest request) {
            return base.Channel.RequestXMLCFDI(request);
        }
        
        public string RequestXMLCFDI(string USUARIO, string STATUS, string Order, string ListOrderItemsResponse, string AddendaDomicilioReceptor) {
            RequestXMLCFDIRequest inValue = new RequestXMLCFDIRequest();
            inValue.USUARIO = USUARIO;
            inValue.STATUS = STATUS;
            inValue.Order = Order;
            inValue.ListOrderItemsResponse = ListOrderItemsResponse;
            inValue.AddendaDomicilioReceptor = AddendaDomicilioReceptor;
            RequestXMLCFDIResponse retVal = ((SERVERParametrosPortType)(this)).RequestXMLCFDI(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<RequestXMLCFDIResponse> SERVERParametrosPortType.RequestXMLCFDIAsync(RequestXMLCFDIRequest request) {
            return base.Channel.RequestXMLCFDIAsync(request);
        }
        
        public System.Threading.Tasks.Task<RequestXMLCFDIResponse> RequestXMLCFDIAsync(string USUARIO, string STATUS, string Order, string ListOrderItemsResponse, string AddendaDomicilioReceptor) {
            RequestXMLCFDIRequest inValue = new RequestXMLCFDIRequest();
            inValue.USUARIO = USUARIO;
            inValue.STATUS = STATUS;
            inValue.Order = Order;
            inValue.ListOrderItemsResponse = ListOrderItemsResponse;
            inValue.AddendaDomicilioReceptor = AddendaDomicilioReceptor;
            return ((SERVERParametrosPortType)(this)).RequestXMLCFDIAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CLIENTESResponse SERVERParametrosPortType.CLIENTES(CLIENTESRequest request) {
            return base.Channel.CLIENTES(request);
        }
        
        public string CLIENTES(string FECHA1, string FECHA2, string TOKEN, string CODE, string MARKET, string RFC) {
            CLIENTESRequest inValue = new CLIENTESRequest();
            inValue.FECHA1 = FECHA1;
            inValue.FECHA2 = FECHA2;
            inValue.TOKEN = TOKEN;
            inValue.CODE = CODE;
            inValue.MARKET = MARKET;
            inValue.RFC = RFC;
            CLIENTESResponse retVal = ((SERVERParametrosPortType)(this)).CLIENTES(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CLIENTESResponse> SERVERParametrosPortType.CLIENTESAsync(CLIENTESRequest request) {
            return base.Channel.CLIENTESAsync(request);
        }
        
        public System.Threading.Tasks.Task<CLIENTESResponse> CLIENTESAsync(string FECHA1, string FECHA2, string TOKEN, string CODE, string MARKET, string RFC) {
            CLIENTESRequest inValue = new CLIENTESRequest();
            inValue.FECHA1 = FECHA1;
            inValue.FECHA2 = FECHA2;
            inValue.TOKEN = TOKEN;
            inValue.CODE = CODE;
            inValue.MARKET = MARKET;
            inValue.RFC = RFC;
            return ((SERVERParametrosPortType)(this)).CLIENTESAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ORDENESResponse SERVERParametrosPortType.ORDENES(ORDENESRequest request) {
            return base.Channel.ORDENES(request);
        }
        
        public string ORDENES(string FECHA1, string FECHA2, string TOKEN, string RFC, string CODE, string MARKET) {
            ORDENESRequest inValue = new ORDENESRequest();
            inValue.FECHA1 = FECHA1;
            inValue.FECHA2 = FECHA2;
            inValue.TOKEN = TOKEN;
            inValue.RFC = RFC;
            inValue.CODE = CODE;
            inValue.MARKET = MARKET;
            ORDENESResponse retVal = ((SERVERParametrosPortType)(this)).ORDENES(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<ORDENESResponse> SERVERParametrosPortType.ORDENESAsync(ORDENESRequest request) {
            return base.Channel.ORDENESAsync(request);
        }
        
        public System.Threading.Tasks.Task<ORDENESResponse> ORDENESAsync(string FECHA1, string FECHA2, string TOKEN, string RFC, string CODE, string MARKET) {
            ORDENESRequest inValue = new ORDENESRequest();
            inValue.FECHA1 = FECHA1;
            inValue.FECHA2 = FECHA2;
            inValue.TOKEN = TOKEN;
            inValue.RFC = RFC;
            inValue.CODE = CODE;
            inValue.MARKET = MARKET;
            return ((SERVERParametrosPortType)(this)).ORDENESAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DESCARGACFDIResponse SERVERParametrosPortType.DESCARGACFDI(DESCARGACFDIRequest request) {
            return base.Channel.DESCARGACFDI(request);
        }
        
        public string DESCARGACFDI(string FECHA1, string FECHA2, string TOKEN, string RFC, string CODE, string tipocomprobante) {
            DESCARGACFDIRequest inValue = new DESCARGACFDIRequest();
            inValue.FECHA1 = FECHA1;
            inValue.FECHA2 = FECHA2;
            inValue.TOKEN = TOKEN;
            inValue.RFC = RFC;
            inValue.CODE = CODE;
            inValue.tipocomprobante = tipocomprobante;
            DESCARGACFDIResponse retVal = ((SERVERParametrosPortType)(this)).DESCARGACFDI(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<DESCARGACFDIResponse> SERVERParametrosPortType.DESCARGACFDIAsync(DESCARGACFDIRequest request) {
            return base.Channel.DESCARGACFDIAsync(request);
        }
        
        public System.Threading.Tasks.Task<DESCARGACFDIResponse> DESCARGACFDIAsync(string FECHA1, string FECHA2, string TOKEN, string RFC, string CODE, string tipocomprobante) {
            DESCARGACFDIRequest inValue = new DESCARGACFDIRequest();
            inValue.FECHA1 = FECHA1;
            inValue.FECHA2 = FECHA2;
            inValue.TOKEN = TOKEN;
            inValue.RFC = RFC;
            inValue.CODE = CODE;
            inValue.tipocomprobante = tipocomprobante;
            return ((SERVERParametrosPortType)(this)).DESCARGACFDIAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PRODUCTOSResponse SERVERParametrosPortType.PRODUCTOS(PRODUCTOSRequest request) {
            return base.Channel.PRODUCTOS(request);
        }
        
        public string PRODUCTOS(string CodProducto, string NombreProducto, string ClaveProdServ, string Unidad, string CodProductoMarketPlace, string ClaveUnidad, string RFC, string valuename, string sku) {
            PRODUCTOSRequest inValue = new PRODUCTOSRequest();
            inValue.CodProducto = CodProducto;
            inValue.NombreProducto = NombreProducto;
            inValue.ClaveProdServ = ClaveProdServ;
            inValue.Unidad = Unidad;
            inValue.CodProductoMarketPlace = CodProductoMarketPlace;
            inValue.ClaveUnidad = ClaveUnidad;
            inValue.RFC = RFC;
            inValue.valuename = valuename;
            inValue.sku = sku;
            PRODUCTOSResponse retVal = ((SERVERParametrosPortType)(this)).PRODUCTOS(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PRODUCTOSResponse> SERVERParametrosPortType.PRODUCTOSAsync(PRODUCTOSRequest request) {
            return base.Channel.PRODUCTOSAsync(request);
        }
        
        public System.Threading.Tasks.Task<PRODUCTOSResponse> PRODUCTOSAsync(string CodProducto, string NombreProducto, string ClaveProdServ, string Unidad, string CodProductoMarketPlace, string ClaveUnidad, string RFC, string valuename, string sku) {
            PRODUCTOSRequest inValue = new PRODUCTOSRequest();
            inValue.CodProducto = CodProducto;
            inValue.NombreProducto = NombreProducto;
            inValue.ClaveProdServ = ClaveProdServ;
            inValue.Unidad = Unidad;
            inValue.CodProductoMarketPlace = CodProductoMarketPlace;
            inValue.ClaveUnidad = ClaveUnidad;
            inValue.RFC = RFC;
            inValue.valuename = valuename;
            inValue.sku = sku;
            return ((SERVERParametrosPortType)(this)).PRODUCTOSAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BUSCATODASORDENESResponse SERVERParametrosPortType.BUSCATODASORDENES(BUSCATODASORDENESRequest request) {
            return base.Channel.BUSCATODASORDENES(request);
        }
        
        public string BUSCATODASORDENES(string CodProductoMarketPlace, string identificador) {
            BUSCATODASORDENESRequest inValue = new BUSCATODASORDENESRequest();
            inValue.CodProductoMarketPlace = CodProductoMarketPlace;
            inValue.identificador = identificador;
            BUSCATODASORDENESResponse retVal = ((SERVERParametrosPortType)(this)).BUSCATODASORDENES(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<BUSCATODASORDENESResponse> SERVERParametrosPortType.BUSCATODASORDENESAsync(BUSCATODASORDENESRequest request) {
            return base.Channel.BUSCATODASORDENESAsync(request);
        }
        
        public System.Threading.Tasks.Task<BUSCATODASORDENESResponse> BUSCATODASORDENESAsync(string CodProductoMarketPlace, string identificador) {
            BUSCATODASORDENESRequest inValue = new BUSCATODASORDENESRequest();
            inValue.CodProductoMarketPlace = CodProductoMarketPlace;
            inValue.identificador = identificador;
            return ((SERVERParametrosPortType)(this)).BUSCATODASORDENESAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        BUSCAORDENResponse SERVERParametrosPortType.BUSCAORDEN(BUSCAORDENRequest request) {
            return base.Channel.BUSCAORDEN(request);
        }
        
        public string BUSCAORDEN(string CodProductoMarketPlace) {
            BUSCAORDENRequest inValue = new BUSCAORDENRequest();
            inValue.CodProductoMarketPlace = CodProductoMarketPlace;
            BUSCAORDENResponse retVal = ((SERVERParametrosPortType)(this)).BUSCAORDEN(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<BUSCAORDENResponse> SERVERParametrosPortType.BUSCAORDENAsync(BUSCAORDENRequest request) {
            return base.Channel.BUSCAORDENAsync(request);
        }
        
        public System.Threading.Tasks.Task<BUSCAORDENResponse> BUSCAORDENAsync(string CodProductoMarketPlace) {
            BUSCAORDENRequest inValue = new BUSCAORDENRequest();
            inValue.CodProductoMarketPlace = CodProductoMarketPlace;
            return ((SERVERParametrosPortType)(this)).BUSCAORDENAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendRequestXMLResponse SERVERParametrosPortType.SendRequestXML(SendRequestXMLRequest request) {
            return base.Channel.SendRequestXML(request);
        }
        
        public string SendRequestXML(string Request, string STATUS, string SalesChannel, string PurchaseDate, string SellerOrderId, string Partner, string Mat, string CU) {
            SendRequestXMLRequest inValue = new SendRequestXMLRequest();
            inValue.Request = Request;
            inValue.STATUS = STATUS;
            inValue.SalesChannel = SalesChannel;
            inValue.PurchaseDate = PurchaseDate;
            inValue.SellerOrderId = SellerOrderId;
            inValue.Partner = Partner;
            inValue.Mat = Mat;
            inValue.CU = CU;
            SendRequestXMLResponse retVal = ((SERVERParametrosPortType)(this)).SendRequestXML(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SendRequestXMLResponse> SERVERParametrosPortType.SendRequestXMLAsync(SendRequestXMLRequest request) {
            return base.Channel.SendRequestXMLAsync(request);
        }
        
        public System.Threading.Tasks.Task<SendRequestXMLResponse> SendRequestXMLAsync(string Request, string STATUS, string SalesChannel, string PurchaseDate, string SellerOrderId, string Partner, string Mat, string CU) {
            SendRequestXMLRequest inValue = new SendRequestXMLRequest();
            inValue.Request = Request;
            inValue.STATUS = STATUS;
            inValue.SalesChannel = SalesChannel;
            inValue.PurchaseDate = PurchaseDate;
            inValue.SellerOrderId = SellerOrderId;
            inValue.Partner = Partner;
            inValue.Mat = Mat;
            inValue.CU = CU;
            return ((SERVERParametrosPortType)(this)).SendRequestXMLAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LeadsResponse SERVERParametrosPortType.Leads(LeadsRequest request) {
            return base.Channel.Leads(request);
        }
        
        public string Leads(string InteresadoEn, string RazonInteres, string Explicainteres, string Estado, string Nombre, string Correo, string Telefono, string Infoextra, string Fecha, string Elicitador, string Usuario) {
            LeadsRequest inValue = new LeadsRequest();
            inValue.InteresadoEn = InteresadoEn;
            inValue.RazonInteres = RazonInteres;
            inValue.Explicainteres = Explicainteres;
            inValue.Estado = Estado;
            inValue.Nombre = Nombre;
            inValue.Correo = Correo;
            inValue.Telefono = Telefono;
            inValue.Infoextra = Infoextra;
            inValue.Fecha = Fecha;
            inValue.Elicitador = Elicitador;
            inValue.Usuario = Usuario;
            LeadsResponse retVal = ((SERVERParametrosPortType)(this)).Leads(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<LeadsResponse> SERVERParametrosPortType.LeadsAsync(LeadsRequest request) {
            return base.Channel.LeadsAsync(request);
        }
        
        public System.Threading.Tasks.Task<LeadsResponse> LeadsAsync(string InteresadoEn, string RazonInteres, string Explicainteres, string Estado, string Nombre, string Correo, string Telefono, string Infoextra, string Fecha, string Elicitador, string Usuario) {
            LeadsRequest inValue = new LeadsRequest();
            inValue.InteresadoEn = InteresadoEn;
            inValue.RazonInteres = RazonInteres;
            inValue.Explicainteres = Explicainteres;
            inValue.Estado = Estado;
            inValue.Nombre = Nombre;
            inValue.Correo = Correo;
            inValue.Telefono = Telefono;
            inValue.Infoextra = Infoextra;
            inValue.Fecha = Fecha;
            inValue.Elicitador = Elicitador;
            inValue.Usuario = Usuario;
            return ((SERVERParametrosPortType)(this)).LeadsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SoporteResponse SERVERParametrosPortType.Soporte(SoporteRequest request) {
            return base.Channel.Soporte(request);
        }
        
        public string Soporte(string TipoReporte, string Orden, string SitioOrden, string Estado, string Nombre, string Correo, string Telefono, string Observaciones, string Fecha, string Elicitador, string Usuario) {
            SoporteRequest inValue = new SoporteRequest();
            inValue.TipoReporte = TipoReporte;
            inValue.Orden = Orden;
            inValue.SitioOrden = SitioOrden;
            inValue.Estado = Estado;
            inValue.Nombre = Nombre;
            inValue.Correo = Correo;
            inValue.Telefono = Telefono;
            inValue.Observaciones = Observaciones;
            inValue.Fecha = Fecha;
            inValue.Elicitador = Elicitador;
            inValue.Usuario = Usuario;
            SoporteResponse retVal = ((SERVERParametrosPortType)(this)).Soporte(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<SoporteResponse> SERVERParametrosPortType.SoporteAsync(SoporteRequest request) {
            return base.Channel.SoporteAsync(request);
        }
        
        public System.Threading.Tasks.Task<SoporteResponse> SoporteAsync(string TipoReporte, string Orden, string SitioOrden, string Estado, string Nombre, string Correo, string Telefono, string Observaciones, string Fecha, string Elicitador, string Usuario) {
            SoporteRequest inValue = new SoporteRequest();
            inValue.TipoReporte = TipoReporte;
            inValue.Orden = Orden;
            inValue.SitioOrden = SitioOrden;
            inValue.Estado = Estado;
            inValue.Nombre = Nombre;
            inValue.Correo = Correo;
            inValue.Telefono = Telefono;
            inValue.Observaciones = Observaciones;
            inValue.Fecha = Fecha;
            inValue.Elicitador = Elicitador;
            inValue.Usuario = Usuario;
            return ((SERVERParametrosPortType)(this)).SoporteAsync(inValue);
        }
    }
}
