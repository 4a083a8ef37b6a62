namespace MerchantBLLWPF.Modelos.TresGuerras
{
    /// <summary>
    /// Representa los atributos de la solicitud de cotización por código postal para Tres Guerras; las credenciales
    /// van en el cuerpo.
    /// </summary>
    public class AtributosRequestQuoteByZipTresGuerras
    {
        /// <summary>
        /// Número de bultos.
        /// </summary>
        public string no_bultos_1 { get; set; }

        /// <summary>
        /// Contenido de los bultos.
        /// </summary>
        public string contenido_1 { get; set; }

        /// <summary>
        /// Clase de bultos según el peso.
        /// </summary>
        public string clase_bultos_1 { get; set; }

        /// <summary>
        /// Código postal de origen.
        /// </summary>
        public string cp_origen { get; set; }

        /// <summary>
        /// Código postal de destino.
        /// </summary>
        public string cp_destino { get; set; }

        /// <summary>
        /// Si el envío requiere recolección (S/N).
        /// </summary>
        public string bandera_recoleccion { get; set; }

        /// <summary>
        /// Entrega a domicilio (S/N).
        /// </summary>
        public string bandera_ead { get; set; }

        /// <summary>
        /// Retención de IVA al cliente (S/N).
        /// </summary>
        public string retencion_iva_cliente { get; set; }

        /// <summary>
        /// Usuario de acceso a la API.
        /// </summary>
        public string Access_Usr { get; set; }

        /// <summary>
        /// Contraseña de acceso a la API.
        /// </summary>
        public string Access_Pass { get; set; }
    }
}
