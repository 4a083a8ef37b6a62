namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Label reply: the error and result flags as in the status reply, the tracking number and the label's URL.
    /// </summary>
    public class clsRespuestaEnviaIEnvios
    {
        public bool error { get; set; }
        public bool resultado { get; set; }
        public string guia { get; set; }
        public string etiqueta { get; set; }
    }
}
