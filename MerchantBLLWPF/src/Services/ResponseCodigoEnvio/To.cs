/*
 * Newtonsoft.Json model of a destination block in which address, contact, email and phone are
 * strings. placeId, addressExtra, instructions and coords are object, so they accept whatever JSON
 * shape arrives, null included.
 */
namespace Services.ResponseCodigoEnvio
{
    using Newtonsoft.Json;
    
    /// <summary>
    /// destino
    /// </summary>
    public class To
    {
        [JsonProperty("placeId")]
        public object placeId { get; set; }

        [JsonProperty("googlePlaceId")]
        public string googlePlaceId { get; set; }

        [JsonProperty("address")]
        public string address { get; set; }

        [JsonProperty("addressExtra")]
        public object addressExtra { get; set; }

        [JsonProperty("contact")]
        public string contact { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }

        [JsonProperty("phone")]
        public string phone { get; set; }

        [JsonProperty("instructions")]
        public object instructions { get; set; }

        [JsonProperty("coords")]
        public object coords { get; set; }
    }
}
