namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Reply of the Liverpool logistics endpoint (ENPOINT-LP): TipoRespuesta "OK" or "ERR" and its message.
    /// </summary>
    public class AttributosResponseShippingLavelLP
    {
        public string TipoRespuesta { get; set; }
        public string Respuesta { get; set; }
    }
}
