/*
 * Holds a transport document as JSON: a guide value, a list of locations and a list of goods. Each
 * location holds an origin or a destination, plus an address. Several integer fields use
 * ParseStringConverter, so they travel as digit strings and must parse as whole numbers, or
 * reading throws. Weights, values and dates stay as text and are passed through unparsed.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    public class CustomerCartaPorteDalsavel
    {
        [JsonProperty("guia")]
        public string Guia { get; set; }

        [JsonProperty("ubicaciones")]
        public Ubicaciones Ubicaciones { get; set; }

        [JsonProperty("mercancias")]
        public Mercancias Mercancias { get; set; }
    }

    public partial class Mercancias
    {
        /// <summary>
        /// Parsed from a string such as "3" to 3, and nothing checks it against the number of
        /// entries in Mercancia.
        /// </summary>
        [JsonProperty("numTotalMercancias")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long NumTotalMercancias { get; set; }

        [JsonProperty("mercancia")]
        public List<Mercancia> Mercancia { get; set; }
    }

    public partial class Mercancia
    {
        /// <summary>
        /// Goods key kept as text, so a leading zero survives the round trip, e.g. "01010101".
        /// </summary>
        [JsonProperty("bienesTransp")]
        public string BienesTransp { get; set; }

        [JsonProperty("descripcion")]
        public string Descripcion { get; set; }

        /// <summary>
        /// Must be a whole number: "2.5" fails to parse and makes the whole read throw.
        /// </summary>
        [JsonProperty("cantidad")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long Cantidad { get; set; }

        [JsonProperty("claveUnidad")]
        public string ClaveUnidad { get; set; }

        [JsonProperty("unidad")]
        public string Unidad { get; set; }

        [JsonProperty("dimensiones")]
        public string Dimensiones { get; set; }

        [JsonProperty("materialPeligroso")]
        public string MaterialPeligroso { get; set; }

        [JsonProperty("cveMaterialPeligroso")]
        public string CveMaterialPeligroso { get; set; }

        [JsonProperty("embalaje")]
        public string Embalaje { get; set; }

        [JsonProperty("descripEmbalaje")]
        public string DescripEmbalaje { get; set; }

        /// <summary>
        /// Weight and value are kept as text, so their decimal form is sent exactly as it was set.
        /// </summary>
        [JsonProperty("pesoEnKg")]
        public string PesoEnKg { get; set; }

        [JsonProperty("valorMercancia")]
        public string ValorMercancia { get; set; }

        [JsonProperty("moneda")]
        public string Moneda { get; set; }

        [JsonProperty("fraccionArancelaria")]
        public string FraccionArancelaria { get; set; }

        [JsonProperty("uuidComercioExt")]
        public string UuidComercioExt { get; set; }
    }

    public partial class Ubicaciones
    {
        [JsonProperty("ubicacion")]
        public List<Ubicacion> Ubicacion { get; set; }
    }

    public partial class Ubicacion
    {
        /// <summary>
        /// Origin and destination share the Destino class. Because null ones are omitted on write,
        /// a location can carry just one of them.
        /// </summary>
        [JsonProperty("origen", NullValueHandling = NullValueHandling.Ignore)]
        public Destino Origen { get; set; }

        /// <summary>
        /// Without Ignore, a null address is written as "domicilio": null rather than left out.
        /// </summary>
        [JsonProperty("domicilio")]
        public Domicilio Domicilio { get; set; }

        [JsonProperty("destino", NullValueHandling = NullValueHandling.Ignore)]
        public Destino Destino { get; set; }
    }

    public partial class Destino
    {
        [JsonProperty("idOrigen")]
        public string IdOrigen { get; set; }

        /// <summary>
        /// Recipient fields here and sender fields below are left out when null, so the same class
        /// can serve as either end.
        /// </summary>
        [JsonProperty("nombreDestinatario", NullValueHandling = NullValueHandling.Ignore)]
        public string NombreDestinatario { get; set; }

        [JsonProperty("rfcDestinatario", NullValueHandling = NullValueHandling.Ignore)]
        public string RfcDestinatario { get; set; }

        [JsonProperty("numRegIdTrib")]
        public string NumRegIdTrib { get; set; }

        [JsonProperty("residenciaFiscal")]
        public string ResidenciaFiscal { get; set; }

        [JsonProperty("numEstacion")]
        public string NumEstacion { get; set; }

        [JsonProperty("nombreEstacion")]
        public string NombreEstacion { get; set; }

        /// <summary>
        /// A timestamp kept as raw text with no parsing or format check.
        /// </summary>
        [JsonProperty("fechaHoraSalida")]
        public string FechaHoraSalida { get; set; }

        [JsonProperty("nombreRemitente", NullValueHandling = NullValueHandling.Ignore)]
        public string NombreRemitente { get; set; }

        [JsonProperty("rfcRemitente", NullValueHandling = NullValueHandling.Ignore)]
        public string RfcRemitente { get; set; }
    }

    public partial class Domicilio
    {
        [JsonProperty("calle")]
        public string Calle { get; set; }

        /// <summary>
        /// Interior number, neighbourhood and municipality are parsed as longs, so an empty string
        /// or a value like "12-B" cannot be read. The postal code stays text and keeps a leading
        /// zero.
        /// </summary>
        [JsonProperty("numeroExterior")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long NumeroExterior { get; set; }

        /// <summary>
        /// An address with no interior number still reads as 0 when the key is absent, and it is
        /// then written back as "0".
        /// </summary>
        [JsonProperty("numeroInterior")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long NumeroInterior { get; set; }

        /// <summary>
        /// Parsing also drops leading zeros: "0001" reads as 1 and goes back out as "1".
        /// </summary>
        [JsonProperty("colonia")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long Colonia { get; set; }

        /// <summary>
        /// Kept as text, unlike Colonia and Municipio, so a code with a leading zero is sent
        /// unchanged.
        /// </summary>
        [JsonProperty("localidad")]
        public string Localidad { get; set; }

        [JsonProperty("referencia")]
        public string Referencia { get; set; }

        [JsonProperty("municipio")]
        [JsonConverter(typeof(ParseStringConverter))]
        public long Municipio { get; set; }

        [JsonProperty("estado")]
        public string Estado { get; set; }

        [JsonProperty("pais")]
        public string Pais { get; set; }

        [JsonProperty("codigoPostal")]
        public string CodigoPostal { get; set; }
    }
}
