/*
 * Describes one tracking result from a JSON tracking response so that Json.NET can fill it in,
 * with each JsonProperty naming the exact key its property binds to. Nested nodes map to their own
 * classes, and repeating nodes map to List properties. No property is initialized, so a key
 * missing from the JSON leaves its property null. Callers must null-check lists such as scanEvents
 * or dateAndTimes before iterating them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Actualizador_Fedex.Services
{
    public class TrackResult
    {
        [JsonProperty("trackingNumberInfo")]
        public TrackingNumberInfo trackingNumberInfo { get; set; }
        [JsonProperty("additionalTrackingInfo")]
        public AdditionalTrackingInfo additionalTrackingInfo { get; set; }
        [JsonProperty("shipperInformation")]
        public ShipperInformation shipperInformation { get; set; }
        [JsonProperty("recipientInformation")]
        public RecipientInformation recipientInformation { get; set; }
        [JsonProperty("latestStatusDetail")]
        public LatestStatusDetail latestStatusDetail { get; set; }
        [JsonProperty("dateAndTimes")]
        public List<DateAndTime> dateAndTimes { get; set; }
        [JsonProperty("availableImages")]
        public List<AvailableImage> availableImages { get; set; }
        [JsonProperty("specialHandlings")]
        public List<SpecialHandling> specialHandlings { get; set; }
        [JsonProperty("packageDetails")]
        public PackageDetails packageDetails { get; set; }
        [JsonProperty("shipmentDetails")]
        public ShipmentDetails shipmentDetails { get; set; }
        [JsonProperty("scanEvents")]
        public List<ScanEvent> scanEvents { get; set; }
        [JsonProperty("availableNotifications")]
        public List<string> availableNotifications { get; set; }
        [JsonProperty("deliveryDetails")]
        public DeliveryDetails deliveryDetails { get; set; }
        [JsonProperty("originLocation")]
        public OriginLocation originLocation { get; set; }
        [JsonProperty("destinationLocation")]
        public DestinationLocation destinationLocation { get; set; }
        [JsonProperty("lastUpdatedDestinationAddress")]
        public LastUpdatedDestinationAddress lastUpdatedDestinationAddress { get; set; }
        [JsonProperty("serviceDetail")]
        public ServiceDetail serviceDetail { get; set; }
        [JsonProperty("standardTransitTimeWindow")]
        public StandardTransitTimeWindow standardTransitTimeWindow { get; set; }
        [JsonProperty("estimatedDeliveryTimeWindow")]
        public EstimatedDeliveryTimeWindow estimatedDeliveryTimeWindow { get; set; }
        [JsonProperty("goodsClassificationCode")]
        public string goodsClassificationCode { get; set; }
        [JsonProperty("returnDetail")]
        public ReturnDetail returnDetail { get; set; }
    }
    public class Weight_
    {
        /// <summary>
        /// The weight value is kept as text, so it has to be parsed, together with unit, before any
        /// arithmetic or unit conversion.
        /// </summary>
        [JsonProperty("value")]
        public string value { get; set; }
        [JsonProperty("unit")]
        public string unit { get; set; }
    }

    public class WeightAndDimensions
    {
        [JsonProperty("weight")]
        public List<Weight_> weight { get; set; }
        [JsonProperty("dimensions")]
        public List<Dimension> dimensions { get; set; }
    }
    public class Window
    {
        /// <summary>
        /// DateTime is not nullable, so a JSON null here makes deserialization throw, while a
        /// missing key leaves DateTime.MinValue. With default Json.NET settings, a timestamp that
        /// carries an offset, such as 10:00-06:00, comes back converted to local time.
        /// </summary>
        [JsonProperty("ends")]
        public DateTime ends { get; set; }
    }
}
