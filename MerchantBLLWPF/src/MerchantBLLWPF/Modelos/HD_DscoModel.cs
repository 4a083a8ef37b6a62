/*
 * Json.NET models for a retailer order record. GetOrdersHD is the root: it uses ShippingHD and
 * Taxis from here, plus BillTo, LineItem and PackageHD from HD_Order.cs, while PackageShipTo here
 * is the ship-to address nested in each PackageHD. Property names are camelCase and each
 * JsonProperty repeats the key exactly, so the attribute, not the C# name, governs the mapping if
 * either is renamed. Missing keys leave defaults: null references, false flags, 0 numbers and
 * DateTime.MinValue for dates.
 */
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class PackageShipTo
    {
        [JsonProperty("country")]
        public string country { get; set; }

        /// <summary>
        /// The address arrives twice: as a list of lines here and as the separate address1 and
        /// address2 strings below. Both are kept, and nothing reconciles them.
        /// </summary>
        [JsonProperty("address")]
        public List<string> address { get; set; }

        [JsonProperty("address2")]
        public string address2 { get; set; }

        [JsonProperty("city")]
        public string city { get; set; }

        [JsonProperty("phone")]
        public string phone { get; set; }

        [JsonProperty("address1")]
        public string address1 { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("lastName")]
        public string lastName { get; set; }

        [JsonProperty("postal")]
        public string postal { get; set; }

        [JsonProperty("region")]
        public string region { get; set; }

        [JsonProperty("firstName")]
        public string firstName { get; set; }
    }
    /// <summary>
    /// One order record. Several carrier, method and service-level fields appear in requested,
    /// retailer, dsco-prefixed and plain forms; each is bound to its own key, and this class never
    /// merges them.
    /// </summary>
    public class GetOrdersHD
    {
        [JsonProperty("billTo")]
        public BillTo billTo { get; set; }

        /// <summary>
        /// buyer, customer, deliveryMethod, invoiceTo and crossDockLocation are untyped object, so
        /// Json.NET keeps whatever token it finds, including null, for callers to inspect.
        /// </summary>
        [JsonProperty("buyer")]
        public object buyer { get; set; }

        [JsonProperty("consumerOrderNumber")]
        public string consumerOrderNumber { get; set; }

        [JsonProperty("crossDockLocation")]
        public object crossDockLocation { get; set; }

        [JsonProperty("currencyCode")]
        public string currencyCode { get; set; }

        [JsonProperty("customer")]
        public object customer { get; set; }

        [JsonProperty("deliveryMethod")]
        public object deliveryMethod { get; set; }

        [JsonProperty("dscoShipCarrier")]
        public string dscoShipCarrier { get; set; }

        [JsonProperty("dscoShipMethod")]
        public string dscoShipMethod { get; set; }

        [JsonProperty("dscoShippingServiceLevelCode")]
        public string dscoShippingServiceLevelCode { get; set; }

        [JsonProperty("giftFlag")]
        public bool giftFlag { get; set; }

        [JsonProperty("giftWrapFlag")]
        public bool giftWrapFlag { get; set; }

        [JsonProperty("invoiceTo")]
        public object invoiceTo { get; set; }

        /// <summary>
        /// Money is a double, so amounts are binary floating point and sums can drift by tiny
        /// fractions. orderTotalAmount is read as given, not computed from line items.
        /// </summary>
        [JsonProperty("orderTotalAmount")]
        public double orderTotalAmount { get; set; }

        [JsonProperty("orderType")]
        public string orderType { get; set; }

        [JsonProperty("poNumber")]
        public string poNumber { get; set; }

        [JsonProperty("requestedShipCarrier")]
        public string requestedShipCarrier { get; set; }

        [JsonProperty("requestedShipMethod")]
        public string requestedShipMethod { get; set; }

        [JsonProperty("requestedShippingServiceLevelCode")]
        public string requestedShippingServiceLevelCode { get; set; }

        [JsonProperty("requestedShippingServiceLevelCodeUnmapped")]
        public string requestedShippingServiceLevelCodeUnmapped { get; set; }

        /// <summary>
        /// This and the other date properties are non-nullable DateTime, so a JSON null makes
        /// deserialization throw, and a missing key yields DateTime.MinValue.
        /// </summary>
        [JsonProperty("shipByDate")]
        public DateTime shipByDate { get; set; }

        [JsonProperty("shipCarrier")]
        public string shipCarrier { get; set; }

        [JsonProperty("shipMethod")]
        public string shipMethod { get; set; }

        [JsonProperty("shipping")]
        public ShippingHD shipping { get; set; }

        [JsonProperty("signatureRequiredFlag")]
        public bool signatureRequiredFlag { get; set; }

        [JsonProperty("taxes")]
        public List<Taxis> taxes { get; set; }

        [JsonProperty("testFlag")]
        public bool testFlag { get; set; }

        [JsonProperty("dscoCreateDate")]
        public DateTime dscoCreateDate { get; set; }

        [JsonProperty("expectedDeliveryDate")]
        public DateTime expectedDeliveryDate { get; set; }

        /// <summary>
        /// Line-level quantities and status live in LineItem. Shipped contents are recorded
        /// separately, per package, in packages.
        /// </summary>
        [JsonProperty("lineItems")]
        public List<LineItem> lineItems { get; set; }

        [JsonProperty("dscoLastUpdate")]
        public DateTime dscoLastUpdate { get; set; }

        [JsonProperty("dscoLifecycle")]
        public string dscoLifecycle { get; set; }

        [JsonProperty("dscoRetailerId")]
        public string dscoRetailerId { get; set; }

        [JsonProperty("dscoShipLateDate")]
        public DateTime dscoShipLateDate { get; set; }

        [JsonProperty("shippingServiceLevelCode")]
        public string shippingServiceLevelCode { get; set; }

        [JsonProperty("packages")]
        public List<PackageHD> packages { get; set; }

        [JsonProperty("dscoStatus")]
        public string dscoStatus { get; set; }

        [JsonProperty("dscoOrderId")]
        public string dscoOrderId { get; set; }

        [JsonProperty("dscoSupplierId")]
        public string dscoSupplierId { get; set; }

        [JsonProperty("dscoSupplierName")]
        public string dscoSupplierName { get; set; }

        /// <summary>
        /// Untyped, so any token, including null, is accepted here and in the trading partner name
        /// below.
        /// </summary>
        [JsonProperty("dscoTradingPartnerId")]
        public object dscoTradingPartnerId { get; set; }

        [JsonProperty("dscoTradingPartnerName")]
        public object dscoTradingPartnerName { get; set; }

        [JsonProperty("retailerShipCarrier")]
        public string retailerShipCarrier { get; set; }

        [JsonProperty("retailerShipMethod")]
        public string retailerShipMethod { get; set; }

        [JsonProperty("retailerShippingServiceLevelCode")]
        public string retailerShippingServiceLevelCode { get; set; }
    }

    /// <summary>
    /// Order-level shipping address. It has a state key in addition to region, and both are read
    /// independently.
    /// </summary>
    public class ShippingHD
    {
        [JsonProperty("address1")]
        public string address1 { get; set; }

        [JsonProperty("address")]
        public List<string> address { get; set; }

        [JsonProperty("city")]
        public string city { get; set; }

        [JsonProperty("country")]
        public string country { get; set; }

        [JsonProperty("firstName")]
        public string firstName { get; set; }

        [JsonProperty("lastName")]
        public string lastName { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("phone")]
        public string phone { get; set; }

        [JsonProperty("postal")]
        public string postal { get; set; }

        [JsonProperty("region")]
        public string region { get; set; }

        [JsonProperty("address2")]
        public string address2 { get; set; }

        [JsonProperty("state")]
        public string state { get; set; }
    }

    /// <summary>
    /// Only the percentage key is mapped, so with default settings any other tax fields in the JSON
    /// are ignored.
    /// </summary>
    public class Taxis
    {
        [JsonProperty("percentage")]
        public double percentage { get; set; }
    }
}
