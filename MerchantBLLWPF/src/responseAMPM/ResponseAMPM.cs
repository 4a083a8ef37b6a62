/*
 * Newtonsoft.Json model of a shipment tracking response, in which responseAMPM is the root. It
 * holds origin and destination address parts, status fields, a list of Movimiento entries, and
 * nested Dimensiones and Entrega objects. One deserialize call into responseAMPM fills the whole
 * tree, and the types carry no logic. Value-type members (int, double, bool, DateTime) keep their
 * defaults when a key is absent, so a zero, false or DateTime.MinValue cannot be told apart from a
 * missing field. Members typed as object or List<object> accept any JSON shape.
 */
namespace responseAMPM
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    
    public class Dimensiones
    {
        /// <summary>
        /// largo, alto and ancho are int while peso, volumen and pesoRedondeo are double, so only
        /// the latter keep fractions.
        /// </summary>
        [JsonProperty("largo")]
        public int largo { get; set; }

        [JsonProperty("alto")]
        public int alto { get; set; }

        [JsonProperty("ancho")]
        public int ancho { get; set; }

        [JsonProperty("peso")]
        public double peso { get; set; }

        [JsonProperty("volumen")]
        public double volumen { get; set; }

        [JsonProperty("pesoRedondeo")]
        public double pesoRedondeo { get; set; }
    }

    /// <summary>
    /// datos de entrega
    /// </summary>
    public class Entrega
    {
        /// <summary>
        /// Typed as object, so a null here does not fail deserialization.
        /// </summary>
        [JsonProperty("fEntrega")]
        public object fEntrega { get; set; }

        /// <summary>
        /// recibio, tipoIdentificacion and folioIdentificacion are plain strings with no format
        /// checks.
        /// </summary>
        [JsonProperty("recibio")]
        public string recibio { get; set; }

        [JsonProperty("tipoIdentificacion")]
        public string tipoIdentificacion { get; set; }

        [JsonProperty("folioIdentificacion")]
        public string folioIdentificacion { get; set; }

        /// <summary>
        /// latitud and longitud are double, so a null coordinate fails deserialization and a
        /// missing one reads as 0.
        /// </summary>
        [JsonProperty("latitud")]
        public double latitud { get; set; }

        [JsonProperty("longitud")]
        public double longitud { get; set; }

        /// <summary>
        /// firma and foto are object, so whatever encoding the service sends arrives untyped.
        /// </summary>
        [JsonProperty("firma")]
        public object firma { get; set; }

        [JsonProperty("foto")]
        public object foto { get; set; }

        /// <summary>
        /// Untyped list; nested JSON items arrive as Json.NET tokens rather than a typed class.
        /// </summary>
        [JsonProperty("adicionales")]
        public List<object> adicionales { get; set; }
    }

    /// <summary>
    /// detalle de movimientos del envío
    /// </summary>
    public class Movimiento
    {
        /// <summary>
        /// Non-nullable, so every movement needs a date that Json.NET can read as DateTime; a null
        /// here throws.
        /// </summary>
        [JsonProperty("fMovimiento")]
        public DateTime fMovimiento { get; set; }

        [JsonProperty("movimientoId")]
        public string movimientoId { get; set; }

        [JsonProperty("codigo")]
        public string codigo { get; set; }

        [JsonProperty("movimiento")]
        public string movimiento { get; set; }

        [JsonProperty("oficina")]
        public string oficina { get; set; }
    }

    /// <summary>
    /// Root of the tracking response; every DateTime member here but fEntrega rejects null from the
    /// service.
    /// </summary>
    public class responseAMPM
    {
        /// <summary>
        /// With valorAsegurado this forms a non-nullable pair: missing keys read as false and 0,
        /// the same as those values sent explicitly.
        /// </summary>
        [JsonProperty("isAsegurado")]
        public bool isAsegurado { get; set; }

        [JsonProperty("valorAsegurado")]
        public double valorAsegurado { get; set; }

        [JsonProperty("codigoIATAOrigen")]
        public string codigoIATAOrigen { get; set; }

        [JsonProperty("codigoIATADestino")]
        public string codigoIATADestino { get; set; }

        [JsonProperty("tipoServicio")]
        public string tipoServicio { get; set; }

        [JsonProperty("fCaptura")]
        public DateTime fCaptura { get; set; }

        [JsonProperty("estatus")]
        public string estatus { get; set; }

        [JsonProperty("ultimoMovimiento")]
        public string ultimoMovimiento { get; set; }

        [JsonProperty("oficinaUltimoMovimiento")]
        public string oficinaUltimoMovimiento { get; set; }

        [JsonProperty("fUltimoMovimiento")]
        public DateTime fUltimoMovimiento { get; set; }

        [JsonProperty("isCancelada")]
        public bool isCancelada { get; set; }

        /// <summary>
        /// guiaMadreId, cliente and razonSocial are object, so a string, number, nested object or
        /// null is accepted without error.
        /// </summary>
        [JsonProperty("guiaMadreId")]
        public object guiaMadreId { get; set; }

        [JsonProperty("cliente")]
        public object cliente { get; set; }

        [JsonProperty("razonSocial")]
        public object razonSocial { get; set; }

        /// <summary>
        /// cantidad, tipoEnvioId and tipoEstadoRastreoId are int, so a JSON null in any of them
        /// fails deserialization.
        /// </summary>
        [JsonProperty("cantidad")]
        public int cantidad { get; set; }

        [JsonProperty("tipoEnvioId")]
        public int tipoEnvioId { get; set; }

        [JsonProperty("guia")]
        public string guia { get; set; }

        /// <summary>
        /// Numeric id carried beside the text in tipoEstadoRastreo; nothing in this class keeps the
        /// two consistent.
        /// </summary>
        [JsonProperty("tipoEstadoRastreoId")]
        public int tipoEstadoRastreoId { get; set; }

        [JsonProperty("tipoEstadoRastreo")]
        public string tipoEstadoRastreo { get; set; }

        [JsonProperty("isValida")]
        public bool isValida { get; set; }

        [JsonProperty("tipoGuia")]
        public string tipoGuia { get; set; }

        [JsonProperty("tipoEntrega")]
        public string tipoEntrega { get; set; }

        [JsonProperty("tipoEnvio")]
        public string tipoEnvio { get; set; }

        [JsonProperty("fDocumentacion")]
        public DateTime fDocumentacion { get; set; }

        [JsonProperty("referencia1")]
        public string referencia1 { get; set; }

        [JsonProperty("referencia2")]
        public string referencia2 { get; set; }

        [JsonProperty("remitente")]
        public string remitente { get; set; }

        /// <summary>
        /// The origin address is split into separate string parts, mirrored by the destination
        /// block below; any part may be null.
        /// </summary>
        [JsonProperty("paisOrigen")]
        public string paisOrigen { get; set; }

        [JsonProperty("estadoOrigen")]
        public string estadoOrigen { get; set; }

        [JsonProperty("ciudadOrigen")]
        public string ciudadOrigen { get; set; }

        [JsonProperty("coloniaOrigen")]
        public string coloniaOrigen { get; set; }

        [JsonProperty("cpOrigen")]
        public string cpOrigen { get; set; }

        [JsonProperty("calleOrigen")]
        public string calleOrigen { get; set; }

        [JsonProperty("numeroExtOrigen")]
        public string numeroExtOrigen { get; set; }

        [JsonProperty("numeroIntOrigen")]
        public string numeroIntOrigen { get; set; }

        /// <summary>
        /// The destination block matches the origin fields part for part.
        /// </summary>
        [JsonProperty("destinatario")]
        public string destinatario { get; set; }

        [JsonProperty("destinatario2")]
        public string destinatario2 { get; set; }

        [JsonProperty("paisDestino")]
        public string paisDestino { get; set; }

        [JsonProperty("estadoDestino")]
        public string estadoDestino { get; set; }

        [JsonProperty("ciudadDestino")]
        public string ciudadDestino { get; set; }

        [JsonProperty("coloniaDestino")]
        public string coloniaDestino { get; set; }

        [JsonProperty("cpDestino")]
        public string cpDestino { get; set; }

        [JsonProperty("calleDestino")]
        public string calleDestino { get; set; }

        [JsonProperty("numeroExtDestino")]
        public string numeroExtDestino { get; set; }

        [JsonProperty("numeroIntDestino")]
        public string numeroIntDestino { get; set; }

        /// <summary>
        /// Null while the shipment is not delivered.
        /// </summary>
        [JsonProperty("fEntrega")]
        public DateTime? fEntrega { get; set; }

        /// <summary>
        /// Top-level recibio, separate from Entrega.recibio; the model does not relate the two.
        /// </summary>
        [JsonProperty("recibio")]
        public string recibio { get; set; }

        /// <summary>
        /// detalle de movimientos del envío
        /// </summary>
        [JsonProperty("movimientos")]
        public List<Movimiento> movimientos { get; set; }

        [JsonProperty("zona")]
        public string zona { get; set; }

        /// <summary>
        /// Nested objects stay null when their keys are missing, so reading dimensiones.peso on
        /// such a response throws NullReferenceException.
        /// </summary>
        [JsonProperty("dimensiones")]
        public Dimensiones dimensiones { get; set; }

        [JsonProperty("entrega")]
        public Entrega entrega { get; set; }

        /// <summary>
        /// Null when absent, like the other lists.
        /// </summary>
        [JsonProperty("remesa")]
        public List<string> remesa { get; set; }

        [JsonProperty("guiaConvenioId")]
        public string guiaConvenioId { get; set; }

        [JsonProperty("convenio")]
        public string convenio { get; set; }
    }
}
