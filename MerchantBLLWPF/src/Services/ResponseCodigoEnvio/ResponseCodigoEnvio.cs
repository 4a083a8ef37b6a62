/*
 * Maps a single shipment record from a JSON response through Json.NET, with each JsonProperty
 * naming the key it binds to. The root ResponseCodigoEnvio holds the from and to endpoints,
 * delivery info with its Receiver, and a status history whose entries carry Details, along with
 * items, active settings and related shipping links. Timestamps and prices are kept as strings.
 * Many fields are typed object so that null or any JSON shape binds without a type error. Those
 * fields come back as Json.NET tokens or boxed primitives, which callers must inspect before use.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Services.ResponseCodigoEnvio
{
    /// <summary>
    /// id, apply_to_all and deleted_at are typed object, so a number, a boolean, a string or null
    /// all bind here. The created_at and updated_at timestamps stay as unparsed text.
    /// </summary>
    public class ActiveSetting
    {
        [JsonProperty("id")]
        public object id { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("apply_to_all")]
        public object apply_to_all { get; set; }

        [JsonProperty("description")]
        public string description { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }

        [JsonProperty("created_at")]
        public string created_at { get; set; }

        [JsonProperty("updated_at")]
        public string updated_at { get; set; }

        [JsonProperty("deleted_at")]
        public object deleted_at { get; set; }

        [JsonProperty("laravel_through_key")]
        public string laravel_through_key { get; set; }
    }

    /// <summary>
    /// Coords holds coordinates as doubles. CourierPosition keeps them as strings, and From.coords
    /// and DeliveryInfo.lat and lng are untyped object, so coordinates need different handling
    /// depending on where they are read.
    /// </summary>
    public class Coords
    {
        [JsonProperty("lat")]
        public double lat { get; set; }

        [JsonProperty("lng")]
        public double lng { get; set; }
    }

    /// <summary>
    /// These coordinates are text. Parse them with CultureInfo.InvariantCulture, because under a
    /// culture that uses a comma as the decimal separator, "19.43" would be misread.
    /// </summary>
    public class CourierPosition
    {
        [JsonProperty("lat")]
        public string lat { get; set; }

        [JsonProperty("lng")]
        public string lng { get; set; }
    }

    public class DeliveryInfo
    {
        [JsonProperty("courier")]
        public string courier { get; set; }

        /// <summary>
        /// Typed object, so a JSON number arrives as a boxed double, a JSON string stays a string
        /// and a JSON null stays null. Converting to a number therefore needs a check of the
        /// runtime type.
        /// </summary>
        [JsonProperty("lat")]
        public object lat { get; set; }

        [JsonProperty("lng")]
        public object lng { get; set; }

        [JsonProperty("receiver")]
        public Receiver receiver { get; set; }
    }

    /// <summary>
    /// All receiver fields are nullable references, so a key absent from a given status entry
    /// simply leaves its property null instead of failing deserialization.
    /// </summary>
    public class Details
    {
        [JsonProperty("receiverUid")]
        public string receiverUid { get; set; }

        [JsonProperty("receiverPhone")]
        public string receiverPhone { get; set; }

        [JsonProperty("courierPosition")]
        public CourierPosition courierPosition { get; set; }

        [JsonProperty("receiverTypeId")]
        public object receiverTypeId { get; set; }

        [JsonProperty("receiverLastName")]
        public string receiverLastName { get; set; }

        [JsonProperty("receiverSignature")]
        public string receiverSignature { get; set; }

        [JsonProperty("receiverFirstName")]
        public string receiverFirstName { get; set; }

        [JsonProperty("receiverAddressExtra")]
        public string receiverAddressExtra { get; set; }

        [JsonProperty("receiverAddressNumber")]
        public string receiverAddressNumber { get; set; }

        [JsonProperty("receiverAddressStreet")]
        public string receiverAddressStreet { get; set; }

        [JsonProperty("reason")]
        public string reason { get; set; }

        [JsonProperty("picture")]
        public string picture { get; set; }
    }

    /// <summary>
    /// origen
    /// </summary>
    public class From
    {
        [JsonProperty("placeId")]
        public object placeId { get; set; }

        [JsonProperty("googlePlaceId")]
        public string googlePlaceId { get; set; }

        [JsonProperty("address")]
        public string address { get; set; }

        [JsonProperty("addressExtra")]
        public string addressExtra { get; set; }

        [JsonProperty("contact")]
        public string contact { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }

        [JsonProperty("phone")]
        public string phone { get; set; }

        [JsonProperty("instructions")]
        public object instructions { get; set; }

        /// <summary>
        /// coords is typed object and is not bound to the Coords class. When the JSON holds an
        /// object here, Json.NET stores a JObject, which can be converted with
        /// ToObject&lt;Coords&gt;() after a null check.
        /// </summary>
        [JsonProperty("coords")]
        public object coords { get; set; }
    }

    public class Item
    {
        [JsonProperty("description")]
        public string description { get; set; }

        [JsonProperty("referenceCode")]
        public object referenceCode { get; set; }

        [JsonProperty("serialNumber")]
        public object serialNumber { get; set; }

        [JsonProperty("weight")]
        public object weight { get; set; }

        [JsonProperty("length")]
        public object length { get; set; }

        [JsonProperty("width")]
        public object width { get; set; }

        [JsonProperty("height")]
        public object height { get; set; }

        [JsonProperty("quantity")]
        public object quantity { get; set; }

        [JsonProperty("meta")]
        public object meta { get; set; }
    }

    public class Receiver
    {
        [JsonProperty("firstName")]
        public string firstName { get; set; }

        [JsonProperty("lastName")]
        public string lastName { get; set; }

        [JsonProperty("scannedInfo")]
        public object scannedInfo { get; set; }
    }

    public class RelatedShippings
    {
        [JsonProperty("previous")]
        public object previous { get; set; }

        [JsonProperty("next")]
        public object next { get; set; }
    }

    /// <summary>
    /// Root shipment record. price and priceFormatted are both strings, so no amount is parsed or
    /// validated at deserialization time.
    /// </summary>
    public class ResponseCodigoEnvio
    {
        [JsonProperty("id")]
        public string id { get; set; }

        [JsonProperty("scheduledDate")]
        public object scheduledDate { get; set; }

        [JsonProperty("deliveryTimeRange")]
        public object deliveryTimeRange { get; set; }

        [JsonProperty("type")]
        public string type { get; set; }

        [JsonProperty("size")]
        public string size { get; set; }

        [JsonProperty("priceFormatted")]
        public string priceFormatted { get; set; }

        [JsonProperty("price")]
        public string price { get; set; }

        [JsonProperty("currency")]
        public string currency { get; set; }

        [JsonProperty("from")]
        public From from { get; set; }

        [JsonProperty("to")]
        public To to { get; set; }

        [JsonProperty("status")]
        public string status { get; set; }

        [JsonProperty("secretCode")]
        public string secretCode { get; set; }

        [JsonProperty("internalCode")]
        public object internalCode { get; set; }

        [JsonProperty("internalOrderId")]
        public object internalOrderId { get; set; }

        [JsonProperty("description")]
        public object description { get; set; }

        [JsonProperty("hash")]
        public string hash { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }

        /// <summary>
        /// Each element of extra and of services is whatever Json.NET produces for an untyped
        /// value, such as a JObject for an object or a boxed primitive for a scalar.
        /// </summary>
        [JsonProperty("extra")]
        public List<object> extra { get; set; }

        [JsonProperty("conf")]
        public object conf { get; set; }

        [JsonProperty("deliveryInfo")]
        public DeliveryInfo deliveryInfo { get; set; }

        /// <summary>
        /// Entries keep the order of the JSON array. Finding the latest status needs either that
        /// order or a parse of each entry's createdAt string.
        /// </summary>
        [JsonProperty("statusHistory")]
        public List<StatusHistory> statusHistory { get; set; }

        [JsonProperty("activeSettings")]
        public List<ActiveSetting> activeSettings { get; set; }

        [JsonProperty("services")]
        public List<object> services { get; set; }

        [JsonProperty("relatedShippings")]
        public RelatedShippings relatedShippings { get; set; }

        [JsonProperty("items")]
        public List<Item> items { get; set; }

        [JsonProperty("createdAt")]
        public string createdAt { get; set; }

        [JsonProperty("addressErrors")]
        public object addressErrors { get; set; }
    }

    /// <summary>
    /// status and createdAt are plain strings, so sorting or comparing entries by createdAt
    /// compares text unless the caller parses it first.
    /// </summary>
    public class StatusHistory
    {
        [JsonProperty("status")]
        public string status { get; set; }

        [JsonProperty("details")]
        public Details details { get; set; }

        [JsonProperty("createdAt")]
        public string createdAt { get; set; }
    }
}
