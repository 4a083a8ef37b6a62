/*
 * Json.NET data classes for an order detail response. Response_GetDetail_Order is the envelope
 * with a code, a message and a list of Info_d orders. Each Info_d nests goods lines
 * (OrderGoodsInfoList with SkuAttribute), packages with waybills (PackageWaybillList with
 * ProductInventoryList) and invoice problems. Every property maps to a camelCase JSON key through
 * JsonProperty with NullValueHandling.Ignore, so a JSON null is skipped when reading and a null
 * reference property is omitted when writing. The classes hold no logic, and a JSON value that
 * does not fit its property type fails as a Json.NET exception during deserialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// One order. JSON nulls are skipped, so any int, double or DateTime property that arrives as
    /// null, or is absent, keeps its CLR default: 0 for numbers and DateTime.MinValue for dates. A
    /// consumer cannot tell an absent value from a real zero.
    /// </summary>
    public class Info_d
    {
        [JsonProperty("orderNo", NullValueHandling = NullValueHandling.Ignore)]
        public string orderNo { get; set; }

        /// <summary>
        /// orderType and the other int status and flag codes below are kept as raw numbers, and
        /// this class gives the codes no named meaning.
        /// </summary>
        [JsonProperty("orderType", NullValueHandling = NullValueHandling.Ignore)]
        public int orderType { get; set; }

        [JsonProperty("performanceType", NullValueHandling = NullValueHandling.Ignore)]
        public int performanceType { get; set; }

        [JsonProperty("orderStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int orderStatus { get; set; }

        [JsonProperty("isCod", NullValueHandling = NullValueHandling.Ignore)]
        public int isCod { get; set; }

        [JsonProperty("orderTag", NullValueHandling = NullValueHandling.Ignore)]
        public int orderTag { get; set; }

        [JsonProperty("deliveryType", NullValueHandling = NullValueHandling.Ignore)]
        public int deliveryType { get; set; }

        [JsonProperty("printOrderStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int printOrderStatus { get; set; }

        [JsonProperty("invoiceStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int invoiceStatus { get; set; }

        /// <summary>
        /// This is null, not an empty list, when the key is absent or null, so iterating it needs a
        /// null check; the same holds for every List property in this file, since none has an
        /// initializer.
        /// </summary>
        [JsonProperty("orderGoodsInfoList", NullValueHandling = NullValueHandling.Ignore)]
        public List<OrderGoodsInfoList> orderGoodsInfoList { get; set; }

        [JsonProperty("packageWaybillList", NullValueHandling = NullValueHandling.Ignore)]
        public List<PackageWaybillList> packageWaybillList { get; set; }

        [JsonProperty("orderCurrency", NullValueHandling = NullValueHandling.Ignore)]
        public string orderCurrency { get; set; }

        /// <summary>
        /// Money amounts here are double values, so adding them can show binary rounding; for
        /// example 0.1 + 0.2 gives 0.30000000000000004 rather than 0.3.
        /// </summary>
        [JsonProperty("productTotalPrice", NullValueHandling = NullValueHandling.Ignore)]
        public double productTotalPrice { get; set; }

        [JsonProperty("storeDiscountTotalPrice", NullValueHandling = NullValueHandling.Ignore)]
        public double storeDiscountTotalPrice { get; set; }

        [JsonProperty("promotionDiscountTotalPrice", NullValueHandling = NullValueHandling.Ignore)]
        public double promotionDiscountTotalPrice { get; set; }

        [JsonProperty("totalCommission", NullValueHandling = NullValueHandling.Ignore)]
        public double totalCommission { get; set; }

        [JsonProperty("totalServiceCharge", NullValueHandling = NullValueHandling.Ignore)]
        public double totalServiceCharge { get; set; }

        [JsonProperty("totalPerformanceServiceCharge", NullValueHandling = NullValueHandling.Ignore)]
        public double totalPerformanceServiceCharge { get; set; }

        [JsonProperty("estimatedGrossIncome", NullValueHandling = NullValueHandling.Ignore)]
        public double estimatedGrossIncome { get; set; }

        [JsonProperty("totalSaleTax", NullValueHandling = NullValueHandling.Ignore)]
        public double totalSaleTax { get; set; }

        /// <summary>
        /// Json.NET parses orderTime and the other DateTime properties on read, so a value it
        /// cannot read as a date throws during deserialization, and a missing one stays
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("orderTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime orderTime { get; set; }

        [JsonProperty("paymentTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime paymentTime { get; set; }

        [JsonProperty("orderAllocateTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime orderAllocateTime { get; set; }

        [JsonProperty("requestDeliveryTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime requestDeliveryTime { get; set; }

        /// <summary>
        /// sellerDeliveryTime and the other time properties typed as string are not converted to
        /// DateTime, so a value that is not a date does not stop deserialization; interpreting it
        /// is left to whoever reads the property.
        /// </summary>
        [JsonProperty("sellerDeliveryTime", NullValueHandling = NullValueHandling.Ignore)]
        public string sellerDeliveryTime { get; set; }

        [JsonProperty("warehouseDeliveryTime", NullValueHandling = NullValueHandling.Ignore)]
        public string warehouseDeliveryTime { get; set; }

        [JsonProperty("printingTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime printingTime { get; set; }

        [JsonProperty("scheduleDeliveryTime", NullValueHandling = NullValueHandling.Ignore)]
        public string scheduleDeliveryTime { get; set; }

        [JsonProperty("pickUpTime", NullValueHandling = NullValueHandling.Ignore)]
        public string pickUpTime { get; set; }

        [JsonProperty("orderReceiptTime", NullValueHandling = NullValueHandling.Ignore)]
        public string orderReceiptTime { get; set; }

        [JsonProperty("orderRejectionTime", NullValueHandling = NullValueHandling.Ignore)]
        public string orderRejectionTime { get; set; }

        [JsonProperty("orderReportedLossTime", NullValueHandling = NullValueHandling.Ignore)]
        public string orderReportedLossTime { get; set; }

        [JsonProperty("orderReturnTime", NullValueHandling = NullValueHandling.Ignore)]
        public string orderReturnTime { get; set; }

        [JsonProperty("orderMsgUpdateTime", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime orderMsgUpdateTime { get; set; }

        [JsonProperty("billNo", NullValueHandling = NullValueHandling.Ignore)]
        public string billNo { get; set; }

        [JsonProperty("salesArea", NullValueHandling = NullValueHandling.Ignore)]
        public int salesArea { get; set; }

        [JsonProperty("stockMode", NullValueHandling = NullValueHandling.Ignore)]
        public int stockMode { get; set; }

        [JsonProperty("salesSite", NullValueHandling = NullValueHandling.Ignore)]
        public string salesSite { get; set; }

        /// <summary>
        /// storeCode is a long, so it can hold identifiers above 2,147,483,647, which the int
        /// properties here cannot.
        /// </summary>
        [JsonProperty("storeCode", NullValueHandling = NullValueHandling.Ignore)]
        public long storeCode { get; set; }

        /// <summary>
        /// Because this is typed as object, any JSON shape is accepted: Json.NET stores a primitive
        /// as its boxed value and an object or array as a JToken. The same applies to the other
        /// object properties in this file.
        /// </summary>
        [JsonProperty("settleActuallyPrice", NullValueHandling = NullValueHandling.Ignore)]
        public object settleActuallyPrice { get; set; }

        /// <summary>
        /// Elements can be of any JSON shape, so each needs a type check before use.
        /// </summary>
        [JsonProperty("unProcessReason", NullValueHandling = NullValueHandling.Ignore)]
        public List<object> unProcessReason { get; set; }

        [JsonProperty("packageInvoiceProblems", NullValueHandling = NullValueHandling.Ignore)]
        public List<PackageInvoiceProblem> packageInvoiceProblems { get; set; }

        [JsonProperty("expectedCollectTime", NullValueHandling = NullValueHandling.Ignore)]
        public string expectedCollectTime { get; set; }
    }

    /// <summary>
    /// One element of the orderGoodsInfoList array, holding a single goods line of the order with
    /// its identifiers, attributes, prices and charges.
    /// </summary>
    public class OrderGoodsInfoList
    {
        [JsonProperty("goodsId", NullValueHandling = NullValueHandling.Ignore)]
        public int goodsId { get; set; }

        [JsonProperty("skuCode", NullValueHandling = NullValueHandling.Ignore)]
        public string skuCode { get; set; }

        [JsonProperty("skc", NullValueHandling = NullValueHandling.Ignore)]
        public string skc { get; set; }

        [JsonProperty("goodsSn", NullValueHandling = NullValueHandling.Ignore)]
        public string goodsSn { get; set; }

        [JsonProperty("sellerSku", NullValueHandling = NullValueHandling.Ignore)]
        public string sellerSku { get; set; }

        [JsonProperty("goodsStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int goodsStatus { get; set; }

        [JsonProperty("newGoodsStatus", NullValueHandling = NullValueHandling.Ignore)]
        public int newGoodsStatus { get; set; }

        /// <summary>
        /// Attribute entries of this goods line, each with a value id, a name and a language; null
        /// when not sent.
        /// </summary>
        [JsonProperty("skuAttribute", NullValueHandling = NullValueHandling.Ignore)]
        public List<SkuAttribute> skuAttribute { get; set; }

        [JsonProperty("goodsTitle", NullValueHandling = NullValueHandling.Ignore)]
        public string goodsTitle { get; set; }

        [JsonProperty("spuPicURL", NullValueHandling = NullValueHandling.Ignore)]
        public string spuPicURL { get; set; }

        [JsonProperty("goodsWeight", NullValueHandling = NullValueHandling.Ignore)]
        public double goodsWeight { get; set; }

        [JsonProperty("storageTag", NullValueHandling = NullValueHandling.Ignore)]
        public int storageTag { get; set; }

        [JsonProperty("performanceTag", NullValueHandling = NullValueHandling.Ignore)]
        public int performanceTag { get; set; }

        [JsonProperty("goodsExchangeTag", NullValueHandling = NullValueHandling.Ignore)]
        public int goodsExchangeTag { get; set; }

        [JsonProperty("beExchangeEntityId", NullValueHandling = NullValueHandling.Ignore)]
        public int beExchangeEntityId { get; set; }

        [JsonProperty("orderCurrency", NullValueHandling = NullValueHandling.Ignore)]
        public string orderCurrency { get; set; }

        [JsonProperty("sellerCurrencyPrice", NullValueHandling = NullValueHandling.Ignore)]
        public double sellerCurrencyPrice { get; set; }

        [JsonProperty("orderCurrencyStoreCouponPrice", NullValueHandling = NullValueHandling.Ignore)]
        public double orderCurrencyStoreCouponPrice { get; set; }

        [JsonProperty("orderCurrencyPromotionPrice", NullValueHandling = NullValueHandling.Ignore)]
        public double orderCurrencyPromotionPrice { get; set; }

        [JsonProperty("commission", NullValueHandling = NullValueHandling.Ignore)]
        public double commission { get; set; }

        [JsonProperty("commissionRate", NullValueHandling = NullValueHandling.Ignore)]
        public double commissionRate { get; set; }

        [JsonProperty("serviceCharge", NullValueHandling = NullValueHandling.Ignore)]
        public double serviceCharge { get; set; }

        [JsonProperty("performanceServiceCharge", NullValueHandling = NullValueHandling.Ignore)]
        public double performanceServiceCharge { get; set; }

        [JsonProperty("estimatedIncome", NullValueHandling = NullValueHandling.Ignore)]
        public double estimatedIncome { get; set; }

        [JsonProperty("spuName", NullValueHandling = NullValueHandling.Ignore)]
        public string spuName { get; set; }

        [JsonProperty("saleTax", NullValueHandling = NullValueHandling.Ignore)]
        public double saleTax { get; set; }

        [JsonProperty("warehouseCode", NullValueHandling = NullValueHandling.Ignore)]
        public object warehouseCode { get; set; }

        [JsonProperty("warehouseName", NullValueHandling = NullValueHandling.Ignore)]
        public object warehouseName { get; set; }

        [JsonProperty("sellerCurrencyDiscountPrice", NullValueHandling = NullValueHandling.Ignore)]
        public double sellerCurrencyDiscountPrice { get; set; }
    }

    /// <summary>
    /// One invoice problem reported for the order. Only problemDescEnglish is typed as string; the
    /// other three properties are object and may hold any JSON value.
    /// </summary>
    public class PackageInvoiceProblem
    {
        [JsonProperty("problemCode", NullValueHandling = NullValueHandling.Ignore)]
        public object problemCode { get; set; }

        [JsonProperty("problemDescEnglish", NullValueHandling = NullValueHandling.Ignore)]
        public string problemDescEnglish { get; set; }

        [JsonProperty("problemField", NullValueHandling = NullValueHandling.Ignore)]
        public object problemField { get; set; }

        [JsonProperty("proposalEnglish", NullValueHandling = NullValueHandling.Ignore)]
        public object proposalEnglish { get; set; }
    }

    /// <summary>
    /// One package of the order, with its waybill number, its carrier and the products inside it
    /// listed through productInventoryList.
    /// </summary>
    public class PackageWaybillList
    {
        [JsonProperty("packageNo", NullValueHandling = NullValueHandling.Ignore)]
        public string packageNo { get; set; }

        [JsonProperty("waybillNo", NullValueHandling = NullValueHandling.Ignore)]
        public string waybillNo { get; set; }

        [JsonProperty("carrier", NullValueHandling = NullValueHandling.Ignore)]
        public string carrier { get; set; }

        [JsonProperty("carrierCode", NullValueHandling = NullValueHandling.Ignore)]
        public string carrierCode { get; set; }

        [JsonProperty("productInventoryList", NullValueHandling = NullValueHandling.Ignore)]
        public List<ProductInventoryList> productInventoryList { get; set; }

        [JsonProperty("packageLabel", NullValueHandling = NullValueHandling.Ignore)]
        public string packageLabel { get; set; }

        [JsonProperty("sortingCode", NullValueHandling = NullValueHandling.Ignore)]
        public string sortingCode { get; set; }

        [JsonProperty("expressSortingCode", NullValueHandling = NullValueHandling.Ignore)]
        public string expressSortingCode { get; set; }

        [JsonProperty("isCutOffSeller", NullValueHandling = NullValueHandling.Ignore)]
        public int isCutOffSeller { get; set; }
    }

    /// <summary>
    /// One product entry of a package. It carries only productId, and Json.NET drops other keys of
    /// each element on read by default.
    /// </summary>
    public class ProductInventoryList
    {
        [JsonProperty("productId", NullValueHandling = NullValueHandling.Ignore)]
        public string productId { get; set; }
    }

    /// <summary>
    /// Top-level envelope to deserialize a detail response into. Because code is a string, checking
    /// it for success is a string comparison, and info is null rather than empty when the key is
    /// absent.
    /// </summary>
    public class Response_GetDetail_Order
    {
        [JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
        public string code { get; set; }

        [JsonProperty("msg", NullValueHandling = NullValueHandling.Ignore)]
        public string msg { get; set; }

        [JsonProperty("info", NullValueHandling = NullValueHandling.Ignore)]
        public List<Info_d> info { get; set; }
    }

    /// <summary>
    /// Attribute of a goods line. attrValueId is a string, and Json.NET writes a JSON number as its
    /// text when it reads one into it.
    /// </summary>
    public class SkuAttribute
    {
        [JsonProperty("attrValueId", NullValueHandling = NullValueHandling.Ignore)]
        public string attrValueId { get; set; }

        [JsonProperty("attrName", NullValueHandling = NullValueHandling.Ignore)]
        public string attrName { get; set; }

        [JsonProperty("language", NullValueHandling = NullValueHandling.Ignore)]
        public string language { get; set; }
    }
}
