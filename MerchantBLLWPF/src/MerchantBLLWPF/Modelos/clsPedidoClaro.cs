namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Reply of the ClaroShop/Sears order detail (action=detallepedido). Only the order status is read.
    /// </summary>
    public class clsPedidoClaro
    {
        public EstatusPedidoClaro estatuspedido { get; set; }
    }

    public class EstatusPedidoClaro
    {
        public string estatus { get; set; }
    }
}
