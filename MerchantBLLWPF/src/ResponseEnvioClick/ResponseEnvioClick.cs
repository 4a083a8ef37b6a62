/*
 * Response envelope holding a status message, a channel and a data node. There are no JsonProperty
 * attributes, so Json.NET binds these PascalCase properties to JSON keys by name and ignores case
 * when matching.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ResponseEnvioClick
{
    public class ResponseEnvioClick
    {
        public  string StatusMessages { get; set; }
        public  string Channel { get; set; }        
        public  ResponseData Data { get; set; }
    }
    public class Event
    {
        public  DateTime EventDateTime { get; set; }
        public  string EventDescription { get; set; }
        public  string EventPlace { get; set; }
        public  string Count { get; set; }
    }
    public class ResponseData
    {
        public  Dictionary<string, List<Event>> Events { get; set; }
        public  Dictionary<string, string> WithoutEvents { get; set; }
    }
    /// <summary>
    /// Repeats the three Event fields so that one event can travel with saleOrderId and trackingMX
    /// as a single parameter object.
    /// </summary>
    public class NewStatusParams
    {
        public DateTime EventDateTime { get; set; }
        public string EventDescription { get; set; }
        public string EventPlace { get; set; }
        public string saleOrderId { get; set; }
        public string trackingMX { get; set; }
    }
}
