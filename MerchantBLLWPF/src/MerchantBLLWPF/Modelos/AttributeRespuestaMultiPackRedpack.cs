using Newtonsoft.Json;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// The one object of Redpack's label reply: the shipment's tracking number (the folio sent) and,
    /// per parcel, its own tracking number and label.
    /// </summary>
    public class AttributeRespuestaMultiPackRedpack
    {
        [JsonProperty("trackingNumber")]
        public string TrackingNumber { get; set; }

        [JsonProperty("parcels")]
        public List<ParcelRespuestaRedpack> Parcels { get; set; }
    }

    public class ParcelRespuestaRedpack
    {
        [JsonProperty("piece")]
        public int Piece { get; set; }

        [JsonProperty("trackingNumber")]
        public string TrackingNumber { get; set; }

        /// <summary>
        /// The parcel's label, a PDF in base64.
        /// </summary>
        [JsonProperty("label")]
        public string Label { get; set; }
    }
}
