/*
 * Groups extra tracking data from JSON: a nickname, a flag, and a nested list Newtonsoft fills as
 * PackageIdentifier objects.
 */
using System.Collections.Generic;

namespace Actualizador_Fedex.Services
{
    public class AdditionalTrackingInfo
    {

        [Newtonsoft.Json.JsonProperty("nickname")]
        public string nickname { get; set; }

        /// <summary>
        /// Left null when the JSON has no such key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("packageIdentifiers")]
        public List<PackageIdentifier> packageIdentifiers { get; set; }

        [Newtonsoft.Json.JsonProperty("hasAssociatedShipments")]
        public bool hasAssociatedShipments { get; set; }
    }

}
