/*
 * Pairs a tracking number with its list of TrackResult entries, both bound by JSON key through
 * Newtonsoft.
 */
using System.Collections.Generic;

namespace Actualizador_Fedex.Services
{
    public class CompleteTrackResult
    {

        [Newtonsoft.Json.JsonProperty("trackingNumber")]
        public string trackingNumber { get; set; }

        [Newtonsoft.Json.JsonProperty("trackResults")]
        public List<TrackResult> trackResults { get; set; }

    }
}
