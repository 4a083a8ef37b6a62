using System.Collections.Generic;


namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Body of POST /shipments/{id}/split (MeliSplitOrder): the shipments it is split into, each with its orders.
    /// </summary>
    public class clsEnvioSplitMercadoLibre
    {
        public List<ShipmentSPlitMercadoLibre> shipments { get; set; }
    }

    public class ShipmentSPlitMercadoLibre
    {
        public string reason { get; set; }
        public string description { get; set; }
        public List<OrderSplitMercadoLibre> orders { get; set; }
    }

    public class OrderSplitMercadoLibre
    {
        public string id { get; set; }
    }

    /// <summary>
    /// Body of POST /shipments/{id}/split (MeliSplitOrderNew, MeliSplitOrderCarritosNew): numbered packs, each
    /// with the orders and the quantity it carries.
    /// </summary>
    public class ShipmentSPlitMercadoLibreNew
    {
        public string reason { get; set; }
        public List<Pack> packs { get; set; }
    }

    public class Pack
    {
        public int package_id { get; set; }
        public List<Order_1> orders { get; set; }
    }

    public class Order_1
    {
        public long id { get; set; }
        public double quantity { get; set; }
    }
}
