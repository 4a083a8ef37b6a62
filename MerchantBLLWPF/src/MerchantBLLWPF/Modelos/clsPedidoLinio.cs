/*
 * Models Linio order-items replies in their two shapes. In one, OrderItem is a single object; in
 * the other, it is an array, and that shape also carries a Head block with request metadata. Both
 * shapes share OrderItemLinio2 for the item itself. The JsonProperty attributes pin each property
 * to the exact key in the reply.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Shape of a Linio order-items reply whose OrderItem is one object, as mdlLinio reads it. The item
    /// is the same as in clsPedidoLinio2.
    /// </summary>
    public class clsPedidoLinio
    {
        /// <summary>
        /// There is no JsonProperty here, so Json.NET matches SuccessResponse by the property name.
        /// </summary>
        public SuccessResponseLinio SuccessResponse { get; set; }
    }
    public class SuccessResponseLinio
    {
        [JsonProperty("Body")]
        public BodyLinio Body { get; set; }
    }
    public class BodyLinio
    {
        [JsonProperty("OrderItems")]
        public OrderItemsLinio OrderItems { get; set; }
    }
    public class OrderItemsLinio
    {
        /// <summary>
        /// This holds a single object, so a reply that lists several items does not fit this class.
        /// </summary>
        [JsonProperty("OrderItem")]
        public OrderItemLinio2 OrderItem { get; set; }
    }

    /// <summary>
    /// This is the array form of the same reply. Each reply shape has to be deserialized into the
    /// class that matches it.
    /// </summary>
    public class clsPedidoLinio2
    {
        public SuccessResponse2 SuccessResponse { get; set; }
    }
    public class SuccessResponse2
    {
        [JsonProperty("Head")]
        public Head2 Head { get; set; }

        [JsonProperty("Body")]
        public Body2 Body { get; set; }
    }
    public class Body2
    {
        [JsonProperty("OrderItems")]
        public OrderItems2 OrderItems { get; set; }
    }
    public class OrderItems2
    {
        /// <summary>
        /// Json.NET expects a JSON array at this point. A lone object here raises a serialization
        /// error.
        /// </summary>
        [JsonProperty("OrderItem")]
        public List<OrderItemLinio2> OrderItem { get; set; }
    }
    /// <summary>
    /// Every field is a string, so prices, amounts, flags and timestamps stay exactly as sent and
    /// callers must parse them themselves.
    /// </summary>
    public class OrderItemLinio2
    {
        [JsonProperty("OrderItemId")]
        public string OrderItemId { get; set; }

        [JsonProperty("ShopId")]
        public string ShopId { get; set; }

        [JsonProperty("OrderId")]
        public string OrderId { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Sku")]
        public string Sku { get; set; }

        [JsonProperty("Variation")]
        public string Variation { get; set; }

        [JsonProperty("ShopSku")]
        public string ShopSku { get; set; }

        [JsonProperty("ShippingType")]
        public string ShippingType { get; set; }

        [JsonProperty("ItemPrice")]
        public string ItemPrice { get; set; }

        [JsonProperty("PaidPrice")]
        public string PaidPrice { get; set; }

        [JsonProperty("Currency")]
        public string Currency { get; set; }

        [JsonProperty("WalletCredits")]
        public string WalletCredits { get; set; }

        [JsonProperty("TaxAmount")]
        public string TaxAmount { get; set; }

        [JsonProperty("CodCollectableAmount")]
        public string CodCollectableAmount { get; set; }

        [JsonProperty("ShippingAmount")]
        public string ShippingAmount { get; set; }

        [JsonProperty("ShippingServiceCost")]
        public string ShippingServiceCost { get; set; }

        [JsonProperty("VoucherAmount")]
        public string VoucherAmount { get; set; }

        [JsonProperty("VoucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("IsProcessable")]
        public string IsProcessable { get; set; }

        [JsonProperty("ShipmentProvider")]
        public string ShipmentProvider { get; set; }

        [JsonProperty("IsDigital")]
        public string IsDigital { get; set; }

        [JsonProperty("DigitalDeliveryInfo")]
        public string DigitalDeliveryInfo { get; set; }

        [JsonProperty("TrackingCode")]
        public string TrackingCode { get; set; }

        [JsonProperty("TrackingCodePre")]
        public string TrackingCodePre { get; set; }

        [JsonProperty("Reason")]
        public string Reason { get; set; }

        [JsonProperty("ReasonDetail")]
        public string ReasonDetail { get; set; }

        [JsonProperty("PurchaseOrderId")]
        public string PurchaseOrderId { get; set; }

        [JsonProperty("PurchaseOrderNumber")]
        public string PurchaseOrderNumber { get; set; }

        [JsonProperty("PackageId")]
        public string PackageId { get; set; }

        [JsonProperty("PromisedShippingTime")]
        public string PromisedShippingTime { get; set; }

        [JsonProperty("ExtraAttributes")]
        public string ExtraAttributes { get; set; }

        [JsonProperty("ShippingProviderType")]
        public string ShippingProviderType { get; set; }

        [JsonProperty("CreatedAt")]
        public string CreatedAt { get; set; }

        [JsonProperty("UpdatedAt")]
        public string UpdatedAt { get; set; }

        [JsonProperty("Vouchers")]
        public string Vouchers { get; set; }

        [JsonProperty("ReturnStatus")]
        public string ReturnStatus { get; set; }
    }
    public class Head2
    {
        [JsonProperty("RequestId")]
        public string RequestId { get; set; }

        [JsonProperty("RequestAction")]
        public string RequestAction { get; set; }

        [JsonProperty("ResponseType")]
        public string ResponseType { get; set; }

        /// <summary>
        /// Unlike the item fields, Timestamp is converted to DateTime during deserialization, so an
        /// unparsable value fails the whole reply.
        /// </summary>
        [JsonProperty("Timestamp")]
        public DateTime Timestamp { get; set; }
    }
}
