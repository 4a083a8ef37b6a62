using Newtonsoft.Json;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Token reply of Redpack's password grant.
    /// </summary>
    public class AttributosResponseTokenRedpack
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
    }
}
