/*
 * Request payload: a carrier id, the tracking codes to query, a country code and a flag asking for
 * events.
 */
using System.Collections.Generic;

namespace RequestEnvioClick
{
    public class RequestEnvioClick
    {
        public int idCarrier { get; set; }
        public List<string> trackingCodes { get; set; }
        public bool showEvent { get; set; }
        public string countryCode { get; set; }
    }
}
