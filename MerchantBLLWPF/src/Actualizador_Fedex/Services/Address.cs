/*
 * Maps a location from JSON with the same five keys and types as ActualDeliveryAddress, so one
 * payload fragment fits either class.
 */
namespace Actualizador_Fedex.Services
{
    public class Address
    {

        [Newtonsoft.Json.JsonProperty("city")]
        public string city { get; set; }

        [Newtonsoft.Json.JsonProperty("stateOrProvinceCode")]
        public string stateOrProvinceCode { get; set; }

        [Newtonsoft.Json.JsonProperty("countryCode")]
        public string countryCode { get; set; }

        /// <summary>
        /// Defaults to false when the key is absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("residential")]
        public bool residential { get; set; }

        [Newtonsoft.Json.JsonProperty("countryName")]
        public string countryName { get; set; }


    }
}
