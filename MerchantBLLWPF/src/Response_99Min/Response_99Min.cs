/*
 * Newtonsoft.Json model of a delivery status response: deserializing into Response_99Min fills the
 * root package fields, the nested Delivery, Driver and Pickup objects, and a list of Event entries
 * that each hold a Location. Every scalar, coordinates and flags included, is a string, so values
 * are kept as text and any conversion is left to the code that reads them.
 */
using System.Collections.Generic;

namespace Response_99Min
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    /// <summary>
    /// Destination side of the shipment; the coordinates are strings, so nothing checks or parses
    /// them on read.
    /// </summary>
    public class Delivery
    {
        [JsonProperty("destination_Address")]
        public string destination_Address { get; set; }

        [JsonProperty("client")]
        public string client { get; set; }

        [JsonProperty("client_phone")]
        public string client_phone { get; set; }

        [JsonProperty("destination_lat")]
        public string destination_lat { get; set; }

        [JsonProperty("destination_long")]
        public string destination_long { get; set; }
    }

    /// <summary>
    /// Referenced by Response_99Min.driver; if the JSON has no driver key, that reference stays
    /// null.
    /// </summary>
    public class Driver
    {
        [JsonProperty("driver_user")]
        public string driver_user { get; set; }

        [JsonProperty("driver_name")]
        public string driver_name { get; set; }

        [JsonProperty("driver_vehicle")]
        public string driver_vehicle { get; set; }

        [JsonProperty("driver_phone")]
        public string driver_phone { get; set; }
    }

    /// <summary>
    /// One status entry in Response_99Min.events; evidence is a list of object, so its nested JSON
    /// items arrive as untyped Json.NET tokens rather than a typed class.
    /// </summary>
    public class Event
    {
        [JsonProperty("code")]
        public string code { get; set; }

        [JsonProperty("created")]
        public string created { get; set; }

        [JsonProperty("comment")]
        public string comment { get; set; }

        [JsonProperty("evidence")]
        public List<object> evidence { get; set; }

        [JsonProperty("location")]
        public Location location { get; set; }

        [JsonProperty("comment_client")]
        public string comment_client { get; set; }
    }

    /// <summary>
    /// Position attached to an Event; lat and lng stay strings, as in the other classes.
    /// </summary>
    public class Location
    {
        [JsonProperty("region")]
        public string region { get; set; }

        [JsonProperty("country")]
        public string country { get; set; }

        [JsonProperty("lat")]
        public string lat { get; set; }

        [JsonProperty("lng")]
        public string lng { get; set; }
    }

    /// <summary>
    /// Origin side of the shipment, mirroring Delivery with sender, phone, address and string
    /// coordinates.
    /// </summary>
    public class Pickup
    {
        [JsonProperty("sender")]
        public string sender { get; set; }

        [JsonProperty("sender_phone")]
        public string sender_phone { get; set; }

        [JsonProperty("pickup_Address")]
        public string pickup_Address { get; set; }

        [JsonProperty("pickup_lat")]
        public string pickup_lat { get; set; }

        [JsonProperty("pickup_long")]
        public string pickup_long { get; set; }
    }

    /// <summary>
    /// Root type to deserialize into; the JsonProperty names reproduce the keys exactly, mixed case
    /// such as COD and Company included, so serializing writes the same keys back.
    /// </summary>
    public class Response_99Min
    {
        [JsonProperty("counter")]
        public string counter { get; set; }

        [JsonProperty("barcode")]
        public string barcode { get; set; }

        [JsonProperty("packageSize")]
        public string packageSize { get; set; }

        [JsonProperty("deliveryType")]
        public string deliveryType { get; set; }

        [JsonProperty("status")]
        public string status { get; set; }

        [JsonProperty("delivery")]
        public Delivery delivery { get; set; }

        [JsonProperty("zone")]
        public string zone { get; set; }

        [JsonProperty("driver")]
        public Driver driver { get; set; }

        /// <summary>
        /// Stays null when the JSON has no events key; an empty array gives an empty list.
        /// </summary>
        [JsonProperty("events")]
        public List<Event> events { get; set; }

        [JsonProperty("tracking_number")]
        public string tracking_number { get; set; }

        [JsonProperty("receivedorderid")]
        public string receivedorderid { get; set; }

        [JsonProperty("notas")]
        public string notas { get; set; }

        [JsonProperty("COD")]
        public string COD { get; set; }

        [JsonProperty("has_paid")]
        public string has_paid { get; set; }

        [JsonProperty("Company")]
        public string Company { get; set; }

        [JsonProperty("pickup")]
        public Pickup pickup { get; set; }
    }
}
