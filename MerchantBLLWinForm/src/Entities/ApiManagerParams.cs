/*
 * Bundles the settings for one HTTP call made by ApiManagers.ApiHandlerAsync: base URL, method,
 * body format, headers, raw JSON body, and parameters sent in the query or the default way, as
 * QueryParam chooses.
 */
using RestSharp;
using System.Collections.Generic;

namespace MerchantBLLWinForm.Entities
{
    public class ApiManagerParams
    {
        public string Url { get; set; }
        public string Source { get; set; }
        public string EndpointNameDB { get; set; }
        public string Body { get; set; }
        public Method Method { get; set; }
        public bool QueryParam { get; set; } = false;
        public DataFormat Format { get; set; }
        public Dictionary<string, string> UrlParameters { get; set; }
        public Dictionary<string, string> Parameters { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        /// <summary>
        /// Maps a text searched for in the response content to a (Value, Code) pair; on a match
        /// only Code is copied into the result.
        /// </summary>
        public Dictionary<string, (string Value, string Code)> NormalizedErrors { get; set; }

        public ApiManagerParams()
        {
        }
    }
}
