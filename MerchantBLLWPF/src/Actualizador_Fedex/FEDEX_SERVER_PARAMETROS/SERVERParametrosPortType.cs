namespace Actualizador_Fedex.FEDEX_SERVER_PARAMETROS {
    
    
    // The service contract SERVERParametrosPortTypeClient (Reference.cs) implements: each operation
    // sends its request element and reads back the response element's return.
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="Actualizador_Fedex.FEDEX_SERVER_PARAMETROS.SERVERParametrosPortType, MerchantBLLWPF")]
    public interface SERVERParametrosPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestXMLCFDI", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RequestXMLCFDIResponse")]
        RequestXMLCFDIResponse RequestXMLCFDI([System.ServiceModel.MessageParameterAttribute(Name="RequestXMLCFDI")] RequestXMLCFDIRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RequestXMLCFDI", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RequestXMLCFDIResponse")]
        System.Threading.Tasks.Task<RequestXMLCFDIResponse> RequestXMLCFDIAsync([System.ServiceModel.MessageParameterAttribute(Name="RequestXMLCFDI")] RequestXMLCFDIRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CLIENTES", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CLIENTESResponse")]
        CLIENTESResponse CLIENTES([System.ServiceModel.MessageParameterAttribute(Name="CLIENTES")] CLIENTESRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CLIENTES", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="CLIENTESResponse")]
        System.Threading.Tasks.Task<CLIENTESResponse> CLIENTESAsync([System.ServiceModel.MessageParameterAttribute(Name="CLIENTES")] CLIENTESRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ORDENES", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ORDENESResponse")]
        ORDENESResponse ORDENES([System.ServiceModel.MessageParameterAttribute(Name="ORDENES")] ORDENESRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ORDENES", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="ORDENESResponse")]
        System.Threading.Tasks.Task<ORDENESResponse> ORDENESAsync([System.ServiceModel.MessageParameterAttribute(Name="ORDENES")] ORDENESRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DESCARGACFDI", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="DESCARGACFDIResponse")]
        DESCARGACFDIResponse DESCARGACFDI([System.ServiceModel.MessageParameterAttribute(Name="DESCARGACFDI")] DESCARGACFDIRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DESCARGACFDI", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="DESCARGACFDIResponse")]
        System.Threading.Tasks.Task<DESCARGACFDIResponse> DESCARGACFDIAsync([System.ServiceModel.MessageParameterAttribute(Name="DESCARGACFDI")] DESCARGACFDIRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PRODUCTOS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="PRODUCTOSResponse")]
        PRODUCTOSResponse PRODUCTOS([System.ServiceModel.MessageParameterAttribute(Name="PRODUCTOS")] PRODUCTOSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/PRODUCTOS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="PRODUCTOSResponse")]
        System.Threading.Tasks.Task<PRODUCTOSResponse> PRODUCTOSAsync([System.ServiceModel.MessageParameterAttribute(Name="PRODUCTOS")] PRODUCTOSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BUSCATODASORDENES", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="BUSCATODASORDENESResponse")]
        BUSCATODASORDENESResponse BUSCATODASORDENES([System.ServiceModel.MessageParameterAttribute(Name="BUSCATODASORDENES")] BUSCATODASORDENESRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BUSCATODASORDENES", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="BUSCATODASORDENESResponse")]
        System.Threading.Tasks.Task<BUSCATODASORDENESResponse> BUSCATODASORDENESAsync([System.ServiceModel.MessageParameterAttribute(Name="BUSCATODASORDENES")] BUSCATODASORDENESRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BUSCAORDEN", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="BUSCAORDENResponse")]
        BUSCAORDENResponse BUSCAORDEN([System.ServiceModel.MessageParameterAttribute(Name="BUSCAORDEN")] BUSCAORDENRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BUSCAORDEN", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="BUSCAORDENResponse")]
        System.Threading.Tasks.Task<BUSCAORDENResponse> BUSCAORDENAsync([System.ServiceModel.MessageParameterAttribute(Name="BUSCAORDEN")] BUSCAORDENRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendRequestXML", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SendRequestXMLResponse")]
        SendRequestXMLResponse SendRequestXML([System.ServiceModel.MessageParameterAttribute(Name="SendRequestXML")] SendRequestXMLRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendRequestXML", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SendRequestXMLResponse")]
        System.Threading.Tasks.Task<SendRequestXMLResponse> SendRequestXMLAsync([System.ServiceModel.MessageParameterAttribute(Name="SendRequestXML")] SendRequestXMLRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Leads", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="LeadsResponse")]
        LeadsResponse Leads([System.ServiceModel.MessageParameterAttribute(Name="Leads")] LeadsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Leads", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="LeadsResponse")]
        System.Threading.Tasks.Task<LeadsResponse> LeadsAsync([System.ServiceModel.MessageParameterAttribute(Name="Leads")] LeadsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Soporte", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SoporteResponse")]
        SoporteResponse Soporte([System.ServiceModel.MessageParameterAttribute(Name="Soporte")] SoporteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Soporte", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SoporteResponse")]
        System.Threading.Tasks.Task<SoporteResponse> SoporteAsync([System.ServiceModel.MessageParameterAttribute(Name="Soporte")] SoporteRequest request);
    }
}
