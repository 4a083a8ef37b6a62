/*
 * Typed shapes for a fulfillment-order JSON response, read with Json.NET. GetOrdersFul is the
 * root, and its fulfillment_orders list holds FulfillmentOrder records; each record nests a
 * Destination, a DeliveryMethod, an AssignedLocation and its LineItems. Every property carries a
 * JsonProperty attribute that ties it to the exact snake_case key, so renaming a C# property keeps
 * the mapping as long as the attribute is left alone. Keys absent from the JSON leave the property
 * at its default: null for references and lists, 0 for numbers.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MerchantBLLWPF.Modelos
{
    public class DeliveryMethod
    {
        /// <summary>
        /// Kept as long because Json.NET throws when a numeric value falls outside the range of the
        /// property type, so narrowing this to int would risk failures on large ids.
        /// </summary>
        [JsonProperty("id")]
        public long id { get; set; }

        [JsonProperty("method_type")]
        public string method_type { get; set; }

        /// <summary>
        /// Typed as object, so Json.NET stores whatever token arrives, including null, without
        /// needing a date format.
        /// </summary>
        [JsonProperty("min_delivery_date_time")]
        public object min_delivery_date_time { get; set; }

        [JsonProperty("max_delivery_date_time")]
        public object max_delivery_date_time { get; set; }
    }

    public class Destination
    {
        [JsonProperty("id")]
        public long id { get; set; }

        [JsonProperty("address1")]
        public string address1 { get; set; }

        [JsonProperty("address2")]
        public string address2 { get; set; }

        [JsonProperty("city")]
        public string city { get; set; }

        [JsonProperty("company")]
        public string company { get; set; }

        [JsonProperty("country")]
        public string country { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }

        [JsonProperty("first_name")]
        public string first_name { get; set; }

        [JsonProperty("last_name")]
        public string last_name { get; set; }

        [JsonProperty("phone")]
        public string phone { get; set; }

        [JsonProperty("province")]
        public string province { get; set; }

        [JsonProperty("zip")]
        public string zip { get; set; }
    }

    public class FulfillmentOrder
    {
        [JsonProperty("id")]
        public long id { get; set; }

        [JsonProperty("shop_id")]
        public long shop_id { get; set; }

        [JsonProperty("order_id")]
        public long order_id { get; set; }

        [JsonProperty("assigned_location_id")]
        public long assigned_location_id { get; set; }

        [JsonProperty("request_status")]
        public string request_status { get; set; }

        [JsonProperty("status")]
        public string status { get; set; }

        [JsonProperty("supported_actions")]
        public List<object> supported_actions { get; set; }

        [JsonProperty("destination")]
        public Destination destination { get; set; }

        [JsonProperty("line_items")]
        public List<LineItems> line_items { get; set; }

        [JsonProperty("international_duties")]
        public object international_duties { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so a JSON null here makes deserialization throw, and a
        /// missing key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("fulfill_at")]
        public DateTime fulfill_at { get; set; }

        [JsonProperty("fulfill_by")]
        public object fulfill_by { get; set; }

        [JsonProperty("fulfillment_holds")]
        public List<object> fulfillment_holds { get; set; }

        [JsonProperty("created_at")]
        public DateTime created_at { get; set; }

        [JsonProperty("updated_at")]
        public DateTime updated_at { get; set; }

        [JsonProperty("delivery_method")]
        public DeliveryMethod delivery_method { get; set; }

        /// <summary>
        /// Bound to an empty class, so with default settings the location's fields are read past
        /// and dropped.
        /// </summary>
        [JsonProperty("assigned_location")]
        public AssignedLocation assigned_location { get; set; }

        [JsonProperty("merchant_requests")]
        public List<object> merchant_requests { get; set; }
    }

    public class LineItems
    {
        [JsonProperty("id")]
        public long id { get; set; }

        [JsonProperty("shop_id")]
        public long shop_id { get; set; }

        [JsonProperty("fulfillment_order_id")]
        public long fulfillment_order_id { get; set; }

        /// <summary>
        /// quantity and fulfillable_quantity are read as independent ints. Nothing here keeps them
        /// consistent, and both stay 0 when their keys are absent.
        /// </summary>
        [JsonProperty("quantity")]
        public int quantity { get; set; }

        [JsonProperty("line_item_id")]
        public long line_item_id { get; set; }

        [JsonProperty("inventory_item_id")]
        public long inventory_item_id { get; set; }

        [JsonProperty("fulfillable_quantity")]
        public int fulfillable_quantity { get; set; }

        [JsonProperty("variant_id")]
        public long variant_id { get; set; }
    }

    public class GetOrdersFul
    {
        /// <summary>
        /// The payload must wrap its records under this key. Without it, fulfillment_orders is left
        /// null, so callers should null-check before iterating.
        /// </summary>
        [JsonProperty("fulfillment_orders")]
        public List<FulfillmentOrder> fulfillment_orders { get; set; }
    }

    public class AssignedLocation
    {
    }
}
