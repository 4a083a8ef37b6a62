/*
 * Json.NET models for the line items and packages of the order root GetOrdersHD in
 * HD_DscoModel.cs. Each LineItem holds quantities, status and an Activity history; each PackageHD
 * holds tracking data, the ItemHD entries it contains and a PackageShipTo address. BillTo and
 * PackageShipFrom are empty classes, so with default settings the objects they receive are parsed
 * and their fields discarded. Absent keys leave defaults, and a JSON null in any DateTime property
 * makes deserialization throw.
 */
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    using System;
    using System.Collections.Generic;

    using Newtonsoft.Json;

    /// <summary>
    /// One history entry for a line item: an action with its quantity and reason, identified by
    /// uuid, with both when it happened and when it was last updated.
    /// </summary>
    public class Activity
    {
        [JsonProperty("quantity")]
        public int quantity { get; set; }

        [JsonProperty("action")]
        public string action { get; set; }

        [JsonProperty("uuid")]
        public string uuid { get; set; }

        [JsonProperty("activityDate")]
        public DateTime activityDate { get; set; }

        [JsonProperty("updateDate")]
        public DateTime updateDate { get; set; }

        [JsonProperty("reason")]
        public string reason { get; set; }
    }

    public class BillTo
    {
    }

    /// <summary>
    /// Package contents share lineNumber, sku and the other item keys with LineItem, and those are
    /// the only links to order lines. originalOrderQuantity and quantity are separate ints, read as
    /// given.
    /// </summary>
    public class ItemHD
    {
        [JsonProperty("packageSpanFlag")]
        public bool packageSpanFlag { get; set; }

        [JsonProperty("quantity")]
        public int quantity { get; set; }

        [JsonProperty("retailerItemIds")]
        public List<string> retailerItemIds { get; set; }

        [JsonProperty("lineNumber")]
        public int lineNumber { get; set; }

        [JsonProperty("partnerSku")]
        public string partnerSku { get; set; }

        [JsonProperty("originalOrderQuantity")]
        public int originalOrderQuantity { get; set; }

        [JsonProperty("sku")]
        public string sku { get; set; }

        [JsonProperty("dscoItemId")]
        public string dscoItemId { get; set; }
    }

    public class LineItem
    {
        /// <summary>
        /// quantity, acceptedQuantity, rejectedQuantity and cancelledQuantity are four independent
        /// counts. This class keeps no rule linking them, and each is 0 when its key is absent.
        /// </summary>
        [JsonProperty("rejectedQuantity")]
        public int rejectedQuantity { get; set; }

        [JsonProperty("activity")]
        public List<Activity> activity { get; set; }

        [JsonProperty("acceptedQuantity")]
        public int acceptedQuantity { get; set; }

        [JsonProperty("title")]
        public string title { get; set; }

        /// <summary>
        /// Cost is a double, so values are binary floating point. expectedCostAdjustmentAllowed is
        /// read alongside it but not applied here.
        /// </summary>
        [JsonProperty("expectedCost")]
        public double expectedCost { get; set; }

        [JsonProperty("lineNumber")]
        public int lineNumber { get; set; }

        [JsonProperty("productGroup")]
        public string productGroup { get; set; }

        [JsonProperty("sku")]
        public string sku { get; set; }

        [JsonProperty("statusReason")]
        public string statusReason { get; set; }

        [JsonProperty("quantity")]
        public int quantity { get; set; }

        [JsonProperty("expectedCostAdjustmentAllowed")]
        public bool expectedCostAdjustmentAllowed { get; set; }

        [JsonProperty("retailerItemIds")]
        public List<string> retailerItemIds { get; set; }

        [JsonProperty("giftFlag")]
        public bool giftFlag { get; set; }

        [JsonProperty("acceptedReason")]
        public string acceptedReason { get; set; }

        [JsonProperty("partnerSku")]
        public string partnerSku { get; set; }

        [JsonProperty("cancelledQuantity")]
        public int cancelledQuantity { get; set; }

        [JsonProperty("bogoFlag")]
        public bool bogoFlag { get; set; }

        [JsonProperty("status")]
        public string status { get; set; }

        [JsonProperty("dscoItemId")]
        public string dscoItemId { get; set; }
    }

    public class PackageHD
    {
        [JsonProperty("warehouseCode")]
        public string warehouseCode { get; set; }

        [JsonProperty("ssccBarcode")]
        public object ssccBarcode { get; set; }

        [JsonProperty("trackingNumber")]
        public string trackingNumber { get; set; }

        /// <summary>
        /// untracked is a separate flag from trackingNumber, so a package can deserialize with a
        /// null tracking number whatever this value is.
        /// </summary>
        [JsonProperty("untracked")]
        public bool untracked { get; set; }

        [JsonProperty("carrierManifestId")]
        public string carrierManifestId { get; set; }

        [JsonProperty("warehouseDscoId")]
        public string warehouseDscoId { get; set; }

        [JsonProperty("returnedFlag")]
        public bool returnedFlag { get; set; }

        [JsonProperty("shippingServiceLevelCode")]
        public string shippingServiceLevelCode { get; set; }

        [JsonProperty("shipDate")]
        public DateTime shipDate { get; set; }

        [JsonProperty("packageShipFrom")]
        public PackageShipFrom packageShipFrom { get; set; }

        /// <summary>
        /// Read as int, so a numeric id beyond Int32 range makes Json.NET throw during conversion.
        /// </summary>
        [JsonProperty("dscoPackageId")]
        public int dscoPackageId { get; set; }

        [JsonProperty("shipMethod")]
        public string shipMethod { get; set; }

        [JsonProperty("items")]
        public List<ItemHD> items { get; set; }

        [JsonProperty("shipWeightUnits")]
        public string shipWeightUnits { get; set; }

        [JsonProperty("shipCarrier")]
        public string shipCarrier { get; set; }

        [JsonProperty("packageShipTo")]
        public PackageShipTo packageShipTo { get; set; }
    }

    public class PackageShipFrom
    {
    }
}
