/*
 * Binds one JSON object's "type" key to a string property.
 */
namespace Actualizador_Fedex.Services
{
    public class AvailableImage
    {
        [Newtonsoft.Json.JsonProperty("type")]
        public string type { get; set; }
    }

}
