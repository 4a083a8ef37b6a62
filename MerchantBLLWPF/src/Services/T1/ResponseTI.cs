/*
 * Maps a JSON reply holding a success flag, a message, an error of any shape and a list of Detail
 * rows, using Json.NET key bindings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Services.T1
{
    public class Detail
    {
        /// <summary>
        /// id_seller and id_mensajeria are non-nullable ints, so a JSON null in either one makes
        /// deserialization throw, while a missing key leaves 0.
        /// </summary>
        [JsonProperty("id_seller")]
        public int id_seller { get; set; }

        [JsonProperty("codigo")]
        public string codigo { get; set; }

        [JsonProperty("descripcion")]
        public string descripcion { get; set; }

        [JsonProperty("familia_interna")]
        public string familia_interna { get; set; }

        [JsonProperty("familia_generica")]
        public string familia_generica { get; set; }

        [JsonProperty("guia")]
        public string guia { get; set; }

        /// <summary>
        /// fecha, fecha_estimada and hora stay plain strings, so no parsing or format check happens
        /// when the reply is read.
        /// </summary>
        [JsonProperty("fecha")]
        public string fecha { get; set; }

        [JsonProperty("recibe")]
        public object recibe { get; set; }

        [JsonProperty("direccion")]
        public object direccion { get; set; }

        [JsonProperty("fecha_estimada")]
        public string fecha_estimada { get; set; }

        [JsonProperty("id_mensajeria")]
        public int id_mensajeria { get; set; }

        [JsonProperty("hora")]
        public string hora { get; set; }

        [JsonProperty("guia_retorno")]
        public object guia_retorno { get; set; }
    }

    public class ResponseTI
    {
        [JsonProperty("success")]
        public bool success { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }

        [JsonProperty("error")]
        public object error { get; set; }

        [JsonProperty("details")]
        public List<Detail> details { get; set; }
    }
}
