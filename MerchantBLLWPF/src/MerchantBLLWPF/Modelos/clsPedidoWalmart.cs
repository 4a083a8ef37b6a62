using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Reply of the marketplace orders call: a list of orders, each with its lines and their
    /// statuses, and its shipments.
    /// </summary>
    public class clsPedidoWalmart
    {
        public List<OrderWalmart> order { get; set; }
    }
    public class OrderWalmart
    {
        public List<OrderLineWalmart> orderLines { get; set; }
        public List<ShipmentWalmart> shipments { get; set; }
    }
    public class OrderLineWalmart
    {
        public List<OrderLineStatusWalmart> orderLineStatus { get; set; }
    }
    public class OrderLineStatusWalmart
    {
        public string status { get; set; }
    }
    public class ShipmentWalmart
    {
        public string carrier { get; set; }
        public string trackingNumber { get; set; }
    }
}
