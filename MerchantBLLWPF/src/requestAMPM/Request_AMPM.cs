/*
 * Newtonsoft.Json request body: requestAMPM sends a Guia string plus a nested Referencia with an
 * integer Cuenta and two reference values.
 */
namespace requestAMPM
{
    using Newtonsoft.Json;
    
    public class Referencia
    {
        [JsonProperty("Cuenta")]
        public int Cuenta { get; set; }

        [JsonProperty("Referencia1")]
        public string Referencia1 { get; set; }

        /// <summary>
        /// Written under this exact key spelling.
        /// </summary>
        [JsonProperty("Referenicia2")]
        public object Referenicia2 { get; set; }
    }

    public class requestAMPM
    {
        [JsonProperty("Guia")]
        public string Guia { get; set; }

        [JsonProperty("Referencia")]
        public Referencia Referencia { get; set; }
    }
}
