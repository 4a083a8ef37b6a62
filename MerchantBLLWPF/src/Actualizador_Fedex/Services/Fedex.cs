/*
 * Plain data classes that Newtonsoft.Json fills when a shipment-tracking JSON response is
 * deserialized into responseDALSAVEL, the only type here that no other class in this file
 * references. From there the data nests downward: output holds completeTrackResults, and the
 * smaller classes (locations, scan events, package and shipment details, time windows) hang off
 * those results. The classes have no logic or shared state. With default serializer settings,
 * members missing from the JSON stay null or default, and JSON members with no matching property
 * are ignored.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Actualizador_Fedex.Services
{
	/// <summary>
	/// Labels a timestamp with a type string, so one list can hold several kinds of date for the
	/// same shipment.
	/// </summary>
	public class DateAndTime
	{
		[JsonProperty("type")]
		public string type { get; set; }

		/// <summary>
		/// Newtonsoft parses ISO date strings into DateTime. A JSON null here fails, because the
		/// property is not nullable.
		/// </summary>
		[JsonProperty("dateTime")]
		public DateTime dateTime { get; set; }
	}

	public class DeliveryDetails
	{
		[JsonProperty("actualDeliveryAddress")]
		public ActualDeliveryAddress actualDeliveryAddress { get; set; }

		[JsonProperty("locationType")]
		public string locationType { get; set; }

		[JsonProperty("locationDescription")]
		public string locationDescription { get; set; }

		/// <summary>
		/// Kept as a string, not a number; Newtonsoft turns a numeric token such as 2 into "2", so
		/// callers must parse it themselves.
		/// </summary>
		[JsonProperty("deliveryAttempts")]
		public string deliveryAttempts { get; set; }

		[JsonProperty("receivedByName")]
		public string receivedByName { get; set; }

		/// <summary>
		/// Each entry pairs an option name with its eligibility value, both as raw strings. No enum
		/// checks the values.
		/// </summary>
		[JsonProperty("deliveryOptionEligibilityDetails")]
		public List<DeliveryOptionEligibilityDetail> deliveryOptionEligibilityDetails { get; set; }
	}

	public class DeliveryOptionEligibilityDetail
	{
		[JsonProperty("option")]
		public string option { get; set; }

		[JsonProperty("eligibility")]
		public string eligibility { get; set; }
	}

	/// <summary>
	/// Shares LocationContactAndAddress with OriginLocation, so code that reads an address can
	/// serve both ends of the route.
	/// </summary>
	public class DestinationLocation
	{
		[JsonProperty("locationContactAndAddress")]
		public LocationContactAndAddress locationContactAndAddress { get; set; }

		[JsonProperty("locationType")]
		public string locationType { get; set; }
	}

	/// <summary>
	/// Stores whole-number measurements, and units tells how to read them.
	/// </summary>
	public class Dimension
	{
		[JsonProperty("length")]
		public int length { get; set; }

		[JsonProperty("width")]
		public int width { get; set; }

		[JsonProperty("height")]
		public int height { get; set; }

		[JsonProperty("units")]
		public string units { get; set; }
	}

	/// <summary>
	/// Holds the same single-window shape as StandardTransitTimeWindow. The two are separate
	/// classes only so each JSON member binds to its own type.
	/// </summary>
	public class EstimatedDeliveryTimeWindow
	{
		[JsonProperty("window")]
		public Window window { get; set; }
	}

	/// <summary>
	/// Carries the same city, state, country and residential fields as ScanLocation but has no
	/// street lines or postal code.
	/// </summary>
	public class LastUpdatedDestinationAddress
	{
		[JsonProperty("city")]
		public string city { get; set; }

		[JsonProperty("stateOrProvinceCode")]
		public string stateOrProvinceCode { get; set; }

		[JsonProperty("countryCode")]
		public string countryCode { get; set; }

		/// <summary>
		/// Not nullable, so a JSON null here fails deserialization instead of becoming false.
		/// </summary>
		[JsonProperty("residential")]
		public bool residential { get; set; }

		[JsonProperty("countryName")]
		public string countryName { get; set; }
	}

	/// <summary>
	/// Summarizes the most recent status, while ScanEvent holds each individual scan. Both point to
	/// a ScanLocation for where it happened.
	/// </summary>
	public class LatestStatusDetail
	{
		[JsonProperty("code")]
		public string code { get; set; }

		[JsonProperty("derivedCode")]
		public string derivedCode { get; set; }

		[JsonProperty("statusByLocale")]
		public string statusByLocale { get; set; }

		[JsonProperty("description")]
		public string description { get; set; }

		[JsonProperty("scanLocation")]
		public ScanLocation scanLocation { get; set; }
	}

	public class LocationContactAndAddress
	{
		[JsonProperty("address")]
		public Address address { get; set; }
	}

	public class OriginLocation
	{
		[JsonProperty("locationContactAndAddress")]
		public LocationContactAndAddress locationContactAndAddress { get; set; }

		[JsonProperty("locationId")]
		public string locationId { get; set; }
	}

	/// <summary>
	/// Wraps the list of results; it is null if the response has no completeTrackResults member.
	/// </summary>
	public class Output
	{
		[JsonProperty("completeTrackResults")]
		public List<CompleteTrackResult> completeTrackResults { get; set; }
	}

	public class PackageDetails
	{
		[JsonProperty("packagingDescription")]
		public PackagingDescription packagingDescription { get; set; }

		/// <summary>
		/// sequenceNumber and count arrive as strings. Compare them numerically only after parsing,
		/// because as strings "10" sorts before "9".
		/// </summary>
		[JsonProperty("sequenceNumber")]
		public string sequenceNumber { get; set; }

		[JsonProperty("count")]
		public string count { get; set; }

		[JsonProperty("weightAndDimensions")]
		public WeightAndDimensions weightAndDimensions { get; set; }

		/// <summary>
		/// The element type is object, so entries are not mapped to typed classes. Newtonsoft
		/// leaves JSON objects in this list as JObject values.
		/// </summary>
		[JsonProperty("packageContent")]
		public List<object> packageContent { get; set; }
	}

	public class PackageIdentifier
	{
		[JsonProperty("type")]
		public string type { get; set; }

		[JsonProperty("values")]
		public List<string> values { get; set; }

		[JsonProperty("trackingNumberUniqueId")]
		public string trackingNumberUniqueId { get; set; }

		[JsonProperty("carrierCode")]
		public string carrierCode { get; set; }
	}

	public class PackagingDescription
	{
		[JsonProperty("type")]
		public string type { get; set; }

		[JsonProperty("description")]
		public string description { get; set; }
	}

	public class RecipientInformation
	{
		[JsonProperty("contact")]
		public Contact contact { get; set; }

		[JsonProperty("address")]
		public Address address { get; set; }
	}

	/// <summary>
	/// Has no members, so any JSON object deserializes into an empty instance and all of its
	/// contents are dropped.
	/// </summary>
	public class ReturnDetail
	{
	}

	/// <summary>
	/// Entry point for deserialization: the transaction id plus the output that holds the
	/// per-result data.
	/// </summary>
	public class responseDALSAVEL
	{
		[JsonProperty("transactionId")]
		public string transactionId { get; set; }

		[JsonProperty("output")]
		public Output output { get; set; }
	}

	/// <summary>
	/// One scan in a shipment's history. Its derivedStatusCode and derivedStatus sit beside the raw
	/// eventType and exception fields.
	/// </summary>
	public class ScanEvent
	{
		/// <summary>
		/// Same DateTime rules as DateAndTime: a null or non-date string makes deserialization
		/// throw.
		/// </summary>
		[JsonProperty("date")]
		public DateTime date { get; set; }

		[JsonProperty("eventType")]
		public string eventType { get; set; }

		[JsonProperty("eventDescription")]
		public string eventDescription { get; set; }

		[JsonProperty("exceptionCode")]
		public string exceptionCode { get; set; }

		[JsonProperty("exceptionDescription")]
		public string exceptionDescription { get; set; }

		[JsonProperty("scanLocation")]
		public ScanLocation scanLocation { get; set; }

		[JsonProperty("locationId")]
		public string locationId { get; set; }

		[JsonProperty("locationType")]
		public string locationType { get; set; }

		[JsonProperty("derivedStatusCode")]
		public string derivedStatusCode { get; set; }

		[JsonProperty("derivedStatus")]
		public string derivedStatus { get; set; }
	}

	/// <summary>
	/// Reused by LatestStatusDetail and ScanEvent. streetLines and postalCode may be absent, which
	/// leaves them null.
	/// </summary>
	public class ScanLocation
	{
		[JsonProperty("city")]
		public string city { get; set; }

		[JsonProperty("stateOrProvinceCode")]
		public string stateOrProvinceCode { get; set; }

		[JsonProperty("countryCode")]
		public string countryCode { get; set; }

		[JsonProperty("residential")]
		public bool residential { get; set; }

		[JsonProperty("countryName")]
		public string countryName { get; set; }

		/// <summary>
		/// A list because an address can span several lines. It is null, not empty, when the member
		/// is missing.
		/// </summary>
		[JsonProperty("streetLines")]
		public List<string> streetLines { get; set; }

		[JsonProperty("postalCode")]
		public string postalCode { get; set; }
	}

	public class ServiceDetail
	{
		[JsonProperty("type")]
		public string type { get; set; }

		[JsonProperty("description")]
		public string description { get; set; }

		[JsonProperty("shortDescription")]
		public string shortDescription { get; set; }
	}

	public class ShipmentDetails
	{
		[JsonProperty("possessionStatus")]
		public bool possessionStatus { get; set; }

		/// <summary>
		/// A list, so one shipment can report its weight more than once, for example in different
		/// units.
		/// </summary>
		[JsonProperty("weight")]
		public List<Weight_> weight { get; set; }
	}

	public class ShipperInformation
	{
		[JsonProperty("contact")]
		public Contact contact { get; set; }

		[JsonProperty("address")]
		public Address address { get; set; }
	}

	public class SpecialHandling
	{
		[JsonProperty("type")]
		public string type { get; set; }

		[JsonProperty("description")]
		public string description { get; set; }

		[JsonProperty("paymentType")]
		public string paymentType { get; set; }
	}

	public class StandardTransitTimeWindow
	{
		[JsonProperty("window")]
		public Window window { get; set; }
	}

	/// <summary>
	/// Identifies a package by tracking number plus unique id and carrier code. The tracking number
	/// alone may not be enough to pick a single result.
	/// </summary>
	public class TrackingNumberInfo
	{
		[JsonProperty("trackingNumber")]
		public string trackingNumber { get; set; }

		[JsonProperty("trackingNumberUniqueId")]
		public string trackingNumberUniqueId { get; set; }

		[JsonProperty("carrierCode")]
		public string carrierCode { get; set; }
	}
}
