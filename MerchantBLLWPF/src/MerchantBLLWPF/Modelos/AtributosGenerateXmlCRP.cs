/*
 * Holds the request body for a payment receipt, nested as issuer, receiver and payments, with each
 * payment carrying invoices and their taxes. FromJson and ToJson move whole arrays of these
 * requests through the shared Converter.Settings. ParseStringConverter lets several long fields
 * travel in JSON as digit strings: it parses them on read and writes them back as strings.
 * Amounts, rates and balances stay as text, so their decimal form is passed on unchanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    public partial class AtributosGenerateXmlCRP
    {
        [JsonProperty("issuer")]
        public Issuer_CRP Issuer { get; set; }

        [JsonProperty("receiver")]
        public Receiver_CRP Receiver { get; set; }

        /// <summary>
        /// Plain text with no date handling, unlike Invoice_CRP.IssuedOn, so it is written out
        /// exactly as it was set.
        /// </summary>
        [JsonProperty("issued_on")]
        public string IssuedOn { get; set; }

        [JsonProperty("issued_at")]
        public string IssuedAt { get; set; }

        [JsonProperty("series")]
        public string Series { get; set; }

        /// <summary>
        /// Travels as a string: "123" reads as 123 and is written back as "123", while a folio such
        /// as "A12" makes reading throw.
        /// </summary>
        [JsonProperty("folio")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long Folio { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("export_type")]
        public string ExportType { get; set; }

        [JsonProperty("payments")]
        public List<Payment_CRP> Payments { get; set; }
    }

    public partial class Issuer_CRP
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("rfc")]
        public string Rfc { get; set; }

        [JsonProperty("rfc_name")]
        public string RfcName { get; set; }

        /// <summary>
        /// Parsing to long drops leading zeros: "0601" reads as 601 and goes back out as "601".
        /// </summary>
        [JsonProperty("tax_regime")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long TaxRegime { get; set; }
    }

    public partial class Payment_CRP
    {
        [JsonProperty("effective_on")]
        public string EffectiveOn { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        /// <summary>
        /// Kept as its decimal text, so a fractional exchange rate such as "17.25" reads and goes
        /// out as it is.
        /// </summary>
        [JsonProperty("exchange_rate")]
        public string ExchangeRate { get; set; }

        [JsonProperty("payment_method")]
        public string PaymentMethod { get; set; }

        [JsonProperty("destination_account_num")]
        public string DestinationAccountNum { get; set; }

        [JsonProperty("destination_rfc")]
        public string DestinationRfc { get; set; }

        [JsonProperty("operation_num")]
        public string OperationNum { get; set; }

        [JsonProperty("source_account_num")]
        public string SourceAccountNum { get; set; }

        [JsonProperty("source_foreign_name")]
        public string SourceForeignName { get; set; }

        [JsonProperty("source_rfc")]
        public string SourceRfc { get; set; }

        [JsonProperty("invoices")]
        public List<Invoice_CRP> Invoices { get; set; }
    }

    public partial class Invoice_CRP
    {
        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        /// <summary>
        /// When read through FromJson, a timestamp without an offset is taken as UTC by the
        /// IsoDateTimeConverter in Converter.Settings.
        /// </summary>
        [JsonProperty("issued_on")]
        public DateTimeOffset IssuedOn { get; set; }

        [JsonProperty("series")]
        public string Series { get; set; }

        [JsonProperty("folio")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long Folio { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("payment_form")]
        public string PaymentForm { get; set; }

        [JsonProperty("taxation_type")]
        public string TaxationType { get; set; }

        [JsonProperty("is_income")]
        public bool IsIncome { get; set; }

        /// <summary>
        /// Amounts and balances are strings to keep their decimal text exact, e.g. "10.50".
        /// </summary>
        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("amount_p")]
        public string AmountP { get; set; }

        [JsonProperty("previous_balance")]
        public string PreviousBalance { get; set; }

        [JsonProperty("remaining_balance")]
        public string RemainingBalance { get; set; }

        [JsonProperty("exchange_rate_p")]
        public string ExchangeRateP { get; set; }

        /// <summary>
        /// This has no converter, so it is written as a bare number such as 1, while Folio goes out
        /// as "1".
        /// </summary>
        [JsonProperty("partial_payment_num")]
        public long PartialPaymentNum { get; set; }

        [JsonProperty("taxes")]
        public Taxes_CRP Taxes { get; set; }
    }

    public partial class Taxes_CRP
    {
        [JsonProperty("pass_through")]
        public List<PassThrough_CRP> PassThrough { get; set; }
        /// <summary>
        /// Retained_CRP has no members, so each element is written as {} and any retained-tax
        /// detail on read is dropped.
        /// </summary>
        [JsonProperty("retained")]
        public List<Retained_CRP> Retained { get; set; }
    }

    public partial class PassThrough_CRP
    {
        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("base")]
        public string Base { get; set; }

        [JsonProperty("tax_type")]
        public string TaxType { get; set; }

        /// <summary>
        /// Rate is kept as its decimal text, like the amounts, so a fractional rate such as "0.16"
        /// reads and goes out as it is.
        /// </summary>
        [JsonProperty("rate")]
        public string Rate { get; set; }

        [JsonProperty("rate_type")]
        public string RateType { get; set; }
    }
    public partial class Retained_CRP
    {
    }

    public partial class Receiver_CRP
    {
        [JsonProperty("rfc")]
        public string Rfc { get; set; }

        [JsonProperty("rfc_name")]
        public string RfcName { get; set; }

        [JsonProperty("intended_use")]
        public string IntendedUse { get; set; }

        [JsonProperty("address")]
        public Address_CRP Address { get; set; }

        /// <summary>
        /// Same string-to-long handling as Issuer_CRP.TaxRegime, with the same loss of leading
        /// zeros.
        /// </summary>
        [JsonProperty("tax_regime")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long TaxRegime { get; set; }
    }

    public partial class Address_CRP
    {
        [JsonProperty("postal_code")]
        public string PostalCode { get; set; }
    }

    public partial class AtributosGenerateXmlCRP
    {
        /// <summary>
        /// Expects a JSON array at the top level; a single object fails to deserialize.
        /// </summary>
        public static AtributosGenerateXmlCRP[] FromJson(string json) => JsonConvert.DeserializeObject<AtributosGenerateXmlCRP[]>(json, Converter.Settings);
    }

    public static class Serialize_CRP
    {
        /// <summary>
        /// An extension on arrays only, so a single request must be wrapped in an array first,
        /// which matches the shape FromJson reads.
        /// </summary>
        public static string ToJson(this AtributosGenerateXmlCRP[] self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        /// <summary>
        /// DateParseHandling.None keeps date-like text as strings, so string fields such as
        /// IssuedOn are not reinterpreted. Only members typed DateTime or DateTimeOffset go through
        /// the IsoDateTimeConverter. MetadataPropertyHandling.Ignore stops special handling of
        /// metadata keys.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
               new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal }
           },
        };
    }

    internal class ParseStringConverter : JsonConverter
    {
        /// <summary>
        /// Consulted only when this converter is placed in a converters list; the attributes in
        /// this namespace attach it directly to long properties.
        /// </summary>
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            // A JSON null comes back as null, and nothing here maps it to 0.
            if (reader.TokenType == JsonToken.Null) return null;
            // The token is read as a string, so a value such as "42" is passed as text to the
            // parse step.
            var value = serializer.Deserialize<string>(reader);
            long l;
            // Accepts an optional sign and surrounding whitespace: " 42 " gives 42, while "4.2",
            // "12-B" or "" fail.
            if (long.TryParse(value, out l))
            {
                return l;
            }
            // A plain Exception with no field name, so the whole deserialization call fails on the
            // first unparsable value.
            throw new Exception("Cannot unmarshal type long");
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                // A null value is written as JSON null, not as a string.
                serializer.Serialize(writer, null);
                return;
            }
            var value = (long)untypedValue;
            // Writes the number back as text, so 601 goes out as "601", which keeps the wire form
            // the reader expects.
            serializer.Serialize(writer, value.ToString());
            return;
        }

        /// <summary>
        /// The converter keeps no state, so one shared instance can serve every property.
        /// </summary>
        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
