/*
 * Carries a delivery location deserialized by Newtonsoft.Json, with each property bound to the
 * exact JSON key named in its attribute.
 */
namespace Actualizador_Fedex.Services
{
    public class ActualDeliveryAddress
    {

        [Newtonsoft.Json.JsonProperty("city")]
        public string city { get; set; }

        [Newtonsoft.Json.JsonProperty("stateOrProvinceCode")]
        public string stateOrProvinceCode { get; set; }

        [Newtonsoft.Json.JsonProperty("countryCode")]
        public string countryCode { get; set; }

        /// <summary>
        /// A non-nullable bool, so an absent key leaves it false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("residential")]
        public bool residential { get; set; }

        [Newtonsoft.Json.JsonProperty("countryName")]
        public string countryName { get; set; }
    }
}
