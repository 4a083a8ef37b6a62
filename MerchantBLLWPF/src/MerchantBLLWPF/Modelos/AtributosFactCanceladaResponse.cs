/*
 * Holds the JSON body of an invoice listing: a count plus a list of invoice records, each with
 * line items, related invoices, tax totals and a validation status. Newtonsoft.Json fills each
 * property by the name in its JsonProperty attribute, and keys with no matching property are
 * dropped by its default settings. Fields typed object take whatever JSON shape arrives without a
 * fixed model. Money is held as double, while ids, cents and quantities are held as long.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    public partial class AtributosFactCanceladaResponse
    {

        /// <summary>
        /// Read straight from the response's own field, not computed from Results, and nothing here
        /// checks the two against each other.
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }

        /// <summary>
        /// Stays null if the key is absent or null, so callers must check it before iterating.
        /// </summary>
        [JsonProperty("results")]
        public List<Result> Results { get; set; }

    }

    public partial class Result
{
    [JsonProperty("id")]
    public long Id { get; set; }

    /// <summary>
    /// Only an "IVA" key is mapped, so any other tax type under this object is dropped on read.
    /// </summary>
    [JsonProperty("total_pass_through_taxes_by_type_mxn")]
    public TotalPassThroughTaxesByTypeMxn TotalPassThroughTaxesByTypeMxn { get; set; }

    [JsonProperty("payment_method_display")]
    public string PaymentMethodDisplay { get; set; }

    /// <summary>
    /// Typed object because no shape is fixed for these values; the caller must inspect what
    /// actually arrived.
    /// </summary>
    [JsonProperty("external_id")]
    public object ExternalId { get; set; }

    [JsonProperty("issuer_address")]
    public object IssuerAddress { get; set; }

    [JsonProperty("category_description")]
    public object CategoryDescription { get; set; }

    /// <summary>
    /// The target class has no members, so anything inside this object is lost; only whether it was
    /// null or present survives.
    /// </summary>
    [JsonProperty("total_retained_taxes_by_type_mxn")]
    public TotalRetainedTaxesByTypeMxn TotalRetainedTaxesByTypeMxn { get; set; }

    [JsonProperty("issuer_rfc")]
    public string IssuerRfc { get; set; }

    [JsonProperty("last_email_status")]
    public string LastEmailStatus { get; set; }

    [JsonProperty("receiver_name")]
    public string ReceiverName { get; set; }

    /// <summary>
    /// Amounts are binary doubles, so decimal cents are not exact; for example, 0.1 + 0.2 gives
    /// 0.30000000000000004 when summed.
    /// </summary>
    [JsonProperty("adjusted_subtotal")]
    public double AdjustedSubtotal { get; set; }

    [JsonProperty("relationships_from")]
    public List<object> RelationshipsFrom { get; set; }

    [JsonProperty("intended_use")]
    public string IntendedUse { get; set; }

    /// <summary>
    /// A non-nullable DateTimeOffset cannot take a JSON null, so an invoice missing its issue,
    /// certification or cancellation date fails to deserialize. The due date may be null.
    /// </summary>
    [JsonProperty("issued_on")]
    public DateTimeOffset IssuedOn { get; set; }

    [JsonProperty("validation_status")]
    public ValidationStatus ValidationStatus { get; set; }

    [JsonProperty("comments")]
    public string Comments { get; set; }

    [JsonProperty("cfdi_version")]
    public string CfdiVersion { get; set; }

    [JsonProperty("discounts_reason")]
    public object DiscountsReason { get; set; }

    [JsonProperty("extra_data_updated_on_display")]
    public object ExtraDataUpdatedOnDisplay { get; set; }

    [JsonProperty("payment_form")]
    public string PaymentForm { get; set; }

    [JsonProperty("paid_on")]
    public object PaidOn { get; set; }

    [JsonProperty("is_income")]
    public bool IsIncome { get; set; }

    [JsonProperty("pac_rfc")]
    public string PacRfc { get; set; }

    [JsonProperty("payment_terms")]
    public object PaymentTerms { get; set; }

    [JsonProperty("payroll_data")]
    public object PayrollData { get; set; }

    [JsonProperty("payment_state")]
    public string PaymentState { get; set; }

    /// <summary>
    /// Kept as raw text and never parsed, unlike IssuedOn, which becomes a DateTimeOffset.
    /// </summary>
    [JsonProperty("issued_at")]
    public string IssuedAt { get; set; }

    [JsonProperty("receiver_rfc")]
    public string ReceiverRfc { get; set; }

    [JsonProperty("extra_data")]
    public object ExtraData { get; set; }

    [JsonProperty("approved_rejected_on")]
    public object ApprovedRejectedOn { get; set; }

    [JsonProperty("series")]
    public string Series { get; set; }

    [JsonProperty("issuer_regime_display")]
    public string IssuerRegimeDisplay { get; set; }

    [JsonProperty("modified_on")]
    public object ModifiedOn { get; set; }

    /// <summary>
    /// A list of strings held apart from the ValidationStatus object, with no link kept between the
    /// two.
    /// </summary>
    [JsonProperty("validation_status_short")]
    public List<string> ValidationStatusShort { get; set; }

    [JsonProperty("extra_data_updated_on")]
    public object ExtraDataUpdatedOn { get; set; }

    /// <summary>
    /// Non-nullable, so a missing key leaves 0, which cannot be told apart from a real id of 0.
    /// </summary>
    [JsonProperty("customer_id")]
    public long CustomerId { get; set; }

    [JsonProperty("receiver_address")]
    public ReceiverAddress ReceiverAddress { get; set; }

    [JsonProperty("currency")]
    public string Currency { get; set; }

    [JsonProperty("certified_on")]
    public DateTimeOffset CertifiedOn { get; set; }

    /// <summary>
    /// Discounts, IVA rate and exchange rate are doubles, like the amounts, so a fractional value
    /// in the response (for example a rate of 0.16 or 17.25) is kept.
    /// </summary>
    [JsonProperty("discounts")]
    public double Discounts { get; set; }

    [JsonProperty("payments")]
    public List<object> Payments { get; set; }

    [JsonProperty("issuer_name")]
    public string IssuerName { get; set; }

    [JsonProperty("is_payroll")]
    public bool IsPayroll { get; set; }

    /// <summary>
    /// Read separately from Total, and nothing checks that it equals Total times 100.
    /// </summary>
    [JsonProperty("total_cents")]
    public long TotalCents { get; set; }

    [JsonProperty("uuid")]
    public string Uuid { get; set; }

    [JsonProperty("total")]
    public double Total { get; set; }

    [JsonProperty("folio")]
    public string Folio { get; set; }

    [JsonProperty("canceled_on")]
    public DateTimeOffset CanceledOn { get; set; }

    [JsonProperty("payment_method")]
    public string PaymentMethod { get; set; }

    [JsonProperty("subtotal")]
    public double Subtotal { get; set; }

    [JsonProperty("payment_form_display")]
    public string PaymentFormDisplay { get; set; }

    [JsonProperty("due_on")]
    public DateTimeOffset? DueOn { get; set; }

    [JsonProperty("iva")]
    public double Iva { get; set; }

    [JsonProperty("iva_rate")]
    public double IvaRate { get; set; }

    [JsonProperty("exchange_rate")]
    public double ExchangeRate { get; set; }

    [JsonProperty("lineitems")]
    public List<Lineitem> Lineitems { get; set; }

    [JsonProperty("relationships_to")]
    public List<RelationshipsTo> RelationshipsTo { get; set; }

    [JsonProperty("cfdi_type_original")]
    public string CfdiTypeOriginal { get; set; }

    [JsonProperty("cfdi_type")]
    public string CfdiType { get; set; }

    /// <summary>
    /// The C# name differs from the key, but only the key in the attribute matters for reading and
    /// writing.
    /// </summary>
    [JsonProperty("pdf_file_ids")]
    public List<long> PdfFileIds2 { get; set; }

    [JsonProperty("xml_file_ids")]
    public List<long> XmlFileIds2 { get; set; }

    [JsonProperty("purchase_order_ids")]
    public List<object> PurchaseOrderIds { get; set; }
}

public partial class Lineitem
{
    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("quantity")]
    public long Quantity { get; set; }

    [JsonProperty("unitary_amount")]
    public double UnitaryAmount { get; set; }

    [JsonProperty("unitary_amount_mxn")]
    public double UnitaryAmountMxn { get; set; }

    [JsonProperty("units_code")]
    public string UnitsCode { get; set; }

    /// <summary>
    /// Held as a number, so a leading zero is not kept; a code written as 01010101 comes back as
    /// 1010101.
    /// </summary>
    [JsonProperty("product_code")]
    public long ProductCode { get; set; }

    [JsonProperty("discounts_mxn")]
    public double DiscountsMxn { get; set; }

    [JsonProperty("discounts")]
    public double Discounts { get; set; }

    [JsonProperty("units")]
    public object Units { get; set; }

    [JsonProperty("id_num")]
    public string IdNum { get; set; }

    [JsonProperty("product_code_display")]
    public string ProductCodeDisplay { get; set; }

    [JsonProperty("units_code_display")]
    public string UnitsCodeDisplay { get; set; }
}



public partial class ReceiverAddress
{
    [JsonProperty("country")]
    public string Country { get; set; }

    /// <summary>
    /// With Ignore, a JSON null leaves the property as it was on read, and a null value is left out
    /// entirely on write.
    /// </summary>
    [JsonProperty("postal_code", NullValueHandling = NullValueHandling.Ignore)]
    public string PostalCode { get; set; }
}

public partial class RelationshipsTo
{
    /// <summary>
    /// Non-nullable, so an absent key reads as 0.
    /// </summary>
    [JsonProperty("from_invoice")]
    public long FromInvoice { get; set; }

    [JsonProperty("uuid")]
    public string Uuid { get; set; }

    [JsonProperty("type")]
    public string Type { get; set; }
}

public partial class TotalPassThroughTaxesByTypeMxn
{
    /// <summary>
    /// The key is upper case, unlike the snake_case keys elsewhere in this file.
    /// </summary>
    [JsonProperty("IVA")]
    public double Iva { get; set; }
}

public partial class TotalRetainedTaxesByTypeMxn
{
}

public partial class ValidationStatus
{
    /// <summary>
    /// Code and message are both free text and are not checked against any fixed set.
    /// </summary>
    [JsonProperty("code")]
    public string Code { get; set; }

    [JsonProperty("message")]
    public string Message { get; set; }
}
}
