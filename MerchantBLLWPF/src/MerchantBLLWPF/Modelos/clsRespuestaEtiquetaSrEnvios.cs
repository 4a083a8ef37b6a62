/*
 * Maps a label reply nested as data, then attributes, holding the tracking number, label URL,
 * provider tracking URL, payload and a list of error messages. created_at and updated_at are
 * parsed as DateTime when the reply is deserialized.
 */
using System;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    public class AttributesRespuestaEtiquetaSrEnvios
    {
        public DateTime created_at { get; set; }
        public DateTime updated_at { get; set; }
        /// <summary>
        /// status, tracking_status and rate_id are typed object, so they accept whatever JSON token
        /// arrives.
        /// </summary>
        public object status { get; set; }
        public string tracking_number { get; set; }
        public object tracking_status { get; set; }
        public string label_url { get; set; }
        public string tracking_url_provider { get; set; }
        public object rate_id { get; set; }
        public string payload { get; set; }
        public List<ErrorMessage> error_message { get; set; }
    }

    public class DataRespuestaEtiquetaSrEnvios
    {
        public string id { get; set; }
        public string type { get; set; }
        public AttributesRespuestaEtiquetaSrEnvios attributes { get; set; }
    }

    public class ErrorMessage
    {
        public string message { get; set; }
    }

    public class clsRespuestaEtiquetaSrEnvios
    {
        public DataRespuestaEtiquetaSrEnvios data { get;set; }
    }


}
