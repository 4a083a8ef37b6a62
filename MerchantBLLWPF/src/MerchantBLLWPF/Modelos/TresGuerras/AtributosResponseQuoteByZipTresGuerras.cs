namespace MerchantBLLWPF.Modelos.TresGuerras
{
    /// <summary>
    /// Representa los atributos de la respuesta de cotización por código postal de Tres Guerras.
    /// </summary>
    public class AtributosResponseQuoteByZipTresGuerras
    {
        /// <summary>
        /// Mensaje de error; vacío o nulo cuando la cotización es válida.
        /// </summary>
        public string error { get; set; }

        /// <summary>
        /// Total de la cotización.
        /// </summary>
        public string total { get; set; }
    }
}
