namespace MerchantBLLWinForm.valneMex {
    
    
    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Name="ContainersReceiptRequest", Namespace="http://schemas.datacontract.org/2004/07/QuavoTia")]
    public class ContainersReceiptRequest : object {
    }
}
